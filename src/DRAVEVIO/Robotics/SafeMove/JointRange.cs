using System;
using System.Xml;

namespace DRAVEVIO.Robotics.SafeMove
{
    /// <summary>
    /// Limit on a axis of a robot
    /// </summary>
    public class JointRange : XmlAttributeReader
    {
        #region Constructors (2) 

        /// <summary>
        /// An all-zero range for joint 0, not inverted.
        /// </summary>
        public JointRange()
        {
            this.JointID = 0;
            this.LowerLimit = 0.0;
            this.UpperLimit = 0.0;
            this.Invert = false;
        }

        public JointRange(XmlReader reader)
        {
            try
            {
                this.JointID = ReadAttributeValue(reader, "JointID", 0);
                this.LowerLimit = ReadAttributeValue(reader, "LowerLimit", 0.0);
                this.UpperLimit = ReadAttributeValue(reader, "UpperLimit", 0.0);
                // The XML attribute Invert fills Invert, so a true value makes this range the
                // only unsafe region.
                this.Invert = ReadAttributeValue(reader, "Invert", false);
            }
            catch (Exception ex)
            {
                Tps.Resources.ExceptionHandler.ReThrowException(this, "JointRange", ex);
            }
        } 

        #endregion Constructors 

        #region Properties (4) 

        /// <summary>
        /// Joint identification, 1-6 mechanical arms, a-f external mechanical axis.
        /// </summary>
        public int JointID { get; private set; }

        /// <summary>
        /// Lower limit for the axis
        /// </summary>
        public Double LowerLimit { get; private set; }

        /// <summary>
        /// Upper limit for the axis
        /// </summary>
        public Double UpperLimit { get; private set; }

        /// <summary>
        /// Invert the range in such way that this is the only unsafe region.
        /// </summary>
        public bool Invert { get; private set; } 

        #endregion Properties
    }
}
