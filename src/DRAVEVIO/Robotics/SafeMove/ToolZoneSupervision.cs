/*
 * Parses a tool zone supervision element into ZoneParameter objects, each describing one zone by
 * its X-Y vertices, Z limits, optional tool orientation and external joint ranges. The constructor
 * reads Stop and BrakeEarly, collects Zone descendants kept in ordinal ZoneID order, then builds
 * PermanentActivated from zones numbered 1 to 8 whose InputId is 0x63. Zones are looked up by
 * turning an integer id into text and matching ZoneID exactly. Dispose disposes each zone and
 * drops the list, so lookups must not follow it.
 */
namespace DRAVEVIO.Robotics.SafeMove
{
    using DRAVEVIO.Robotics.Tps.Resources;
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Xml;

    public class ToolZoneSupervision : XmlAttributeReader, IDisposable
    {
        private string _stopMode;
        /// <summary>
        /// True only when the BrakeEarly attribute equals "enabled".
        /// </summary>
        private bool _breakEarly;
        private List<ZoneParameter> _zones;
        private string _permanentActivated;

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
        public bool BreakEarly
        {
            get
            {
                return this._breakEarly;
            }
            private set
            {
                this._breakEarly = value;
            }
        }
        public List<ZoneParameter> Zones
        {
            get
            {
                return this._zones;
            }
            private set
            {
                this._zones = value;
            }
        }
        public string PermanentActivated
        {
            get
            {
                return this._permanentActivated;
            }
            private set
            {
                this._permanentActivated = value;
            }
        }

