using System;
using System.Collections.Generic;
using System.Xml;
using DRAVEVIO.Robotics.SafeMove;
using DRAVEVIO.Robotics.Tps.Resources;

namespace DRAVEVIO.Robotics.SafeMove
{
  /**
   * <summary>Combination class for tool zone, standstill and range monitoring.</summary>
   */
  public class Monitoring : IDisposable
  {
    private ToolZoneMonitor mtz;
    private StandstillMonitoring mst;    
    private JointRangeMonitoring mar;

    /**
     * <summary>Gets and sets the tool zone monitoring.</summary>
     * <value>The tool zone monitoring.</value>
     */
    public ToolZoneMonitor MTZ { get => mtz; private set => mtz = value; }

    /**
     * <summary>Gets and sets the standstill monitoring.</summary>
     * <value>The standstill monitoring.</value>
     */
    public StandstillMonitoring MST { get => mst; private set => mst = value; }

    /**
     * <summary>Gets and sets the joint range monitoring.</summary>
     * <value>The joint range monitoring.</value>
     */
    public JointRangeMonitoring MAR { get => mar; private set => mar = value; }

    /**
     * <summary>Constructor.</summary>
     * <param name="reader">The XML reader.</param>
     */
    public Monitoring(XmlReader reader)
    {
      // Walks the whole configuration document and keeps only the first element of each monitoring
      // kind. Later duplicates are ignored because the property is already set.
      try
      {
        while (reader.Read())
        {
          if (reader.NodeType == XmlNodeType.Element)
          {
            switch (reader.Name)
            {
              // Tool zone monitoring data.
              case "ToolZone_Monitor":
                // ReadSubtree limits the child parser to this element, so it cannot read on into
                // sibling sections.
                if (MTZ == null) MTZ = new ToolZoneMonitor(reader.ReadSubtree());
                break;
              // Low speed monitoring data.
              case "Lowspeed_Monitor":
                if (MST == null) MST = new StandstillMonitoring(reader.ReadSubtree());
                break;
              // Joint range monitoring data.
              case "JointRange_Monitor":
                if (MAR == null) MAR = new JointRangeMonitoring(reader.ReadSubtree());
                break;
            }
          }
        }
      }
      catch (Exception ex)
      {
        // Parse errors are passed on to the caller rather than leaving a partly built object in
        // silence.
        ExceptionHandler.ReThrowException(this, "Monitoring", ex);
      }
    }

    /**
     * <summary>Releases the unmanaged resources used.</summary>
     */
    public void Dispose()
    {
      // Each part is set to null after disposing, so calling Dispose a second time does nothing. A
      // section missing from the document stays null and is skipped.
      try
      {
        if (MAR != null) MAR.Dispose();
        MAR = null;

        if (MST != null) MST.Dispose();
        MST = null;

        if (MTZ != null) MTZ.Dispose();
        MTZ = null;
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(this, "Dispose", ex);
      }
    }
  }

  /**
   * <summary>Tool zone monitoring data.</summary>
   */
  public class ToolZoneMonitor : IDisposable
  {
    /**
     * <summary>Represents one zone parameter.</summary>
     */
    public class ZoneParameter : XmlAttributeReader, IDisposable
    {
      private string zoneId;
      private string description;
      private bool allowInside;
      private int outputId;
      private bool includeElbow;
      private string maxSpeed;
      private string minSpeed;
      private double pos_Z_lower;
      private double pos_Z_upper;
      private List<ZonePosition> zonePositions;
      private ToolOrientation toolOrientation;
      private List<JointRange> extJointRanges;

      /**
       * <summary>Gets the unique ID number of the zone.</summary>
       * <value>The zone identification.</value>
       */
      public string ZoneID { get => zoneId; private set => zoneId = value; }

      /**
       * <summary>Gets or sets the description.</summary>
       * <value>The description.</value>
       */
      public string Description { get => description; set => description = value; }

      /**
       * <summary>Gets and sets whether tool is allowed inside.</summary>
       * <value>True if allow inside, false if not.</value>
       */
      public bool AllowInside { get => allowInside; private set => allowInside = value; }

      /**
       * <summary>Gets and sets the output identifier.</summary>
       * <value>The output identifier.</value>
       */
      public int OutputId { get => outputId; private set => outputId = value; }

      /**
       * <summary>Gets the number of vertices.</summary>
       * <value>The number of vertices.</value>
       */
      public int VertexCount { get => ZonePositions.Count; }

