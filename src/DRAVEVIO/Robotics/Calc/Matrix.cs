using System;

namespace DRAVEVIO.Robotics.Calc
{
	/// <summary>
	/// 4x4 homogeneous transformation matrix.
	/// </summary>
	public struct Matrix
	{
		/// <summary>
		/// Copies of this struct share one array, so setting an element, Rot or Trans on one copy
		/// also changes the others; default(Matrix) has no array and fails on any access.
		/// </summary>
		private double[,] _value;

		private Matrix(double[,] temp)
		{
			this._value = temp;
		}

        public Matrix(Vector trans, Quaternion quat)
        {
            _value = new double[4, 4];

            VectorToTranslation(ref _value, trans);
            QuaternionToRotation(ref _value, quat);

            // The translation and rotation helpers leave the bottom row alone, so the corner has
            // to be set here; the other bottom values stay zero from the new array.
            _value[3,3] = 1; //BOTTOM RIGHT CORNER IS ALWAYS 1

        }

        #region Public Properties

        /// <summary>
        /// Identity Property
        /// </summary>
		public static Matrix Identity
		{
			get
			{
				// Every call builds a new array, so changing the returned matrix never affects
				// later Identity values.
				double[,] temp = new double[4,4] { {1,0,0,0},
                                                   {0,1,0,0},
                                                   {0,0,1,0},
                                                   {0,0,0,1} };
				return new Matrix(temp);
			}
		}

        /// <summary>
        /// Empty Property
        /// </summary>
        public static Matrix Empty
        {
            get
            {
                // The bottom-right corner is zero too, so the result is not a valid transform
                // until it is filled in.
                return new Matrix(new double[4, 4]);   //initializes array to zeroes
            }
        }

        /// <summary>
        /// Gets and Sets the Rotational part of the Matrix
        /// </summary>
        public Quaternion Rot
        {
            get
            {
                Quaternion q = new Quaternion();
                RotationToQuaternion(_value, ref q);
                return q;
            }

            set
            {
                // This writes only the upper-left 3x3 block; translation and bottom row are kept.
                QuaternionToRotation(ref _value, value);
            }
        }

        /// <summary>
        /// Gets and Sets the Translational part of the Matrix
        /// </summary>
        public Vector Trans
        {
            get
            {
                return new Vector(_value[0, 3], _value[1, 3], _value[2, 3]);
            }

            set
            {
                VectorToTranslation(ref _value, value);
            }
        }

        /// <summary>
        /// Gets and Sets a single element of the Matrix
        /// </summary>
        public double this[int row, int col]
        {
            get
            {
                return _value[row, col];
            }

            set
            {
                _value[row, col] = value;
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Valid only for a rigid transform: the transpose of the rotation is used as its inverse,
        /// which holds only when that block is orthonormal, so scaled matrices do not invert
        /// correctly.
        /// </summary>
        public static Matrix Invert(Matrix matrix)
        {
            Matrix temp = Matrix.Empty;
            int i, j = 0;

            for (i = 0; i < 3; i++)
                for (j = 0; j < 3; j++)
                    temp._value[i, j] = matrix._value[j, i];

            // The new translation is -Rᵀ·t; with identity rotation and t = (10, 0, 0) it becomes
            // (-10, 0, 0).
            temp._value[0, 3] = -temp._value[0, 0] * matrix._value[0, 3] - temp._value[0, 1] * matrix._value[1, 3] - temp._value[0, 2] * matrix._value[2, 3];
            temp._value[1, 3] = -temp._value[1, 0] * matrix._value[0, 3] - temp._value[1, 1] * matrix._value[1, 3] - temp._value[1, 2] * matrix._value[2, 3];
            temp._value[2, 3] = -temp._value[2, 0] * matrix._value[0, 3] - temp._value[2, 1] * matrix._value[1, 3] - temp._value[2, 2] * matrix._value[2, 3];
            // The bottom row stays 0,0,0 from Empty, so only the corner is set.
            temp._value[3, 3] = 1;

            return temp;
        }

        /// <summary>
        /// Order matters: the result applies right first and then left, so left * right is not the
        /// same as right * left.
        /// </summary>
        public static Matrix Multiply(Matrix left, Matrix right)
        {
            Matrix temp = Matrix.Empty;

            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    temp._value[i, j] = left._value[i, 0] * right._value[0, j] +
                                            left._value[i, 1] * right._value[1, j] +
                                            left._value[i, 2] * right._value[2, j] +
                                            left._value[i, 3] * right._value[3, j];
                }
            }

            return temp;
        }

