/*
 * Reads a SyncCheck XML element. The cycle, pre-warning and time-limit attributes are kept as raw
 * strings with defaults. A synchronization method is chosen from two flag attributes. The
 * SyncPosition children, which list per-joint values, are collected in order. The SyncPosition
 * property then assembles those values into a 12-axis joint target by looking up each axis with
 * GetSynPosValue.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using DRAVEVIO.Robotics.Controllers.RapidDomain;
using DRAVEVIO.Robotics.Tps.Resources;

namespace DRAVEVIO.Robotics.SafeMove
{
    public class SyncCheck : XmlAttributeReader
    {
        #region Member Variables
        private string _interval;
        private string _warningBeforeCheck;
        private string _checkTimeOut;
        private SyncMethod _syncMethod;
        private List<SyncPosition> _syncPositions;
        #endregion

        #region Properties
        public string Cycle
        {
            get { return _interval; }
            private set { _interval = value; }
        }

        public string PreWarning
        {
            get { return _warningBeforeCheck; }
            private set { _warningBeforeCheck = value; }
        }

        public string MaxTimeLimit
        {
            get { return _checkTimeOut; }
            private set { _checkTimeOut = value; }
        }

        public SyncMethod SyncType
        {
            get { return _syncMethod; }
            private set { _syncMethod = value; }
        }

        public List<SyncPosition> SyncPositions
        {
            get { return _syncPositions; }
            private set { _syncPositions = value; }
        }

        #endregion

        #region Constructor
        public SyncCheck(XmlReader reader)
        {
            try
            {
                // Capacity 9 only presizes the list; any number of SyncPosition children is
                // accepted.
                SyncPositions = new List<SyncPosition>(9);
                Cycle = ReadAttributeValue(reader, "Cycle", "12");
                PreWarning = ReadAttributeValue(reader, "PreWarning", "1");
                MaxTimeLimit = ReadAttributeValue(reader, "MaxTimeLimit", "600");
                // sw is giving priority
                string syn = ReadAttributeValue(reader, "SwSynchronize", "false");
                string dual = ReadAttributeValue(reader, "DualChannel", "true");
                // SwSynchronize="true" selects Software whatever DualChannel says. Otherwise the
                // result is Dual, and Single only when DualChannel is something other than "true".
                // For example, SwSynchronize="false" with DualChannel="false" gives Single. The
                // comparisons are case-sensitive, so "True" does not count as true.
                if (syn == "true")
                {
                    SyncType = SyncMethod.Software;
                }
                else
                {
                    SyncType = dual == "true" ? SyncMethod.Dual : SyncMethod.Single;
                }
                // Attributes are read before the subtree is taken; the subtree limits the scan to
                // this element's own SyncPosition descendants.
                XmlReader tempReader = reader.ReadSubtree();
                while (tempReader.Read())
                {
                    if (tempReader.NodeType == XmlNodeType.Element && tempReader.Name == "SyncPosition")
                    {
                        SyncPosition syncPosition = new SyncPosition(tempReader);
                        SyncPositions.Add(syncPosition);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "SyncCheck", ex);
            }
        }
        #endregion

        #region Public Methods
        public float GetSynPosValue(int axis)
        {
            try
            {
                // Returns the first entry for that joint, narrowed from double to float; any later
                // duplicates are ignored.
                for (int i = 0; i < SyncPositions.Count; i++)
                {
                    if (SyncPositions[i].JointID == axis)
                    {
                        return (float)SyncPositions[i].JointValue;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "GetSynPosValue", ex);
            }
            // An axis with no matching entry, or an empty list, gets 9e+09f, which callers can
            // tell apart from a real value of 0.
            return 9e+09f;
        }

        public JointTarget SyncPosition
        {
            get
            {
                // Builds a new JointTarget on every get: IDs 1 to 6 fill the robot axes and 7 to
                // 12 fill external axes a to f. With entries only for joints 1 to 6, all six
                // external axes get 9e+09f.
                JointTarget jt = new JointTarget();
                jt.RobAx.Rax_1 = GetSynPosValue(1);
                jt.RobAx.Rax_2 = GetSynPosValue(2);
                jt.RobAx.Rax_3 = GetSynPosValue(3);
                jt.RobAx.Rax_4 = GetSynPosValue(4);
                jt.RobAx.Rax_5 = GetSynPosValue(5);
                jt.RobAx.Rax_6 = GetSynPosValue(6);
                jt.ExtAx.Eax_a = GetSynPosValue(7);
                jt.ExtAx.Eax_b = GetSynPosValue(8);
                jt.ExtAx.Eax_c = GetSynPosValue(9);
                jt.ExtAx.Eax_d = GetSynPosValue(10);
                jt.ExtAx.Eax_e = GetSynPosValue(11);
                jt.ExtAx.Eax_f = GetSynPosValue(12);
                return jt;
            }
        }

        #endregion

        #region Dispose
        /// <summary>
        /// Only the position list needs releasing; after Dispose, SyncPositions is null.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (SyncPositions != null)
                {
                    SyncPositions.Clear();
                    SyncPositions = null;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "Dispose", ex);
            }
        }
        #endregion

        #region Enums

        /// <summary>
        /// The constructor chooses Software over Dual, and Dual over Single.
        /// </summary>
        public enum SyncMethod
        {
            Single = 0,
            Dual = 1,
            Software = 2
        }
        #endregion
    }
}
