namespace DRAVEVIO.Robotics.SafeMove
{
    using DRAVEVIO.Robotics.Tps.Resources;
    using System;
    using System.Xml;

    /// <summary>
    /// Root of the supervision settings. Each section is built from the first matching element
    /// only, and any section absent from the XML stays null.
    /// </summary>
    public class SuperVision : IDisposable
    {
        private ToolZoneSupervision fg;
        private StandstillSupervision fh;
        private JointRangeSupervision fi;
        private SafeAxisSpeed fj;
        private SafeToolSpeed fk;

        public ToolZoneSupervision STZ
        {
            get
            {
                return this.fg;
            }
            private set
            {
                this.fg = value;
            }
        }
        public StandstillSupervision SST
        {
            get
            {
                return this.fh;
            }
            private set
            {
                this.fh = value;
            }
        }
        public JointRangeSupervision SAR
        {
            get
            {
                return this.fi;
            }
            private set
            {
                this.fi = value;
            }
        }
        public SafeAxisSpeed SAS
        {
            get
            {
                return this.fj;
            }
            private set
            {
                this.fj = value;
            }
        }
        public SafeToolSpeed STS
        {
            get
            {
                return this.fk;
            }
            private set
            {
                this.fk = value;
            }
        }

        public SuperVision(XmlReader reader)
        {
            try
            {
                this.STZ = null;
                this.SST = null;
                this.SAR = null;
                this.SAS = null;
                this.STS = null;
                // Scans every element in the stream. Each section constructor reads from the same
                // reader, so how far it advances decides what this loop sees next.
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        string str;
                        if (((str = reader.Name) != null) && (str == "ToolZone_Supervision"))
                        {
                            // A repeated section element is ignored, so the first occurrence wins.
                            if (this.STZ == null)
                            {
                                this.STZ = new ToolZoneSupervision(reader);
                            }
                        }
                        else
                        {
                            XmlReader readerV;
                            if ((str != null) && (str == "Standstill_Supervision"))
                            {
                                if (this.SST == null)
                                {
                                    this.SST = new StandstillSupervision(reader);
                                }
                            }
                            else if ((str != null) && (str == "JointRange_Supervision"))
                            {
                                if (this.SAR == null)
                                {
                                    this.SAR = new JointRangeSupervision(reader);
                                }
                            }
                            else if (((str != null) && (str == "Speed_Supervision")) && ((readerV = reader.ReadSubtree()) != null))
                            {
                                while (readerV.Read())
                                {
                                    if (readerV.NodeType == XmlNodeType.Element)
                                    {
                                        string str2;
                                        if (((str2 = readerV.Name) != null) && (str2 == "Flange_Supervision"))
                                        {
                                            if (this.STS == null)
                                            {
                                                // This is given the outer reader, not readerV. Both
                                                // sit on the same node, so its attributes are the
                                                // flange element's.
                                                this.STS = new SafeToolSpeed(reader);
                                            }
                                            continue;
                                        }
                                        // As with the flange entry, only the first joint speed
                                        // element is used.
                                        if (((str2 != null) && (str2 == "JointSpeed_Supervision")) && (this.SAS == null))
                                        {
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
                // Any parse failure is passed on with this constructor's name attached, so a
                // partly built object is never returned.
                ExceptionHandler.ReThrowException(this, "SuperVision", exception);
            }
        }

        /// <summary>
        /// SAS and STS hold nothing to dispose, so they are only cleared. Failures here are handled
        /// rather than rethrown.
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
