/*
 * Reads stop mode, input id and maximum speed from the attributes of the reader's current element
 * only, falling back to "STOP1", 0 and "250".
 */
namespace DRAVEVIO.Robotics.SafeMove
{
    using DRAVEVIO.Robotics.Tps.Resources;
    using System;
    using System.Xml;

    public class SafeToolSpeed : XmlAttributeReader
    {
        private string _stopMode;
        private int _inputId;
        /// <summary>
        /// Kept as the raw attribute text; nothing here parses it, so a non-numeric value is stored
        /// unchanged.
        /// </summary>
        private string _maxSpeed;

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
        public string MaxSpeed
        {
            get
            {
                return this._maxSpeed;
            }
            private set
            {
                this._maxSpeed = value;
            }
        }

        public SafeToolSpeed(XmlReader reader)
        {
            try
            {
                this.StopMode = base.ReadAttributeValue(reader, "Stop", "STOP1");
                this.InputId = base.ReadAttributeValue(reader, "Input_ID", 0);
                // The "250" fallback differs from the "0" that ZoneParameter uses for its own
                // MaxSpeed attribute.
                this.MaxSpeed = base.ReadAttributeValue(reader, "MaxSpeed", "250");
            }
            catch (Exception exception)
            {
                ExceptionHandler.ReThrowException(this, "SafeToolSpeed", exception);
            }
        }
    }
}
