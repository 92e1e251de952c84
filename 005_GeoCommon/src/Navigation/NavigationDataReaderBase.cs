/*
 * Reads the sections of a navigation file from one shared BinaryReader, each method consuming
 * bytes at the reader's current position and sized by counts taken from a NavigationFileHeader. No
 * method seeks, so ReadHeader must be called first and the other methods in the exact order the
 * sections were written. Subclasses supply how a single vector is decoded.
 */
using System.IO;

namespace Geo.Common.Navigation
{
	public abstract class NavigationDataReaderBase<TVec3, TTri, TAabb, TSeg>
		where TVec3 : IVector3, new()
		where TAabb : Geo.Common.Geometry.IAABBox3D<TVec3>, new()
		where TSeg : Geo.Common.Geometry.ISegment<TVec3>, new()
		where TTri : Geo.Common.Geometry.ITriangle<TVec3, TAabb, TSeg>, INodeIndexable, new()

	{
		protected BinaryReader reader;

		public NavigationDataReaderBase(BinaryReader _reader)
		{
			reader = _reader;
		}

		public NavigationFileHeader ReadHeader()
		{
			var header = new NavigationFileHeader();
			header.Read(this.reader);
			return header;
		}

		public virtual TVec3[] ReadNode(NavigationFileHeader header)
		{
			TVec3[] result = new TVec3[header.nodeCount];

			for (int i = 0; i < header.nodeCount; i++)
			{
				result[i] = ReadVector3(this.reader);
			}

			return result;
		}

		public int[][] ReadConnectMap(NavigationFileHeader _header)
		{
			int[][] result = new int[_header.nodeCount][];

			for (int i = 0; i < _header.nodeCount; i++)
			{
				// Each node row is a one-byte neighbour count (0 to 255) followed by that many
				// Int16 node indices.
				int count = reader.ReadByte();
				result[i] = new int[count];
				for (int l = 0; l < count; ++l)
				{
					result[i][l] = reader.ReadInt16();
				}
			}

			return result;
		}
		public short[] ReadHeightMap(NavigationFileHeader header)
		{
			// Row-major grid where z selects the row, so with width 4 the cell x=1, z=2 lands at
			// index 9.
			short[] result = new short[header.voxelDepth * header.voxelWidth];

			for (int z = 0; z < header.voxelDepth; z++)
			{
				for (int x = 0; x < header.voxelWidth; x++)
				{
					result[z * header.voxelWidth + x] = reader.ReadInt16();
				}
			}
			return result;
		}
		public int[] ReadTerritoryMap(NavigationFileHeader header)
		{
			int[] result = new int[header.voxelDepth * header.voxelWidth];

			for (int z = 0; z < header.voxelDepth; z++)
			{
				for (int x = 0; x < header.voxelWidth; x++)
				{
					// Stored as Int16 in the file and widened to int here.
					result[z * header.voxelWidth + x] = reader.ReadInt16();
				}
			}
			return result;
		}
		public virtual TTri[] ReadTriangles(NavigationFileHeader _header)
		{
			TTri[] result = new TTri[_header.nodeCount];

			for (short idx = 0; idx < _header.nodeCount; idx++)
			{
				// The node index is the triangle's position in the file, so triangle i belongs to
				// node i.
				var node_poly = new TTri { NodeIndex = idx };

				for (int l = 0; l < 3; ++l)
				{
					TVec3 node = ReadVector3(reader);
					node_poly.Position[l] = node;
				}

				result[idx] = node_poly;
				// The bounding box is computed only after all three vertices are set.
				node_poly.WrapBBox();
			}

			return result;
		}

		public int[,] ReadPathTable(NavigationFileHeader _header)
		{
			int[,] path_table = new int[_header.nodeCount, _header.nodeCount];

			for (int src = 0; src < _header.nodeCount; src++)
			{
				for (int dist = 0; dist < _header.nodeCount; dist++)
				{
					// Entries are unsigned 16-bit, so they range from 0 to 65535.
					path_table[src, dist] = reader.ReadUInt16();
				}
			}

			return path_table;
		}

		public abstract TVec3 ReadVector3(BinaryReader _reader);
	}
}