        public ToolZoneSupervision(XmlReader reader)
        {
            try
            {
                this.Zones = new List<ZoneParameter>(8);
                this.PermanentActivated = string.Empty;
                this.StopMode = base.ReadAttributeValue(reader, "Stop", "STOP1");
                // Case-sensitive comparison: "Enabled", "disabled" or any other text gives false.
                this.BreakEarly = base.ReadAttributeValue(reader, "BrakeEarly") == "enabled";
                // Reading this subtree to its end also advances the caller's reader past the
                // supervision element.
                XmlReader zoneReader = reader.ReadSubtree();
                while (zoneReader.Read())
                {
                    if ((zoneReader.NodeType == XmlNodeType.Element) && (zoneReader.Name == "Zone"))
                    {
                        // The zone constructor reads its own subtree from this reader, consuming
                        // its Pos, Dimension_Z, ToolOrient and Range children, so the loop
                        // continues after that Zone.
                        ZoneParameter item = new ZoneParameter(zoneReader);
                        bool addZoneToEnd = true;
                        for (int i = 0; i < this.Zones.Count; i++)
                        {
                            // Ordinal string order, not numeric: reading "2", "10", "1" gives
                            // ["2"], then "10" goes before "2" because '1' < '2', then "1" goes
                            // before "10" as its shorter prefix, ending as ["1", "10", "2"]. Equal
                            // ids keep document order.
                            if (string.CompareOrdinal(this.Zones[i].ZoneID, item.ZoneID) > 0)
                            {
                                this.Zones.Insert(i, item);
                                addZoneToEnd = false;
                                break;
                            }
                        }
                        if (addZoneToEnd)
                        {
                            this.Zones.Add(item);
                        }
                    }
                }
                StringBuilder builder = new StringBuilder();
                // Walks ids 1 to 8 numerically, so the text lists them in that order regardless of
                // list order; a zone whose ZoneID is not the plain decimal form of one of these
                // numbers, such as "01" or "9", never appears.
                for (int j = 1; j <= 8; j++)
                {
                    ZoneParameter zoneParameter = this[j];
                    if ((zoneParameter != null) && (zoneParameter.InputId == 0x63))
                    {
                        builder.Append(string.Format("{0}, ", zoneParameter.ZoneID));
                    }
                }
                if (builder.Length > 0)
                {
                    // Drops the trailing ", "; zones "3" and "7" with InputId 0x63 give "3, 7".
                    // With none, the empty string set at the start remains.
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
        /// Matches ZoneID against zoneId.ToString("G") exactly, so 1 finds "1" but not "01" or "
        /// 1"; returns the first match in sorted order, or null.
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

        /// <summary>
        /// Disposes each zone and clears its slot before clearing the list; nulling the list makes
        /// a second call a no-op, and errors go to HandleException.
        /// </summary>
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
        /// One Zone element with its attributes and child geometry; Activated and Description are
        /// the only members callers can set.
        /// </summary>
        public class ZoneParameter : XmlAttributeReader, IDisposable
        {
            /// <summary>
            /// Kept as text, "0" when the attribute is missing, and used both for sorting and for
            /// indexer lookups.
            /// </summary>
            private string _zoneId;
            private string _description;
            private bool _allowInside;
            private int _inputId;
            private bool _includeElbow;
            /// <summary>
            /// Raw attribute text, "0" by default; nothing here parses it.
            /// </summary>
            private string _maxSpeed;
            /// <summary>
            /// Both Z limits stay 0.0 unless a Dimension_Z child supplies them.
            /// </summary>
            private double _posZLower;
            private double _posZUpper;
            private List<ZonePosition> _zonePositions;
            private ToolOrientation _toolOrient;
            private List<JointRange> _extJointRanges;
            /// <summary>
            /// Publicly settable and false after construction; nothing in the constructor changes
            /// it.
            /// </summary>
            private bool _activated;

            public string ZoneID
            {
                get
                {
                    return this._zoneId;
                }
                private set
                {
                    this._zoneId = value;
                }
            }
            public string Description
            {
                get
                {
                    return this._description;
                }
                set
                {
                    this._description = value;
                }
            }
            public bool AllowInside
            {
                get
                {
                    return this._allowInside;
                }
                private set
                {
                    this._allowInside = value;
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
            /// <summary>
            /// Counts the Pos children read; it must not be read after Dispose has nulled
            /// ZonePositions.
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
                    return this._includeElbow;
                }
                private set
                {
                    this._includeElbow = value;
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
            public double Pos_Z_lower
            {
                get
                {
                    return this._posZLower;
                }
                private set
                {
                    this._posZLower = value;
                }
            }
            public double Pos_Z_upper
            {
                get
                {
                    return this._posZUpper;
                }
                private set
                {
                    this._posZUpper = value;
                }
            }
            public List<ZonePosition> ZonePositions
            {
                get
                {
                    return this._zonePositions;
                }
                private set
                {
                    this._zonePositions = value;
                }
            }
            public ToolOrientation ToolOrient
            {
                get
                {
                    return this._toolOrient;
                }
                private set
                {
                    this._toolOrient = value;
                }
            }
            public List<JointRange> ExtJointRanges
            {
                get
                {
                    return this._extJointRanges;
                }
                private set
                {
                    this._extJointRanges = value;
                }
            }
            public bool Activated
            {
                get
                {
                    return this._activated;
                }
                set
                {
                    this._activated = value;
                }
            }

            public ZoneParameter(XmlReader reader)
            {
                try
                {
                    // Defaults come first so a zone without Dimension_Z, Pos, ToolOrient or Range
                    // children still has empty lists, zero Z limits and a null ToolOrient.
                    this.Description = string.Empty;
                    this.Pos_Z_lower = 0.0;
                    this.Pos_Z_upper = 0.0;
                    this.ZonePositions = new List<ZonePosition>(8);
                    this.ExtJointRanges = new List<JointRange>(3);
                    this.ToolOrient = null;
                    this.ZoneID = base.ReadAttributeValue(reader, "ZoneID", "0");
                    this.AllowInside = base.ReadAttributeValue(reader, "AllowInside", false);
                    this.InputId = base.ReadAttributeValue(reader, "Input_ID", 0);
                    this.IncludeElbow = base.ReadAttributeValue(reader, "IncludeElbow", false);
                    this.MaxSpeed = base.ReadAttributeValue(reader, "MaxSpeed", "0");
                    XmlReader zoneReader = reader.ReadSubtree();
                    while (zoneReader.Read())
                    {
                        if (zoneReader.NodeType == XmlNodeType.Element)
                        {
                            string elementName = zoneReader.Name;
                            if (elementName != null)
                            {
                                // Element names other than Dimension_Z, Pos, ToolOrient and Range,
                                // including the Zone element itself, are skipped.
                                if (!(elementName == "Dimension_Z"))
                                {
                                    if (elementName == "Pos")
                                    {
                                        // Vertices are appended in document order, not sorted by
                                        // PosID; the indexer finds them by PosID.
                                        ZonePosition item = new ZonePosition(zoneReader);
                                        this.ZonePositions.Add(item);
                                    }
                                    else if (elementName == "ToolOrient")
                                    {
                                        // Only the first ToolOrient child is kept; later ones are
                                        // ignored.
                                        if (this.ToolOrient == null)
                                        {
                                            this.ToolOrient = new ToolOrientation(zoneReader, string.Empty);
                                        }
                                    }
                                    else if (elementName == "Range")
                                    {
                                        JointRange range = new JointRange(zoneReader);
                                        this.ExtJointRanges.Add(range);
                                    }
                                }
                                else
                                {
                                    // Reads through the outer reader, which sits on the same
                                    // Dimension_Z node as zoneReader, so these are that element's
                                    // attributes; a later Dimension_Z overwrites earlier values.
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

            /// <summary>
            /// Linear search returning the first vertex with the given PosID, or null.
            /// </summary>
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

            /// <summary>
            /// Clears and nulls both lists; ToolOrient is left as is, and a second call does
            /// nothing.
            /// </summary>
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
