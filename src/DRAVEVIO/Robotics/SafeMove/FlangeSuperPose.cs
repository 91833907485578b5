/*
 * Builds tool descriptions for a flange from XML. FlangeSuperPose reads a tool ID and a frame from
 * the current element's attributes: translation from x_0, y_0 and z_0, and a quaternion from q_1
 * to q_4. It then collects every Pos element in that element's subtree as a ToolPosition, which
 * reads one element's PosID and Pos_X, Pos_Y, Pos_Z attributes. ToolOrientation reads X and Z
 * tolerances plus two vectors from prefixed child elements. Each reader-based constructor expects
 * a reader positioned on its own element, because attributes are read before any subtree is
 * walked. Dispose empties and drops the position list.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using DRAVEVIO.Robotics.Calc;

namespace DRAVEVIO.Robotics.SafeMove
{
	public class FlangeSuperPose : XmlAttributeReader, IDisposable
	{
		#region Private Data (6) 

		private string _toolName;
		private uint _toolID;                     
		private readonly Frame _toolFrame;
		
		#endregion Private Data 

		#region Constructors (3) 

		/// <summary>
		/// Gives an empty-named tool with ID 0, a default frame and an empty position list with
		/// room for eight entries before it grows.
		/// </summary>
		public FlangeSuperPose()
		{
			this.ToolName = string.Empty;
			this.ToolID = 0;
			_toolFrame = default(Frame);
			this.ToolPositions = new List<ToolPosition>(8);
		}

		/// <summary>
		/// Chains to the parameterless constructor so name, frame and list exist before the ID is
		/// stored.
		/// </summary>
		public FlangeSuperPose(uint toolID)
			: this()
		{
			this.ToolID = toolID;
		}

		/// <summary>
		/// Does not chain to the parameterless constructor, so it repeats that set-up itself; the
		/// list must exist before the Pos loop adds to it.
		/// </summary>
		public FlangeSuperPose(XmlReader reader)
		{
			try
			{
				this.ToolName = string.Empty;
				this.ToolPositions = new List<ToolPosition>(8);
				_toolFrame = default(Frame);

				this.ToolID = (uint) ReadAttributeValue(reader, "ToolID", 0);
				
				_toolFrame.Trans.X = ReadAttributeValue(reader, "x_0", 0.0);
				_toolFrame.Trans.Y = ReadAttributeValue(reader, "y_0", 0.0);
				_toolFrame.Trans.Z = ReadAttributeValue(reader, "z_0", 0.0);

				_toolFrame.Rot.Q1 = ReadAttributeValue(reader, "q_1", 0.0);
				_toolFrame.Rot.Q2 = ReadAttributeValue(reader, "q_2", 0.0);
				_toolFrame.Rot.Q3 = ReadAttributeValue(reader, "q_3", 0.0);
				_toolFrame.Rot.Q4 = ReadAttributeValue(reader, "q_4", 0.0);

				// The subtree covers this element and its descendants, and ReadToFollowing stops
				// at each Pos element in document order, however deeply nested. The ToolPosition
				// reads its attributes at that spot, and walking the subtree also advances the
				// outer reader through this element.
				XmlReader subTreeReader = reader.ReadSubtree();
				while (subTreeReader.ReadToFollowing("Pos"))
				{
					var toolPosition = new ToolPosition(subTreeReader);
					this.ToolPositions.Add(toolPosition);
				}
			}
			catch (Exception ex)
			{
				Tps.Resources.ExceptionHandler.ReThrowException(this, "FlangeSuperPose", ex);
			}
		} 

		#endregion Constructors 

		#region Properties (6) 

		/// <summary>
		/// Name of the tool
		/// </summary>
		public string ToolName { get; set; }

		/// <summary>
		/// ID of the tool form the controller
		/// </summary>
		public uint ToolID  { get; private set; }

		public Frame ToolFrame	{ get { return _toolFrame; } }

		/// <summary>
		/// Gets the tool posisions.
		/// </summary>
		/// <value>The tool posisions.</value>
		public List<ToolPosition> ToolPositions
		{
			get;
			private set;
		}

        /// <summary>
        /// Gets the ID of this tool, in binary form.
        /// </summary>
        /// <value>Tool ID in binary form.</value>
        public string BinaryToolID
        {
            get
            {
                try
                {
                    // Base-2 text of the ID, left-padded to at least two digits: ID 1 gives "01",
                    // ID 0 gives "00", and ID 5 gives "101" unchanged.
                    return Convert.ToString(this.ToolID, 2).PadLeft(2, '0');
                }
                catch (Exception ex)
                {
                    Tps.Resources.ExceptionHandler.ReThrowException(this, "BinaryToolID.get", ex);
                    return string.Empty;
                }
            }
        }

		#endregion Properties 

		#region Other Members (1) 

		public void Dispose()
		{
			try
			{
				// The null check lets Dispose run more than once; afterwards ToolPositions is
				// null, so callers must not touch the list after disposing.
				if (this.ToolPositions != null)
				{
					this.ToolPositions.Clear();
					this.ToolPositions = null;
				}
			}
			catch (Exception ex)
			{
				Tps.Resources.ExceptionHandler.HandleException(this, "Dispose", ex);
			}

		}

		#endregion
	}

    public class ToolPosition : XmlAttributeReader
    {
        #region Private Data (1) 

        private readonly Vector _position;

        #endregion Private Data 

        #region Constructors (1) 

        /// <summary>
        /// Expects the reader on a Pos element; only its attributes are read, so the reader's
        /// position is not moved here.
        /// </summary>
        public ToolPosition(XmlReader reader)
        {
            try
            {
                _position = default(Vector);
                this.PosID = ReadAttributeValue(reader, "PosID", 0);
                _position.X = ReadAttributeValue(reader, "Pos_X", 0.0);
                _position.Y = ReadAttributeValue(reader, "Pos_Y", 0.0);
                _position.Z = ReadAttributeValue(reader, "Pos_Z", 0.0);
            }
            catch (Exception ex)
            {
                Tps.Resources.ExceptionHandler.ReThrowException(this, "ToolPosition", ex);
            }
        } 

        #endregion Constructors 

        #region Properties (2) 

        /// <summary>
        /// The position id
        /// </summary>
        public int PosID { get; private set; }

        public Vector Position	{ get { return _position; } } 

        #endregion Properties 
    }

    public class ToolOrientation : XmlAttributeReader
    {
        #region Private Data (5) 

        /// <summary>
        /// Both vectors keep these initial values when the subtree has no element matching the
        /// prefix.
        /// </summary>
        private readonly Vector _vectorX = new Vector(0, 0, 1);
        private readonly Vector _vectorZ = new Vector(0, 0, 1);

        #endregion Private Data 

        #region Constructors (1) 

        public ToolOrientation(XmlReader reader, string prefix)
        {
            try
            {
                // A tolerance falls back to 180.0 when its attribute is absent.
                this.ToleranceX = ReadAttributeValue(reader, "Tol_X", 180.0);
                this.ToleranceZ = ReadAttributeValue(reader, "Tol_Z", 180.0);

                XmlReader subTreeReader = reader.ReadSubtree();
                // Every element in the subtree is checked. One named prefix plus Vect_X or Vect_Z
                // fills the matching vector from its X, Y and Z attributes, and a later match
                // overwrites an earlier one. With an empty prefix the plain names Vect_X and
                // Vect_Z match.
                while (subTreeReader.Read())
                {
                    if (subTreeReader.NodeType == XmlNodeType.Element)
                    {
                        if (subTreeReader.Name == prefix + "Vect_X")
                        {
                            _vectorX.X = ReadAttributeValue(subTreeReader, "X", 0.0);
                            _vectorX.Y = ReadAttributeValue(subTreeReader, "Y", 0.0);
                            _vectorX.Z = ReadAttributeValue(subTreeReader, "Z", 0.0);
                        }
                        else if (subTreeReader.Name == prefix + "Vect_Z")
                        {
                            _vectorZ.X = ReadAttributeValue(subTreeReader, "X", 0.0);
                            _vectorZ.Y = ReadAttributeValue(subTreeReader, "Y", 0.0);
                            _vectorZ.Z = ReadAttributeValue(subTreeReader, "Z", 0.0);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Tps.Resources.ExceptionHandler.ReThrowException(this, "ToolOrientation", ex);
            }
        } 

        #endregion Constructors 

        #region Properties (4) 

        internal double ToleranceX { get; private set; }

        internal double ToleranceZ { get; private set; }

        internal Vector VectorX	{ get { return _vectorX; } }

        internal Vector VectorZ	{ get { return _vectorZ; } } 

        #endregion Properties 
    }
}
