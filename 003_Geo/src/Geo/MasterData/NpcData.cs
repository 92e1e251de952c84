using JsonFx.Json;
using System.Xml.Serialization;
using Geo.Common;

namespace Geo.MasterData
{
	/// <summary>
	/// NPCData[npcData.txt]
	/// </summary>
	public class NpcData
	{
		/// <summary>
		/// NpcChoiceId の値( 話しかけた時の選択肢 )
		/// </summary>
		public enum NPC_CHOICE
		{
			NONE = 0,
			TERMINAL,
			SHOP_ASSISTANT,
			ENGINEER,
			TUTORIAL,
			TERMINAL_No2,
		}

		/// <summary>
		/// マスターファイルの名前の基礎の部分
		/// </summary>
		public static readonly string MASTER_BASE_NAME = "NpcData";
		
		/// <summary>
		/// マスターファイルの拡張子
		/// </summary>
		public static readonly string MASTER_FILE_EXTENSION = ".txt";
		
		/// <summary>
		/// マスターファイルの名前
		/// </summary>
		public static string MASTER_FILE_NAME {
			// Joins the base name and extension on each read, giving "NpcData.txt"; rows are
			// picked for a field by NpcGroupId.
			get {
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}

		/// <summary>
		/// NPCのユニークID
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		/// NPCグループID
		/// </summary>
		public int NpcGroupId { get; set; }

		/// <summary>
		/// NPCの名前ID
		/// </summary>
		public int NpcNameId { get; set; }

		/// <summary>
		/// NPCの話始め一括ID
		/// </summary>
		public int NpcBeginTextId { get; set; }

		/// <summary>
		/// NPCの話終わり一括ID
		/// </summary>
		public int NpcEndTextId { get; set; }

		/// <summary>
		/// NPCの選択肢ID
		/// </summary>
		public int NpcChoiceId { get; set; }

		/// <summary>
		/// NPCのX座標
		/// </summary>
		public float PositionX { get; set; }

		/// <summary>
		/// NPCのY座標
		/// </summary>
		public float PositionY { get; set; }

		/// <summary>
		/// NPCのZ座標
		/// </summary>
		public float PositionZ { get; set; }

		/// <summary>
		/// NPCの角度
		/// </summary>
		public float RotationAngle { get; set; }

		/// <summary>
		/// NPCの当たり判定半径
		/// </summary>
		public float CollisionRadius { get; set; }

		/// <summary>
		/// NPCの向きから見た当たり判定の角度
		/// </summary>
		public float CollisionAngle { get; set; }

		/// <summary>
		/// NPCのパスをロードするRootフォルダ名
		/// </summary>
		public string PathRoot { get; set; }

		/// <summary>
		/// NPCのモデル名
		/// </summary>
		public string ModelName { get; set; }

		/// <summary>
		/// NPCのデフォルト動作モーション名
		/// </summary>
		public string MotionNameDefault { get; set; }

		/// <summary>
		/// NPC会話中のモーション名
		/// </summary>
		public string MotionNameTalk { get; set; }

		/// <summary>
		/// ミニマップのアイコンタイプID
		/// </summary>
		public int MiniMapIconType { get; set; }

		/// <summary>
		/// マップ移動時のミニマップ座標、プレイヤーから見たNPCのX座標
		/// </summary>
		public float MinimapWorldOffsetPosX { get; set; }

		/// <summary>
		/// マップ移動時のミニマップ座標、プレイヤーから見たNPCのZ座標
		/// </summary>
		public float MinimapWorldOffsetPosZ { get; set; }
		
	}
}
