/*
 * Builds the whole supervision configuration by reading the given XML to its end and creating one
 * object per recognised section: tool zones, standstill, joint ranges, and within
 * Speed_Supervision the flange and joint speed settings. Each section's constructor consumes its
 * own subtree, so the outer loop continues after it; the first occurrence of each section wins and
 * later duplicates are skipped. Sections that never appear stay null, so callers must check each
 * property.
 */
namespace DRAVEVIO.Robotics.SafeMove
{
    using DRAVEVIO.Robotics.Tps.Resources;
    using System;
    using System.Xml;

    public class SuperVision : IDisposable
    {
        private ToolZoneSupervision _stz;
        private StandstillSupervision _sst;
        private JointRangeSupervision _sar;
        private SafeAxisSpeed _sas;
        private SafeToolSpeed _sts;

        public ToolZoneSupervision STZ
        {
            get
            {
                return this._stz;
            }
            private set
            {
                this._stz = value;
            }
        }
        public StandstillSupervision SST
        {
            get
            {
                return this._sst;
            }
            private set
            {
                this._sst = value;
            }
        }
        public JointRangeSupervision SAR
        {
            get
            {
                return this._sar;
            }
            private set
            {
                this._sar = value;
            }
        }
        public SafeAxisSpeed SAS
        {
            get
            {
                return this._sas;
            }
            private set
            {
                this._sas = value;
            }
        }
        public SafeToolSpeed STS
        {
            get
            {
                return this._sts;
            }
            private set
            {
                this._sts = value;
            }
        }

        public SuperVision(XmlReader reader)
        {
            try
            {
                // Explicit nulls mark every section absent until its element is met; the null
                // checks below depend on them.
                this.STZ = null;
                this.SST = null;
                this.SAR = null;
                this.SAS = null;
                this.STS = null;
                // Reads every remaining node, not just direct children, so a section is recognised
                // at any depth.
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        string elementName;
                        if (((elementName = reader.Name) != null) && (elementName == "ToolZone_Supervision"))
                        {
                            // A duplicate section is not constructed, so the outer loop then walks
                            // its children like any other nodes.
                            if (this.STZ == null)
                            {
                                this.STZ = new ToolZoneSupervision(reader);
                            }
                        }
                        else
                        {
                            XmlReader speedReader;
                            if ((elementName != null) && (elementName == "Standstill_Supervision"))
                            {
                                if (this.SST == null)
                                {
                                    this.SST = new StandstillSupervision(reader);
                                }
                            }
                            else if ((elementName != null) && (elementName == "JointRange_Supervision"))
                            {
                                if (this.SAR == null)
                                {
                                    this.SAR = new JointRangeSupervision(reader);
                                }
                            }
                            else if (((elementName != null) && (elementName == "Speed_Supervision")) && ((speedReader = reader.ReadSubtree()) != null))
                            {
                                while (speedReader.Read())
                                {
                                    if (speedReader.NodeType == XmlNodeType.Element)
                                    {
                                        string speedElementName;
                                        if (((speedElementName = speedReader.Name) != null) && (speedElementName == "Flange_Supervision"))
                                        {
                                            if (this.STS == null)
                                            {
                                                // This is given the outer reader, not speedReader. Both
                                                // sit on the same node, so its attributes are the
                                                // flange element's.
                                                this.STS = new SafeToolSpeed(reader);
                                            }
                                            // Skips the joint-speed check, since this element
                                            // already matched the flange name.
                                            continue;
                                        }
                                        if (((speedElementName != null) && (speedElementName == "JointSpeed_Supervision")) && (this.SAS == null))
                                        {
                                            // Gets the outer reader for the same reason as STS
                                            // above.
                                            this.SAS = new SafeAxisSpeed(reader);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.ReThrowException(this, "SuperVision", exception);
            }
        }

        /// <summary>
        /// Only the three disposable sections are disposed; the speed settings just have their
        /// references dropped. Every property is nulled, so a second call does nothing, and errors
        /// go to HandleException.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (this.STZ != null)
                {
                    this.STZ.Dispose();
                }
                this.STZ = null;
                if (this.SST != null)
                {
                    this.SST.Dispose();
                }
                this.SST = null;
                if (this.SAR != null)
                {
                    this.SAR.Dispose();
                }
                this.SAR = null;
                this.SAS = null;
                this.STS = null;
            }
            catch (Exception exception)
            {
                ExceptionHandler.HandleException(this, "Dispose", exception);
            }
        }
    }
}
