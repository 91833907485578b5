using System;
using System.Xml;

namespace DRAVEVIO.Robotics.SafeMove
{
    /// <summary>
    /// Limit on a axis of a robot
    /// </summary>
    public class JointLimit : XmlAttributeReader
    {
        #region Constructors (3) 

        /// <summary>
        /// Stores the bounds as given; nothing checks that the lower bound is below the upper one.
        /// </summary>
        public JointLimit(int jointID, double lowerBound, double upperBound)
        {
            this.JointID = jointID;
            this.LowerBound = lowerBound;
            this.UpperBound = upperBound;
        }

        public JointLimit()
        {
            this.JointID = 0;
            this.UpperBound = 0.0;
            this.LowerBound = 0.0;
        }

        /// <summary>
        /// Any attribute left out reads as 0, so a missing bound gives a limit at zero.
        /// </summary>
        public JointLimit(XmlReader reader)
        {
            try
            {
                this.JointID = ReadAttributeValue(reader, "JointID", 0);
                this.UpperBound = ReadAttributeValue(reader, "Upper_Bound", 0.0);
                this.LowerBound = ReadAttributeValue(reader, "Lower_Bound", 0.0);
            }
            catch (Exception ex)
            {
                Tps.Resources.ExceptionHandler.ReThrowException(this, "JointLimit", ex);
            }
        } 

        #endregion Constructors 

        #region Properties (4) 

        /// <summary>
        /// Joint identification, 1-6 mechanical arms, a-f external mechanical axis.
        /// </summary>
        public int JointID { get; set; }

        /// <summary>
        /// Upper limit for the axis
        /// </summary>
        public double UpperBound { get; set; }

        /// <summary>
        /// Lower limit for the axis
        /// </summary>
        public double LowerBound { get; set; } 

        #endregion Properties

        /// <summary>
        /// One shared instance with settable properties; a change made through it shows up wherever
        /// Empty is used.
        /// </summary>
        public static readonly JointLimit Empty = new JointLimit();
    }
}
