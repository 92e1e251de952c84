/*
 * Holds one row of the login bonus message master file: an id and a type, a start value and a
 * number of display days, a character name id and image id, a voice, and opening and closing text.
 */
using JsonFx.Json;
using System.Xml.Serialization;
using Geo.Common;

namespace Geo.MasterData
{
	/// <summary>
	/// ログインボーナスメッセージData[loginBonusMessage.txt]
	/// </summary>
	public class LoginBonusMessage
	{
		public static readonly string MASTER_BASE_NAME = "LoginBonusMessage";
		
		public static readonly string MASTER_FILE_EXTENSION = ".txt";
		
		public static string MASTER_FILE_NAME {
			get {
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}
		
		public int MessageId { get; set; }

		public int MessageType { get; set; }

		public int StartDate { get; set; }

		public int DisplayDays { get; set; }

		public int CharacterNameId { get; set; }

		public int CharacterImageId { get; set; }

		public int Voice { get; set; }

		public string TextBegin { get; set; }

		public string TextEnd { get; set; }

	}
}
