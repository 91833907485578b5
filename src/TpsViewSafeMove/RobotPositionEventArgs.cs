/*
 * Event data that carries one robot JointTarget, which is fixed when the object is constructed
 * because its setter is private.
 */
using System;

namespace TpsViewSafeMove
{
    public class RobotPositionEventArgs : EventArgs
    {
        public DRAVEVIO.Robotics.Controllers.RapidDomain.JointTarget JointTarget { get; private set; }

        public RobotPositionEventArgs(DRAVEVIO.Robotics.Controllers.RapidDomain.JointTarget joint)
        {
            JointTarget = joint;
        }

    }
}
