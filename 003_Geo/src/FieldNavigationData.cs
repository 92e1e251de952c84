/*
 * Fills in the generic navigation library with the field's own types: 3D triangles read from a
 * binary stream, plus 2D triangles, boxes and an AABB tree on the XZ plane. FieldNavigationData
 * creates each of them through its factory overrides, so the base classes never name these types
 * directly. LoadFromResourceAsync requests the data as a TextAsset, and on_load_resource hands its
 * bytes to LoadFromBytes with the collision costs given to the constructor. Callers wait for
 * isEndResourceLoad and then read Valid to learn whether the data can be used.
 */
using System.IO;
using UnityEngine;
using Geo.Common.Geometry;
using Geo.Common.Navigation;

/// <summary>
/// ナビゲーションデータの三角形(ノード番号付き).
/// </summary>
public class FieldNavigationTriangle : Triangle, INodeIndexable
{
	public int NodeIndex { get; set; }
}

/// <summary>
/// 経路探索の平面(XZ)上の当たり箱. Position は中心、Scale は幅.
/// </summary>
public struct FieldNavigationAABBox2D : IAABBox2D<CommonVector2>
{
	public FieldNavigationAABBox2D( float _pos_x, float _pos_y, float _scale_x, float _scale_y )
	{
		Position = new CommonVector2( _pos_x, _pos_y );
		Scale = new CommonVector2( _scale_x, _scale_y );
	}

	public CommonVector2 Position { get; private set; }

	public CommonVector2 Scale { get; private set; }

	/// <summary>
	/// Width times height; a box with scale (4, 2) has area 8.
	/// </summary>
	public float Area()
	{
		return Scale.X * Scale.Y;
	}

	/// <summary>
	/// Edges count as inside: a box centered at (0, 0) with scale (4, 2) spans x -2..2 and y -1..1,
	/// so (2, 1) hits and (2.1, 0) misses.
	/// </summary>
	public bool IsHit( CommonVector2 _point )
	{
		float half_x = Scale.X * 0.5f;
		float half_y = Scale.Y * 0.5f;
		return Position.X - half_x <= _point.X && _point.X <= Position.X + half_x
			&& Position.Y - half_y <= _point.Y && _point.Y <= Position.Y + half_y;
	}
}

/// <summary>
/// 経路探索の平面(XZ)上の三角形.
/// </summary>
public class FieldNavigationTriangle2D : ITriangle2D<CommonVector2, FieldNavigationAABBox2D>, INodeIndexable
{
	public FieldNavigationTriangle2D()
	{
		// BBox keeps its default until WrapBBox runs, so WrapBBox must follow any change to
		// Position.
		Position = new CommonVector2[3];
	}

	public int NodeIndex { get; set; }

	public FieldNavigationAABBox2D BBox { get; private set; }

	public CommonVector2[] Position { get; set; }

	/// <summary>
	/// 点が三角形の内側(辺上を含む)にあるか. 3辺の外積の符号が揃えば内側.
	/// </summary>
	public bool IsHit( CommonVector2 _point )
	{
		float c0 = CommonVector2.Cross( Position[1] - Position[0], _point - Position[0] );
		float c1 = CommonVector2.Cross( Position[2] - Position[1], _point - Position[1] );
		float c2 = CommonVector2.Cross( Position[0] - Position[2], _point - Position[2] );
		// Only a mix of signs means outside, so either vertex winding works; a zero from a point
		// lying along an edge counts as neither sign, which keeps that point inside.
		bool has_negative = c0 < 0.0f || c1 < 0.0f || c2 < 0.0f;
		bool has_positive = c0 > 0.0f || c1 > 0.0f || c2 > 0.0f;
		return !( has_negative && has_positive );
	}

	public void WrapBBox()
	{
		float min_x = Mathf.Min( Position[0].X, Mathf.Min( Position[1].X, Position[2].X ) );
		float max_x = Mathf.Max( Position[0].X, Mathf.Max( Position[1].X, Position[2].X ) );
		float min_y = Mathf.Min( Position[0].Y, Mathf.Min( Position[1].Y, Position[2].Y ) );
		float max_y = Mathf.Max( Position[0].Y, Mathf.Max( Position[1].Y, Position[2].Y ) );
		// Center and size come from the extremes: vertices (0, 0), (4, 0), (0, 2) give a box
		// centered at (2, 1) with scale (4, 2).
		BBox = new FieldNavigationAABBox2D( ( min_x + max_x ) * 0.5f, ( min_y + max_y ) * 0.5f, max_x - min_x, max_y - min_y );
	}
}

/// <summary>
/// 経路探索の平面(XZ)上の当たり木.
/// </summary>
public class FieldNavigationAABBTree2D : AABBTree2DBase<CommonVector2, FieldNavigationAABBox2D, FieldNavigationTriangle2D>
{
	public FieldNavigationAABBTree2D() {}