      /**
       * <summary>Gets and sets whether the elbow should be included.</summary>
       * <value>True if include elbow, false if not.</value>
       */
      public bool IncludeElbow { get => includeElbow; private set => includeElbow = value; }

      /**
       * <summary>Gets and sets the maximum speed.</summary>
       * <value>The maximum speed.</value>
       */
      public string MaxSpeed { get => maxSpeed; private set => maxSpeed = value; }

      /**
       * <summary>Gets and sets the minimum speed.</summary>
       * <value>The minimum speed.</value>
       */
      public string MinSpeed { get => minSpeed; private set => minSpeed = value; }

      /**
       * <summary>Gets and sets the z position lower value.</summary>
       * <value>The z position lower value.</value>
       */
      public double Pos_Z_lower { get => pos_Z_lower; private set => pos_Z_lower = value; }

      /**
       * <summary>Gets and sets the z position upper value.</summary>
       * <value>The z position upper value.</value>
      */
      public double Pos_Z_upper { get => pos_Z_upper; private set => pos_Z_upper = value; }

      /**
       * <summary>Gets and sets the zone positions.</summary>
       * <value>The zone positions.</value>
       */
      public List<ZonePosition> ZonePositions { get => zonePositions; private set => zonePositions = value; }

      /**
       * <summary>Gets and sets the tool orientation.</summary>
       * <value>The tool orientation.</value>
       */
      public ToolOrientation ToolOrient { get => toolOrientation; private set => toolOrientation = value; }

      /**
       * <summary>Gets and sets the joint ranges.</summary>
       * <value>An array of joint ranges.</value>
       */
      public List<JointRange> ExtJointRanges { get => extJointRanges; private set => extJointRanges = value; }

      /**
       * <summary>Constructor.</summary>
       * <param name="reader">The XML reader.</param>
       */
      public ZoneParameter(XmlReader reader)
      {
        try
        {
          // Defaults are set first so that a zone without a height element, positions, ranges or
          // orientation still has empty lists and zero heights rather than nulls.
          Description = string.Empty;

          Pos_Z_lower = 0;
          Pos_Z_upper = 0;

          ZonePositions = new List<ZonePosition>(8);
          ExtJointRanges = new List<JointRange>(3);

          ToolOrient = null;

          // Load zone parameters.
          ZoneID = ReadAttributeValue(reader, "ZoneID", "0");
          AllowInside = ReadAttributeValue(reader, "AllowInside", false);
          OutputId = ReadAttributeValue(reader, "Output_ID", 0);
          MaxSpeed = ReadAttributeValue(reader, "MaxSpeed", "0");
          MinSpeed = ReadAttributeValue(reader, "MinSpeed", "0");
          IncludeElbow = ReadAttributeValue(reader, "IncludeElbow", false);

          // Only elements inside this MZone are visited, so positions of neighbouring zones are
          // never mixed in.
          XmlReader zone = reader.ReadSubtree();

          while (zone.Read())
          {
            if (zone.NodeType == XmlNodeType.Element)
            {
              switch (zone.Name)
              {
                // Zone height limits.
                case "MDimension_Z":
                  Pos_Z_lower = ReadAttributeValue(zone, "Pos_Z_lower", 0.0);
                  Pos_Z_upper = ReadAttributeValue(zone, "Pos_Z_upper", 0.0);
                  break;
                // Position.
                case "MPos":
                  ZonePosition pos = new ZonePosition(zone);
                  ZonePositions.Add(pos);
                  break;
                // Tool orientation.
                case "MToolOrient":
                  // Only the first orientation element in a zone is used.
                  if (ToolOrient == null) ToolOrient = new ToolOrientation(zone, "M");
                  break;
                // Joint range.
                case "MRange":
                  JointRange range = new JointRange(zone);
                  ExtJointRanges.Add(range);
                  break;
              }
            }
          }
        }
        catch (Exception ex)
        {
          ExceptionHandler.ReThrowException(this, "ZoneParameter", ex);
        }
      }

      /**
       * <summary>Gets the specified position ID.</summary>
       * <value>The specified position ID.</value>
       */
      public ZonePosition this[int posId]
      {
        get
        {
          try
          {
            foreach (ZonePosition pos in ZonePositions)
              if (pos != null && pos.PosID == posId)
                return pos;
          }
          catch (Exception ex)
          {
            ExceptionHandler.ReThrowException(this, "this.get", ex);
          }

          return null;
        }
      }

