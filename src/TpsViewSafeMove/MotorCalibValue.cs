/*
 * Builds one joint's calibration entry from the attributes of an XML node, reading JointID and the
 * safety offset from Cal_Offset. JointName and RobotCalibOffs are left for the caller to set, and
 * ValuesEqual then compares the two offsets.
 */
using System;
using System.Xml;
using DRAVEVIO.Robotics.SafeMove;

namespace TpsViewSafeMove
{
    public class MotorCalibValue : XmlAttributeReader
    {
        public int JointID { get; set; }
        public string JointName { get; set; }
        public double SafetyCalibOffs { get; private set; }
        public double RobotCalibOffs { get; set; }
        /// <summary>
        /// The tolerance is 0.01: for example, 1.234 against 1.240 differs by 0.006 and counts as
        /// equal, but 1.23 against 1.25 does not.
        /// </summary>
        public bool ValuesEqual { get { return (Math.Abs(SafetyCalibOffs - RobotCalibOffs) < 0.01); } }

        public MotorCalibValue(XmlReader reader)
        {
            try
            {
                // The fields are reset before reading, so any attribute that is absent keeps these
                // zero or empty values.
                JointID = 0;
                SafetyCalibOffs = 0;
                RobotCalibOffs = 0;
                JointName = "";

                JointID = ReadAttributeValue(reader, "JointID", 0);
                SafetyCalibOffs = ReadAttributeValue(reader, "Cal_Offset", 0.0);
            }
            catch (Exception ex)
            {
                DRAVEVIO.Robotics.Tps.Resources.ExceptionHandler.ReThrowException(this, "MotorCalibValue", ex);
            }
        }
    }

}
