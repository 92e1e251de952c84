/*
 * Holds and serialises the fixed header of a navigation file: a magic string, the path id and
 * agent size, the height-map origin and cell size, the voxel grid dimensions, the node count and
 * the table size. Read checks the magic, the enum value and the counts. On seekable streams it
 * also checks that the remaining bytes can hold the sections sized by those counts, and it throws
 * IOException on any failure. Write emits the same fields in the same order.
 */
using System;
using System.IO;

namespace Geo.Common.Navigation
{
	public class NavigationFileHeader
	{
		const string Magic = "NAVIGATION";

		/// <summary>
		/// パスID
		/// </summary>
		public int id;

		/// <summary>
		/// エージェントの大きさ
		/// </summary>
		public AgentSizeType agentSize;

		/// <summary>
		/// セルサイズ
		/// </summary>
		public int cellSize;

		/// <summary>
		/// 高さマップの左端
		/// </summary>
		public int heightLeft;

		/// <summary>
		/// 高さマップの上端
		/// </summary>
		public int heightTop;

		/// <summary>
		/// ノード数
		/// </summary>
		public int nodeCount;

		/// <summary>
		/// ボクセル：奥行
		/// </summary>
		public int voxelDepth;

		/// <summary>
		/// ボクセル数：幅
		/// </summary>
		public int voxelWidth;

		/// <summary>
		/// テーブルの１辺のサイズ
		/// </summary>
		public int tableSize;

		public void Read(BinaryReader reader)
		{
			// Magic
			var magic = reader.ReadString();
			// The magic is a length-prefixed string as produced by BinaryWriter.Write(string), so
			// any other leading bytes fail here.
			if (magic != Magic)
			{
				throw new IOException();
			}

			// パスID
			this.id = reader.ReadInt32();

			// AgentSizeType
			{
				var type = reader.ReadByte();
				// Rejects bytes that do not match a named AgentSizeType value.
				if (!Enum.IsDefined(typeof(AgentSizeType), type))
				{
					throw new IOException();
				}
				this.agentSize = (AgentSizeType)type;
			}

			// heightLeft
			this.heightLeft = reader.ReadInt32();

			// heightTop
			this.heightTop = reader.ReadInt32();

			// cellSize
			this.cellSize = reader.ReadInt32();

			// voxelWidth
			this.voxelWidth = reader.ReadInt32();

			// voxelDepth
			this.voxelDepth = reader.ReadInt32();

			// nodeCount
			this.nodeCount = reader.ReadInt32();

			// tableSize
			this.tableSize = reader.ReadInt32();

			if (this.nodeCount < 0 || this.voxelWidth < 0 || this.voxelDepth < 0)
			{
				throw new IOException();
			}

			long voxelCount = (long)this.voxelWidth * this.voxelDepth;
			// Grids sized by width times depth use int lengths, so 50000 by 50000 (2.5 billion
			// cells) is rejected here instead of overflowing.
			if (voxelCount > int.MaxValue)
			{
				throw new IOException();
			}

			// 後続データ（パステーブル・接続マップ・高さマップ・テリトリーマップ）が収まるか確認する
			var stream = reader.BaseStream;
			if (stream.CanSeek)
			{
				long remaining = stream.Length - stream.Position;

				long pathTableCount = (long)this.nodeCount * this.nodeCount;
				// Each path-table entry takes 2 bytes. Dividing remaining instead of multiplying
				// keeps the comparison from overflowing; for example, 10 nodes need 200 bytes.
				if (pathTableCount > remaining / 2)
				{
					throw new IOException();
				}
				remaining -= pathTableCount * 2;

				// Each node's connect-map row needs at least its one-byte count.
				if (this.nodeCount > remaining)
				{
					throw new IOException();
				}
				remaining -= this.nodeCount;

				// Each voxel takes 4 bytes: an Int16 height plus an Int16 territory value.
				if (voxelCount > remaining / 4)
				{
					throw new IOException();
				}
			}
		}

		/// <summary>
		/// Writes the fields in the order Read expects. The table size is written as nodeCount
		/// squared, not taken from the tableSize field.
		/// </summary>
		public void Write(BinaryWriter writer)
		{
			// Magic
			writer.Write(Magic);

			// パスID
			writer.Write(this.id);

			// AgentSizeType
			writer.Write((byte)this.agentSize);

			// left
			writer.Write(this.heightLeft);

			// top
			writer.Write(this.heightTop);

			// cell_size
			writer.Write(this.cellSize);

			// v_width
			writer.Write(this.voxelWidth);

			// v_depth
			writer.Write(this.voxelDepth);

			// node_count
			writer.Write(this.nodeCount);

			// table_size
			writer.Write(this.nodeCount * this.nodeCount);
		}
	}



}
