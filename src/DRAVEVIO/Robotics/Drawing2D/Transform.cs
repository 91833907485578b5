namespace DRAVEVIO.Robotics.Drawing2D
{
	using System;
	using System.Drawing;
	using Calc = DRAVEVIO.Robotics.Calc;
	using DRAVEVIO.Robotics.Tps.Resources;

    /// <summary>
	/// Zeigt den größten/kleinsten Punkt im Arbeitsraum an.
	/// </summary>
    internal struct AreaLimitData
    {
        /// <summary>
        /// Der grösste Punkt im Arbeitsraum.
        /// </summary>
        public Calc.Vector Max;
		/// <summary>
		/// Der kleinste Punkt im Arbeitsraum.
		/// </summary>
		public Calc.Vector Min;

		/// <summary>
		/// Initialisiert grösste und kleinste Punkt.
		/// </summary>
        public static AreaLimitData Empty
        {
			get
			{
				AreaLimitData limits = new AreaLimitData();
				limits.Max = Calc.Vector.Empty;
				limits.Min = Calc.Vector.Empty;
				return limits;
			}
        }
    }

	/// <summary>
	/// Transformiert 3-dimensionale in 2-dimensionale Bildschirmkoordinaten.
	/// </summary>
    internal static class Transform
    {
        #region Class variables
        private static AreaLimitData _areaLimits;
        private static DrawingPlane _plane;
        /// <summary>
        /// Der grösste/kleinste auf dem Bildschirm anzeigbare Punkt.
        /// </summary>
        private static Calc.PointD _pntZoomAllScreenOffset;
        /// <summary>
        /// Der momentan zu verwendende Zoomfaktor.
        /// </summary>
        internal static double ScaleFactor;
		/// <summary>
		/// Der Offset unterhalb dessen Punkte nicht mehr auf den Bildschirm projeziert werden können.
		/// </summary>
        internal static Calc.PointD Offset;
		/// <summary>
		/// Vektor, der zur Ansicht in 3D umgerechnet wird.
		/// </summary>
        internal static Calc.Vector Depth3D;
        private static int _iViewXYRotation;
        #endregion

        #region Public properties
        /// <summary>
        /// Gibt die Richtung zur Projektion der dreidimensionalen Punkte an.
        /// </summary>
        public static int ViewXYRotation
		{
			get { return _iViewXYRotation; }
			set
			{ 
				// Snaps any angle down to a multiple of 90, for example 135 becomes 90; values
				// outside 0 to 359, including negative ones, fall back to 0.
				if (value >= 0 && value < 90)
				{
					_iViewXYRotation = 0;
				}
				else if (value >= 90 && value < 180)
				{
					_iViewXYRotation = 90;
				}
				else if (value >= 180 && value < 270)
				{
					_iViewXYRotation = 180;
				}
				else if (value >= 270 && value < 360)
				{
					_iViewXYRotation = 270;
				}
				else
				{
					_iViewXYRotation = 0;
				}

                // The zoom-all fit depends on the rotation, because 90 and 270 swap which axis
                // runs across the screen.
                CalculateMaxZoom();
            }
        }

        private static double MulFact;
        public static double ZoomAllScaleFactor
		{
			get { return MulFact; }
            private set { MulFact = value; }
        }

		/// <summary>
		/// Gibt die momentanen Arbeitsbereichsbegrenzungen im System in mm an.
		/// </summary>
		public static AreaLimitData AreaLimits
		{
			get { return _areaLimits; }
			set
			{
				try
				{
					// Only a real change recomputes the fit, because CalculateMaxZoom also resets
					// the current zoom and pan.
					if (_areaLimits.Max != value.Max ||
						_areaLimits.Min != value.Min)
					{
						_areaLimits = value;
						CalculateMaxZoom();
					}
				}
				catch (Exception ex)
				{
					ExceptionHandler.ReThrowException("Transform", "AreaLimits.set", ex);
				}
			}
		}

		/// <summary>
		/// Projektionsbene.
		/// </summary>
        public static DrawingPlane Plane
		{
			get { return _plane; }
			set
			{
				try
				{
					if (_plane != value)
					{
						_plane = value;

						CalculateMaxZoom();
					}
				}
				catch (Exception ex)
				{
					ExceptionHandler.ReThrowException("Transform", "Plane.set", ex);
				}
			}
		}

        private static System.Drawing.Size _pictureBoxSize;
        public static System.Drawing.Size ScreenSize
        {
            get { return _pictureBoxSize; }
            set { _pictureBoxSize = value; }
        }

		/// <summary>
		/// Verschiebt den Bildschirmausschnitt um die übergebene Distanz.
		/// </summary>
		public static Calc.PointD ScreenOffset
		{
			get
			{
				return Offset;
			}
			set
			{
				try
				{
					// The delta is divided by ScaleFactor so it is turned from screen pixels into
					// world millimetres. The sign flips where the projection mirrors that axis, so
					// content follows the drag direction. Plane None is not handled and leaves the
					// offset as it is.
					switch (Plane)
					{
						case DrawingPlane.XY:
                        case DrawingPlane.XZ:
                        case DrawingPlane.YZ:
                            Offset.X += value.X / ScaleFactor;
                            Offset.Y += value.Y / ScaleFactor;
                            break;
                        case DrawingPlane.XZR:
                        case DrawingPlane.YZR:
                            Offset.X -= value.X / ScaleFactor;
                            Offset.Y += value.Y / ScaleFactor;
                            break;
						case DrawingPlane.XYT:
                        case DrawingPlane.XZT:
                        case DrawingPlane.YZT:
                            Offset.X += value.X / ScaleFactor;
                            Offset.Y -= value.Y / ScaleFactor;
                            break;
					}
				}
				catch (Exception ex)
				{
					ExceptionHandler.ReThrowException("Transform", "ScreenOffset.set", ex);
				}
			}
		}
        #endregion

		/// <summary>
		/// Initialisiert Grösse und Zoomfaktoren.
		/// </summary>
		static Transform()
		{
            _plane = DrawingPlane.XY;
            _pntZoomAllScreenOffset = Calc.PointD.Empty;
            ZoomAllScaleFactor = 1.0d;
            _areaLimits = AreaLimitData.Empty;
            ScaleFactor = 1.0d;
            ScreenSize = new System.Drawing.Size(640, 390);
			Depth3D = Calc.Vector.Empty;
		}

		/// <summary>
		/// Vergrössert max. und verkleinert min. Grenzwert
		/// </summary>
		public static void AdjustAreaLimits()
		{
			//works only for max. infinit axis
			try
			{
				// Integer mathematics instead of double
				_areaLimits.Min.X = (int)(_areaLimits.Min.X / 100) * 100 - 100;
				_areaLimits.Min.Y = (int)(_areaLimits.Min.Y / 100) * 100 - 100;
				_areaLimits.Min.Z = (int)(_areaLimits.Min.Z / 100) * 100 - 100;
				_areaLimits.Max.X = (int)(_areaLimits.Max.X / 100) * 100 + 100;
				_areaLimits.Max.Y = (int)(_areaLimits.Max.Y / 100) * 100 + 100;
				_areaLimits.Max.Z = (int)(_areaLimits.Max.Z / 100) * 100 + 100;
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException("Transform", "AdjustAreaLimits", ex);
			}
		}

		/// <summary>
		/// Initialisiert Zoomfaktoren
		/// </summary>
        public static void ResetGraphic()
        {
            ScaleFactor = 1.0d;
            ZoomAllScaleFactor = 1.0d;
            _pntZoomAllScreenOffset = Calc.PointD.Empty;
            _areaLimits = AreaLimitData.Empty;
            Depth3D = Calc.Vector.Empty;
        }

		/// <summary>
		/// Plant die Darstellung in der gegenwärtigen Grösse
		/// </summary>
        public static void CalculateMaxZoom()
        {
			try
			{
				_pntZoomAllScreenOffset = Calc.PointD.Empty;

				// The extent per axis is Max minus Min. For Min (-500,-200,0) and Max
				// (500,800,1000) this gives (1000,1000,1000).
				Calc.Vector size = Calc.Vector.Invert(AreaLimits.Min) + AreaLimits.Max;
				// avoid div by zero
				if (size == Calc.Vector.Empty) // all zeros
				{
					ZoomAllScaleFactor = 1.0d;
					ScaleFactor = ZoomAllScaleFactor;
					Offset = _pntZoomAllScreenOffset;
					return;
				}
				switch (Plane)
				{
					//weil die Grösse eines Zieles vom Format eines anderen Ziels abhängt muss hier die Grösse gesetzt werden
					case DrawingPlane.None:
					case DrawingPlane.XY:
						switch (_iViewXYRotation)
						{
							case 90:
								// The 0.8 factor leaves a 20 % margin. Each offset centres the
								// area: it is the lower edge, less half the visible width in mm that
								// is left over. With 640 px, 1000 mm and a factor of 0.312, about
								// 2051 mm are visible, so the offset is the lower edge minus about 525.
								// At 90 the screen X is the negated Y, so its lower edge is -Max.Y.
								ZoomAllScaleFactor = 0.8 * Math.Min(ScreenSize.Width / size.Y, ScreenSize.Height / size.X);
								_pntZoomAllScreenOffset.X = -AreaLimits.Max.Y - (((double)ScreenSize.Width / ZoomAllScaleFactor) - size.Y) / 2;
								_pntZoomAllScreenOffset.Y = AreaLimits.Min.X - (((double)ScreenSize.Height / ZoomAllScaleFactor) - size.X) / 2;
								break;
							case 180:
								ZoomAllScaleFactor = 0.8 * Math.Min(ScreenSize.Width / size.X, ScreenSize.Height / size.Y);
								// At 180 the rotated coordinates are the negated ones, so the
								// negated maximum becomes the lower edge.
								_pntZoomAllScreenOffset.X = -AreaLimits.Max.X - (((double)ScreenSize.Width / ZoomAllScaleFactor) - size.X) / 2;
								_pntZoomAllScreenOffset.Y = -AreaLimits.Max.Y - (((double)ScreenSize.Height / ZoomAllScaleFactor) - size.Y) / 2;
								break;
							case 270:
								ZoomAllScaleFactor = 0.8 * Math.Min(ScreenSize.Width / size.Y, ScreenSize.Height / size.X);
								_pntZoomAllScreenOffset.X = AreaLimits.Min.Y - (((double)ScreenSize.Width / ZoomAllScaleFactor) - size.Y) / 2;
								_pntZoomAllScreenOffset.Y = -AreaLimits.Max.X - (((double)ScreenSize.Height / ZoomAllScaleFactor) - size.X) / 2;
								break;
							default:
								ZoomAllScaleFactor = 0.8 * Math.Min(ScreenSize.Width / size.X, ScreenSize.Height / size.Y);
								_pntZoomAllScreenOffset.X = AreaLimits.Min.X - (((double)ScreenSize.Width / ZoomAllScaleFactor) - size.X) / 2;
								_pntZoomAllScreenOffset.Y = AreaLimits.Min.Y - (((double)ScreenSize.Height / ZoomAllScaleFactor) - size.Y) / 2;
								break;
						}
						break;
					case DrawingPlane.XZ:
                    case DrawingPlane.XZR:
                        ZoomAllScaleFactor = 0.8 * Math.Min(ScreenSize.Width / size.X, ScreenSize.Height / size.Z);
                        _pntZoomAllScreenOffset.X = AreaLimits.Min.X - (((double)ScreenSize.Width / ZoomAllScaleFactor) - size.X) / 2;
                        _pntZoomAllScreenOffset.Y = AreaLimits.Min.Z - (((double)ScreenSize.Height / ZoomAllScaleFactor) - size.Z) / 2;
                        break;

                    case DrawingPlane.YZ:
                    case DrawingPlane.YZR:
                        ZoomAllScaleFactor = 0.8 * Math.Min(ScreenSize.Width / size.Y, ScreenSize.Height / size.Z);
                        _pntZoomAllScreenOffset.X = AreaLimits.Min.Y - (((double)ScreenSize.Width / ZoomAllScaleFactor) - size.Y) / 2;
                        _pntZoomAllScreenOffset.Y = AreaLimits.Min.Z - (((double)ScreenSize.Height / ZoomAllScaleFactor) - size.Z) / 2;
                        break;

                    case DrawingPlane.XYT:
                        ZoomAllScaleFactor = 0.8 * Math.Min(ScreenSize.Width / size.Y, ScreenSize.Height / size.X);
                        _pntZoomAllScreenOffset.X = AreaLimits.Min.Y - (((double)ScreenSize.Width / ZoomAllScaleFactor) - size.Y) / 2;
                        _pntZoomAllScreenOffset.Y = AreaLimits.Min.X - (((double)ScreenSize.Height / ZoomAllScaleFactor) - size.X) / 2;
                        break;

                    case DrawingPlane.XZT:
                        ZoomAllScaleFactor = 0.8 * Math.Min(ScreenSize.Width / size.Z, ScreenSize.Height / size.X);
                        _pntZoomAllScreenOffset.X = AreaLimits.Min.Z - (((double)ScreenSize.Width / ZoomAllScaleFactor) - size.Z) / 2;
                        _pntZoomAllScreenOffset.Y = AreaLimits.Min.X - (((double)ScreenSize.Height / ZoomAllScaleFactor) - size.X) / 2;
                        break;

                    case DrawingPlane.YZT:
                        ZoomAllScaleFactor = 0.8 * Math.Min(ScreenSize.Width / size.Y, ScreenSize.Height / size.Z);
                        _pntZoomAllScreenOffset.X = AreaLimits.Min.Y - (((double)ScreenSize.Width / ZoomAllScaleFactor) - size.Y) / 2;
                        _pntZoomAllScreenOffset.Y = AreaLimits.Min.Z - (((double)ScreenSize.Height / ZoomAllScaleFactor) - size.Z) / 2;
                        break;
                }

                // Applies the new fit immediately, which discards any zoom or pan the user has
                // made.
                SetZoomAll();
			}
			catch (Exception ex)
			{
				ExceptionHandler.ReThrowException("Transform", "CalculateMaxZoom", ex);
			}
		}

		/// <summary>
		/// Vergrössert oder verkleinert in der gegenwärtigen Modellgrösse.
		/// </summary>
        public static void SetZoomAll()
        {
            ScaleFactor = ZoomAllScaleFactor;
            Offset = _pntZoomAllScreenOffset;
        }
		
		/// <summary>
		/// Transformiert Weltkoordinaten in Schirmkoordinaten.
		/// </summary>
        public static Calc.Vector GetRotatedWorldPoint(Calc.Vector v)
		{
			Calc.Vector newV = v;

			// Rotation is only applied in the XY plane; every other plane ignores ViewXYRotation.
			if (Plane == DrawingPlane.XY)
			{
				switch (_iViewXYRotation)
				{
					case 90: // X->Y, Y->-X 
						// P2 = M * P1
						//      0 -1  0    x1
						// =    1  0  0 *  y1
						//      0  0  1    z1
						newV.X = -v.Y;
						newV.Y = v.X;
						break;
					case 180: // X->-X, Y->-Y
						//      -1  0  0    x1
						// =     0 -1  0 *  y1
						//       0  0  1    z1
						newV.X = -v.X;
						newV.Y = -v.Y;
                        break;
                    case 270: // X->-Y, Y->-X
						//  0  1  0    x1
						// -1  0  0 *  y1
						//  0  0  1    z1
						newV.X = v.Y;
						newV.Y = -v.X;
                        break;
                }
            }

			return newV;
        }

		/// <summary>
		/// Projektion einer 3-Dimensionalen Koordinate auf die gewünschte Schirmkoordinate.
		/// </summary>
		/// <param name="position">absoluter Punkt in mm</param>
		/// <returns></returns>
        public static Point GetScreenPoint(Calc.Vector position)
		{
			double x = 0, y = 0;
			try
			{
				switch (Plane)
				{
					case DrawingPlane.XY:
						Calc.Vector r = GetRotatedWorldPoint(position);
						//screen y-axis is positioned down that's why the 'ScreenSize.Height -' is used
						x = (r.X - ScreenOffset.X) * ScaleFactor;
						// Screen y grows downward, so the world value is subtracted from the
						// height. The T planes skip this step, so their vertical axis is not
						// flipped.
						y = ScreenSize.Height - ((r.Y - Offset.Y) * ScaleFactor);
						break;

					case DrawingPlane.XZ:
						x = (position.X - ScreenOffset.X) * ScaleFactor;
						y = ScreenSize.Height - ((position.Z - Offset.Y) * ScaleFactor);
						break;

					case DrawingPlane.YZ:
						x = (position.Y - ScreenOffset.X) * ScaleFactor;
						y = ScreenSize.Height - ((position.Z - Offset.Y) * ScaleFactor);
						break;

					//reversed
					case DrawingPlane.XZR:
						// The R planes mirror horizontally by measuring from the right edge, which
						// matches the inverted X pan in ScreenOffset.
						x = ScreenSize.Width - ((position.X - ScreenOffset.X) * ScaleFactor);
						y = ScreenSize.Height - ((position.Z - Offset.Y) * ScaleFactor);
						break;

					case DrawingPlane.YZR:
						x = ScreenSize.Width - ((position.Y - ScreenOffset.X) * ScaleFactor);
						y = ScreenSize.Height - ((position.Z - Offset.Y) * ScaleFactor);
						break;

					case DrawingPlane.XYT:
						x = (position.Y - ScreenOffset.X) * ScaleFactor;
						y = (position.X - ScreenOffset.Y) * ScaleFactor;
						break;

					case DrawingPlane.XZT:
						x = (position.Z - ScreenOffset.X) * ScaleFactor;
						y = (position.X - ScreenOffset.Y) * ScaleFactor;
						break;

					case DrawingPlane.YZT:
						x = (position.Y - ScreenOffset.X) * ScaleFactor;
						y = (position.Z - ScreenOffset.Y) * ScaleFactor;
						break;
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.ReThrowException("Transform", "GetScreenPoint", ex);
			}
			// Convert.ToInt32 rounds to the nearest even integer, so 2.5 gives 2, and it throws if
			// the value is outside the int range.
			return new Point(Convert.ToInt32(x), Convert.ToInt32(y));
		}

		/// <summary>
		/// Transformiert Punktfelder in Schirmkoordinaten.
		/// </summary>
        public static Point[] GetScreenPoints(params Calc.Vector[] vertex)
		{
			Point[] pnts = new Point[vertex.Length];
			try
			{
				for (int i = 0; i < vertex.Length; i++)
				{
					pnts[i] = GetScreenPoint(vertex[i]);
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.ReThrowException("Transform", "GetScreenPoints", ex);
			}
			return pnts;
		}

		/// <summary>
		/// Transformiert Punktelisten in Schirmkoordinaten.
		/// </summary>
        public static Point[] GetScreenPoints(System.Collections.Generic.List<Calc.Vector> vertex)
		{
			Point[] pnts = new Point[vertex.Count];
			try
			{
				for (int i = 0; i < vertex.Count; i++)
				{
					pnts[i] = GetScreenPoint(vertex[i]);
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.ReThrowException("Transform", "GetScreenPoints", ex);
			}
			return pnts;
		}

		/// <summary>
		/// Vergrössert die Darstellung entsprechend der übergebenen Grösse.
		/// </summary>
		/// <param name="position">absoluter Punkt in mm</param>
        public static void SetViewLimits(Calc.Vector position)
        {
            try
            {
                // The point is scaled by 1.2 about the origin, not about the area, so the limits
                // gain a margin that grows with distance from the origin.
                position.Scale(1.2);
                // The limits are only widened, never narrowed, and CalculateMaxZoom is not rerun
                // here, so the view does not change until something else triggers it.
                Calc.Vector min = position - AreaLimits.Min;
                if (min.X < 0)
                {
                    _areaLimits.Min.X = position.X;
                }
                if (min.Y < 0)
                {
                    _areaLimits.Min.Y = position.Y;
                }
                if (min.Z < 0)
                {
                    _areaLimits.Min.Z = position.Z;
                }

                Calc.Vector max = position - AreaLimits.Max;
                if (max.X > 0)
                {
                    _areaLimits.Max.X = position.X;
                }
                if (max.Y > 0)
                {
                    _areaLimits.Max.Y = position.Y;
                }
                if (max.Z > 0)
                {
                    _areaLimits.Max.Z = position.Z;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException("Transform", "SetViewLimits", ex);
            }
        }
	}
}
