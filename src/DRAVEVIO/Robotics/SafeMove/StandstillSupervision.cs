/*
 * Parses a standstill supervision element: the Stop attribute, then every StandstillSet descendant
 * as a StandStillSet holding a value set id and an input id. The sets stay in document order and
 * the indexer finds one by ValueSetID. Dispose clears and drops the list, after which the indexer
 * must not be used.
 */
namespace DRAVEVIO.Robotics.SafeMove
{
    using DRAVEVIO.Robotics.Tps.Resources;
    using System;
    using System.Collections.Generic;
    using System.Xml;

    public class StandstillSupervision : XmlAttributeReader, IDisposable
    {
        private string _stopMode;
        private List<StandStillSet> _standStillSets;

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
        public List<StandStillSet> StandStillSets
        {
            get
            {
                return this._standStillSets;
            }
            private set
            {
                this._standStillSets = value;
            }
        }

        public StandstillSupervision(XmlReader reader)
        {
            try
            {
                // Read while the reader is still on the supervision element, before ReadSubtree
                // moves it; defaults to "STOP1".
                this.StopMode = base.ReadAttributeValue(reader, "Stop", "STOP1");
                this.StandStillSets = new List<StandStillSet>(4);
                // Reading this subtree to its end also advances the caller's reader past the
                // element, so the SuperVision loop continues with the next section.
                XmlReader setReader = reader.ReadSubtree();
                while (setReader.Read())
                {
                    if ((setReader.NodeType == XmlNodeType.Element) && (setReader.Name == "StandstillSet"))
                    {
                        // Appended without sorting, unlike the joint-range and zone lists.
                        StandStillSet item = new StandStillSet(setReader);
                        this.StandStillSets.Add(item);
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.ReThrowException(this, "StandstillSupervision", exception);
            }
        }

        /// <summary>
        /// Linear search returning the first set with a matching ValueSetID, skipping nulls; later
        /// duplicates are never returned, and null comes back when nothing matches.
        /// </summary>
        public StandStillSet this[int valueSetId]
        {
            get
            {
                try
                {
                    foreach (StandStillSet set in this.StandStillSets)
                    {
                        if ((set != null) && (set.ValueSetID == valueSetId))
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
        /// The items are not disposable, so clearing and nulling the list is all that happens; a
        /// second call finds null and does nothing.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (this.StandStillSets != null)
                {
                    this.StandStillSets.Clear();
                    this.StandStillSets = null;
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.HandleException(this, "Dispose", exception);
            }
        }

        public class StandStillSet : XmlAttributeReader
        {
            private int _valueSetId;
            private int _inputId;

            public int ValueSetID
            {
                get
                {
                    return this._valueSetId;
                }
                private set
                {
                    this._valueSetId = value;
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

            public StandStillSet(XmlReader reader)
            {
                try
                {
                    // Missing attributes give id 0 and input 0, so several sets lacking ValueSetID
                    // would all answer to index 0 and only the first would be found.
                    this.ValueSetID = base.ReadAttributeValue(reader, "ValueSetID", 0);
                    this.InputId = base.ReadAttributeValue(reader, "Input_ID", 0);
                }
                catch (Exception exception)
                {
                    ExceptionHandler.ReThrowException(this, "StandStillSet", exception);
                }
            }
        }
    }
}
