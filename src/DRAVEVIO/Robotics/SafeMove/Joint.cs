using System;
using System.Xml;

namespace DRAVEVIO.Robotics.SafeMove
{
	/// <summary>
	/// 	Represent a joint of a robot controller.
	/// </summary>
	public class Joint : XmlAttributeReader
	{
		#region Constructors (1) 

		/// <summary>
		/// Reads the joint element the reader is positioned on; RotatingMove stays false when no
		/// Transmission element with attributes follows.
		/// </summary>
		public Joint(XmlReader reader)
		{
			try
			{
				this.JointID = ReadAttributeValue(reader, "JointID", 0);
				this.CommOffset = ReadAttributeValue(reader, "Comm_Offset", 0.0);
				// Always starts at 0; a caller sets it later from the robot system file when one
				// is given.
				this.LogicalAxis = 0;

				XmlReader subTreeReader = reader.ReadSubtree();
				if (subTreeReader.ReadToFollowing("Transmission") && subTreeReader.HasAttributes)
				{
					this.RotatingMove = ReadAttributeValue(subTreeReader, "Rotating_Move", false);
				}
				// Both Skip calls move the subtree reader past the Transmission element and what
				// follows it inside this joint.
				subTreeReader.Skip();
				subTreeReader.Skip();
			}
			catch(Exception ex)
			{
				Tps.Resources.ExceptionHandler.ReThrowException(this, "Joint", ex);
			}
		} 

		#endregion Constructors 

		#region Properties (4) 

		/// <summary>
		/// 		ID of the joint.
		/// 		1-6 a, a-f external axis.
		/// 	</summary>
		public int JointID { get; private set; }

		/// <summary>
		/// Gets and sets the logical axis number as specified in the robot system file, if such is specified.
		/// </summary>
		/// <value>The logical axis.</value>
		public int LogicalAxis { get; set; }

		/// <summary>
		/// 		This is the commutation offset for this axis.
		/// 	</summary>
		public Double CommOffset { get; private set; }

		public bool RotatingMove { get; private set; }

		#endregion Properties 
	}
}
