using System;
using System.Xml;
using DRAVEVIO.Robotics.Controllers.RapidDomain;

namespace DRAVEVIO.Robotics.SafeMove
{
    /// <summary>
    /// Advanced limit on a axis of a robot
    /// </summary>
    public class AdvJointRange : JointRange
    {
        #region Constructors (2) 

        /// <summary>
        /// TrackingMin starts above and TrackingMax below any expected axis value, so the first
        /// sample replaces both; until then min is greater than max.
        /// </summary>
        public AdvJointRange()
        {
            this.TrackingMin =  9000000000.0;
            this.TrackingMax = -9000000000.0;
            this.Activated = true;
            this.Value = 0.0;
        }

        /// <summary>
        /// Same tracking start values as the default constructor, applied after the base class
        /// reads the range attributes.
        /// </summary>
        public AdvJointRange(XmlReader reader)
            : base(reader)
        {
            this.TrackingMin = 9000000000.0;
            this.TrackingMax = -9000000000.0;
            this.Activated = true;
            this.Value = 0.0;
        } 

        #endregion Constructors 

        #region Properties (4) 

        /// <summary>
        /// Tracking of the min value on an axis
        /// </summary>
        public double TrackingMin { get; set; }

        /// <summary>
        /// Tracking of the max value on an axis
        /// </summary>
        public double TrackingMax { get; set; }

        /// <summary>
        /// Current value on an axis
        /// </summary>
        public double Value { get; set; }

        /// <summary>
        /// Should the limit be used
        /// </summary>
        public bool Activated { get; set; } 

        #endregion Properties 

        #region Public Methods (2) 

        /// <summary>
        /// Sets the current value and widens the tracked range; for example values 10, -5, 3 leave
        /// min -5 and max 10.
        /// </summary>
        public void UpdateRangeTracking(JointTarget jointTarget)
        {
            try
            {
                this.Value = GetJointValue(jointTarget);
                this.TrackingMin = Math.Min(this.TrackingMin, this.Value);
                this.TrackingMax = Math.Max(this.TrackingMax, this.Value);
            }
            catch (Exception ex)
            {
                Tps.Resources.ExceptionHandler.ReThrowException(this, "UpdateRangeTracking", ex);
            }
        }

        /// <summary>
        /// Changes only the current value and leaves the tracked min and max as they are.
        /// </summary>
        public void UpdateValue(JointTarget jointTarget)
        {
            try
            {
                this.Value = GetJointValue(jointTarget);
            }
            catch (Exception ex)
            {
                Tps.Resources.ExceptionHandler.ReThrowException(this, "UpdateValue", ex);
            }
        } 

        #endregion

        #region Private Methods (1) 

        /// <summary>
        /// Joints 1 to 6 map to robot axes and 7 to 12 to external axes a to f; any other ID
        /// returns 0.
        /// </summary>
        private double GetJointValue(JointTarget joint)
        {
            switch (JointID)
            {
                    //rapid: rax_1 joint 1, rax_2 joint 2, rax_3 joint 3, rax_4 joint 4, rax_5 joint 5, rax_6 joint 6,eax_a joint 7, eax_b joint 8
                    //         eax_c joint 9, eax_d joint 10, eax_e joint 11, eax_f joint 12

                case 1: return (joint.RobAx.Rax_1);
                case 2: return (joint.RobAx.Rax_2);
                case 3: return (joint.RobAx.Rax_3);
                case 4: return (joint.RobAx.Rax_4);
                case 5: return (joint.RobAx.Rax_5);
                case 6: return (joint.RobAx.Rax_6);
                case 7: return (joint.ExtAx.Eax_a);
                case 8: return (joint.ExtAx.Eax_b);
                case 9: return (joint.ExtAx.Eax_c);
                case 10: return (joint.ExtAx.Eax_d);
                case 11: return (joint.ExtAx.Eax_e);
                case 12: return (joint.ExtAx.Eax_f);
            }
            return 0;
        } 

        #endregion
    }
}
