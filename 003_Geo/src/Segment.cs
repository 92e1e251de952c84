/*
 * Measures squared and plain distances between points, infinite lines and finite segments in 3D,
 * storing a segment as a start point plus a direction whose tip is the end. Point-to-line
 * projection is the base step. Point-to-segment distance clamps that projection to an endpoint.
 * Segment-to-segment distance starts from the closest points of the two lines and falls back to
 * clamped projections.
 */
using Geo.Common.Geometry;
using UnityEngine;

public class Segment : ISegment<Vector3Bridge>
{
	public Segment()
		: this(new Vector3Bridge(), new Vector3Bridge())
	{
	}

	/// <summary>
	/// Start is copied and Direction is a new vector, so later changes to the argument objects do
	/// not move the segment.
	/// </summary>
	public Segment(Vector3Bridge _start, Vector3Bridge _end)
	{
		Start = new Vector3Bridge(_start);
		Direction = _end - _start;
	}

	#region public methods

	public Vector3Bridge Start { get; set; }

	public Vector3Bridge Direction { get; set; }

	public Vector3Bridge End { get { return Start + Direction; } }

	public float SqrLength()
	{
		return Direction.SqrMagnitude;
	}


	public float Length()
	{
		return Direction.Magnitude;
	}

	public static bool IsParallel(ISegment<Vector3Bridge> a, ISegment<Vector3Bridge> b)
	{
		return Vector3Bridge.IsParallel(a.Direction, b.Direction);
	}

	/// <summary>
	/// t = dot(d, p - start) / |d|². With start (0,0,0), direction (2,0,0) and p (1,1,0), t is 0.5,
	/// the contact is (1,0,0) and the result is 1. A zero-length direction leaves t at 0, so the
	/// distance is measured from Start.
	/// </summary>
	public static float SqrDistanceAsLine(ISegment<Vector3Bridge> line, Vector3Bridge p, out Vector3Bridge contact_point, out float t)
	{
		var dist = line.Direction.SqrMagnitude;
		t = 0;
		if (dist > 0)
		{
			t = Vector3Bridge.Dot(line.Direction, (p - line.Start)) / dist;
		}

		contact_point = line.Start + t * line.Direction;

		return (contact_point - p).SqrMagnitude;
	}

	/// <summary>
	/// Parallel lines, including one of zero length, have no single answer, so line_a.Start is
	/// projected onto line_b. Otherwise the denominator, which equals the squared cross product, is
	/// above the parallel tolerance, so it is not zero.
	/// </summary>
	public static float SqrDistanceAsLine(ISegment<Vector3Bridge> line_a, ISegment<Vector3Bridge> line_b, out Vector3Bridge contact_a, out Vector3Bridge contact_b, out float t_a, out float t_b)
	{
		if (IsParallel(line_a, line_b))
		{
			contact_a = line_a.Start;
			t_a = 0;
			return SqrDistanceAsLine(line_b, line_a.Start, out contact_b, out t_b);
		}

		var aa = line_a.SqrLength();
		var bb = line_b.SqrLength();
		var ab = Vector3Bridge.Dot(line_a.Direction, line_b.Direction);

		var s = line_a.Start - line_b.Start;

		t_a = (ab * Vector3Bridge.Dot(line_b.Direction, s) - bb * Vector3Bridge.Dot(line_a.Direction, s)) / (aa * bb - ab * ab);

		contact_a = line_a.Start + t_a * line_a.Direction;
		t_b = Vector3Bridge.Dot(line_b.Direction, (contact_a - line_b.Start)) / bb;
		contact_b = line_b.Start + t_b * line_b.Direction;

		return (contact_b - contact_a).SqrMagnitude;
	}

	/// <summary>
	/// Returns the start when p lies behind it, the end when p lies past it, and the projected
	/// point otherwise. t stays the unclamped line parameter even when an endpoint is returned.
	/// </summary>
	public static float SqrDistance(ISegment<Vector3Bridge> ab, Vector3Bridge p, out Vector3Bridge nearest_point, out float t)
	{
		var a = ab.End;
		Vector3Bridge b;

		var dist = SqrDistanceAsLine(ab, p, out b, out t);

		if (!Vector3Bridge.IsSharpAngle(p - ab.Start, ab.Direction))
		{
			nearest_point = ab.Start;
			return (nearest_point - p).SqrMagnitude;
		}
		if (!Vector3Bridge.IsSharpAngle(p - a, (-1) * ab.Direction))
		{
			nearest_point = a;
			return (nearest_point - p).SqrMagnitude;
		}

		nearest_point = b;

		return dist;
	}

	public static float SqrDistance(ISegment<Vector3Bridge> ab, Vector3Bridge p)
	{
		Vector3Bridge _;
		float _t;
		return SqrDistance(ab, p, out _, out _t);
	}

	public static float Distance(ISegment<Vector3Bridge> ab, Vector3Bridge p)
	{
		return System.Convert.ToSingle(Mathf.Sqrt(SqrDistance(ab, p)));
	}

	/// <summary>
	/// Directions with near-zero squared length are treated as points. The line answer is kept when
	/// both parameters lie in [0, 1]. Otherwise a is clamped and projected onto b, then that point
	/// is clamped and projected back onto a, and last both clamped points are measured.
	/// </summary>
	public static float SqrDistance(ISegment<Vector3Bridge> a, ISegment<Vector3Bridge> b)
	{
		if (a.Direction.SqrMagnitude < float.Epsilon)
		{
			if (b.Direction.SqrMagnitude < float.Epsilon)
			{
				return (b.Start - a.Start).SqrMagnitude;
			}
			return SqrDistance(b, a.Start);
		}
		else if (b.Direction.SqrMagnitude < float.Epsilon)
		{
			return SqrDistance(a, b.Start);
		}

		Vector3Bridge nearest_a;
		Vector3Bridge nearest_b;
		float na, nb;

		var dist = SqrDistanceAsLine(a, b, out nearest_a, out nearest_b, out na, out nb);

		if (IsInnerPoint(na) && IsInnerPoint(nb))
		{
			return dist;
		}

		na = Mathf.Clamp(na, 0, 1);
		nearest_a = a.Start + na * a.Direction;
		dist = SqrDistance(b, nearest_a, out nearest_b, out nb);
		if (IsInnerPoint(nb))
		{
			return dist;
		}

		nb = Mathf.Clamp(nb, 0, 1);
		nearest_b = b.Start + nb * b.Direction;
		dist = SqrDistance(a, nearest_b, out nearest_a, out na);
		if (IsInnerPoint(na))
		{
			return dist;
		}

		na = Mathf.Clamp(na, 0, 1);
		nearest_a = a.Start + na * a.Direction;

		return (nearest_b - nearest_a).SqrMagnitude;

	}

	public static bool IsInnerPoint(float t)
	{
		return 0 <= t && t <= 1;
	}

	#endregion

	/// <summary>
	/// Formats the start and the end, not the direction, separated by a comma.
	/// </summary>
	public override string ToString()
	{
		return Start.ToString() + "," + End.ToString();
	}
}
