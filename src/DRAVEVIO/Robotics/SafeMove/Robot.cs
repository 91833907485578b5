/*
 * Loads one robot's description from XML. The constructor first reads the mechanical unit name and
 * axis count from the robot element's attributes. It then walks that element's subtree and fills
 * the base frame, elbow offset, serial number and joint limits from child elements matched by
 * name, ignoring unknown ones. Dispose drops the base frame and the joint limit list, leaving both
 * properties null.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using DRAVEVIO.Robotics.Calc;

namespace DRAVEVIO.Robotics.SafeMove
{
	public class Robot : XmlAttributeReader, IDisposable
	{
		#region Private Data (6) 

		private readonly Vector _elbowOffset;

		#endregion Private Data 

		#region Constructors (1) 

		public Robot(XmlReader reader)
		{
			try
			{
				_elbowOffset = new Vector();

				// These defaults keep RobotBaseFrame, JointLimits and SerialNumber non-null when
				// the matching child elements are absent.
				this.RobotBaseFrame = new RobotBaseFrame();
				this.JointLimits = new List<JointLimit>(6);

                this.SerialNumber = string.Empty;
				this.MechUnitName = ReadAttributeValue(reader, "Mechanical_Unit_Name");
                // Falls back to the Name attribute when Mechanical_Unit_Name is missing or empty.
                if (string.IsNullOrEmpty(this.MechUnitName))
                {
                    this.MechUnitName = ReadAttributeValue(reader, "Name");
                }
				this.NoOfAxis = ReadAttributeValue(reader, "NoOfAxis", 0);

				XmlReader subTreeReader = reader.ReadSubtree();
				while (subTreeReader.Read())
				{
					if (subTreeReader.NodeType == XmlNodeType.Element)
					{
                        switch (subTreeReader.Name)
						{
							case "Robot_Baseframe":
                                this.RobotBaseFrame = new RobotBaseFrame(subTreeReader);
                                break;

							case "Robot_ElbowOffset":
								_elbowOffset.X = ReadAttributeValue(subTreeReader, "Pos_X", 0.0);
								_elbowOffset.Y = ReadAttributeValue(subTreeReader, "Pos_Y", 0.0);
								_elbowOffset.Z = ReadAttributeValue(subTreeReader, "Pos_Z", 0.0);
								break;

                            case "Robot_Serial_Number":
                                var highPart = ReadAttributeValue(subTreeReader, "Robot_Serial_Number_High_Part").Trim();
                                var lowPart = ReadAttributeValue(subTreeReader, "Robot_Serial_Number_Low_Part").Trim();
                                // Joined as high-low after trimming both parts, so " 12 " and
                                // "345" give "12-345".
                                this.SerialNumber = string.Format("{0}-{1}", highPart, lowPart);
                                break;
                                
							case "Joint_Limits":
								// Reading subTreeReader has moved the outer reader onto the
								// Joint_Limits element, so this subtree spans just that element.
								// Each Joint_Limit child becomes a JointLimit, added in document
								// order.
								XmlReader subTreeReader2 = reader.ReadSubtree();
								while (subTreeReader2.Read())
								{
									if (subTreeReader2.NodeType == XmlNodeType.Element && subTreeReader2.Name == "Joint_Limit")
									{
										var jointLimit = new JointLimit(subTreeReader2);
										this.JointLimits.Add(jointLimit);
									}
								}
								break;
						}
					}
				}
			}
			catch(Exception ex)
			{
				Tps.Resources.ExceptionHandler.ReThrowException(this, "Robot", ex);
			}
		} 

		#endregion Constructors 

		#region Properties (7) 

		/// <summary>
		/// Serial number of the robot.
		/// </summary>
		public string SerialNumber { get; set; }

		public string MechUnitName { get; private set; }
		public int NoOfAxis { get; private set; }
		public RobotBaseFrame RobotBaseFrame { get; private set; }
		public List<JointLimit> JointLimits { get; private set; }
		public Vector ElbowOffset { get { return _elbowOffset; } }

		#endregion Properties 

		#region Other Members (1) 

		public void Dispose()
		{
			try
			{
				this.RobotBaseFrame = null;

				if (this.JointLimits != null)
				{
					this.JointLimits.Clear();
					this.JointLimits = null;
				}
			}
			catch (Exception ex)
			{
				Tps.Resources.ExceptionHandler.HandleException(this, "Dispose", ex);
			}
		}

		#endregion
	}
}
