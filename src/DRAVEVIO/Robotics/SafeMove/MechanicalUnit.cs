/*
 * Holds one mechanical unit read from XML: at most one Robot and any number of Single units, each
 * built from the element the reader is on as it walks forward. Lookups then search these.
 * TrackMotion finds a Single by name, and JointBoundary finds a joint limit on the Robot for joint
 * IDs up to 6 and on the Singles above that. Dispose releases the Robot and every Single and
 * leaves both properties null.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using DRAVEVIO.Robotics.Tps.Resources;

namespace DRAVEVIO.Robotics.SafeMove
{
    public class MechanicalUnit : IDisposable
    {
        #region Member Variables
        private Robot _robot;
        private List<Single> _singles;
        #endregion

        #region Properties
        public Robot Robot
        {
            get { return _robot; }
            private set { _robot = value; }
        }

        public List<Single> Singles
        {
            get { return _singles; }
            private set { _singles = value; }
        }
        #endregion

        #region Constructor
        public MechanicalUnit(XmlReader reader)
        {
            try
            {
                Robot = null;
                // Capacity 3 only presizes the list; any number of Single elements is still added.
                Singles = new List<Single>(3);
                // Reads to the end of whatever the reader covers, so the caller passes a subtree
                // reader bounded to the Mechanical_Unit element.
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        switch (reader.Name)
                        {
                            case "Robot":
                                // Inside the switch, continue moves to the next node of the while
                                // loop, so only the first Robot element is used and later ones are
                                // ignored.
                                if (Robot != null)
                                {
                                    continue;
                                }
                                // The Robot and Single constructors get this same reader
                                // positioned on their element, not a separate subtree.
                                Robot = new Robot(reader);
                                break;
                            case "Single":
                                Single single = new Single(reader);
                                Singles.Add(single);
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "MechanicalUnit", ex);
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Tracks the motion.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public Single TrackMotion(string name)
        {
            try
            {
                // Returns the first Single whose SingleName equals name exactly (ordinal,
                // case-sensitive); null entries are skipped, and null is returned when none
                // matches.
                foreach (Single single in Singles)
                {
                    if (single != null && single.SingleName == name)
                    {
                        return single;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "TrackMotion", ex);
            }
            return null;
        }

        /// <summary>
        /// Jointses the boundary.
        /// </summary>
        /// <param name="jointId">The joint id.</param>
        /// <returns></returns>
        public JointLimit JointBoundary(int jointId)
        {
            try
            {
                // IDs up to 6, including zero and negative ones, are looked up only in the Robot's
                // limits; 7 and above are looked up in each Single in list order. For example,
                // jointId 7 skips the Robot and returns the first Single limit with JointID 7.
                if (jointId <= 6)
                {
                    foreach (JointLimit jl in Robot.JointLimits)
                    {
                        if (jl.JointID == jointId)
                        {
                            return jl;
                        }
                    }
                }
                else
                {
                    foreach (Single single in Singles)
                    {
                        foreach (JointLimit jl in single.JointLimits)
                        {
                            if (jl.JointID == jointId)
                            {
                                return jl;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "JointBoundary", ex);
            }
            // Reached when nothing matches, so callers get JointLimit.Empty instead of null.
            return JointLimit.Empty;
        }
        #endregion

        #region Dispose
        public void Dispose()
        {
            try
            {
                if (Robot != null)
                {
                    Robot.Dispose();
                }
                Robot = null;
                if (Singles != null)
                {
                    // Each Single is disposed and its slot cleared before the list is emptied and
                    // the property set to null.
                    for (int i = 0; i < Singles.Count; i++)
                    {
                        Singles[i].Dispose();
                        Singles[i] = null;
                    }
                    Singles.Clear();
                    Singles = null;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "Dispose", ex);
            }
        }
        #endregion
    }
}
