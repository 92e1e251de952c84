/*
 * A 2D segment stored as a start point and a direction vector equal to end minus start, with
 * length helpers and a parametric segment-to-segment intersection test.
 */
using System;

namespace Geo.Common.Geometry
{
	public class Segment2D : ISegment2D<CommonVector2>
	{
		private CommonVector2 start;

		private CommonVector2 direction;

		public CommonVector2 Start {
			get{return this.start;}
			set{this.start  = value;}
		}

		public CommonVector2 Direction {
			get{return this.direction;}
			set{this.direction  = value;}
		}

		public CommonVector2 End {
			get {
				return this.Start + this.Direction;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Geo.Common.Geometry.Segment2D"/> class.
		/// </summary>
		/// <param name="_start">Start.</param>
		/// <param name="_end">End.</param>
		public Segment2D(CommonVector2 _start, CommonVector2 _end)
		{
			this.Start = new CommonVector2(_start);
			this.Direction = _end - _start;
		}

		/// <summary>
		/// Calculate SqrLength
		/// </summary>
		public float SqrLength()
		{
			return this.Direction.SqrMagnitude;
		}

		/// <summary>
		/// Calculate Length
		/// </summary>
		public float Length()
		{
			return this.Direction.Magnitude;
		}

		/// <summary>
		/// Hit判定
		/// Colider2DはAABBなので、引数をSegmentにし、内部で、線の当たり判定を行う。
		/// </summary>
		public static bool IsHit(Segment2D seg1, Segment2D seg2, out float t)
		{
			t = 0;
			var denom = CommonVector2.Cross (seg1.Direction, seg2.Direction);
			// Parallel or collinear segments have a zero cross product and are reported as no hit.
			if (System.Math.Abs (denom) <= float.Epsilon) {
				return false;
			}
			var v = seg2.Start - seg1.Start;
			var p1 = CommonVector2.Cross (v, seg2.Direction) / denom;
			var p2 = CommonVector2.Cross (v, seg1.Direction) / denom;

			// p1 and p2 are positions along seg1 and seg2, with 0 at Start and 1 at End, and both
			// must lie in 0..1. Example: (0,0)-(2,0) and (1,-1)-(1,1) give denom 4 and p1 = p2 =
			// 0.5, so the hit is at (1,0).
			if (p1 + float.Epsilon < 0.0f || p1- float.Epsilon > 1f || p2 + float.Epsilon < 0.0f || p2- float.Epsilon > 1f) {
				return false;
			}
			t = p1;
			return true;
		}


		public static bool IsHit(Segment2D seg1, Segment2D seg2, out CommonVector2 collided)
		{
			float t;
			if (IsHit(seg1, seg2, out t)) {
				collided = seg1.Start + (seg1.Direction * t);
				return true;
			} else {
				collided = new CommonVector2();
				return false;
			}
		}
	}
}
