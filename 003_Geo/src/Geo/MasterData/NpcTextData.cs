using JsonFx.Json;
using System.Xml.Serialization;
using Geo.Common;

namespace Geo.MasterData
{
	/// <summary>
	/// NPCテキストData[npcTextData.txt]
	/// </summary>
	public class NpcTextData
	{
		/// <summary>
		/// マスターファイルの名前の基礎の部分
		/// </summary>
		public static readonly string MASTER_BASE_NAME = "NpcTextData";
		
		/// <summary>
		/// マスターファイルの拡張子
		/// </summary>
		public static readonly string MASTER_FILE_EXTENSION = ".txt";
		
		/// <summary>
		/// マスターファイルの名前
		/// </summary>
		public static string MASTER_FILE_NAME {
			// Joins the base name and extension on each read, giving "NpcTextData.txt".
			get {
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}

		/// <summary>
		/// NPCテキストカテゴリID
		/// </summary>
		public int CategoryId { get; set; }

		/// <summary>
		/// NPCテキストのグループID
		/// </summary>
		public int TextGroupId { get; set; }

		/// <summary>
		/// NPC会話のID
		/// </summary>
		public int TextId { get; set; }

		/// <summary>
		/// NPCボイスの文言ID
		/// </summary>
		public int VoiceId { get; set; }

		/// <summary>
		/// コメント
		/// </summary>
		public string Comment { get; set; }

	}
}