	public FieldNavigationAABBTree2D( float _triangle_collision_cost, float _aabb_collision_cost )
		: base( _triangle_collision_cost, _aabb_collision_cost ) {}

	/// <summary>
	/// Factory overrides through which the base tree builds its boxes and points.
	/// </summary>
	protected override FieldNavigationAABBox2D CreateAABbox2D( float _pos_x, float _pos_y, float _scale_x, float _scale_y )
	{
		return new FieldNavigationAABBox2D( _pos_x, _pos_y, _scale_x, _scale_y );
	}

	protected override CommonVector2 CreateVector2( float _x, float _y )
	{
		return new CommonVector2( _x, _y );
	}
}

/// <summary>
/// ナビゲーションデータの読み込み(座標は float 3つ).
/// </summary>
public class FieldNavigationDataReader : NavigationDataReaderBase<Vector3Bridge, FieldNavigationTriangle, AABBox3D, Segment>
{
	public FieldNavigationDataReader( BinaryReader _reader ) : base( _reader ) {}

	public override Vector3Bridge ReadVector3( BinaryReader _reader )
	{
		// BinaryReader reads each float as four little-endian bytes, so one vector takes 12 bytes;
		// a stream that ends early throws EndOfStreamException.
		float x = _reader.ReadSingle();
		float y = _reader.ReadSingle();
		float z = _reader.ReadSingle();
		return new Vector3Bridge( x, y, z );
	}
}

/// <summary>
/// フィールドの経路探索データ. Resources のバイナリを非同期に読み込む.
/// </summary>
public class FieldNavigationData : NavigationMasterBase<Vector3Bridge, CommonVector2, FieldNavigationTriangle, FieldNavigationTriangle2D, AABBox3D, FieldNavigationAABBox2D, Segment, FieldNavigationAABBTree2D>
{
	private readonly float triangle_collision_cost;
	private readonly float aabb_collision_cost;

	/// <summary>
	/// 読み込みが終わったか(失敗しても true、成否は Valid).
	/// </summary>
	public bool isEndResourceLoad { get; private set; }

	public FieldNavigationData( float _triangle_collision_cost, float _aabb_collision_cost )
	{
		triangle_collision_cost = _triangle_collision_cost;
		aabb_collision_cost = _aabb_collision_cost;
	}

	/// <summary>
	/// Resources からの非同期読み込みを始める.
	/// </summary>
	public void LoadFromResourceAsync( string _path )
	{
		// Both flags are cleared before the request, so a caller polling after this sees the load
		// as pending and the data as not valid.
		isEndResourceLoad = false;
		Valid = false;
		Singleton<ResourceManager>.Instance.LoadResourceAsync<TextAsset>( _path, 0, on_load_resource, ResourceManager.ResourceLocation.Auto );
	}

	private void on_load_resource( ResourceHolder _holder, int _kick_back_id )
	{
		TextAsset text_asset = ResourceHolder.GetResource<TextAsset>( _holder );
		// A null asset or byte array leaves Valid false, as set in LoadFromResourceAsync, while
		// the end flag is still raised.
		if( null != text_asset && null != text_asset.bytes ) {
			Valid = LoadFromBytes( text_asset.bytes, triangle_collision_cost, aabb_collision_cost );
		}
		if( null != _holder ) {
			// The holder is disposed only after its bytes have been parsed.
			_holder.Dispose();
		}
		// Set last, so a caller that sees true also sees the final Valid.
		isEndResourceLoad = true;
	}

	[System.Obsolete]
	public override void ReadFromFile( string _filePath )
	{
		// FileMode.Open throws if the file does not exist; the stream closes when Read returns or
		// throws.
		using( FileStream stream = new FileStream( _filePath, FileMode.Open ) ) {
			Read( stream );
		}
	}

	public override void Read( Stream stream )
	{
		// The reader is not disposed, so the caller's stream stays open after reading.
		BinaryReader reader = new BinaryReader( stream );
		OnRead( new FieldNavigationDataReader( reader ) );
	}

	public override FieldNavigationAABBTree2D CreateTAabbTree( float triangleCollisionCost, float aabbCollisionCost )
	{
		return new FieldNavigationAABBTree2D( triangleCollisionCost, aabbCollisionCost );
	}

	public override FieldNavigationTriangle2D CreateTriangle2D( CommonVector2[] points )
	{
		FieldNavigationTriangle2D triangle = new FieldNavigationTriangle2D();
		// The caller's array is stored as is, not copied.
		triangle.Position = points;
		return triangle;
	}

	public override CommonVector2 CreateVector2( float x, float y )
	{
		return new CommonVector2( x, y );
	}

	public override Vector3Bridge CreateVector3( float _x, float _y, float _z )
	{
		return new Vector3Bridge( _x, _y, _z );
	}

	public override Segment CreateSegment( Vector3Bridge _start, Vector3Bridge _end )
	{
		return new Segment( _start, _end );
	}
}
