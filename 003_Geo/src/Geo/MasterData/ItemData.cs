using JsonFx.Json;
using System.Xml.Serialization;
using Geo.Common;

namespace Geo.MasterData
{
	/// <summary>
	/// アイテムData[itemData.txt]
	/// </summary>
	public class ItemData : IConsumptionItemMasterData, IItemMasterData
	{
		/// <summary>
		/// マスターファイルの名前の基礎の部分
		/// </summary>
		public static readonly string MASTER_BASE_NAME = "ItemData";

		/// <summary>
		/// マスターファイルの拡張子
		/// </summary>
		public static readonly string MASTER_FILE_EXTENSION = ".txt";
		
		/// <summary>
		/// マスターファイルの名前
		/// </summary>
		public static string MASTER_FILE_NAME {
			// Joins the base name and extension on each read, giving "ItemData.txt" with the
			// values shown.
			get {
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}

		/// <summary>
		/// アイテムマスターID
		/// </summary>
		public int ItemMasterID { get; set; }

		/// <summary>
		/// 名称TextId
		/// </summary>
		public int NameID { get; set; }

		/// <summary>
		/// アイコンID
		/// </summary>
		public int IconID { get; set; }

		/// <summary>
		/// アイテムの種類
		/// </summary>
		public GameParameter.ItemType ItemType { get; set; }

		/// <summary>
		/// レア度
		/// </summary>
		public byte Rarity { get; set; }

		/// <summary>
		/// ModelBodyEquip.モーションID
		/// </summary>
		public int MotionID { get; set; }

		/// <summary>
		/// エフェクトID
		/// </summary>
		public int EffectID { get; set; }

		/// <summary>
		/// 使用可能施設
		/// </summary>
		public int EnableInt { get; set; }

		/// <summary>
		/// 課金アイテム
		/// </summary>
		public bool IsBilling { get; set; }

		/// <summary>
		/// 消費用＝false
		/// </summary>
		public bool IsDisposable { get; set; }

		/// <summary>
		/// スタック数
		/// </summary>
		public int MaxStack { get; set; }

		/// <summary>
		/// スタック数の増減値
		/// </summary>
		public float StackGainRate { get; set; }

		/// <summary>
		/// ストック配置最大値
		/// </summary>
		public int LimitMaxStack { get; set; }

		/// <summary>
		/// ガレージ配置最大値
		/// </summary>
		public int GarageMaxStack { get; set; }

		/// <summary>
		/// 売却不可
		/// </summary>
		public bool IsNotSell { get; set; }

		/// <summary>
		/// 購入価格
		/// </summary>
		public int BuyPrice { get; set; }

		/// <summary>
		/// 売却価格
		/// </summary>
		public int SellPrice { get; set; }

		/// <summary>
		/// スクリプトタイプ1
		/// </summary>
		public int EffectScriptID1 { get; set; }

		/// <summary>
		/// スクリプトタイプ1の引数1
		/// </summary>
		public int EffectScriptFirstArg1 { get; set; }

		/// <summary>
		/// スクリプトタイプ1の引数2
		/// </summary>
		public int EffectScriptSecondArg1 { get; set; }

		/// <summary>
		/// スクリプトタイプ1の引数3
		/// </summary>
		public int EffectScriptThirdArg1 { get; set; }

		/// <summary>
		/// スクリプトタイプ2
		/// </summary>
		public int EffectScriptID2 { get; set; }

		/// <summary>
		/// スクリプトタイプ2の引数1
		/// </summary>
		public int EffectScriptFirstArg2 { get; set; }

		/// <summary>
		/// スクリプトタイプ2の引数2
		/// </summary>
		public int EffectScriptSecondArg2 { get; set; }

		/// <summary>
		/// スクリプトタイプ2の引数3
		/// </summary>
		public int EffectScriptThirdArg2 { get; set; }

		/// <summary>
		/// スクリプトタイプ3
		/// </summary>
		public int EffectScriptID3 { get; set; }

		/// <summary>
		/// スクリプトタイプ3の引数1
		/// </summary>
		public int EffectScriptFirstArg3 { get; set; }

		/// <summary>
		/// スクリプトタイプ3の引数2
		/// </summary>
		public int EffectScriptSecondArg3 { get; set; }

		/// <summary>
		/// スクリプトタイプ3の引数3
		/// </summary>
		public int EffectScriptThirdArg3 { get; set; }

		/// <summary>
		/// スクリプトID4
		/// </summary>
		public int EffectScriptID4 { get; set; }

		/// <summary>
		/// スクリプトタイプ4の引数1
		/// </summary>
		public int EffectScriptFirstArg4 { get; set; }

		/// <summary>
		/// スクリプトタイプ4の引数2
		/// </summary>
		public int EffectScriptSecondArg4 { get; set; }

		/// <summary>
		/// スクリプトタイプ4の引数3
		/// </summary>
		public int EffectScriptThirdArg4 { get; set; }

		/// <summary>
		/// Script.Serial
		/// </summary>
		public int ScriptID { get; set; }

		/// <summary>
		/// アイテムの説明テキストID
		/// なし＝-1
		/// </summary>
		public int HelpTxtID { get; set; }
		
		
		
		/// <summary>
		/// Always true for this record type, whatever the loaded row holds.
		/// </summary>
		public bool IsImplement {
			get{return true;}
		}
		
		/// <summary>
		/// Returns a new array of exactly four entries on every read, one per script slot in order
		/// 1 to 4, so callers may change it without touching other reads; slots with no script set
		/// still take up an entry.
		/// </summary>
		public ScriptSettingData[] ScriptSettings {
			get {
				// The order of the four entries follows the slot numbers, so index 0 is slot 1;
				// reordering these lines changes which arguments pair with which index.
				return new ScriptSettingData[] {
					create_script_data(EffectScriptID1,EffectScriptFirstArg1,EffectScriptSecondArg1,EffectScriptThirdArg1),
					create_script_data(EffectScriptID2,EffectScriptFirstArg2,EffectScriptSecondArg2,EffectScriptThirdArg2),
					create_script_data(EffectScriptID3,EffectScriptFirstArg3,EffectScriptSecondArg3,EffectScriptThirdArg3),
					create_script_data(EffectScriptID4,EffectScriptFirstArg4,EffectScriptSecondArg4,EffectScriptThirdArg4),
				};
			}
		}

		/// <summary>
		/// Builds one script setting from a script slot's ID and its three arguments.
		/// </summary>
		ScriptSettingData create_script_data (int _script_id, int _arg1, int _arg2, int _arg3)
		{
			// The int ID is cast straight to ScriptType, and an enum cast in C# accepts any int,
			// so an ID outside the enum's named values passes through as it is; the fifth argument
			// is always null here.
			return new ScriptSettingData (
				(GameParameter.ScriptType)_script_id,
				_arg1,
				_arg2,
				_arg3,
				null
			);
		}
	}
}
