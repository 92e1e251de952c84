using JsonFx.Json;
using System.Xml.Serialization;
using Geo.Common;

namespace Geo.MasterData
{
	/// <summary>
	/// One row per voice type, with 84 numbered situation columns each holding a voice ID; the
	/// lower-case property names differ in style from the other records.
	/// </summary>
	public class PlayerActionVoiceData
	{
		/// <summary>
		/// マスターファイルの名前の基礎の部分
		/// </summary>
		public static readonly string MASTER_BASE_NAME = "PlayerActionVoiceData";
		
		/// <summary>
		/// マスターファイルの拡張子
		/// </summary>
		public static readonly string MASTER_FILE_EXTENSION = ".txt";
		
		/// <summary>
		/// マスターファイルの名前
		/// </summary>
		public static string MASTER_FILE_NAME {
			// Joins the base name and extension on each read, giving "PlayerActionVoiceData.txt".
			get {
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}
		
		/// <summary>
		/// ボイスタイプID
		/// </summary>
		public int voiceTypeId { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_1 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_2 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_3 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_4  { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_5  { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_6  { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_7  { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_8  { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_9  { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_10 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_11 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_12 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_13 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_14 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_15 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_16 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_17 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_18 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_19 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_20 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_21 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_22 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_23 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_24 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_25 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_26 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_27 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_28 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_29 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_30 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_31 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_32 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_33 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_34 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_35 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_36 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_37 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_38 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_39 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_40 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_41 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_42 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_43 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_44 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_45 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_46 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_47 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_48 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_49 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_50 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_51 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_52 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_53 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_54 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_55 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_56 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_57 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_58 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_59 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_60 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_61 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_62 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_63 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_64 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_65 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_66 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_67 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_68 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_69 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_70 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_71 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_72 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_73 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_74 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_75 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_76 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_77 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_78 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_79 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_80 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_81 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_82 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_83 { get; set; }
		/// <summary>
		/// ボイスID
		/// </summary>
		public int situation_84 { get; set; }
	}
}
