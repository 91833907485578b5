/*
 * Holds the stop mode and input id read from the attributes of the reader's current element, with
 * "STOP1" and 0 when they are missing; no child elements are read.
 */
namespace DRAVEVIO.Robotics.SafeMove
{
    using DRAVEVIO.Robotics.Tps.Resources;
    using System;
    using System.Xml;

    public class SafeAxisSpeed : XmlAttributeReader
    {
        private string _stopMode;
        private int _inputId;

        public string StopMode
        {
            get
            {
                return this._stopMode;
            }
            private set
            {
                this._stopMode = value;
            }
        }
        public int InputId
        {
            get
            {
                return this._inputId;
            }
            private set
            {
                this._inputId = value;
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
                // Failures go to ReThrowException with the constructor name as context, as in the
                // other supervision readers.
                ExceptionHandler.ReThrowException(this, "SafeAxisSpeed", exception);
            }
        }
    }
}
