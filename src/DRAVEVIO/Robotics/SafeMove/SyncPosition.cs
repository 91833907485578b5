using System;
using System.Xml;
using DRAVEVIO.Robotics.Tps.Resources;

namespace DRAVEVIO.Robotics.SafeMove
{
    /// <summary>
    /// Represents the position of a manipulator defined for synchronization.
    /// </summary>
    /// <remarks>All joints must be synchronized in certain configurations.</remarks>
    /// <example>
    /// <SyncPosition JointID="1" JointValue="0"/>
    /// <SyncPosition JointID="2" JointValue="0"/>
    /// <SyncPosition JointID="3" JointValue="8"/>
    /// <SyncPosition JointID="4" JointValue="0"/>
    /// <SyncPosition JointID="5" JointValue="30"/>
    /// <SyncPosition JointID="6" JointValue="0"/>
    /// </example>
    public class SyncPosition : XmlAttributeReader
    {
        #region Member Variables
        private int _jointId;
        private double _jointValue;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the joint id.
        /// </summary>
        /// <value>The joint id.</value>
        public int JointID
        {
            get { return _jointId; }
            private set { _jointId = value; }
        }

        /// <summary>
        /// Gets or sets the joint value.
        /// </summary>
        /// <value>The joint value.</value>
        public double JointValue
        {
            get { return _jointValue; }
            private set { _jointValue = value; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="SyncPosition"/> class.
        /// </summary>
        public SyncPosition()
        {
            JointID = 0;
            JointValue = 0.0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SyncPosition"/> class.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public SyncPosition(XmlReader reader)
        {
            try
            {
                JointID = ReadAttributeValue(reader, "JointID", 0);
                JointValue = ReadAttributeValue(reader, "JointValue", 0.0);
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "SyncPosition", ex);
            }
        }
        #endregion
    }
}
