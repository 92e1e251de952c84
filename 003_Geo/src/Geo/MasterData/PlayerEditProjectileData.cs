/*
 * Holds one row of the player edit-projectile table from "PlayerEditProjectileData.txt". The
 * header columns give the edit id, target and form types, damage, OP cost, icon ids and a root
 * projectile id. After them come seven numbered derive groups, each with the same nine columns:
 * base, condition, projectile id, position X/Y/Z and angle X/Y/Z. The groups are flat properties
 * rather than an array, so any code reading them must address each suffix from 1 to 7 by name.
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
	public class PlayerEditProjectileData
	{
		public PlayerEditProjectileData()
		{
		}
		public static readonly string	MASTER_BASE_NAME			= "PlayerEditProjectileData";
		public static readonly string	MASTER_FILE_EXTENSION		= ".txt";
		/// <summary>
		/// マスターデータのスプレッドシート上の名前。（ファイル名にも利用）
		/// </summary>
		public static string	MASTER_FILE_NAME	{ get { return MASTER_BASE_NAME + MASTER_FILE_EXTENSION; } }
		
		public int EditID { get ; set ; }
		public int TargetType { get ; set ; }
		public int FormType { get ; set ; }
		public int ArmsDamage { get ; set ; }
		public int UseOP { get ; set ; }
		/// <summary>
		/// IconTypeId, IconElementId and IconSizeId are three separate int columns rather than one
		/// combined icon id.
		/// </summary>
		public int IconTypeId { get ; set ; }
		public int IconElementId { get ; set ; }
		public int IconSizeId { get ; set ; }
		/// <summary>
		/// RootProjectileId sits apart from the derive groups, each of which also names its own
		/// projectile id.
		/// </summary>
		public int RootProjectileId { get ; set ; }
		/// <summary>
		/// Group 1 starts here; groups 2 to 7 repeat these nine columns in the same order with only
		/// the suffix changed.
		/// </summary>
		public int DeriveBase1 { get ; set ; }
		public int DeriveCondition1 { get ; set ; }
		public int DeriveProjectileId1 { get ; set ; }
		/// <summary>
		/// Position and angle are stored per axis as floats, so a group's offset and its rotation
		/// each take three reads to rebuild as vectors.
		/// </summary>
		public float DerivePosX1 { get ; set ; }
		public float DerivePosY1 { get ; set ; }
		public float DerivePosZ1 { get ; set ; }
		public float DeriveAngleX1 { get ; set ; }
		public float DeriveAngleY1 { get ; set ; }
		public float DeriveAngleZ1 { get ; set ; }
		public int DeriveBase2 { get ; set ; }
		public int DeriveCondition2 { get ; set ; }
		public int DeriveProjectileId2 { get ; set ; }
		public float DerivePosX2 { get ; set ; }
		public float DerivePosY2 { get ; set ; }
		public float DerivePosZ2 { get ; set ; }
		public float DeriveAngleX2 { get ; set ; }
		public float DeriveAngleY2 { get ; set ; }
		public float DeriveAngleZ2 { get ; set ; }
		public int DeriveBase3 { get ; set ; }
		public int DeriveCondition3 { get ; set ; }
		public int DeriveProjectileId3 { get ; set ; }
		public float DerivePosX3 { get ; set ; }
		public float DerivePosY3 { get ; set ; }
		public float DerivePosZ3 { get ; set ; }
		public float DeriveAngleX3 { get ; set ; }
		public float DeriveAngleY3 { get ; set ; }
		public float DeriveAngleZ3 { get ; set ; }
		public int DeriveBase4 { get ; set ; }
		public int DeriveCondition4 { get ; set ; }
		public int DeriveProjectileId4 { get ; set ; }
		public float DerivePosX4 { get ; set ; }
		public float DerivePosY4 { get ; set ; }
		public float DerivePosZ4 { get ; set ; }
		public float DeriveAngleX4 { get ; set ; }
		public float DeriveAngleY4 { get ; set ; }
		public float DeriveAngleZ4 { get ; set ; }
		public int DeriveBase5 { get ; set ; }
		public int DeriveCondition5 { get ; set ; }
		public int DeriveProjectileId5 { get ; set ; }
		public float DerivePosX5 { get ; set ; }
		public float DerivePosY5 { get ; set ; }
		public float DerivePosZ5 { get ; set ; }
		public float DeriveAngleX5 { get ; set ; }
		public float DeriveAngleY5 { get ; set ; }
		public float DeriveAngleZ5 { get ; set ; }
		public int DeriveBase6 { get ; set ; }
		public int DeriveCondition6 { get ; set ; }
		public int DeriveProjectileId6 { get ; set ; }
		public float DerivePosX6 { get ; set ; }
		public float DerivePosY6 { get ; set ; }
		public float DerivePosZ6 { get ; set ; }
		public float DeriveAngleX6 { get ; set ; }
		public float DeriveAngleY6 { get ; set ; }
		public float DeriveAngleZ6 { get ; set ; }
		/// <summary>
		/// Group 7 is the last; another group would need nine new properties following the same
		/// naming pattern.
		/// </summary>
		public int DeriveBase7 { get ; set ; }
		public int DeriveCondition7 { get ; set ; }
		public int DeriveProjectileId7 { get ; set ; }
		public float DerivePosX7 { get ; set ; }
		public float DerivePosY7 { get ; set ; }
		public float DerivePosZ7 { get ; set ; }
		public float DeriveAngleX7 { get ; set ; }
		public float DeriveAngleY7 { get ; set ; }
		public float DeriveAngleZ7 { get ; set ; }
	}
}
