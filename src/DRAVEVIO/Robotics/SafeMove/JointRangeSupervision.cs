/*
 * Builds a joint-range supervision model from an XML element: the constructor reads the Stop
 * attribute, turns each ValueSet descendant into a JointRangeValueSet kept sorted by RangeId, and
 * then derives PermanentActivated from the sets with ids 1 to 8 whose InputId is 0x63.
 * UpdateRangeTracking later feeds a joint target to every AdvJointRange, choosing tracking or
 * plain value updates per set. Dispose disposes the sets and drops the list, so the indexer and
 * UpdateRangeTracking must not be called after it.
 */
namespace DRAVEVIO.Robotics.SafeMove
{
    using DRAVEVIO.Robotics.Controllers.RapidDomain;
    using DRAVEVIO.Robotics.Tps.Resources;
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Xml;

    public class JointRangeSupervision : XmlAttributeReader, IDisposable
    {
        private string _stopMode;
        private List<JointRangeValueSet> _jointRangeValueSets;
        /// <summary>
        /// Comma-separated RangeIds of the value sets whose InputId is 0x63; stays the empty string
        /// when there are none.
        /// </summary>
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
        public List<JointRangeValueSet> JointRangeValueSets
        {
            get
            {
                return this._jointRangeValueSets;
            }
            private set
            {
                this._jointRangeValueSets = value;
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

        public JointRangeSupervision(XmlReader reader)
        {
            try
            {
                this.JointRangeValueSets = new List<JointRangeValueSet>(8);
                this.PermanentActivated = string.Empty;
                // Attributes are read before ReadSubtree, while the reader is still on the
                // supervision element itself; a missing Stop gives "STOP1".
                this.StopMode = base.ReadAttributeValue(reader, "Stop", "STOP1");
                // The subtree reader shares its position with the outer reader, so reading it to
                // the end also moves the caller's reader past this element.
                XmlReader valueSetReader = reader.ReadSubtree();
                while (valueSetReader.Read())
                {
                    if ((valueSetReader.NodeType == XmlNodeType.Element) && (valueSetReader.Name == "ValueSet"))
                    {
                        // The value set's constructor reads its own subtree from this reader,
                        // consuming its JointRange children, so the loop resumes after that
                        // ValueSet element.
                        JointRangeValueSet item = new JointRangeValueSet(valueSetReader);
                        bool addRangeToEnd = true;
                        // Insertion sort: the new set goes before the first set with a larger
                        // RangeId, so equal ids keep document order. Reading ids 3, 1, 2 gives
                        // [3], then [1, 3], then 2 lands before 3 at index 1 for [1, 2, 3].
                        for (int i = 0; i < this.JointRangeValueSets.Count; i++)
                        {
                            if (this.JointRangeValueSets[i].RangeId > item.RangeId)
                            {
                                this.JointRangeValueSets.Insert(i, item);
                                addRangeToEnd = false;
                                break;
                            }
                        }
                        if (addRangeToEnd)
                        {
                            this.JointRangeValueSets.Add(item);
                        }
                    }
                }
                StringBuilder builder = new StringBuilder();
                // Only ids 1 to 8 are checked, in numeric order, and the indexer returns the first
                // match, so ids outside that range add nothing and a duplicate id is listed once.
                for (int j = 1; j <= 8; j++)
                {
                    JointRangeValueSet jointRangeValueSet = this[j];
                    if ((jointRangeValueSet != null) && (jointRangeValueSet.InputId == 0x63))
                    {
                        builder.Append(string.Format("{0}, ", jointRangeValueSet.RangeId));
                    }
                }
                if (builder.Length > 0)
                {
                    // Removes the trailing ", " left by the last append; sets 2 and 5 with InputId
                    // 0x63 give "2, 5".
                    builder.Length -= 2;
                    this.PermanentActivated = builder.ToString();
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.ReThrowException(this, "JointRangeSupervision", exception);
            }
        }

        /// <summary>
        /// Linear search in sorted order returning the first set with the given RangeId, skipping
        /// null entries; null when none matches.
        /// </summary>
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
        /// Sets that are Activated or have InputId 0x63 get UpdateRangeTracking on each range; all
        /// others only get UpdateValue. Activated starts false and is set by callers, so the choice
        /// can change between calls.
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
                        // Skips the plain-update loop so a tracked set is not updated twice.
                        continue;
                    }
                    foreach (AdvJointRange range in set.JointRanges)
                    {
                        range.UpdateValue(jointTarget);
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.ReThrowException(this, "UpdateRangeTracking", exception);
            }
        }

        /// <summary>
        /// Disposes each set before clearing, then nulls the list, which makes a second call a
        /// no-op. Errors here go to HandleException rather than ReThrowException.
        /// </summary>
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

        /// <summary>
        /// One ValueSet element: its id, inside flag, input id and its JointRange children in
        /// document order.
        /// </summary>
        public class JointRangeValueSet : XmlAttributeReader, IDisposable
        {
            /// <summary>
            /// Publicly settable and false after construction; UpdateRangeTracking reads it to
            /// choose between tracking and plain value updates.
            /// </summary>
            private bool _activated;
            private int _rangeId;
            private bool _allowInside;
            private int _inputId;
            private List<AdvJointRange> _jointRanges;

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
            public int RangeId
            {
                get
                {
                    return this._rangeId;
                }
                private set
                {
                    this._rangeId = value;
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
            public List<AdvJointRange> JointRanges
            {
                get
                {
                    return this._jointRanges;
                }
                private set
                {
                    this._jointRanges = value;
                }
            }

            public JointRangeValueSet(XmlReader reader)
            {
                try
                {
                    // Missing attributes fall back to id 0, AllowInside false and input 0.
                    this.RangeId = base.ReadAttributeValue(reader, "ValueSetID", 0);
                    this.AllowInside = base.ReadAttributeValue(reader, "AllowInside", false);
                    this.InputId = base.ReadAttributeValue(reader, "Input_ID", 0);
                    this.JointRanges = new List<AdvJointRange>(8);
                    this.Activated = false;
                    // Collects JointRange descendants in document order without sorting, unlike
                    // the outer list of sets.
                    XmlReader rangeReader = reader.ReadSubtree();
                    while (rangeReader.Read())
                    {
                        if ((rangeReader.NodeType == XmlNodeType.Element) && (rangeReader.Name == "JointRange"))
                        {
                            AdvJointRange item = new AdvJointRange(rangeReader);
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
            /// Returns the first range whose JointID matches, skipping null entries, or null when
            /// none does.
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

            /// <summary>
            /// Calls UpdateValue whatever Activated or InputId hold, unlike the outer
            /// UpdateRangeTracking.
            /// </summary>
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

            /// <summary>
            /// Clears and nulls the range list without calling anything on the AdvJointRange items;
            /// repeated calls do nothing.
            /// </summary>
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
