/*
 * Holds a robot base frame, made of a translation, a quaternion orientation and a Base flag. The
 * XML constructor starts from the parameterless one's empty frame and then overwrites it from
 * Pos_X, Pos_Y, Pos_Z and Orient_U0 to Orient_U3, mapped in order to Q1 to Q4.
 */
using System;
using System.Xml;
using DRAVEVIO.Robotics.Calc;

namespace DRAVEVIO.Robotics.SafeMove
{
	public class RobotBaseFrame : XmlAttributeReader
	{
        #region Private Data (3) 

        private readonly Frame _baseFrame;

        #endregion Private Data 

        #region Constructors (2) 

        public RobotBaseFrame()
		{
			// Without XML the frame is Frame.Empty and Base is true.
			_baseFrame = Frame.Empty;
			this.Base = true;
		}

		public RobotBaseFrame(XmlReader reader)
			: this()
		{
			try
			{
				// Base becomes false when the attribute is missing, which differs from the
				// parameterless constructor's true.
				this.Base = ReadAttributeValue(reader, "Base", false);
				_baseFrame.Trans.X = ReadAttributeValue(reader, "Pos_X", 0.0);
				_baseFrame.Trans.Y = ReadAttributeValue(reader, "Pos_Y", 0.0);
				_baseFrame.Trans.Z = ReadAttributeValue(reader, "Pos_Z", 0.0);

				_baseFrame.Rot.Q1= ReadAttributeValue(reader, "Orient_U0", 0.0);
				_baseFrame.Rot.Q2= ReadAttributeValue(reader, "Orient_U1", 0.0);
				_baseFrame.Rot.Q3= ReadAttributeValue(reader, "Orient_U2", 0.0);
				_baseFrame.Rot.Q4= ReadAttributeValue(reader, "Orient_U3", 0.0);
			}
			catch (Exception ex)
			{
				Tps.Resources.ExceptionHandler.ReThrowException(this, "RobotBaseFrame", ex);
			}
		} 

		#endregion Constructors 

		#region Properties (2) 

		public bool Base { get; private set; }
		public Frame BaseFrame	{ get { return _baseFrame; } }  

		#endregion Properties 
	}
}
