using JsonFx.Json;
using System.Xml.Serialization;
using Geo.Common;

namespace Geo.MasterData
{
	/// <summary>
	/// Five voice ID slots per random setting, with PlayType for how they are played.
	/// </summary>
	public class PlayerActionRandomVoiceData
	{
		/// <summary>
		/// マスターファイルの名前の基礎の部分
		/// </summary>
		public static readonly string MASTER_BASE_NAME = "PlayerActionRandomVoiceData";
		
		/// <summary>
		/// マスターファイルの拡張子
		/// </summary>
		public static readonly string MASTER_FILE_EXTENSION = ".txt";
		
		/// <summary>
		/// マスターファイルの名前
		/// </summary>
		public static string MASTER_FILE_NAME {
			// Joins the base name and extension on each read, giving
			// "PlayerActionRandomVoiceData.txt".
			get {
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}
		
		/// <summary>
		/// ランダム設定ID
		/// </summary>
		public int RandomVoiceId{ get; set; }

		/// <summary>
		/// ボイスID
		/// </summary>
		public int VoiceId1 { get; set; }

		/// <summary>
		/// ボイスID
		/// </summary>
		public int VoiceId2 { get; set; }

		/// <summary>
		/// ボイスID
		/// </summary>
		public int VoiceId3 { get; set; }

		/// <summary>
		/// ボイスID
		/// </summary>
		public int VoiceId4 { get; set; }

		/// <summary>
		/// ボイスID
		/// </summary>
		public int VoiceId5 { get; set; }

		/// <summary>
		/// ボイスの再生の仕方
		/// </summary>
		public int PlayType { get; set; }
	}
}
