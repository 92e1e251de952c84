/*
 * Holds one row of the trail gradation table from "TrailGradationData.txt": a trail prefab, a
 * material folder and name, and three colour stops. UnityEngine is imported for Color32.
 */
using System;
using Geo.Common;
using UnityEngine;
/// <summary>
/// ユーザーマスターデータローダー
/// entityのデータをアップデートしたら必ず自動生成してください
/// 
/// </summary>
namespace Geo.MasterData
{
	[System.Serializable]
	public class TrailGradationData
	{
		public TrailGradationData()
		{
		}
		public static readonly string	MASTER_BASE_NAME			= "TrailGradationData";
		public static readonly string	MASTER_FILE_EXTENSION		= ".txt";
		/// <summary>
		/// マスターデータのスプレッドシート上の名前。（ファイル名にも利用）
		/// </summary>
		public static string	MASTER_FILE_NAME	{ get { return MASTER_BASE_NAME + MASTER_FILE_EXTENSION; } }
		
		public int TrailGradationID { get ; set ; }
		public string TrailPrefab { get ; set ; }
		public string MaterialSubFolder { get ; set ; }
		public string MaterialName { get ; set ; }
		/// <summary>
		/// Each stop pairs a Color32 (four RGBA bytes) with an int location. Player_EquipData
		/// refers to a row of this table through TrailGradationID.
		/// </summary>
		public Color32 Color1 { get ; set ; }
		public int Location1 { get ; set ; }
		public Color32 Color2 { get ; set ; }
		public int Location2 { get ; set ; }
		public Color32 Color3 { get ; set ; }
		public int Location3 { get ; set ; }
	}
}