      /**
       * <summary>Releases the unmanaged resources used.</summary>
       */
      public void Dispose()
      {
        try
        {
          // Only the lists are cleared; the contained positions and ranges are not disposed here.
          if (ZonePositions != null) ZonePositions.Clear();
          ZonePositions = null;

          if (ExtJointRanges != null) ExtJointRanges.Clear();
          ExtJointRanges = null;

          ToolOrient = null;
        }
        catch (Exception ex)
        {
          ExceptionHandler.HandleException(this, "Dispose", ex);
        }
      }
    }

    private List<ZoneParameter> zones;

    /**
     * <summary>Gets all the zone parameters.</summary>
     * <value>The zones.</value>
     */
    public List<ZoneParameter> Zones { get => zones; private set => zones = value; }

    /**
     * <summary>Constructor.</summary>
     * <param name="reader">The XML reader.</param>
     */
    public ToolZoneMonitor(XmlReader reader)
    {
      try
      {
        Zones = new List<ZoneParameter>(8);

        // Get the zone data from the XML.
        while (reader.Read())
        {
          // Each MZone is parsed with its attributes and subtree before its place in the list is
          // found.
          if (reader.NodeType == XmlNodeType.Element && reader.Name == "MZone")
          {
            ZoneParameter zoneParameter = new ZoneParameter(reader);

            bool addZoneToEnd = true;

            // To show the tool zone parameters in the correct order,
            // the sorting on zone id is needed
            for (int i = 0; i < Zones.Count; i++)
            {
              // The comparison is ordinal on the ID string, so "10" sorts before "2". Because the
              // test is strictly greater, a zone whose ID equals an existing one goes after it, so
              // document order is kept among equal IDs.
              if (string.CompareOrdinal(Zones[i].ZoneID, zoneParameter.ZoneID) > 0)
              {
                Zones.Insert(i, zoneParameter);
                addZoneToEnd = false;
                break;
              }
            }

            // Add to the end if not sorted correctly.
            if (addZoneToEnd) Zones.Add(zoneParameter);
          }
        }
      }
      catch (Exception ex)
      {
        ExceptionHandler.ReThrowException(this, "ToolZoneMonitor", ex);
      }
    }

    /**
     * <summary>Gets the specified zone ID.</summary>
     * <value>The specified zone ID.</value>
     */
    public ZoneParameter this[string zoneId]
    {
      get
      {
        try
        {
          foreach (ZoneParameter zone in Zones)
            if (zone != null && zone.ZoneID == zoneId)
              return zone;
        }
        catch (Exception ex)
        {
          ExceptionHandler.ReThrowException(this, "this.get", ex);
        }

        return null;
      }
    }

    /**
     * <summary>Releases the unmanaged resources used.</summary>
     */
    public void Dispose()
    {
      try
      {
        if (Zones != null)
        {
          // Zones are disposed one by one before the list itself is dropped.
          foreach (ZoneParameter zone in Zones)
            zone.Dispose();

          Zones.Clear();
          Zones = null;
        }
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(this, "Dispose", ex);
      }
    }
  }

  /**
   * <summary>Standstill monitoring data.</summary>
   */
  public class StandstillMonitoring : IDisposable
  {
    /**
     * <summary>Represents one standstill set.</summary>
     */
    public class StandStillSet : XmlAttributeReader
    {
      private int valueSetId;
      private int outputId;

      /**
       * <summary>Gets the standstill set ID.</summary>
       * <value>The standstill set identifier.</value>
       */
      public int ValueSetID { get => valueSetId; private set => valueSetId = value; }

      /**
       * <summary>Gets and sets the output identifier.</summary>
       * <value>The output identifier.</value>
       */
      public int OutputId { get => outputId; private set => outputId = value; }

      /**
       * <summary>Constructor.</summary>
       * <param name="reader">The XML reader.</param>
       */
      public StandStillSet(XmlReader reader)
      {
        try
        {
          // Only the attributes are used.
          ValueSetID = ReadAttributeValue(reader, "ValueSetID", 0);
          OutputId = ReadAttributeValue(reader, "Output_ID", 0);
        }
        catch (Exception ex)
        {
          ExceptionHandler.ReThrowException(this, "StandStillSet", ex);
        }
      }
    }

    private List<StandStillSet> standStillSets;

