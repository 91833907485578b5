namespace DRAVEVIO.Robotics.SafeMove
{
    using DRAVEVIO.Robotics.Tps.Resources;
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Xml;

    /// <summary>
    /// Tool zone supervision: zones kept sorted by ZoneID, plus a list of the zone IDs that are
    /// always active.
    /// </summary>
    public class ToolZoneSupervision : XmlAttributeReader, IDisposable
    {
        private string gc;
        private bool gd;
        private List<ZoneParameter> ge;
        private string gf;

        public string StopMode
        {
            get
            {
                return this.gc;
            }
            private set
            {
                this.gc = value;
            }
        }
        public bool BreakEarly
        {
            get
            {
                return this.gd;
            }
            private set
            {
                this.gd = value;
            }
        }
        public List<ZoneParameter> Zones
        {
            get
            {
                return this.ge;
            }
            private set
            {
                this.ge = value;
            }
        }
        public string PermanentActivated
        {
            get
            {
                return this.gf;
            }
            private set
            {
                this.gf = value;
            }
        }

        public ToolZoneSupervision(XmlReader reader)
        {
            try
            {
                this.Zones = new List<ZoneParameter>(8);
                this.PermanentActivated = string.Empty;
                this.StopMode = base.ReadAttributeValue(reader, "Stop", "STOP1");
                // Only the exact text "enabled" counts as true. Any other value, or a missing
                // attribute, gives false.
                this.BreakEarly = base.ReadAttributeValue(reader, "BrakeEarly") == "enabled";
                XmlReader reader2 = reader.ReadSubtree();
                while (reader2.Read())
                {
                    if ((reader2.NodeType == XmlNodeType.Element) && (reader2.Name == "Zone"))
                    {
                        ZoneParameter item = new ZoneParameter(reader2);
                        bool flag = true;
                        for (int i = 0; i < this.Zones.Count; i++)
                        {
                            // Ordinal string order is used, so "10" sorts before "2". Equal IDs
                            // keep their document order.
                            if (string.CompareOrdinal(this.Zones[i].ZoneID, item.ZoneID) > 0)
                            {
                                this.Zones.Insert(i, item);
                                flag = false;
                                break;
                            }
                        }
                        if (flag)
                        {
                            this.Zones.Add(item);
                        }
                    }
                }
                StringBuilder builder = new StringBuilder();
                // IDs 1 to 8 are looked up by their decimal text. A zone whose ID is outside that
                // range, or written with leading zeros, is never listed.
                for (int j = 1; j <= 8; j++)
                {
                    ZoneParameter zoneParameter = this[j];
                    // Input ID 0x63 marks a zone as always active.
                    if ((zoneParameter != null) && (zoneParameter.InputId == 0x63))
                    {
                        builder.Append(string.Format("{0}, ", zoneParameter.ZoneID));
                    }
                }
                if (builder.Length > 0)
                {
                    // Drops the trailing ", ". For example, zones 1 and 3 give "1, 3".
                    builder.Length -= 2;
                    this.PermanentActivated = builder.ToString();
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.ReThrowException(this, "ToolZoneSupervision", exception);
            }
        }

        /// <summary>
        /// Matches the ZoneID string against the integer formatted with "G". Returns the first
        /// match, or null.
        /// </summary>
        public ZoneParameter this[int zoneId]
        {
            get
            {
                try
                {
                    foreach (ZoneParameter parameter in this.Zones)
                    {
                        if ((parameter != null) && ((parameter.ZoneID != null) && (parameter.ZoneID == zoneId.ToString("G"))))
                        {
                            return parameter;
                        }
                    }
                }
                catch (Exception exception)
                {
                    ExceptionHandler.ReThrowException(this, "this.get", exception);
                }
                return null;
            }
        }

        public void Dispose()
        {
            try
            {
                if (this.Zones != null)
                {
                    for (int i = 0; i < this.Zones.Count; i++)
                    {
                        this.Zones[i].Dispose();
                        this.Zones[i] = null;
                    }
                    this.Zones.Clear();
                    this.Zones = null;
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.HandleException(this, "Dispose", exception);
            }
        }

        /// <summary>
        /// A single zone: a polygon of corner positions, an optional Z band, an optional tool
        /// orientation, and extra joint ranges.
        /// </summary>
        public class ZoneParameter : XmlAttributeReader, IDisposable
        {
            private string gg;
            private string gh;
            private bool gi;
            private int gj;
            private bool gk;
            private string gl;
            private double gm;
            private double gn;
            private List<ZonePosition> go;
            private ToolOrientation gp;
            private List<JointRange> gq;
            private bool gr;

            public string ZoneID
            {
                get
                {
                    return this.gg;
                }
                private set
                {
                    this.gg = value;
                }
            }
            public string Description
            {
                get
                {
                    return this.gh;
                }
                set
                {
                    this.gh = value;
                }
            }
            public bool AllowInside
            {
                get
                {
                    return this.gi;
                }
                private set
                {
                    this.gi = value;
                }
            }
            public int InputId
            {
                get
                {
                    return this.gj;
                }
                private set
                {
                    this.gj = value;
                }
            }
            /// <summary>
            /// This throws once Dispose has nulled ZonePositions.
            /// </summary>
            public int VertexCount
            {
                get
                {
                    return this.ZonePositions.Count;
                }
            }
            public bool IncludeElbow
            {
                get
                {
                    return this.gk;
                }
                private set
                {
                    this.gk = value;
                }
            }
            public string MaxSpeed
            {
                get
                {
                    return this.gl;
                }
                private set
                {
                    this.gl = value;
                }
            }
            public double Pos_Z_lower
            {
                get
                {
                    return this.gm;
                }
                private set
                {
                    this.gm = value;
                }
            }
            public double Pos_Z_upper
            {
                get
                {
                    return this.gn;
                }
                private set
                {
                    this.gn = value;
                }
            }
            public List<ZonePosition> ZonePositions
            {
                get
                {
                    return this.go;
                }
                private set
                {
                    this.go = value;
                }
            }
            public ToolOrientation ToolOrient
            {
                get
                {
                    return this.gp;
                }
                private set
                {
                    this.gp = value;
                }
            }
            public List<JointRange> ExtJointRanges
            {
                get
                {
                    return this.gq;
                }
                private set
                {
                    this.gq = value;
                }
            }
            public bool Activated
            {
                get
                {
                    return this.gr;
                }
                set
                {
                    this.gr = value;
                }
            }

            public ZoneParameter(XmlReader reader)
            {
                try
                {
                    this.Description = string.Empty;
                    this.Pos_Z_lower = 0.0;
                    this.Pos_Z_upper = 0.0;
                    this.ZonePositions = new List<ZonePosition>(8);
                    this.ExtJointRanges = new List<JointRange>(3);
                    this.ToolOrient = null;
                    // A missing ZoneID gives "0", which no lookup for IDs 1 to 8 will match.
                    this.ZoneID = base.ReadAttributeValue(reader, "ZoneID", "0");
                    this.AllowInside = base.ReadAttributeValue(reader, "AllowInside", false);
                    this.InputId = base.ReadAttributeValue(reader, "Input_ID", 0);
                    this.IncludeElbow = base.ReadAttributeValue(reader, "IncludeElbow", false);
                    this.MaxSpeed = base.ReadAttributeValue(reader, "MaxSpeed", "0");
                    XmlReader reader2 = reader.ReadSubtree();
                    while (reader2.Read())
                    {
                        if (reader2.NodeType == XmlNodeType.Element)
                        {
                            string str2 = reader2.Name;
                            if (str2 != null)
                            {
                                if (!(str2 == "Dimension_Z"))
                                {
                                    if (str2 == "Pos")
                                    {
                                        ZonePosition item = new ZonePosition(reader2);
                                        this.ZonePositions.Add(item);
                                    }
                                    else if (str2 == "ToolOrient")
                                    {
                                        // Only the first ToolOrient element is kept.
                                        if (this.ToolOrient == null)
                                        {
                                            this.ToolOrient = new ToolOrientation(reader2, string.Empty);
                                        }
                                    }
                                    else if (str2 == "Range")
                                    {
                                        JointRange range = new JointRange(reader2);
                                        this.ExtJointRanges.Add(range);
                                    }
                                }
                                else
                                {
                                    // These attributes are read through the outer reader, which is
                                    // now positioned on the Dimension_Z element, so the Z limits
                                    // come from that element.
                                    this.Pos_Z_lower = base.ReadAttributeValue(reader, "Pos_Z_lower", 0.0);
                                    this.Pos_Z_upper = base.ReadAttributeValue(reader, "Pos_Z_upper", 0.0);
                                }
                            }
                        }
                    }
                }
                catch (Exception exception)
                {
                    ExceptionHandler.ReThrowException(this, "ZoneParameter", exception);
                }
            }

            public ZonePosition this[int posId]
            {
                get
                {
                    try
                    {
                        foreach (ZonePosition position in this.ZonePositions)
                        {
                            if ((position != null) && (position.PosID == posId))
                            {
                                return position;
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        ExceptionHandler.ReThrowException(this, "this.get", exception);
                    }
                    return null;
                }
            }

            public void Dispose()
            {
                try
                {
                    if (this.ZonePositions != null)
                    {
                        this.ZonePositions.Clear();
                        this.ZonePositions = null;
                    }
                    if (this.ExtJointRanges != null)
                    {
                        this.ExtJointRanges.Clear();
                        this.ExtJointRanges = null;
                    }
                }
                catch (Exception exception)
                {
                    ExceptionHandler.HandleException(this, "Dispose", exception);
                }
            }
        }
    }
}
