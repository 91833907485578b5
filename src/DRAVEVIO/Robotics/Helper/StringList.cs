using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using DRAVEVIO.Robotics.Tps.Resources;

namespace DRAVEVIO.Robotics.Helper
{
    /// <summary>
    /// This object encapsulates a List of Strings.
    /// </summary>
    public class StringList : IList, IDisposable
    {
        /// <summary>
        /// Backing store for every member; it becomes null after Dispose, and calls made after that
        /// will fail.
        /// </summary>
        private List<String> _strList;
        /// <summary>
        /// Set by edits and cleared by Clear and LoadFromFile, so Modified reports changes made
        /// since the last load or clear.
        /// </summary>
        private bool _bModified;

        /// <summary>
        /// Constructor creating empty object
        /// </summary>
        public StringList()
        {
            try
            {
                // Starts with room for 100 entries so that typical files load without the list
                // growing.
                _strList = new List<String>(100);
                _bModified = false;
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "StringList", ex);
            }
        }

        /// <summary>
        /// Constructor assigning the given list
        /// </summary>
        /// <param name="list">List of Strings to be contained</param>
        public StringList(StringList list)
        {
            try
            {
                // The capacity matches the source, and AddRange marks the new list as modified.
                _strList = new List<String>(list.Count);
                AddRange(list);
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "StringList", ex);
            }
        }

        /// <summary>
        /// Constructor creating and loading a list from a file
        /// </summary>
        /// <param name="fileName">Name of File to load</param>
        public StringList(String fileName)
        {
            try
            {
                _strList = new List<String>(100);
                // Loading leaves the modified flag false, so a list built from a file starts out
                // unmodified.
                LoadFromFile(fileName);
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "StringList", ex);
            }
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~StringList()
        {
            Dispose();
        }


        //
        //
        //  IDisposable Interface
        //
        #region IDisposable Member

        public void Dispose()
        {
            try
            {
                // The null check lets Dispose run more than once, including from the finalizer
                // after an explicit call.
                if (_strList != null)
                {
                    _strList.Clear();
                    _strList = null;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "Dispose", ex);
            }
        }
        #endregion

        /// <summary>
        /// Load List of Strings from a File
        /// </summary>
        /// <param name="fileName">File to load list from</param>
        public void LoadFromFile(string fileName)
        {
            // Earlier contents are dropped before reading, even if the file then fails to open.
            Clear();
            try
            {
                // Reads with the system's default code page, and WriteToFile uses the same one so
                // that text survives a load and save.
                using (StreamReader sr = new StreamReader(fileName, Encoding.Default))
                {
                    string str;
                    // Each line becomes one entry without its line terminator, and blank lines are
                    // kept as empty strings.
                    while ((str = sr.ReadLine()) != null)
                    {
                        _strList.Add(str);
                    }
                }
            }
            catch(Exception ex)
            {
                ExceptionHandler.GenerateException(this, "LoadfromFile", ex, string.Format(GRM.GetString("TXT_ABBHELPER_ERR_FILE_READ"), fileName));
            }
            finally
            {
                // Runs after both success and failure, so a failed load still leaves the flag
                // false.
                _bModified = false;
            }
        }

        /// <summary>
        /// Write the List of Strings to a File
        /// </summary>
        /// <param name="fileName">File to ave list in</param>
        public void WriteToFile(string fileName)
        {
            try
            {
                WriteToFile(fileName, false);
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "WriteToFile", ex);
            }
        }

        /// <summary>
        /// With append true the lines go after any existing file content; otherwise the file is
        /// overwritten.
        /// </summary>
        public void WriteToFile(string fileName, bool append)
        {
            try
            {
                // open file
                using (StreamWriter sw = new StreamWriter(fileName, append, Encoding.Default))
                {
                    // Write the Strings
                    foreach (String line in _strList)
                    {
                        // Each entry is written as its own line, which matches how LoadFromFile
                        // splits the text.
                        sw.WriteLine(line);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "WriteToFile", ex);
            }
        }

        public bool IsEmpty(int index)
        {
            try
            {
                // On an empty list this returns false without touching the index.
                if (_strList.Count > 0)
                {
                    if (_strList[index] != null)
                    {
                        if (_strList[index].Trim() != String.Empty)
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "IsEmpty", ex);
            }
            return false;
        }


        //
        //
        //  IList Interface
        //
        #region IList Member

        /// <summary>
        /// Add a Value to the List of Strings
        /// </summary>
        /// <param name="value">new Value</param>
        /// <returns>new number of elements</returns>
        int IList.Add(Object value)
        {
            try
            {
                // Null and non-string values are ignored without error, and the current count is
                // returned unchanged.
                if (value != null)
                {
                    if (value is String)
                    {
                        _bModified = true;
                        _strList.Add((String)value);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "IList.Add", ex);
            }
            // Returns the count rather than the new item's index; for an append the index is count
            // minus one.
            return _strList.Count;
        }

        /// <summary>
        /// Clear List
        /// </summary>
        public void Clear()
        {
            _strList.Clear();
            _bModified = false;
        }

        /// <summary>
        /// Check if given value is part of the List
        /// </summary>
        /// <param name="value">arbitrary Value</param>
        /// <returns>true if value is part of the List</returns>
        private bool Contains(string value)
        {
            try
            {
                // Null and empty strings are never reported as contained, even when the list holds
                // an empty entry.
                if (!String.IsNullOrEmpty(value) && _strList.IndexOf(value) > -1)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "Contains", ex);
            }
            return false;
        }


        /// <summary>
        /// Get Index of given value
        /// </summary>
        /// <param name="value">the value</param>
        /// <returns>Index of value if it is in the List, -1 otherwise</returns>
        int IList.IndexOf(Object value)
        {
            try
            {
                if (value != null)
                {
                    if (value is String)
                    {
                        // Any value that is not a string yields -1.
                        return _strList.IndexOf((String)value);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "IList.IndexOf", ex);
            }
            return -1;
        }

        /// <summary>
        /// Insert a value into the List at a certain index
        /// </summary>
        /// <param name="index">at index</param>
        /// <param name="value">insert value</param>
        void IList.Insert(int index, Object value)
        {
            try
            {
                if (value != null)
                {
                    if (value is String)
                    {
                        // Null and non-string values are ignored; an index out of range throws
                        // from the underlying list.
                        _strList.Insert(index, (String)value);
                        _bModified = true;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "IList.Insert", ex);
            }
        }

        /// <summary>
        /// Remove an object from the List
        /// </summary>
        /// <param name="value">object to remove</param>
        void IList.Remove(Object value)
        {
            try
            {
                if (value != null)
                {
                    if (value is String)
                    {
                        // The modified flag is set even when the value was not found and nothing
                        // was removed.
                        _strList.Remove((String)value);
                        _bModified = true;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "IList.Remove", ex);
            }
        }

        /// <summary>
        /// Remove a Value from the List at a certain index
        /// </summary>
        /// <param name="index">remove at index</param>
        public void RemoveAt(int index)
        {
            try
            {
                _strList.RemoveAt(index);
                _bModified = true;
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "RemoveAt", ex);
            }
        }

        /// <summary>
        /// Fixed size flag, always false
        /// </summary>
        bool IList.IsFixedSize
        {
            get { return false; }
        }

        /// <summary>
        /// Read only list flag, always false
        /// </summary>
        bool IList.IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Get or Set a value at index
        /// </summary>
        /// <param name="index">index</param>
        /// <returns>value at index</returns>
        Object IList.this[int index]
        {
            get
            {
                try
                {
                    // Through the IList interface an out-of-range index returns an empty string
                    // instead of throwing.
                    if (index >= 0 && index < _strList.Count)
                    {
                        return _strList[index];
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.ReThrowException(this, "IList.this.get", ex);
                }
                return String.Empty;
            }
            set
            {
                try
                {
                    // An index out of range leaves the list unchanged, and a value that is not a
                    // string fails on the cast.
                    if (index >= 0 && index < _strList.Count)
                    {
                        _strList[index] = (String)value;
                        _bModified = true;
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.ReThrowException(this, "IList.this.set", ex);
                }
            }
        }

        #endregion

        #region ICollection Member

        /// <summary>
        /// Copy the Contents of the Collection into an array starting at index
        /// </summary>
        /// <param name="array">target array</param>
        /// <param name="index">starting index</param>
        void ICollection.CopyTo(Array array, int index)
        {
            try
            {
                // The target must be a string array, or the cast throws.
                _strList.CopyTo((string[])array, index);
                _bModified = true;
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "ICollection.CopyTo", ex);
            }
        }

        /// <summary>
        /// Number of elements of the List
        /// </summary>
        public int Count { get { return _strList.Count; } }

        /// <summary>
        /// Synchronize Flag, always false
        /// </summary>
        public bool IsSynchronized { get { return false; } }

        /// <summary>
        /// Sync Root object of the List
        /// </summary>
        public object SyncRoot { get { return _strList; } }

        #endregion

        #region IEnumerable Member

        /// <summary>
        /// Get an Enumerator over the List
        /// </summary>
        /// <returns>Enumerator</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return _strList.GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Read only list flag, always false
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Get or Set a value at index
        /// </summary>
        /// <param name="index">index</param>
        /// <returns>value at index</returns>
        public string this[int index]
        {
            get
            {
                try
                {
                    // Through the typed indexer a bad index is passed to HandleException and an
                    // empty string is returned.
                    return _strList[index];
                }
                catch (Exception ex)
                {
                    ExceptionHandler.HandleException(this, "this.set", ex);
                    return String.Empty;
                }
            }
            set
            {
                try
                {
                    // A bad index is handled in the same way and nothing is stored.
                    _strList[index] = value;
                    _bModified = true;
                }
                catch (Exception ex)
                {
                    ExceptionHandler.HandleException(this, "this.set", ex);
                }
            }
        }

        /// <summary>
        /// Add a String to the List
        /// </summary>
        /// <param name="value">String to Add</param>
        /// <returns>new number of elements</returns>
        public int Add(string value)
        {
            try
            {
                // Null is accepted here, unlike the IList.Add path.
                _strList.Add(value);
                _bModified = true;
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "Add", ex);
            }
            return _strList.Count;
        }

        /// <summary>
        /// Add an array of Strings to the List
        /// </summary>
        /// <param name="value">array of Strings to Add</param>
        public void AddRange(string[] value)
        {
            try
            {
                // A null array throws from the underlying list and is rethrown.
                _strList.AddRange(value);
                _bModified = true;
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "AddRange", ex);
            }
        }

        /// <summary>
        /// Inserts an array of strings into this List at a specified index
        /// </summary>
        /// <param name="index">the zero-based index at which the new elements should be inserted</param>
        /// <param name="value">The array of strings that need to be inserted</param>
        public void InsertRange(int index, string[] value)
        {
            try
            {
                _strList.InsertRange(index, value);
                _bModified = true;
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "InsertRange", ex);
            }
        }

        /// <summary>
        /// Append a List of Strings to the List
        /// </summary>
        /// <param name="value">List of Strings to Add</param>
        public void AddRange(StringList value)
        {
            try
            {
                // Items are copied one by one through the source's indexer; the count is read
                // once, so the source may be this same list.
                int count = value.Count;
                for (int i = 0; i < count; i++)
                {
                    _strList.Add(value[i]);
                }
                _bModified = true;
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "AddRange", ex);
            }
        }

        /// <summary>
        /// Check if given value is part of the List
        /// </summary>
        /// <param name="value">arbitrary String</param>
        /// <returns>true if value is part of the list</returns>
        bool IList.Contains(object value)
        {
            // A value that is not a string throws on the cast.
            return _strList.Contains((String)(value));
        }

        /// <summary>
        /// Copy content of this List to an array starting with index
        /// </summary>
        /// <param name="array">target array</param>
        /// <param name="index">starting index</param>
        public void CopyTo(string[] array, int index)
        {
            try
            {
                _strList.CopyTo(array, index);
                _bModified = true;
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "CopyTo", ex);
            }
        }

        /// <summary>
        /// Get the index of a string
        /// </summary>
        /// <param name="value">arbitraty string</param>
        /// <returns>index, -1 if not part of the list</returns>
        public int IndexOf(string value)
        {
            return _strList.IndexOf(value);
        }

        /// <summary>
        /// Find string within the list, without reference to its beginning
        /// </summary>
        /// <param name="value">search string</param>
        /// <returns>line index</returns>
        public int IndexOfContent(string value)
        {
            int position; // Aux. variable
            // Searches from the first line with no second string.
            return IndexOfContent(0, value, out position);
        }

        /// <summary>
        /// Find string within the list, return its position in the string
        /// </summary>
        /// <param name="value">search string</param>
        /// <param name="position">position of string</param>
        /// <returns>line index</returns>
        public int IndexOfContent(string value, out int position)
        {
            return IndexOfContent(0, value, out position);
        }

        /// <summary>
        /// Find string within the list, return its position in the string
        /// </summary>
        /// <param name="startIndex">starting index to look at</param>
        /// <param name="value">search string</param>
        /// <param name="position">position of string</param>
        /// <returns>line index</returns>
        public int IndexOfContent(int startIndex, string value, out int position)
        {
            int position2; // Aux. variable
            // An empty second string means that any line containing the first string matches.
            return IndexOfContent(startIndex, value, "", out position, out position2);
        }

        /// <summary>
        /// Find string within the list
        /// </summary>
        /// <param name="value1">Search string</param>
        /// <param name="value2">Second search string, to be found in the same line as the 1st one</param>
        /// <param name="position1">Position of 1st string</param>
        /// <param name="position2">Position of 2nd string</param>
        /// <returns>Line index</returns>
        public int IndexOfContent(string value1, string value2, out int position1, out int position2)
        {
            return IndexOfContent(0, value1, value2, out position1, out position2);
        }

        /// <summary>
        /// Find string within the list, return its position in the string
        /// </summary>
        /// <param name="startIndex">starting index to look at</param>
        /// <param name="value1">Search string</param>
        /// <param name="value2">Second search string, to be found in the same line as the 1st one</param>
        /// <param name="position1">Position of 1st string</param>
        /// <param name="position2">Position of 2nd string</param>
        /// <returns>line index</returns>
        public int IndexOfContent(int startIndex, string value1, string value2, out int position1, out int position2)
        {
            int result = -1;    // Return Variable
            position1 = -1;
            position2 = -1;

            try
            {
                for (int i = startIndex; i < _strList.Count; i++)
                {
                    // Both searches are ordinal, so matching is case-sensitive and ignores
                    // culture.
                    int pos1 = _strList[i].IndexOf(value1, StringComparison.Ordinal);
                    // An empty value2 matches at position 0, so the check below relies on the
                    // equality test rather than on pos2.
                    int pos2 = _strList[i].IndexOf(value2, StringComparison.Ordinal);
                    // First string position found and
                    // either no second string or second string position found
                    if (pos1 > -1 && (value2 == "" | pos2 > -1))
                    {
                        result = i;
                        position1 = pos1;
                        // With no second string, position2 stays -1.
                        if (value2 != "")
                        {
                            position2 = pos2;
                        }
                        // Only the first matching line from startIndex onward is reported, for
                        // example the line "A=1;B=2" with "B" and "=" gives position1 4 and
                        // position2 1.
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "IndexOfContent", ex);
            }
            // Returns -1 with both positions -1 when nothing matches or startIndex is at or beyond
            // the end.
            return result;
        }
        /// <summary>
        /// Inserts a string into this list at a specified index
        /// </summary>
        /// <param name="index">index</param>
        /// <param name="value">string</param>
        public void Insert(int index, string value)
        {
            try
            {
                _strList.Insert(index, value);
                _bModified = true;
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "Insert", ex);
            }
        }

        /// <summary>
        /// Remove the String
        /// </summary>
        /// <param name="value">arbitrary String to remove</param>
        public void Remove(string value)
        {
            try
            {
                _strList.Remove(value);
                _bModified = true;
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "Remove", ex);
            }
        }

        /// <summary>
        /// Copy the content from another object into this object
        /// </summary>
        /// <param name="value">other Object</param>
        public void Assign(StringList value)
        {
            try
            {
                // Existing entries are dropped before copying; the source is walked with its
                // enumerator.
                _strList.Clear();
                foreach (string item in value)
                {
                    _strList.Add(item);
                }

                // After an assignment the list is always marked as modified.
                _bModified = true;
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "Assign", ex);
            }
        }


        /// <summary>
        /// Content modified Flag
        /// </summary>
        public bool Modified { get { return _bModified; } }
    }
}
