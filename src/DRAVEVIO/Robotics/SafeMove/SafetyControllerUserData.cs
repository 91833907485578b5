/*
 * Loads a safety controller's configuration file into an object graph. The constructor opens the
 * file and reads controller-level attributes from the SafetyControllerUserData element. It rejects
 * a file that has no config version, and a Premium file with any version other than the expected
 * one. It then walks every following element and hands each known section to its own parser.
 * Single-instance sections keep their first occurrence, and flange super poses are collected in
 * ToolID order. ValidateFlangeSuperPose fills in default flanges once reading ends.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Windows.Forms;
using System.IO;

using DRAVEVIO.Robotics.Exceptions;
using DRAVEVIO.Robotics.Helper;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Tps.Taf;
using TpsViewSafeMove;

namespace DRAVEVIO.Robotics.SafeMove
{
    public class SafetyControllerUserData : XmlAttributeReader, IDisposable
    {
        #region Member Variables
        private MechanicalUnit _mechUnit;
        private List<FlangeSuperPose> _flanges;
        private SuperVision _superVision;
        private Monitoring _monitoring;
        /// <summary>
        /// 0 means no ToolChange input was read; ValidateFlangeSuperPose chooses how to fill
        /// flanges by this value.
        /// </summary>
        private int _toolChangeInputId = 0;
        private SyncCheck _syncCheck;
        private BrakeCheck _brakeCheck;
        /// <summary>
        /// Set only by the presence of an OSR_Definition element; that element's content is not
        /// read.
        /// </summary>
        private bool _osrActivated = false;
        private SafetyCtrlType _pscType = SafetyCtrlType.None;
        private string _configVersion;
        /// <summary>
        /// Derived from the Pin and Date attributes in the constructor; stays 0 whenever reading or
        /// parsing them throws.
        /// </summary>
        private int _infoCode = 0;
        #endregion

        #region Properties

        public MechanicalUnit MechUnit
        {
            get { return _mechUnit; }
            private set { _mechUnit = value; }
        }

        public List<FlangeSuperPose> FlangeSuperPoses
        {
            get { return _flanges; }
            private set { _flanges = value; }
        }

        public SuperVision SuperVision
        {
            get { return _superVision; }
            private set { _superVision = value; }
        }

        public Monitoring Monitoring
        {
            get { return _monitoring; }
            private set { _monitoring = value; }
        }

        public int ToolChangeInputId
        {
            get { return _toolChangeInputId; }
            private set { _toolChangeInputId = value; }
        }

        public SyncCheck SyncCheck
        {
            get { return _syncCheck; }
            private set { _syncCheck = value; }
        }

        public BrakeCheck BrakeCheck
        {
            get { return _brakeCheck; }
            private set { _brakeCheck = value; }
        }

        public bool OSR_Activated
        {
            get { return _osrActivated; }
            private set { _osrActivated = value; }
        }

        public SafetyCtrlType PSC_Type
        {
            get { return _pscType; }
            private set { _pscType = value; }
        }

        public string PSC_ConfigVersion
        {
            get { return _configVersion; }
            private set { _configVersion = value; }
        }

        public int Info
        {
            get { return _infoCode; }
            private set { _infoCode = value; }
        }

        #endregion

        #region Constructor
        public SafetyControllerUserData(string pscFileName)
        {
            try
            {
                // Properties are reset first, so anything not found in the file keeps these
                // values: no sections, ToolChangeInputId 0, OSR off and type None.
                MechUnit = null;
                FlangeSuperPoses = new List<FlangeSuperPose>(4);
                SuperVision = null;
                Monitoring = null;
                ToolChangeInputId = 0;
                SyncCheck = null;
                BrakeCheck = null;
                OSR_Activated = false;
                Info = 0;
                PSC_Type = SafetyCtrlType.None;

                // A null, empty or nonexistent path is reported as a FileNotFoundException whose
                // localized message carries the file name.
                if (string.IsNullOrEmpty(pscFileName) || !File.Exists(pscFileName))
                {
                    throw new FileNotFoundException(string.Format(GRM.GetString("TXT_CONFIG_ERR_NO_FILE"), Path.GetFileName(pscFileName)));
                }

                // The using blocks close the reader and the stream even when one of the checks
                // below throws.
                using (FileStream fs = new FileStream(pscFileName, FileMode.Open, FileAccess.Read))
                using (XmlTextReader SafeMoveUserDataReader = new XmlTextReader(fs))
                {
                    // Whitespace nodes are not returned, so the loop below and the section parsers
                    // that walk children never see them.
                    SafeMoveUserDataReader.WhitespaceHandling = WhitespaceHandling.None;
                    // Moves to the root element so that the attribute reads below see its
                    // attributes; every section parsed later follows it in document order.
                    SafeMoveUserDataReader.ReadToFollowing("SafetyControllerUserData");

                    PSC_ConfigVersion = ReadAttributeValue(SafeMoveUserDataReader, "PSC_ConfigVersion");
                    // Matching is exact and case-sensitive, so "premium", an unknown value or a
                    // null result all give None.
                    switch (ReadAttributeValue(SafeMoveUserDataReader, "PSC_Type"))
                    {
                        case "Premium":
                            PSC_Type = SafetyCtrlType.Premium;
                            break;

                        case "Basic":
                            PSC_Type = SafetyCtrlType.Basic;
                            break;
                        default:
                            PSC_Type = SafetyCtrlType.None;
                            break;
                    }
                    // Any exception from reading Pin or Date, or from DateTime.Parse, leaves Info
                    // at 0 instead of failing the load.
                    try
                    {
                        Info = ReadAttributeValue(SafeMoveUserDataReader, "Pin", 0) / 98 - System.DateTime.Parse(ReadAttributeValue(SafeMoveUserDataReader, "Date")).Second;
                    }
                    catch
                    {
                        Info = 0;
                    }
                    // Checked after PSC_Type and Info are read; an empty or null version rejects
                    // the whole file with a localized GeneralException.
                    if (string.IsNullOrEmpty(this.PSC_ConfigVersion))
                    {
                        throw new GeneralException(string.Format(GRM.GetString("TXT_CONFIG_ERR_NO_VALID_FILE"), (Path.GetFileName(pscFileName))),
                                                                    "SafetyControllerUserData", "SafetyControllerUserData", "");
                    }
                    // Only Premium files are version-checked; Basic and None pass with any
                    // non-empty version.
                    if (PSC_Type == SafetyCtrlType.Premium && this.PSC_ConfigVersion != "1.1.0")
                    {
                        throw new GeneralException(string.Format(GRM.GetString("TXT_CONFIG_ERR_WRONG_VERSION"), this.PSC_ConfigVersion, (Path.GetFileName(pscFileName))),
                                                                    "SafetyControllerUserData", "SafetyControllerUserData", "");
                    }
                    // Reads every remaining node to the end of the document; only the element
                    // names listed below are acted on, and any other element is stepped over.
                    while (SafeMoveUserDataReader.Read())
                    {
                        if (SafeMoveUserDataReader.NodeType == XmlNodeType.Element)
                        {
                            switch (SafeMoveUserDataReader.Name)
                            {
                                case "Mechanical_Unit":
                                    // break inside the if leaves the switch, so only the first
                                    // Mechanical_Unit is parsed; Supervision, Monitoring,
                                    // SyncCheck and BrakeCheck follow the same first-wins rule.
                                    if (MechUnit != null)
                                    {
                                        break;
                                    }
                                    // Mechanical_Unit, Supervision and Monitoring receive a
                                    // subtree reader bounded to their element. SyncCheck and
                                    // BrakeCheck instead get the main reader on their element and
                                    // take their own subtree after reading its attributes.
                                    MechUnit = new MechanicalUnit(SafeMoveUserDataReader.ReadSubtree());
                                    break;
                                case "ToolChange":
                                    // A later ToolChange element overwrites an earlier one; unlike
                                    // the sections around it, there is no first-wins check here.
                                    ToolChangeInputId = ReadAttributeValue(SafeMoveUserDataReader, "Input_ID", 0);
                                    break;
                                case "Flange_Super_Pose":
                                    FlangeSuperPose flange = new FlangeSuperPose(SafeMoveUserDataReader);
                                    // Every Flange_Super_Pose is kept, including repeated ToolIDs,
                                    // and placed in ToolID order.
                                    AddFlangeSuperPose(flange);
                                    break;
                                case "Supervision":
                                    if (SuperVision != null)
                                    {
                                        break;
                                    }
                                    SuperVision = new SuperVision(SafeMoveUserDataReader.ReadSubtree());
                                    break;
                                case "Monitoring":
                                    if (Monitoring != null)
                                    {
                                        break;
                                    }
                                    Monitoring = new Monitoring(SafeMoveUserDataReader.ReadSubtree());
                                    break;
                                case "SyncCheck":
                                    if (SyncCheck != null)
                                    {
                                        break;
                                    }
                                    SyncCheck = new SyncCheck(SafeMoveUserDataReader);
                                    break;
                                case "BrakeCheck":
                                    if (BrakeCheck != null)
                                    {
                                        break;
                                    }
                                    BrakeCheck = new BrakeCheck(SafeMoveUserDataReader);
                                    break;
                                case "OSR_Definition":
                                    OSR_Activated = true;
                                    break;
                            }
                        }
                    }
                }
                // Runs after the reader and file are closed, since it works only on the parsed
                // flange list.
                ValidateFlangeSuperPose();
            }
            catch (GeneralException gex)
            {
                ExceptionHandler.ReThrowException(this, "SafetyControllerUserData", gex);
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "SafetyControllerUserData", ex);
            }
        }

        /// <summary>
        /// Checks if there is no flange defined, if so, create one with default super pose values.
        /// </summary>
        private void ValidateFlangeSuperPose()
        {
            try
            {
                // Without a tool change input, a single default FlangeSuperPose is added, and only
                // when the file defined none.
                if (ToolChangeInputId == 0)
                {
                    if (FlangeSuperPoses.Count == 0)
                    {
                        FlangeSuperPoses.Add(new FlangeSuperPose());
                    }
                }
                else if (FlangeSuperPoses.Count < 4)
                {
                    // With a tool change input and fewer than four flanges, each tool index from 0
                    // to 3 that GetFlangeSuperPose cannot find gets a FlangeSuperPose built from
                    // that index. For example, a file with tools 0 and 2 gains entries built for 1
                    // and 3. These are added through AddFlangeSuperPose so the ToolID ordering is
                    // kept.
                    for (uint i = 0; i < 4; i++)
                    {
                        if (GetFlangeSuperPose(i) == null)
                        {
                            AddFlangeSuperPose(new FlangeSuperPose(i));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "ValidateFlangeSuperPose", ex);
            }
        }

        private void AddFlangeSuperPose(FlangeSuperPose flange)
        {
            try
            {
                // Inserts before the first entry with a larger ToolID, which keeps the list
                // ascending; an equal ID goes after the existing ones. For example, IDs 0, 2 plus
                // 1 give 0, 1, 2, and adding another 2 then appends it at the end.
                for (int i = 0; i < FlangeSuperPoses.Count; i++)
                {
                    if (FlangeSuperPoses[i].ToolID > flange.ToolID)
                    {
                        FlangeSuperPoses.Insert(i, flange);
                        return;
                    }
                }
                FlangeSuperPoses.Add(flange);
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "AddFlangeSuperPose", ex);
            }
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Gets the flange super pose for tool id.
        /// </summary>
        /// <value>The tool id.</value>
        public FlangeSuperPose GetFlangeSuperPose(uint toolId)
        {
            try
            {
                // Linear search that returns the first flange with that ToolID, which after
                // AddFlangeSuperPose is the one read earliest; null when none matches.
                foreach (FlangeSuperPose flangeSuperPose in FlangeSuperPoses)
                {
                    if (flangeSuperPose != null && flangeSuperPose.ToolID == toolId)
                    {
                        return flangeSuperPose;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "GetFlangeSuperPose", ex);
            }
            return null;
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Each owned section is disposed and its property nulled. BrakeCheck holds only strings,
        /// so it is just dropped.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (MechUnit != null)
                {
                    MechUnit.Dispose();
                }
                MechUnit = null;
                if (FlangeSuperPoses != null)
                {
                    for (int i = 0; i < FlangeSuperPoses.Count; i++)
                    {
                        // Flanges are disposed one by one and their slots cleared before the list
                        // is emptied; the property is set to null in either case.
                        FlangeSuperPoses[i].Dispose();
                        FlangeSuperPoses[i] = null;
                    }
                    FlangeSuperPoses.Clear();
                }
                FlangeSuperPoses = null;
                if (SuperVision != null)
                {
                    SuperVision.Dispose();
                }
                SuperVision = null;
                if (Monitoring != null)
                {
                    Monitoring.Dispose();
                }
                Monitoring = null;
                if (SyncCheck != null)
                {
                    SyncCheck.Dispose();
                }
                SyncCheck = null;
                BrakeCheck = null;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "Dispose", ex);
            }
        }

        #endregion
    }
}
