/*
 * Describes one Single unit parsed from XML: its name, axis count, first Joint element, base frame
 * and joint limits. The constructor reads attributes from the element the reader is on, then walks
 * that element's subtree for Joint, Single_Baseframe and Joint_Limits children. At run time
 * GetJointT returns this unit's joint value. It reads that value from the assigned motion task's
 * current joint target when there is one, and from a supplied robot target otherwise. Dispose
 * disposes the motion task and drops the parsed data.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using DRAVEVIO.Robotics.Controllers.RapidDomain;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Calc;
using DRAVEVIO.Robotics.Exceptions;
using DRAVEVIO.Robotics.Helper;

namespace DRAVEVIO.Robotics.SafeMove
{
    public class Single : XmlAttributeReader, IDisposable
    {
        #region Memeber variables
        /// <summary>
        /// Assigned only in the constructor; Single_Baseframe attributes then set its position and
        /// orientation, each defaulting to 0.0 when absent.
        /// </summary>
        private readonly Frame _baseFrame;
        #endregion

        #region Properties
        public string SingleName { get; private set; }

        /// <summary>
        /// Gets or sets the motion task.
        /// </summary>
        /// <value>The motion task.</value>
        public Task MotionTask { get; set; }

        public int NoOfAxis { get; private set; }

        public Joint Joint { get; private set; }

        public List<JointLimit> JointLimits { get; private set; }

        public Frame BaseFrame 
        {
            get { return _baseFrame; }
        }
        #endregion

        #region Constructor
        public Single(XmlReader reader)
        {
            try
            {
                // These defaults mean a unit with no Joint or Joint_Limits children ends up with a
                // null Joint and an empty limit list.
                Joint = null;
                JointLimits = new List<JointLimit>(6);
                _baseFrame = Frame.Empty;
                MotionTask = null;

                // SingleName is preferred; the Name attribute is used only when SingleName comes
                // back null or empty.
                SingleName = ReadAttributeValue(reader, "SingleName");
                if (string.IsNullOrEmpty(SingleName))
                {
                    SingleName = ReadAttributeValue(reader, "Name");
                }

                NoOfAxis = ReadAttributeValue(reader, "NoOfAxis", 0);

                // All attributes are read before this point, because the subtree reader moves on
                // into the children.
                XmlReader tempReader = reader.ReadSubtree();
                while (tempReader.Read())
                {
                    if (tempReader.NodeType == XmlNodeType.Element)
                    {
                        switch (tempReader.Name)
                        {
                            case "Joint":
                                if (Joint != null)
                                {
                                    // continue jumps to the next node of the while loop, so only
                                    // the first Joint child is kept and later ones are skipped.
                                    continue;
                                }
                                Joint = new Joint(tempReader);
                                break;
                            case "Single_Baseframe":
                                // Attributes are read through the subtree reader, which is on the
                                // Single_Baseframe element.
                                _baseFrame.Trans.X = ReadAttributeValue(tempReader, "Pos_X", 0.0);
                                _baseFrame.Trans.Y = ReadAttributeValue(tempReader, "Pos_Y", 0.0);
                                _baseFrame.Trans.Z = ReadAttributeValue(tempReader, "Pos_Z", 0.0);

                                _baseFrame.Rot.Q1 = ReadAttributeValue(tempReader, "Orient_U0", 0.0);
                                _baseFrame.Rot.Q2 = ReadAttributeValue(tempReader, "Orient_U1", 0.0);
                                _baseFrame.Rot.Q3 = ReadAttributeValue(tempReader, "Orient_U2", 0.0);
                                _baseFrame.Rot.Q4 = ReadAttributeValue(tempReader, "Orient_U3", 0.0);
                                break;
                            case "Joint_Limits":
                                // This subtree is taken from the subtree reader, which is on the
                                // Joint_Limits element.
                                XmlReader jtReader = tempReader.ReadSubtree();
                                // Collects every Joint_Limit inside Joint_Limits in document
                                // order; any other element name there is ignored.
                                while (jtReader.Read())
                                {
                                    if (jtReader.NodeType == XmlNodeType.Element
                                        && jtReader.Name == "Joint_Limit")
                                    {
                                        JointLimit jl = new JointLimit(jtReader);
                                        JointLimits.Add(jl);
                                    }
                                }
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "Single", ex);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Disposes MotionTask as well, so a Task assigned to this unit is owned by it and should
        /// not be used after Dispose.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (MotionTask != null)
                {
                    MotionTask.Dispose();
                }
                MotionTask = null;
                Joint = null;
                if (JointLimits != null)
                {
                    JointLimits.Clear();
                    JointLimits = null;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "Dispose", ex);
            }
        }

        /// <summary>
        /// Gets the joint T.
        /// </summary>
        /// <param name="jtRobot">The jt robot.</param>
        public float GetJointT(JointTarget jtRobot)
        {
            try
            {
                // When a motion task is set it takes priority: jtRobot is ignored and the task's
                // current joint target is read instead.
                if (MotionTask != null)
                {
                    JointTarget jt = MotionTask.GetJointTarget();
                    // Joint comes from the first Joint child; a unit parsed without one has a null
                    // Joint at this point.
                    return GetJointValue(Joint.LogicalAxis, jt);
                }
                else
                {
                    return GetJointValue(Joint.LogicalAxis, jtRobot);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "GetJointT", ex);
                return 0;
            }
        }

        private float GetJointValue(int jointNo, JointTarget joint)
        {
            // Logical axes 1 to 6 map to robot axes Rax_1 to Rax_6, and 7 to 12 map to external
            // axes Eax_a to Eax_f. For example, LogicalAxis 8 returns Eax_b, and any other number
            // yields 0.
            switch (jointNo)
            {
                case 1:
                    return joint.RobAx.Rax_1;
                case 2:
                    return joint.RobAx.Rax_2;
                case 3:
                    return joint.RobAx.Rax_3;
                case 4:
                    return joint.RobAx.Rax_4;
                case 5:
                    return joint.RobAx.Rax_5;
                case 6:
                    return joint.RobAx.Rax_6;
                case 7:
                    return joint.ExtAx.Eax_a;
                case 8:
                    return joint.ExtAx.Eax_b;
                case 9:
                    return joint.ExtAx.Eax_c;
                case 10:
                    return joint.ExtAx.Eax_d;
                case 11:
                    return joint.ExtAx.Eax_e;
                case 12:
                    return joint.ExtAx.Eax_f;
                default:
                    return 0;
            }
        }

        #endregion
    }
}
