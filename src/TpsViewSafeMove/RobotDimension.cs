using System;
using DRAVEVIO.Robotics.Tps.Resources;

namespace TpsViewSafeMove
{
  /**
   * <summary>Various dimensions of a robot.</summary>
   */
  public class RobotDimension
  {
    private double trackWidth;
    private double trackHeight;
    private double robotBaseRadius;
    private double robotBaseHeight;
    private double workingRangeRadius;
    private double workingRangeHeight;
    private double flangeRadius;

    /**
     * <summary>Constructor.</summary>
     * <param name="robotType">The robot type.</param>
     */
    public RobotDimension(string robotType)
    {
      try
      {
        // Collect decisive data of robot type.
        string[] typeList = robotType.Split('_');
        // The second underscore-separated part holds the model number, so "IRB_4600_..." gives
        // 4600; "MIA" is mapped to 140. A part shorter than four characters is read whole. A missing
        // part or a non-numeric part throws, and the catch block then falls back to the 4000 dimensions.
        short typeId = typeList[1] == "MIA" ? Convert.ToInt16(140) 
          : Convert.ToInt16(typeList[1].Substring(0, Math.Min(4, typeList[1].Length)));

        // Determine robot dimensions.

        // IRB x0xx
        if (typeId >= 7000 || (typeId >= 700 && typeId < 800))
          RobotType7000();
        // IRB x6xx
        else if (typeId >= 6000 || (typeId >= 600 && typeId < 700))
          RobotType6000();
        // IRB x4xx
        else if (typeId >= 4000 || (typeId >= 400 && typeId < 500))
          RobotType4000();
        // IRB x2xx
        else if (typeId >= 2000 || (typeId >= 200 && typeId < 300))
          RobotType2000();
        // IRB x1xx
        else if (typeId >= 1000)
          RobotType1000();
        // IRB xx0x
        else
          RobotType100();
      }
      catch (Exception ex)
      {
        // A type string that cannot be parsed is reported but does not stop construction; the 4000
        // set is used as a middle-sized default so that drawing can still go on.
        ExceptionHandler.HandleException(this, "RobotDimension", ex);
        RobotType4000();
      }
    }

    /// <summary>
    /// Each RobotTypeXxx method sets all seven dimensions, so the last one called fully decides the
    /// object.
    /// </summary>
    private void RobotType100()
    {
      TrackWidth = 700;
      TrackHeight = 300;
      RobotBaseRadius = 200;
      RobotBaseHeight = 130;
      FlangeRadius = 40;
      WorkingRangeRadius = 810;
      WorkingRangeHeight = 1200;
    }

    private void RobotType1000()
    {
      TrackWidth = 700;
      TrackHeight = 300;
      RobotBaseRadius = 200;
      RobotBaseHeight = 130;
      FlangeRadius = 40;
      WorkingRangeRadius = 1000;
      WorkingRangeHeight = 2300;
    }

    private void RobotType2000()
    {
      TrackWidth = 800;
      TrackHeight = 300;
      RobotBaseRadius = 260;
      RobotBaseHeight = 175;
      FlangeRadius = 32;
      WorkingRangeRadius = 1650;
      WorkingRangeHeight = 2300;
    }

    private void RobotType4000()
    {
      TrackWidth = 939;
      TrackHeight = 375;
      RobotBaseRadius = 255;
      RobotBaseHeight = 190;
      FlangeRadius = 32;
      WorkingRangeRadius = 2050;
      WorkingRangeHeight = 3000;
    }

    private void RobotType6000()
    {
      TrackWidth = 1200;
      TrackHeight = 385;
      RobotBaseRadius = 430;
      RobotBaseHeight = 218;
      FlangeRadius = 100;
      WorkingRangeRadius = 2750;
      WorkingRangeHeight = 3500;
    }

    private void RobotType7000()
    {
      TrackWidth = 1200;
      TrackHeight = 385;
      RobotBaseRadius = 395;
      RobotBaseHeight = 250;
      FlangeRadius = 125;
      WorkingRangeRadius = 3500;
      WorkingRangeHeight = 4300;
    }

    /**
     * <summary>Gets the track width.</summary>
     * <value>The track width.</value>
     */
    public double TrackWidth { get => trackWidth; private set => trackWidth = value; }
    /**
     * <summary>Gets the track height.</summary>
     * <value>The track height.</value>
     */
    public double TrackHeight { get => trackHeight; private set => trackHeight = value; }
    /**
     * <summary>Gets the robot base radius.</summary>
     * <value>The robot base radius.</value>
     */
    public double RobotBaseRadius { get => robotBaseRadius; private set => robotBaseRadius = value; }
    /**
     * <summary>Gets the robot base height.</summary>
     * <value>The robot base height.</value>
     */
    public double RobotBaseHeight { get => robotBaseHeight; private set => robotBaseHeight = value; }
    /**
     * <summary>Gets the working range radius.</summary>
     * <value>The working range radius.</value>
     */
    public double WorkingRangeRadius { get => workingRangeRadius; private set => workingRangeRadius = value; }
    /**
     * <summary>Gets the working range height.</summary>
     * <value>The working range height.</value>
     */
    public double WorkingRangeHeight { get => workingRangeHeight; private set => workingRangeHeight = value; }
    /**
     * <summary>Gets the flange radius.</summary>
     * <value>The flange radius.</value>
     */
    public double FlangeRadius { get => flangeRadius; private set => flangeRadius = value; }
    /**
     * <summary>Gets the flange height.</summary>
     * <value>The flange height.</value>
     */
    public double FlangeHeight { get => FlangeRadius / 1.6818; }
  }
}
