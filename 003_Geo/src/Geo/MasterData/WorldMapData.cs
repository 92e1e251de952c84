/*
 * Holds one row of the world map table from "WorldMapData.txt": a map id, a background file name
 * and five area slots.
 */
using System;
using Geo.Common;
/// <summary>
/// ユーザーマスターデータローダー
/// entityのデータをアップデートしたら必ず自動生成してください
/// 
/// </summary>
namespace Geo.MasterData
{
	[System.Serializable]
	public class WorldMapData
	{
		public WorldMapData()
		{
		}
		public static readonly string	MASTER_BASE_NAME			= "WorldMapData";
		public static readonly string	MASTER_FILE_EXTENSION		= ".txt";
		/// <summary>
		/// マスターデータのスプレッドシート上の名前。（ファイル名にも利用）
		/// </summary>
		public static string	MASTER_FILE_NAME	{ get { return MASTER_BASE_NAME + MASTER_FILE_EXTENSION; } }
		
		public int WorldMapID { get ; set ; }
		public string BackGroundFileName { get ; set ; }
		/// <summary>
		/// Each slot, suffixed _1 to _5, pairs an area id with an X and a Y float position. The
		/// slots are separate properties, so a sixth area would need three new ones.
		/// </summary>
		public int AreaId_1 { get ; set ; }
		public float posX_1 { get ; set ; }
		public float posY_1 { get ; set ; }
		public int AreaId_2 { get ; set ; }
		public float posX_2 { get ; set ; }
		public float posY_2 { get ; set ; }
		public int AreaId_3 { get ; set ; }
		public float posX_3 { get ; set ; }
		public float posY_3 { get ; set ; }
		public int AreaId_4 { get ; set ; }
		public float posX_4 { get ; set ; }
		public float posY_4 { get ; set ; }
		public int AreaId_5 { get ; set ; }
		public float posX_5 { get ; set ; }
		public float posY_5 { get ; set ; }
	}
}
