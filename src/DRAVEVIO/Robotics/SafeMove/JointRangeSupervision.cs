namespace DRAVEVIO.Robotics.SafeMove
{
    using DRAVEVIO.Robotics.Controllers.RapidDomain;
    using DRAVEVIO.Robotics.Tps.Resources;
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Xml;

    /// <summary>
    /// Joint range supervision: value sets kept sorted by RangeId, plus a list of the IDs that are
    /// always active.
    /// </summary>
    public class JointRangeSupervision : XmlAttributeReader, IDisposable
    {
        private string fl;
        private List<JointRangeValueSet> fm;
        private string fn;

        public string StopMode
        {
            get
            {
                return this.fl;
            }
            private set
            {
                this.fl = value;
            }
        }
        public List<JointRangeValueSet> JointRangeValueSets
        {
            get
            {
                return this.fm;
            }
            private set
            {
                this.fm = value;
            }
        }
        public string PermanentActivated
        {
            get
            {
                return this.fn;
            }
            private set
            {
                this.fn = value;
            }
        }

        public JointRangeSupervision(XmlReader reader)
        {
            try
            {
                this.JointRangeValueSets = new List<JointRangeValueSet>(8);
                this.PermanentActivated = string.Empty;
                this.StopMode = base.ReadAttributeValue(reader, "Stop", "STOP1");
                XmlReader reader2 = reader.ReadSubtree();
                while (reader2.Read())
                {
                    if ((reader2.NodeType == XmlNodeType.Element) && (reader2.Name == "ValueSet"))
                    {
                        JointRangeValueSet item = new JointRangeValueSet(reader2);
                        bool flag = true;
                        // Insertion sort: each new set goes before the first set with a larger
                        // RangeId. Equal IDs keep their document order, so the indexer returns the
                        // earliest one.
                        for (int i = 0; i < this.JointRangeValueSets.Count; i++)
                        {
                            if (this.JointRangeValueSets[i].RangeId > item.RangeId)
                            {
                                this.JointRangeValueSets.Insert(i, item);
                                flag = false;
                                break;
                            }
                        }
                        if (flag)
                        {
                            this.JointRangeValueSets.Add(item);
                        }
                    }
                }
                StringBuilder builder = new StringBuilder();
                // Only range IDs 1 to 8 are checked. A set with another ID never appears in
                // PermanentActivated.
                for (int j = 1; j <= 8; j++)
                {
                    JointRangeValueSet jointRangeValueSet = this[j];
                    // Input ID 0x63 marks a set as always active, which is the same test used in
                    // UpdateRangeTracking.
                    if ((jointRangeValueSet != null) && (jointRangeValueSet.InputId == 0x63))
                    {
                        builder.Append(string.Format("{0}, ", jointRangeValueSet.RangeId));
                    }
                }
                if (builder.Length > 0)
                {
                    // Drops the trailing ", ". For example, sets 2 and 5 give "2, 5". If none
                    // match, the value stays empty.
                    builder.Length -= 2;
                    this.PermanentActivated = builder.ToString();
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.ReThrowException(this, "JointRangeSupervision", exception);
            }
        }

        public JointRangeValueSet this[int rangeId]
        {
            get
            {
                try
                {
                    foreach (JointRangeValueSet set in this.JointRangeValueSets)
                    {
                        if ((set != null) && (set.RangeId == rangeId))
                        {
                            return set;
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
        /// Sets that are activated or always active do full range tracking. All others only refresh
        /// their joint values.
        /// </summary>
        public void UpdateRangeTracking(JointTarget jointTarget)
        {
            try
            {
                foreach (JointRangeValueSet set in this.JointRangeValueSets)
                {
                    if (set.Activated || (set.InputId == 0x63))
                    {
                        foreach (AdvJointRange range in set.JointRanges)
                        {
                            range.UpdateRangeTracking(jointTarget);
                        }
                        continue;
                    }
                    foreach (AdvJointRange range2 in set.JointRanges)
                    {
                        range2.UpdateValue(jointTarget);
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.ReThrowException(this, "UpdateRangeTracking", exception);
            }
        }

        public void Dispose()
        {
            try
            {
                if (this.JointRangeValueSets != null)
                {
                    foreach (JointRangeValueSet set in this.JointRangeValueSets)
                    {
                        set.Dispose();
                    }
                    this.JointRangeValueSets.Clear();
                    this.JointRangeValueSets = null;
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.HandleException(this, "Dispose", exception);
            }
        }

        public class JointRangeValueSet : XmlAttributeReader, IDisposable
        {
            private bool fo;
            private int fp;
            private bool fq;
            private int fr;
            private List<AdvJointRange> fs;

            public bool Activated
            {
                get
                {
                    return this.fo;
                }
                set
                {
                    this.fo = value;
                }
            }
            public int RangeId
            {
                get
                {
                    return this.fp;
                }
                private set
                {
                    this.fp = value;
                }
            }
            public bool AllowInside
            {
                get
                {
                    return this.fq;
                }
                private set
                {
                    this.fq = value;
                }
            }
            public int InputId
            {
                get
                {
                    return this.fr;
                }
                private set
                {
                    this.fr = value;
                }
            }
            public List<AdvJointRange> JointRanges
            {
                get
                {
                    return this.fs;
                }
                private set
                {
                    this.fs = value;
                }
            }

            /// <summary>
            /// RangeId comes from the ValueSetID attribute. A missing ValueSetID or Input_ID gives
            /// 0, and a missing AllowInside gives false.
            /// </summary>
            public JointRangeValueSet(XmlReader reader)
            {
                try
                {
                    this.RangeId = base.ReadAttributeValue(reader, "ValueSetID", 0);
                    this.AllowInside = base.ReadAttributeValue(reader, "AllowInside", false);
                    this.InputId = base.ReadAttributeValue(reader, "Input_ID", 0);
                    this.JointRanges = new List<AdvJointRange>(8);
                    // Every set starts inactive. Activated is public, so other code switches it on
                    // later.
                    this.Activated = false;
                    XmlReader reader2 = reader.ReadSubtree();
                    while (reader2.Read())
                    {
                        if ((reader2.NodeType == XmlNodeType.Element) && (reader2.Name == "JointRange"))
                        {
                            AdvJointRange item = new AdvJointRange(reader2);
                            this.JointRanges.Add(item);
                        }
                    }
                }
                catch (Exception exception)
                {
                    ExceptionHandler.ReThrowException(this, "JointRangeValueSet", exception);
                }
            }

            /// <summary>
            /// Returns the first range with a matching JointID, or null when none matches.
            /// </summary>
            public AdvJointRange this[int jointId]
            {
                get
                {
                    try
                    {
                        foreach (AdvJointRange range in this.JointRanges)
                        {
                            if ((range != null) && (range.JointID == jointId))
                            {
                                return range;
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

            public void UpdateJointValue(JointTarget jointTarget)
            {
                try
                {
                    foreach (AdvJointRange range in this.JointRanges)
                    {
                        range.UpdateValue(jointTarget);
                    }
                }
                catch (Exception exception)
                {
                    ExceptionHandler.ReThrowException(this, "UpdateJointValue", exception);
                }
            }

            public void Dispose()
            {
                try
                {
                    if (this.JointRanges != null)
                    {
                        this.JointRanges.Clear();
                        this.JointRanges = null;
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
