/*
 * Mutable two-component float vector with addition, subtraction, scaling, the 2D cross product,
 * length and angle; Segment2D builds its geometry on it.
 */
using System;
using System.Runtime.InteropServices;

namespace Geo.Common.Geometry
{
	/// <summary>
	/// Sequential layout keeps x and then y in memory, in declaration order.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct CommonVector2 : IVector2
	{
		private float x;

		private float y;

		public static CommonVector2 operator + (CommonVector2 lhv, CommonVector2 rhv)
		{
			return new CommonVector2(lhv.X + rhv.X, lhv.Y + rhv.Y);
		}

		public static CommonVector2 operator - (CommonVector2 lhv, CommonVector2 rhv)
		{
			return new CommonVector2(lhv.X - rhv.X, lhv.Y - rhv.Y);
		}

		public static CommonVector2 operator * (CommonVector2 lhv, float rhv)
		{
			return new CommonVector2(lhv.X * rhv, lhv.Y * rhv);
		}

		public static float Cross(CommonVector2 v1, CommonVector2 v2)
		{
			return CommonVector2.Cross(v1.X, v1.Y, v2.X, v2.Y);
		} //end Cross

		/// <summary>
		/// Returns the z part of the 3D cross product. It is positive when the second vector turns
		/// counterclockwise from the first, as (1,0) and (0,1) give 1, and zero when the vectors
		/// are parallel.
		/// </summary>
		public static float Cross(float x1, float y1, float x2, float y2)
		{
			//Calculate and return the Cross Product of 2 2D vectors
			return (x1 * y2) - (x2 * y1);
		} //end Cross

		public float X {
			get{return this.x;}
			set{this.x  = value;}
		}

		public float Y {
			get{return this.y;}
			set{this.y  = value;}
		}

		public CommonVector2(float x, float y)
		{
			// A struct constructor must assign all fields before it calls the property setters,
			// hence the reset to default.
			this = default(CommonVector2);
			this.X = x;
			this.Y = y;
		}

		public CommonVector2(CommonVector2 obj)
		{
			this = default(CommonVector2);
			this.X = obj.X;
			this.Y = obj.Y;
		}

		public float SqrMagnitude {
			get {
				return this.X * this.X + this.Y * this.Y;
			}
		}

		public float Magnitude {
			get {
				return (float)Math.Sqrt(this.SqrMagnitude);
			}
		}

		public double Atan2 ()
		{
			// Angle from the +X axis in radians, between -π and π.
			return System.Math.Atan2 (this.Y, this.X);
		}

	}
}
