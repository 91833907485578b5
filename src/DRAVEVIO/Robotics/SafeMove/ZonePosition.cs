namespace DRAVEVIO.Robotics.SafeMove
{
    using DRAVEVIO.Robotics.Tps.Resources;
    using System;
    using System.Xml;

    /// <summary>
    /// A single zone corner in the plane. Missing attributes read as 0.
    /// </summary>
    public class ZonePosition : XmlAttributeReader
    {
        private int gs;
        private double gt;
        private double gu;

        public int PosID
        {
            get
            {
                return this.gs;
            }
            private set
            {
                this.gs = value;
            }
        }
        public double X
        {
            get
            {
                return this.gt;
            }
            private set
            {
                this.gt = value;
            }
        }
        public double Y
        {
            get
            {
                return this.gu;
            }
            private set
            {
                this.gu = value;
            }
        }

        public ZonePosition(XmlReader reader)
        {
            try
            {
                this.PosID = base.ReadAttributeValue(reader, "PosID", 0);
                this.X = base.ReadAttributeValue(reader, "Pos_X", 0.0);
                this.Y = base.ReadAttributeValue(reader, "Pos_Y", 0.0);
            }
            catch (Exception exception)
            {
                ExceptionHandler.ReThrowException(this, "ZonePosition", exception);
            }
        }
    }
}