        public static Matrix Transpose(Matrix matrix)
        {
            Matrix temp = Matrix.Empty;

            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    temp._value[i, j] = matrix._value[j, i];
                }
            }

            return temp;
        }

        #endregion

        #region Internal Methods

        /* --------  MATRIX ARRAY LAYOUT IS AS FOLLOWS  -----------
        *     |
        *     |  ROT  ROT  ROT TRANS-X
        *     |  ROT  ROT  ROT TRANS-Y
        *     |  ROT  ROT  ROT TRANS-Z
        *     |  0.0  0.0  0.0    1.0 
        */

        /********* LOW LEVEL WORKERS (all functions below here) ***********
        *
        */
        internal static void TranslationToVector(double[,] mat, ref Vector trans)
        {
            trans.X = mat[0, 3];
            trans.Y = mat[1, 3];
            trans.Z = mat[2, 3];
        }

        internal static void VectorToTranslation(ref double[,] mat, Vector trans)
        {
            mat[0, 3] = trans.X;
            mat[1, 3] = trans.Y;
            mat[2, 3] = trans.Z;
        }

        internal static void RotationToQuaternion(double[,] rot, ref Quaternion quat)
        {
            double trace;

            trace = rot[0, 0] + rot[1, 1] + rot[2, 2];
            // For the identity matrix the trace is 3, giving Q1 = 1; the result assumes a unit
            // quaternion with Q1 as the scalar part.
            quat.Q1 = Math.Sqrt(trace + 1) / 2;

            // When Q1 is close to zero (rotation near 180 degrees) the off-diagonal differences
            // are too small to give reliable signs, so the diagonal branch below is used.
            if (Math.Abs(quat.Q1) > 0.00003)
            {
                quat.Q2 = Math.Sqrt(Math.Abs(1 + 2 * rot[0, 0] - trace)) / 2;
                // Only the magnitude comes from the diagonal; the sign comes from comparing the
                // mirrored off-diagonal pair.
                if (rot[2, 1] < rot[1, 2])
                    quat.Q2 = -quat.Q2;

                quat.Q3 = Math.Sqrt(Math.Abs(1 + 2 * rot[1, 1] - trace)) / 2;
                if (rot[0, 2] < rot[2, 0])
                    quat.Q3 = -quat.Q3;

                quat.Q4 = Math.Sqrt(Math.Abs(1 + 2 * rot[2, 2] - trace)) / 2;
                if (rot[1, 0] < rot[0, 1])
                    quat.Q4 = -quat.Q4;
            }
            else
            {
                quat.Q1 = 0;
                // For a 180 degree turn about Z the diagonal is (-1, -1, 1), so arr is (0, 0, 1)
                // and case 2 gives Q4 = 1.
                double[] arr = new double[3] { (Math.Sqrt(Math.Abs(rot[0, 0] + 1) / 2)), (Math.Sqrt(Math.Abs(rot[1, 1] + 1) / 2)), (Math.Sqrt(Math.Abs(rot[2, 2] + 1) / 2)) };

                // Dividing by the largest component keeps the division away from near-zero values;
                // if all three are zero, no case matches and Q2..Q4 keep their previous values.
                switch (MaxArrayIndex(arr))  //iterates over the array to find the LARGEST (i.e. current max) value in there
                {
                    case 0://quat.Q2 is 100% current max
                        quat.Q2 = arr[0];
                        quat.Q3 = rot[1, 0] / (2 * arr[0]);
                        quat.Q4 = rot[2, 0] / (2 * arr[0]);
                        break;

                    case 1://quat.Q3 is 100% current max
                        quat.Q3 = arr[1];
                        quat.Q2 = rot[0, 1] / (2 * arr[1]);
                        quat.Q4 = rot[2, 1] / (2 * arr[1]);
                        break;

                    case 2://quat.Q4 is 100% current max.
                        quat.Q4 = arr[2];
                        quat.Q2 = rot[0, 2] / (2 * arr[2]);
                        quat.Q3 = rot[1, 2] / (2 * arr[2]);
                        break;
                }
            }
       }
    
        internal static void QuaternionToRotation(ref double[,] rot, Quaternion quat)
        {
            double dq1q2 = quat.Q2 * 2;
            double dq1q3 = quat.Q3 * 2;
            double dq1q4 = quat.Q4 * 2;

            // These are doubled products, so each entry below matches the standard unit-quaternion
            // rotation formula without further factors of 2.
            double q1s = quat.Q1 * dq1q2;
            double q1p = quat.Q1 * dq1q3;
            double q1r = quat.Q1 * dq1q4;

            double q2q2 = quat.Q2 * dq1q2;
            double q2q3 = quat.Q2 * dq1q3;
            double q2q4 = quat.Q2 * dq1q4;

            double q3q3 = quat.Q3 * dq1q3;
            double q3q4 = quat.Q3 * dq1q4;
            double q4q4 = quat.Q4 * dq1q4;

            // A quaternion that is not unit length yields a scaled, non-orthonormal block, which
            // Invert would then handle incorrectly.
            rot[0, 0] = 1 - (q3q3 + q4q4); 
            rot[0, 1] = q2q3 - q1r; 
            rot[0, 2] = q2q4 + q1p;

            rot[1, 0] = q2q3 + q1r; 
            rot[1, 1] = 1 - (q2q2 + q4q4); 
            rot[1, 2] = q3q4 - q1s;

            rot[2, 0] = q2q4 - q1p; 
            rot[2, 1] = q3q4 + q1s; 
            rot[2, 2] = 1 - (q2q2 + q3q3);
        }

        private static int MaxArrayIndex(double[] arr)
        {
            // Returns -1 when no entry is above zero.
            int index = -1;
            double higherValue = 0;
            for (int i = 0; i < arr.Length; i++)
            {
                if (higherValue < arr[i])
                {
                    index = i;
                    higherValue = arr[i];
                }
            }
            return index;
        }
        #endregion

        #region Overloaded Operators
        //Implicit casting to allow "Frame" object to be expressed as a Matrix object.
        public static implicit operator Matrix(Frame value)
        {
            // Starting from Identity makes sure the bottom row is 0,0,0,1 before rotation and
            // translation are written.
            Matrix matrix = Matrix.Identity;
            VectorToTranslation(ref matrix._value, value.Trans); //trans: done!
            QuaternionToRotation(ref matrix._value, value.Rot); //quat to rot: done!
            
            return matrix;
        }

        //Implicit casting to allow "Matrix" - our form of 4x4 frame (vector+quaternion) object
        //to be expressed as a Frame object. Frame object is used by other external elements
        public static implicit operator Frame(Matrix value)
        {
            Frame frame = new Frame();
            TranslationToVector(value._value, ref frame.Trans); 
            // The quaternion is rebuilt from the matrix, so its sign or rounding may differ from
            // the Frame first converted in.
            RotationToQuaternion(value._value, ref frame.Rot);

            return frame;
        }

        public static Matrix operator* (Matrix left, Matrix right)
        {
            return Multiply(left, right);
        }

        // Transforms a position: rotates the incoming vector and adds the translation.
        public static Vector operator* (Matrix matrix, Vector pos)
        {
            Vector result;
            // The bottom row is ignored and w is taken as 1, so this applies the full transform to
            // a point, not just the rotation.
            result.X = pos.X * matrix[0, 0] + pos.Y * matrix[0, 1] + pos.Z * matrix[0, 2] + matrix[0, 3];
            result.Y = pos.X * matrix[1, 0] + pos.Y * matrix[1, 1] + pos.Z * matrix[1, 2] + matrix[1, 3];
            result.Z = pos.X * matrix[2, 0] + pos.Y * matrix[2, 1] + pos.Z * matrix[2, 2] + matrix[2, 3];

            return result;
        }
        #endregion

        public void RotateX(double angle)
        {
            Matrix rotMatrix = Matrix.Empty;
            // Angles are given in degrees; 90 degrees gives a cosine of about 6e-17 rather than
            // exactly zero.
            double angleInRadians = angle * Math.PI / 180; // Convert from degrees to radians
            double cosTheta = Math.Cos(angleInRadians);
            double sinTheta = Math.Sin(angleInRadians);

            //The first row
            rotMatrix[0, 0] = 1;
            rotMatrix[0, 1] = 0;
            rotMatrix[0, 2] = 0;
            rotMatrix[0, 3] = 0;

            //The second row
            rotMatrix[1, 0] = 0;
            rotMatrix[1, 1] = cosTheta;
            rotMatrix[1, 2] = -sinTheta;
            rotMatrix[1, 3] = 0;

            //The third row
            rotMatrix[2, 0] = 0;
            rotMatrix[2, 1] = sinTheta;
            rotMatrix[2, 2] = cosTheta;
            rotMatrix[2, 3] = 0;

            //The fourth row
            rotMatrix[3, 0] = 0;
            rotMatrix[3, 1] = 0;
            rotMatrix[3, 2] = 0;
            rotMatrix[3, 3] = 1;

            // Multiplying on the right turns about the matrix's own X axis. Assigning a fresh
            // matrix to this also breaks any array sharing with earlier copies.
            this = Matrix.Multiply(this, rotMatrix);
        }

        public void RotateY(double angle)
        {
            Matrix rotMatrix = Matrix.Empty;
            double angleInRadians = angle * Math.PI / 180; // Convert from degrees to radians
            double cosTheta = Math.Cos(angleInRadians);
            double sinTheta = Math.Sin(angleInRadians);

            //The first row
            rotMatrix[0, 0] = cosTheta;
            rotMatrix[0, 1] = 0;
            rotMatrix[0, 2] = sinTheta;
            rotMatrix[0, 3] = 0;

            //The second row
            rotMatrix[1, 0] = 0;
            rotMatrix[1, 1] = 1;
            rotMatrix[1, 2] = 0;
            rotMatrix[1, 3] = 0;

            //The third row
            rotMatrix[2, 0] = -sinTheta;
            rotMatrix[2, 1] = 0;
            rotMatrix[2, 2] = cosTheta;
            rotMatrix[2, 3] = 0;

            //The fourth row
            rotMatrix[3, 0] = 0;
            rotMatrix[3, 1] = 0;
            rotMatrix[3, 2] = 0;
            rotMatrix[3, 3] = 1;


            // Multiplying on the right turns about the matrix's own Y axis.
            this = Matrix.Multiply(this, rotMatrix);
        }

        public void RotateZ(double angle)
        {
            Matrix rotMatrix = Matrix.Empty;
            double angleInRadians = angle * Math.PI / 180; // Convert from degrees to radians
            double cosTheta = Math.Cos(angleInRadians);
            double sinTheta = Math.Sin(angleInRadians);

            //The first row
            rotMatrix[0, 0] = cosTheta;
            rotMatrix[0, 1] = -sinTheta;
            rotMatrix[0, 2] = 0;
            rotMatrix[0, 3] = 0;

            //The second row
            rotMatrix[1, 0] = sinTheta;
            rotMatrix[1, 1] = cosTheta;
            rotMatrix[1, 2] = 0;
            rotMatrix[1, 3] = 0;

            //The third row
            rotMatrix[2, 0] = 0;
            rotMatrix[2, 1] = 0;
            rotMatrix[2, 2] = 1;
            rotMatrix[2, 3] = 0;

            //The fourth row
            rotMatrix[3, 0] = 0;
            rotMatrix[3, 1] = 0;
            rotMatrix[3, 2] = 0;
            rotMatrix[3, 3] = 1;

            // Multiplying on the right turns about the matrix's own Z axis.
            this = Matrix.Multiply(this, rotMatrix);
        }

        public void Translate(double xt, double yt, double zt)
        {
            Matrix tMatrix = Matrix.Empty;

            //The first row
            tMatrix[0, 0] = 1;
            tMatrix[0, 1] = 0;
            tMatrix[0, 2] = 0;
            tMatrix[0, 3] = xt;

            //The second row
            tMatrix[1, 0] = 0;
            tMatrix[1, 1] = 1;
            tMatrix[1, 2] = 0;
            tMatrix[1, 3] = yt;

            //The third row
            tMatrix[2, 0] = 0;
            tMatrix[2, 1] = 0;
            tMatrix[2, 2] = 1;
            tMatrix[2, 3] = zt;

            //The fourth row
            tMatrix[3, 0] = 0;
            tMatrix[3, 1] = 0;
            tMatrix[3, 2] = 0;
            tMatrix[3, 3] = 1;

            this = Matrix.Multiply(this, tMatrix);
        }

        /// <summary>
        /// One factor for all three axes keeps the proportions.
        /// </summary>
        public void Scale(double sf)
        {
            Scale(sf, sf, sf);
        }

        public void Scale(double xsf, double ysf, double zsf)
        {
            Matrix sMatrix = Matrix.Empty;

            //The first row
            sMatrix[0, 0] = xsf;
            sMatrix[0, 1] = 0;
            sMatrix[0, 2] = 0;
            sMatrix[0, 3] = 0;

            //The second row
            sMatrix[1, 0] = 0;
            sMatrix[1, 1] = ysf;
            sMatrix[1, 2] = 0;
            sMatrix[1, 3] = 0;

            //The third row
            sMatrix[2, 0] = 0;
            sMatrix[2, 1] = 0;
            sMatrix[2, 2] = zsf;
            sMatrix[2, 3] = 0;

            //The fourth row
            sMatrix[3, 0] = 0;
            sMatrix[3, 1] = 0;
            sMatrix[3, 2] = 0;
            sMatrix[3, 3] = 1;

            // A scaled block is no longer orthonormal, so Rot and Invert give unreliable results
            // after this.
            this = Matrix.Multiply(this, sMatrix);
        }

        public void Clear()
        {
            // A new identity array replaces the old one, so copies that shared the previous array
            // keep their values.
            this = Matrix.Identity;
        }

        /// <summary>
        /// Multiplies the matrix by a rotation matrix whose rows (upper left 3x3) are the given vectors
        /// </summary>
        /// <param name="ax1">A vector of the first row</param>
        /// <param name="ax2">A vector of the second row</param>
        /// <param name="ax3">A vector of the third row</param>
        public void Rows(Vector ax1, Vector ax2, Vector ax3)
        {
            Matrix S = Matrix.Empty;

            //The first row
            S[0, 0] = ax1.X;
            S[0, 1] = ax1.Y;
            S[0, 2] = ax1.Z;
            S[0, 3] = 0;

            //The second row
            S[1, 0] = ax2.X;
            S[1, 1] = ax2.Y;
            S[1, 2] = ax2.Z;
            S[1, 3] = 0;

            //The third row
            S[2, 0] = ax3.X;
            S[2, 1] = ax3.Y;
            S[2, 2] = ax3.Z;
            S[2, 3] = 0;

            //The fourth row
            S[3, 0] = 0;
            S[3, 1] = 0;
            S[3, 2] = 0;
            S[3, 3] = 1;

            // The vectors should be orthonormal for the result to stay a rotation that Rot and
            // Invert can handle.
            this = Matrix.Multiply(this, S);
        }

        /// <summary>
        /// Multiplies the matrix by a rotation matrix whose columns (upper left 3x3) are the given vectors
        /// </summary>
        /// <param name="ax1">A vector of the first column</param>
        /// <param name="ax2">A vector of the second column</param>
        /// <param name="ax3">A vector of the third column</param>
        public void Columns(Vector ax1, Vector ax2, Vector ax3)
        {
            Matrix S = Matrix.Empty;

            //The first row
            S[0, 0] = ax1.X;
            S[0, 1] = ax2.X;
            S[0, 2] = ax3.X;
            S[0, 3] = 0;

            //The second row
            S[1, 0] = ax1.Y;
            S[1, 1] = ax2.Y;
            S[1, 2] = ax3.Y;
            S[1, 3] = 0;

            //The third row
            S[2, 0] = ax1.Z;
            S[2, 1] = ax2.Z;
            S[2, 2] = ax3.Z;
            S[2, 3] = 0;

            //The fourth row
            S[3, 0] = 0;
            S[3, 1] = 0;
            S[3, 2] = 0;
            S[3, 3] = 1;

            // This is the transpose of what Rows would build from the same vectors.
            this = Matrix.Multiply(this, S);
        }
    }
}
