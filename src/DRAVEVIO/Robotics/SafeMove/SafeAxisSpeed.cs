namespace DRAVEVIO.Robotics.SafeMove
{
    using DRAVEVIO.Robotics.Tps.Resources;
    using System;
    using System.Xml;

    /// <summary>
    /// Axis speed limit settings, read from the joint speed element's attributes.
    /// </summary>
    public class SafeAxisSpeed : XmlAttributeReader
    {
        private string fx;
        private int fy;

        public string StopMode
        {
            get
            {
                return this.fx;
            }
            private set
            {
                this.fx = value;
            }
        }
        public int InputId
        {
            get
            {
                return this.fy;
            }
            private set
            {
                this.fy = value;
            }
        }

        public SafeAxisSpeed(XmlReader reader)
        {
            try
            {
                this.StopMode = base.ReadAttributeValue(reader, "Stop", "STOP1");
                this.InputId = base.ReadAttributeValue(reader, "Input_ID", 0);
            }
            catch (Exception exception)
            {
                ExceptionHandler.ReThrowException(this, "SafeAxisSpeed", exception);
            }
        }
    }
}
