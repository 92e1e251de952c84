/*
 * Loads a navigation mesh made of node positions, a next-hop path table, adjacency lists, height
 * and territory grids, and one triangle per node. It then flattens the triangles onto the XZ plane
 * into an AABB tree so that world positions can be mapped to nodes. Load reads through a
 * subclass-provided Read, builds the tree and then the shared-edge lists. GetNodePolygon queries
 * the tree, IsConnected and GetPath follow PathTable hop by hop, and GetPath uses SharedEdgeList,
 * kept slot for slot with ConnectMap, to straighten the route. The static Write methods emit
 * sections in the same order OnRead reads them.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections.Concurrent;

using Geo.Common.Geometry;

namespace Geo.Common.Navigation
{
	public abstract partial class NavigationMasterBase<TVec3, TVec2, TTri, TTri2, TAabb, TAabb2D, TSeg, TAabbTree>
		where TVec3 : IVector3, IVector3Calcratable<TVec3>, new()
		where TVec2 : IVector2, new()
		where TTri : class, ITriangle<TVec3, TAabb, TSeg>, INodeIndexable, new()
		where TTri2 : class, ITriangle2D<TVec2, TAabb2D>, INodeIndexable, new()
		where TAabb : IAABBox3D<TVec3>, new()
		where TAabb2D : IAABBox2D<TVec2>, new()
		where TSeg : ISegment<TVec3>, new()
		where TAabbTree : AABBTree2DBase<TVec2, TAabb2D, TTri2>, new()
	{
		List<TSeg>[] SharedEdgeList;

		TAabbTree AabbTree;

		private static readonly TVec3[] EmptyPath = new TVec3[0];

		// ********************************
		// プロパティ


		public NavigationFileHeader Header { get; private set; }

		public int PathId
		{
			get { return Header.id; }
		}

		public AgentSizeType AgentSize
		{
			get { return Header.agentSize; }
		}

		public bool Valid { get; protected set; }

		public int NodeCount
		{
			get { return Header.nodeCount; }
		}

		public TVec3[] NodePosition { get; private set; }
		public int[,] PathTable { get; private set; }
		public int[][] ConnectMap { get; private set; }
		public short[] HeightMap { get; private set; }
		public int[] TerritoryMap { get; private set; }


		public TTri[] Triangles { get; private set; }



		
		public const short InvalidVoxel = short.MinValue;


		[Obsolete("LoadFromFileを使用してください")]
		public virtual bool Load(string filePath, float triangleCollisionCost, float aabbCollisionCost)
		{
			// Performs the same build steps as Load(Stream), but reads by file path through
			// ReadFromFile.
			this.ReadFromFile(filePath);
			TTri2[] tri2s = ToTriangle2D(this.Triangles);

			this.AabbTree = CreateTAabbTree(triangleCollisionCost, aabbCollisionCost);
			this.AabbTree.Build(tri2s);

			CreateSharedEdgeList(this.Header);

			return true;
		}

		public virtual bool LoadFromFile(string filePath, float triangleCollisionCost, float aabbCollisionCost)
		{
			// FileMode.Open requires the file to exist; otherwise the constructor throws before
			// anything is read.
			FileStream file = new FileStream(filePath, FileMode.Open);
			return this.Load(file, triangleCollisionCost, aabbCollisionCost);
		}

		public virtual bool LoadFromBytes(byte[] binary, float triangleCollisionCost, float aabbCollisionCost)
		{
			MemoryStream ms = new MemoryStream(binary);
			return this.Load(ms, triangleCollisionCost, aabbCollisionCost);
		}

		public virtual bool Load(Stream stream, float triangleCollisionCost, float aabbCollisionCost)
		{
			this.Read(stream);
			// OnRead reads the triangles last and leaves them unset when the data could not be read.
			if (this.Triangles == null)
			{
				return false;
			}
			TTri2[] tri2s = ToTriangle2D(this.Triangles);

			// The tree is rebuilt on each load, replacing any previous one.
			this.AabbTree = CreateTAabbTree(triangleCollisionCost, aabbCollisionCost);
			this.AabbTree.Build(tri2s);

			// GetPath indexes these lists by the slot a neighbour occupies in ConnectMap, so they
			// must be in place before any path query.
			CreateSharedEdgeList(this.Header);

			return true;
		}

		private TTri2[] ToTriangle2D(TTri[] triangles)
		{
			var tri2s = new TTri2[Triangles.Length];

			for (int i = 0; i < triangles.Length; i++)
			{
				var positions = triangles[i].Position;
				// Projects each triangle onto the ground plane: world X becomes 2D x, world Z
				// becomes 2D y, and height is dropped.
				tri2s[i] = CreateTriangle2D(new TVec2[]
				{
					this.CreateVector2(positions[0].X, positions[0].Z),
					this.CreateVector2(positions[1].X, positions[1].Z),
					this.CreateVector2(positions[2].X, positions[2].Z),
				});
				tri2s[i].WrapBBox();

				// Copying NodeIndex lets a 2D hit in the tree be traced back to the 3D triangle
				// and its node.
				tri2s[i].NodeIndex = triangles[i].NodeIndex;
			}

			return tri2s;
		}

		[Obsolete]
		public abstract void ReadFromFile(string _filePath);
		public abstract void Read(Stream stream);

		public abstract TAabbTree CreateTAabbTree(float triangleCollisionCost, float aabbCollisionCost);
		public abstract TTri2 CreateTriangle2D(TVec2[] points);
		public abstract TVec2 CreateVector2(float x, float y);
		public abstract TVec3 CreateVector3(float _x, float _y, float _z);
		public abstract TSeg CreateSegment(TVec3 _start, TVec3 _end);

		protected void OnRead(NavigationDataReaderBase<TVec3, TTri, TAabb, TSeg> _reader_base)
		{
			try
			{
				// Sections are read in file order and the reader never seeks, so this sequence
				// must match the Write order below.
				this.Header = _reader_base.ReadHeader();
				this.NodePosition = _reader_base.ReadNode(this.Header);
				this.PathTable = _reader_base.ReadPathTable(this.Header);
				this.HeightMap = _reader_base.ReadHeightMap(this.Header);
				this.ConnectMap = _reader_base.ReadConnectMap(this.Header);
				this.TerritoryMap = _reader_base.ReadTerritoryMap(this.Header);
				this.Triangles = _reader_base.ReadTriangles(this.Header);
			}
			catch (Exception e)
			{
				// Properties assigned before the failure keep their new values; only Triangles is
				// reset.
				Console.WriteLine("Error!! read_node : {0}", e);
				// Unset the triangles so that Load reports the failure.
				this.Triangles = null;
			}
		}

		/// <summary>
		/// 現状では1つのファイルを生成する
		/// </summary>
		private void Write(string _file_name)
		{
			FileStream fs = new FileStream(_file_name, FileMode.Create);
			BinaryWriter writer = new BinaryWriter(fs);

			try
			{
				WriteHeader(writer, this.Header);
				WriteNode(writer, this.Header, this.NodePosition);
				WritePathTable(writer, this.Header, this.PathTable);
				WriteHeightMap(writer, this.Header, this.HeightMap);
				WriteConnectMap(writer, this.Header, this.ConnectMap);
				WriteTerritoryMap(writer, this.Header, this.TerritoryMap);
				WriteTriangles(writer, this.Header, this.Triangles);

			}
			catch (Exception e)
			{
				Console.WriteLine("Error!! read_node : {0}", e);
				return;
			}

			fs.Close();
		}

		public static void WriteVector3(BinaryWriter _writer, TVec3 _vector)
		{
			// Writes X, Y and Z in that order, which ReadVector3 implementations must decode the
			// same way.
			_writer.Write(_vector.X);
			_writer.Write(_vector.Y);
			_writer.Write(_vector.Z);

		}
		public static void WriteHeader(BinaryWriter _writer, NavigationFileHeader _header)
		{
			_header.Write(_writer);
		}

		public static void WriteNode(BinaryWriter _writer, NavigationFileHeader _header, TVec3[] nodePosition)
		{
			// node
			for (int src = 0; src < _header.nodeCount; ++src)
			{
				// Only the first nodeCount positions are written.
				WriteVector3(_writer, nodePosition[src]);
			}
		}

		public static void WritePathTable(BinaryWriter writer, NavigationFileHeader header, int[,] pathTable)
		{
			// path_table
			for (int src = 0; src < header.nodeCount; ++src)
			{
				for (int dist = 0; dist < header.nodeCount; ++dist)
				{
					// Each entry is stored as 16 bits. A value of -1 is written as 0xFFFF, and
					// ReadPathTable reads it back as 65535, which IsConnected treats as no next
					// hop for any mesh of at most 65535 nodes.
					writer.Write((short)pathTable[src, dist]);
				}
			}
		}

		public static void WriteHeightMap(BinaryWriter writer, NavigationFileHeader header, short[] heightMap)
		{
			// height_map
			for (int z = 0; z < header.voxelDepth; ++z)
			{
				// Row offset in row-major order, matching ReadHeightMap.
				int idx = z * header.voxelWidth;
				for (int x = 0; x < header.voxelWidth; ++x)
				{
					writer.Write(heightMap[idx + x]);
				}
			}
		}

		public static void WriteTerritoryMap(BinaryWriter _writer, NavigationFileHeader header, int[] territoryMap)
		{
			for (int l = 0; l < header.voxelDepth; ++l)
			{
				int idx = l * header.voxelWidth;
				for (int w = 0; w < header.voxelWidth; ++w)
				{
					// Territory ids are written as 16 bits, so only values that fit in a short
					// survive a round trip.
					_writer.Write((short)territoryMap[idx + w]);
				}
			}
		}

		public static void WriteConnectMap(BinaryWriter _writer, NavigationFileHeader header, int[][] connectMap)
		{
			// connect_map
			for (int j = 0; j < connectMap.Length; ++j)
			{
				// The count byte limits each node to 255 neighbours, and the reader reads back
				// exactly nodeCount rows.
				_writer.Write((byte)connectMap[j].Length);
				for (int k = 0; k < connectMap[j].Length; ++k)
				{
					_writer.Write((short)connectMap[j][k]);
				}
			}
		}

		public static void WriteTriangles(BinaryWriter _writer, NavigationFileHeader header, TTri[] triangles)
		{
			// triangles
			for (int n = 0; n < header.nodeCount; ++n)
			{
				// Only vertex positions are stored; the reader restores NodeIndex from the
				// triangle's position in the array.
				TTri node_poly = triangles[n];
				WriteVector3(_writer, node_poly.Position[0]);
				WriteVector3(_writer, node_poly.Position[1]);
				WriteVector3(_writer, node_poly.Position[2]);
			}
		}

		/// <summary>
		/// 到達可能かチェックする
		/// </summary>
		public bool IsConnected(TVec3 start, TVec3 end)
		{
			// Points off the mesh map to no polygon.
			var startPoly = this.GetNodePolygon(start);
			var endPoly = this.GetNodePolygon(end);

			// どちらかのノードが取れなければfalse
			if (startPoly == null || endPoly == null)
				return false;


			return this.IsConnected(startPoly.NodeIndex, endPoly.NodeIndex);
		}

		public bool IsConnected(int startNode, int endNode)
		{
			// Out-of-range node ids give false instead of throwing.
			if (startNode < 0 || startNode >= PathTable.GetLength(0) || endNode < 0 || endNode >= PathTable.GetLength(1))
			{
				return false;
			}

			// PathTable holds the next node on the route from startNode toward endNode, and an
			// entry outside the node range marks that no route exists.
			int nextNode = this.PathTable[startNode, endNode];

			// 次のノードがないならfalse
			if (nextNode < 0 || nextNode >= PathTable.GetLength(0))
				return false;

			return true;
		}

		public TVec3[] GetPath(TVec3 start, TVec3 end)
		{
			// Off-mesh or unreachable endpoints yield a one-point path containing only start.
			TTri startPoly = this.GetNodePolygon(start);
			TTri endPoly = this.GetNodePolygon(end);

			// 始点または終点にNodeが存在しない場合は開始地点を返す
			if (startPoly == null || endPoly == null)
				return new TVec3[] { start };

			if (IsConnected(startPoly.NodeIndex, endPoly.NodeIndex) == false)
				return new TVec3[] { start };

			int start_node = startPoly.NodeIndex;
			int end_node = endPoly.NodeIndex;

			if (end_node < 0 || end_node >= PathTable.GetLength(1))
			{
				throw new Exception("IndexOutOfRangeException. length=" + PathTable.GetLength(1) + "; index=" + end_node + ";");
			}


			// current walks the next-hop chain; for example, with PathTable[0,3]=1 and
			// PathTable[1,3]=3 it visits node 1 and then node 3.
			int current = start_node;
			var result = new List<TVec3>();
			var current_pos = start;

			// left and right are XZ offsets from current_pos to the two endpoints of a shared
			// edge, forming a wedge of directions the path can still take without turning.
			var left = new CommonVector2();
			var right = new CommonVector2();
			float right_line_pos_y = 0.0f;
			// The first hop only seeds the wedge from start to the first shared edge; no waypoint
			// is added for it.
			if (current != end_node)
			{
				int next_node = this.PathTable[current, end_node];

				// A neighbour's slot in ConnectMap[current] is also the slot of the shared edge in
				// SharedEdgeList[current].
				int idx = Array.IndexOf(this.ConnectMap[current], next_node);
				var edge = SharedEdgeList[current][idx];
				left.X = edge.Start.X - current_pos.X;
				left.Y = edge.Start.Z - current_pos.Z;
				// The edge's far end is Start plus Direction.
				right.X = edge.Start.X + edge.Direction.X - current_pos.X;
				right.Y = edge.Start.Z + edge.Direction.Z - current_pos.Z;
				// A waypoint takes the height of the midpoint of the edge that last set the wedge.
				right_line_pos_y = edge.Start.Y + edge.Direction.Y * 0.5f;

				current = next_node;
			}

			TVec3 prev_pos = CreateVector3(0, 0, 0);
			// The result holds start, then any turn points, then end, so when both points lie on
			// the same node it is just start and end.
			result.Add(start);
			while (current != end_node)
			{
				int next_node = this.PathTable[current, end_node];
				int idx = Array.IndexOf(this.ConnectMap[current], next_node);
				var edge = SharedEdgeList[current][idx];

				// out of range チェック
				if (current < 0 || current >= PathTable.GetLength(0))
				{
					throw new Exception("IndexOutOfRangeException. length=" + PathTable.GetLength(0) + "; index=" + current + ";");
				}
				var next_pos = GetNodePosition(next_node);

				float left_pos_x;
				float left_pos_y;
				float right_pos_x;
				float right_pos_y;
				float a1;
				float a2;
				float b1;
				float b2;

				bool is_break_line = false;
				{
					left_pos_x = edge.Start.X - current_pos.X;
					left_pos_y = edge.Start.Z - current_pos.Z;
					right_pos_x = edge.Start.X + edge.Direction.X - current_pos.X;
					right_pos_y = edge.Start.Z + edge.Direction.Z - current_pos.Z;

					// Cross products against the wedge rays tell on which side of each ray the new
					// edge's endpoints lie; the product of two such results is below zero when the
					// endpoints are on opposite sides.
					a1 = CommonVector2.Cross(left.X, left.Y, left_pos_x, left_pos_y);
					a2 = CommonVector2.Cross(left.X, left.Y, right_pos_x, right_pos_y);
					b1 = CommonVector2.Cross(right.X, right.Y, left_pos_x, left_pos_y);
					b2 = CommonVector2.Cross(right.X, right.Y, right_pos_x, right_pos_y);

					// A means the edge straddles the left ray and B the right ray; the third test
					// catches both endpoints lying between the rays.
					bool SquareCrossedA = a1 * a2 < 0;
					bool SquareCrossedB = b1 * b2 < 0;

					if (SquareCrossedA)
					{
						is_break_line = true;
					}
					if (!is_break_line && SquareCrossedB)
					{
						is_break_line = true;
					}
					if (!is_break_line && a1 * b1 < 0 && a2 * b2 < 0)
					{
						is_break_line = true;
					}
				}


				// When the edge overlaps the wedge, the wedge is narrowed and the walk continues
				// without a waypoint.
				if (is_break_line)
				{
					// Both endpoints lie outside on matching sides of both rays, so the edge spans
					// the whole wedge and the wedge stays as it is.
					if (
						(a1 * b1 > 0) && (a2 * b2 > 0)
						)
					{
						//非進入。

					}
					else if (
						(a1 * b1 < 0) && (a2 * b2 < 0)
						)
					{
						//線分の内部。

						left.X = left_pos_x;
						left.Y = left_pos_y;
						right.X = right_pos_x;
						right.Y = right_pos_y;

					}
					else
					{
						// One endpoint is inside: when both endpoints lie on one side of the left
						// ray, the inside endpoint replaces left, and the branch below does the
						// same for right.
						if (a1 * a2 > 0)
						{
							if (a1 * b1 < 0)
							{
								left.X = left_pos_x;
								left.Y = left_pos_y;
							}
							else if (a2 * b2 < 0)
							{
								left.X = right_pos_x;
								left.Y = right_pos_y;
							}
						}
						else if (b1 * b2 > 0)
						{
							if (a1 * b1 < 0)
							{
								right.X = left_pos_x;
								right.Y = left_pos_y;
							}
							else if (a2 * b2 < 0)
							{
								right.X = right_pos_x;
								right.Y = right_pos_y;
							}
						}
					}
					right_line_pos_y = edge.Start.Y + edge.Direction.Y * 0.5f;

				}
				else
				{
					// With no overlap a turn is needed, so a waypoint goes at the middle of the
					// wedge's current edge. For example, left (2,0) and right (0,2) from (0,0,0)
					// give x=1, z=1, and the wedge restarts from there toward this step's edge.
					current_pos = CreateVector3(
						current_pos.X + (left.X + right.X) * 0.5f,
						right_line_pos_y,
						current_pos.Z + (left.Y + right.Y) * 0.5f
					);
					result.Add(current_pos);

					left.X = edge.Start.X - current_pos.X;
					left.Y = edge.Start.Z - current_pos.Z;
					right.X = edge.Start.X + edge.Direction.X - current_pos.X;
					right.Y = edge.Start.Z + edge.Direction.Z - current_pos.Z;
					right_line_pos_y = edge.Start.Y + edge.Direction.Y * 0.5f;
				}

				// Advancing even when only the wedge changed means each shared edge on the route
				// is examined once.
				current = next_node;
			}
			result.Add(end);

			return result.ToArray();
		}


		public TVec3 GetNodePosition(int _src)
		{
			// Out-of-range indices fall back to node 0 instead of throwing.
			if (_src < 0 || _src >= this.Header.nodeCount)
			{
				_src = 0;
			}

			// Returns a new vector built from the stored vector's components.
			var ret = CreateVector3(NodePosition[_src].X, NodePosition[_src].Y, NodePosition[_src].Z);
			return ret;
		}

		public float GetHeight(float _x, float _z)
		{
			var poly = this.GetNodePolygon(CreateVector2(_x, _z));
			TVec3 res;
			// A vertical segment from y=10000 down to y=-10000 through the point is intersected
			// with the triangle found beneath it.
			var seg = this.CreateSegment(
				this.CreateVector3(_x, 10000, _z),
				this.CreateVector3(_x, -10000, _z)
			);

			if (null == poly)
			{
				// Positions off the mesh throw instead of returning a height.
				throw new Exception("GetHeight() null Error!! (" + _x + "," + _z + ")");
			}

			poly.IsHit(seg, out res);
			return res.Y;
		}

		[Obsolete]
		public short GetHeight(int _vx, int _vz, bool _reverse)
		{
			int x, z;
			// _reverse swaps the axes, treating the first argument as z and the second as x.
			if (_reverse)
			{
				x = _vz;
				z = _vx;
			}
			else
			{
				x = _vx;
				z = _vz;
			}

			// Cells outside the grid give InvalidVoxel, which is short.MinValue.
			if (x < 0 || x >= Header.voxelWidth)
				return InvalidVoxel;
			if (z < 0 || z >= Header.voxelDepth)
				return InvalidVoxel;

			// Row-major lookup; for example, width 10 with x=3, z=2 gives index 23.
			return HeightMap[z * Header.voxelWidth + x];
		}
		public int GetNode(TVec3 position)
		{
			// Returns -1 when the position is off the mesh.
			var poly = this.GetNodePolygon(position);
			if(poly != null)
				return poly.NodeIndex;
			return -1;
		}

		public TTri GetNodePolygon(TVec3 position)
		{
			// Only X and Z are used, so height plays no part in the lookup.
			return GetNodePolygon(CreateVector2(position.X, position.Z));
		}

		public TTri GetNodePolygon(TVec2 position)
		{
			TTri result = default(TTri);

			// Until Load builds the tree, every lookup returns null.
			if (this.AabbTree != null)
			{
				TTri2 tri2;
				if (this.AabbTree.HitTest(position, out tri2))
				{
					// The hit triangle's NodeIndex, copied in ToTriangle2D, leads back to the 3D
					// triangle.
					result = this.GetNodePolygon(tri2.NodeIndex);
				}
			}
			return result;
		}

		public TTri GetNodePolygon(int node)
		{
			// Invalid ids give null, the default of the class-constrained TTri.
			if (node < 0 || node >= Triangles.Length)
				return default(TTri);

			return Triangles[node];
		}

		public int[] GetAdjustNode(int node)
		{
			if (node < 0 || node >= ConnectMap.Length)
				return null;

			// Returns the stored row itself, so changes made by the caller alter ConnectMap.
			return ConnectMap[node];
		}

		public TTri[] GetAdjustPolygon(int node)
		{
			TTri[] result = null;

			// Returns null for invalid nodes. Each neighbour id is resolved through
			// GetNodePolygon, so ids outside the triangle array become null entries.
			var ids = GetAdjustNode(node);
			if (ids != null)
			{
				result = new TTri[ids.Length];
				for (int i = 0; i < ids.Length; i++)
				{
					result[i] = GetNodePolygon(ids[i]);
				}
			}

			return result;
		}
	}
}