    /**
     * <summary>Gets the standstill sets.</summary>
     * <value>The standstill sets.</value>
     */
    public List<StandStillSet> StandStillSets { get => standStillSets; private set => standStillSets = value; }

    /**
     * <summary>Constructor.</summary>
     * <param name="reader">The XML reader.</param>
     */
    public StandstillMonitoring(XmlReader reader)
    {
      try
      {
        // Sets are kept in document order without sorting or removing duplicates, so the indexer
        // returns the first set with a given ID.
        StandStillSets = new List<StandStillSet>(4);

        while (reader.Read())
        {
          if (reader.NodeType == XmlNodeType.Element && reader.Name == "MLowspeedSet")
          {
            StandStillSet set = new StandStillSet(reader);
            StandStillSets.Add(set);
          }
        }
      }
      catch (Exception ex)
      {
        ExceptionHandler.ReThrowException(this, "StandstillMonitoring", ex);
      }
    }

    /**
     * <summary>Gets the specified value by set ID.</summary>
     * <value>The specified value by set ID.</value>
     */
    public StandStillSet this[int valueSetId]
    {
      get
      {
        try
        {
          foreach (StandStillSet set in StandStillSets)
            if (set != null && set.ValueSetID == valueSetId)
              return set;
        }
        catch (Exception ex)
        {
          ExceptionHandler.ReThrowException(this, "this.get", ex);
        }

        return null;
      }
    }

    /**
     * <summary>Releases the unmanaged resources used.</summary>
     */
    public void Dispose()
    {
      try
      {
        if (StandStillSets != null)
        {
          StandStillSets.Clear();
          StandStillSets = null;
        }
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(this, "Dispose", ex);
      }
    }
  }

  /**
   * <summary>Joint range monitoring data.</summary>
   */
  public class JointRangeMonitoring : IDisposable
  {
    /**
     * <summary>Represents one value set.</summary>
     */
    public class JointRangeValueSet : XmlAttributeReader, IDisposable
    {
      private bool activated;
      private int rangeId;
      private bool allowInside;
      private int outputId;
      private List<AdvJointRange> jointRanges;

      /**
       * <summary>Gets or sets whether this value set is activated.</summary>
       * <value>True if activated, false if not.</value>
       */
      public bool Activated { get => activated; set => activated = value; }
      
      /**
       * <summary>Gets and sets the range identification.</summary>
       * <value>The identification.</value>
       */
      public int RangeId { get => rangeId; private set => rangeId = value; }

      /**
       * <summary>Gets and sets whether the joints are allowed inside the range.</summary>
       * <value>True if allowed inside, false if not.</value>
       */
      public bool AllowInside { get => allowInside; private set => allowInside = value; }

      /**
       * <summary>Gets and sets the output identifier.</summary>
       * <value>The output identifier.</value>
       */
      public int OutputId { get => outputId; private set => outputId = value; }

      /**
       * <summary>Gets and sets the joint ranges belonging to the value set.</summary>
       * <value>The joint ranges.</value>
       */
      public List<AdvJointRange> JointRanges { get => jointRanges; private set => jointRanges = value; }

      /**
       * <summary>Constructor.</summary>
       * <param name="reader">The XML reader.</param>
       */
      public JointRangeValueSet(XmlReader reader)
      {
        try
        {
          // Every value set starts out activated; only callers change this afterwards.
          Activated = true;
          // The range ID is taken from the ValueSetID attribute, and 0 is used if it is missing.
          RangeId = ReadAttributeValue(reader, "ValueSetID", 0);
          AllowInside = ReadAttributeValue(reader, "AllowInside", false);
          OutputId = ReadAttributeValue(reader, "Output_ID", 0);

          JointRanges = new List<AdvJointRange>(8);

          // Only MJointRange elements inside this value set are collected; other children are
          // ignored.
          XmlReader range = reader.ReadSubtree();

          while (range.Read())
          {
            if (range.NodeType == XmlNodeType.Element && range.Name == "MJointRange")
            {
              AdvJointRange advJointRange = new AdvJointRange(range);
              JointRanges.Add(advJointRange);
            }
          }
        }
        catch (Exception ex)
        {
          ExceptionHandler.ReThrowException(this, "JointRangeValueSet", ex);
        }
      }

