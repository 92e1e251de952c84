using JsonFx.Json;
using System.Xml.Serialization;
using Geo.Common;

namespace Geo.MasterData
{
	/// <summary>
	/// Guide message row; rows sharing GroupId are shown together, ordered by LinkId.
	/// </summary>
	public class NavigationMessage
	{
		/// <summary>
		/// マスターファイルの名前の基礎の部分
		/// </summary>
		public static readonly string MASTER_BASE_NAME = "NavigationMessage";
		
		/// <summary>
		/// マスターファイルの拡張子
		/// </summary>
		public static readonly string MASTER_FILE_EXTENSION = ".txt";
		
		/// <summary>
		/// マスターファイルの名前
		/// </summary>
		public static string MASTER_FILE_NAME {
			// Joins the base name and extension on each read, giving "NavigationMessage.txt".
			get {
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}
		
		/// <summary>
		/// 同時に表示する案内役メッセージ
		/// </summary>
		public int GroupId { get; set; }

		/// <summary>
		/// 同時に表示する案内役メッセージの表示順
		/// </summary>
		public int LinkId { get; set; }

		/// <summary>
		/// キャラクター名
		/// </summary>
		public string CharacterName { get; set; }

		/// <summary>
		/// メッセージ
		/// </summary>
		public string Message { get; set; }

		/// <summary>
		/// ボイスID
		/// </summary>
		public int VoiceId { get; set; }

		/// <summary>
		/// 表示秒数
		/// </summary>
		public float DrawTime { get; set; }
	
	}
}
