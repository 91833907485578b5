/*
 * Holds one zone vertex read from the attributes of the reader's current Pos element: its id and X
 * and Y coordinates, with 0 and 0.0 when attributes are missing. There is no Z here; the zone's
 * height comes from ZoneParameter's Pos_Z_lower and Pos_Z_upper.
 */
namespace DRAVEVIO.Robotics.SafeMove
{
    using DRAVEVIO.Robotics.Tps.Resources;
    using System;
    using System.Xml;

    public class ZonePosition : XmlAttributeReader
    {
        private int _posId;
        private double _x;
        private double _y;

        public int PosID
        {
            get
            {
                return this._posId;
            }
            private set
            {
                this._posId = value;
            }
        }
        public double X
        {
            get
            {
                return this._x;
            }
            private set
            {
                this._x = value;
            }
        }
        public double Y
        {
            get
            {
                return this._y;
            }
            private set
            {
                this._y = value;
            }
        }

        public ZonePosition(XmlReader reader)
        {
            try
            {
                // PosID is what ZoneParameter's indexer matches, so vertices missing it all become
                // 0 and only the first of them can be found.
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