      /**
       * <summary>Gets the specified joint ID.</summary>
       * <value>The specified joint ID.</value>
       */
      public AdvJointRange this[int jointId]
      {
        get
        {
          try
          {
            foreach (AdvJointRange range in JointRanges)
              if (range != null && range.JointID == jointId)
                return range;
          }
          catch (Exception ex)
          {
            ExceptionHandler.ReThrowException(this, "this.get", ex);
          }

          return null;
        }
      }

      /**
       * <summary>Update the joint values.</summary>
       * <param name="jointTarget">The joint values.</param>
       */
      public void UpdateJointValue(DRAVEVIO.Robotics.Controllers.RapidDomain.JointTarget jointTarget)
      {
        // Every joint range gets the same target. Each range then picks out its own joint value.
        foreach (AdvJointRange jointRange in JointRanges)
          jointRange.UpdateValue(jointTarget);
      }

      /**
       * <summary>Releases the unmanaged resources used.</summary>
       */
      public void Dispose()
      {
        try
        {
          if (JointRanges != null)
          {
            JointRanges.Clear();
            JointRanges = null;
          }
        }
        catch (Exception ex)
        {
          ExceptionHandler.HandleException(this, "Dispose", ex);
        }
      }
    }
    
    private List<JointRangeValueSet> jointRangeValueSets;

    /**
     * <summary>Gets the joint range value sets.</summary>
     * <value>The joint range value sets.</value>
     */
    public List<JointRangeValueSet> JointRangeValueSets { get => jointRangeValueSets; private set => jointRangeValueSets = value; }

    /**
     * <summary>Constructor.</summary>
     * <param name="reader">XML reader.</param>
     */
    public JointRangeMonitoring(XmlReader reader)
    {
      try
      {
        JointRangeValueSets = new List<JointRangeValueSet>(8);

        while (reader.Read())
        {
          if (reader.NodeType == XmlNodeType.Element && reader.Name == "MValueSet")
          {
            JointRangeValueSet jointSet = new JointRangeValueSet(reader);

            // Value sets whose output ID is zero, negative or missing are dropped and are never
            // listed or tracked.
            if (jointSet.OutputId > 0)
            {
              bool addRangeToEnd = true;

              // To show the range id in joint range set parameters in the correct order,
              // the sorting on range id is needed.
              for (int i = 0; i < JointRangeValueSets.Count; i++)
              {
                // This is a numeric sort on RangeId. The strict comparison puts a set after
                // existing sets with the same ID, keeping document order among duplicates.
                if (JointRangeValueSets[i].RangeId > jointSet.RangeId)
                {
                  JointRangeValueSets.Insert(i, jointSet);
                  addRangeToEnd = false;
                  break;
                }
              }

              // Add to the end if not sorted correctly.
              if (addRangeToEnd) JointRangeValueSets.Add(jointSet);
            }
          }
        }
      }
      catch (Exception ex)
      {
        ExceptionHandler.ReThrowException(this, "JointRangeMonitoring", ex);
      }
    }

    /**
     * <summary>Gets the actual value set by ID.</summary>
     * <value>The actual value set by ID.</value>
     */
    public JointRangeValueSet this[int rangeId]
    {
      get
      {
        try
        {
          foreach (JointRangeValueSet set in JointRangeValueSets)
            if (set != null && set.RangeId == rangeId)
              return set;
        }
        catch (Exception ex)
        {
          ExceptionHandler.ReThrowException(this, "this.get", ex);
        }

        return null;
      }
    }

    /**
     * <summary>Update the range tracking.</summary>
     * <param name="jointTarget">The joint values.</param>
     */
    public void UpdateRangeTracking(DRAVEVIO.Robotics.Controllers.RapidDomain.JointTarget jointTarget)
    {
      try
      {
        // Only value sets kept by the output filter are tracked.
        foreach (JointRangeValueSet valueSet in JointRangeValueSets)
          foreach (AdvJointRange jointRange in valueSet.JointRanges)
            jointRange.UpdateRangeTracking(jointTarget);
      }
      catch (Exception ex)
      {
        ExceptionHandler.ReThrowException(this, "UpdateRangeTracking", ex);
      }
    }

    /**
     * <summary>Releases the unmanaged resources used.</summary>
     */
    public void Dispose()
    {
      try
      {
        if (JointRangeValueSets != null)
        {
          foreach (JointRangeValueSet set in JointRangeValueSets)
            set.Dispose();

          JointRangeValueSets.Clear();
          JointRangeValueSets = null;
        }
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(this, "Dispose", ex);
      }
    }
  }
}
