/*
 * Reads a BrakeCheck XML element into string settings. The Cycle, PreWarning, WarningOnly and
 * MaxSpeed attributes come from the element itself, each with a default. The element's Joint
 * children are then scanned for joints marked for deactivation. Values are kept as raw attribute
 * text, not parsed, and the deactivated joint IDs are joined into one comma-separated string.
 */
using System;
using System.Text;
using System.Xml;

namespace DRAVEVIO.Robotics.SafeMove
{
    public class BrakeCheck : XmlAttributeReader
    {
        #region Member Variables
        private string _interval;
        private string _warningOnlyMode;
        private string _warningBeforeCheck;
        private string _maxSpeed;
        private string _deactivateJoints;
        #endregion

        #region Properties
        public string Cycle
        {
            get { return _interval; }
            private set { _interval = value; }
        }

        public string WarningOnly
        {
            get { return _warningOnlyMode; }
            private set { _warningOnlyMode = value; }
        }

        public string PreWarning
        {
            get { return _warningBeforeCheck; }
            private set { _warningBeforeCheck = value; }
        }

        public string MaxSpeed
        {
            get { return _maxSpeed; }
            private set { _maxSpeed = value; }
        }
        /// <summary>
        /// Comma-separated JointID list such as "2, 5"; empty when no joint is marked for
        /// deactivation.
        /// </summary>
        public string DeactivatedJoints
        {
            get { return _deactivateJoints; }
            private set { _deactivateJoints = value; }
        }
        #endregion

        #region Constructor
        public BrakeCheck(XmlReader reader)
        {
            try
            {
                // Set first so the property is empty rather than null when no Joint qualifies.
                DeactivatedJoints = string.Empty;
                // The attribute reads come before ReadSubtree, while the reader is still on the
                // BrakeCheck element itself.
                Cycle = ReadAttributeValue(reader, "Cycle", "200");
                PreWarning = ReadAttributeValue(reader, "PreWarning", "6");
                WarningOnly = ReadAttributeValue(reader, "WarningOnly", "false");
                MaxSpeed = ReadAttributeValue(reader, "MaxSpeed", "250");
                StringBuilder sb = new StringBuilder();
                // The subtree reader walks only this element and its descendants, so Joint
                // elements elsewhere in the file are not collected.
                XmlReader tempreader = reader.ReadSubtree();
                while (tempreader.Read())
                {
                    if (tempreader.NodeType == XmlNodeType.Element && tempreader.Name == "Joint" && reader.HasAttributes)
                    {
                        string id = ReadAttributeValue(tempreader, "JointID");
                        // A Joint without a JointID is skipped even when it is marked for
                        // deactivation.
                        if (id != string.Empty)
                        {
                            string deactivate = ReadAttributeValue(tempreader, "Deactivate", "false");
                            // Only the exact lowercase text "true" counts, so "True" or "1" leave
                            // the joint active.
                            if (deactivate == "true")
                            {
                                sb.Append(id + ", ");
                            }
                        }
                    }
                }
                if (sb.Length > 0)
                {
                    // Drops the trailing ", " left after the last ID: joints 2 and 5 build "2, 5,
                    // " (6 characters), which is cut to "2, 5".
                    sb.Length = sb.Length - 2;
                    DeactivatedJoints = sb.ToString();
                }
            }
            catch (Exception ex)
            {
                DRAVEVIO.Robotics.Tps.Resources.ExceptionHandler.ReThrowException(this, "BrakeCheck", ex);
            }
        }
        #endregion
    }
}
