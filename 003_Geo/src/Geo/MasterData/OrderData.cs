using JsonFx.Json;
using System.Xml.Serialization;
using Geo.Common;

namespace Geo.MasterData
{
	/// <summary>
	/// オーダーData[orderData.txt]
	/// </summary>
	public class OrderData
	{
		/// <summary>
		/// Unlike the other records, the file name here is made of const strings rather than static
		/// readonly fields.
		/// </summary>
		public const string BaseFileName = "OrderData";
		public const string FileExtension = ".txt";
		/// <summary>
		/// Joined at compile time to "OrderData.txt"; as a const it is copied into every assembly
		/// that uses it, so a change needs those rebuilt.
		/// </summary>
		public const string FileName = BaseFileName + FileExtension;

		/// <summary>
		/// オーダーID
		/// </summary>
		public int OrderId { get; set; }

		/// <summary>
		/// オーダー名称TextId
		/// </summary>
		public int OrderNameId { get; set; }

		/// <summary>
		/// バナーの小文言TextId
		/// </summary>
		public int BannerTextId { get; set; }

		/// <summary>
		/// バナーのManagedBitmapId
		/// </summary>
		public int BannerId { get; set; }

		/// <summary>
		/// オーダーのカテゴリー
		/// </summary>
		public int OrderCategory { get; set; }

		/// <summary>
		/// オーダーのタイプ
		/// </summary>
		public int OrderType { get; set; }

		/// <summary>
		/// 難易度
		/// </summary>
		public int DifficultyLevel { get; set; }

		/// <summary>
		/// カテゴリーサブグループ
		/// </summary>
		public int CategorySubGroupId { get; set; }

		/// <summary>
		/// 制限時間
		/// </summary>
		public int LimitTimeSeconds { get; set; }

		/// <summary>
		/// 下限LV
		/// </summary>
		public int LowerLimitLv { get; set; }

		/// <summary>
		/// 消費チケットID
		/// 使用しない場合は-1
		/// </summary>
		public int NeedTicketId { get; set; }

		/// <summary>
		/// 蘇生アイテムOK
		/// </summary>
		public int AllowEnemyItem { get; set; }

		/// <summary>
		/// 回復EC使用制限1:制限あり 0:制限なし
		/// </summary>
		public int DisableLinkAid { get; set; }

		/// <summary>
		/// 援護蘇生使用制限 1:制限あり 0:制限なし
		/// </summary>
		public int DisableRevibePt { get; set; }

		/// <summary>
		/// オーブ蘇生使用制限 1:制限あり 0:制限なし
		/// </summary>
		public int DisableOrbRevibe { get; set; }

		/// <summary>
		/// アイテム使用制限 1:制限あり 0:制限なし
		/// </summary>
		public int LockUseItem { get; set; }

		/// <summary>
		/// アビス使用制限 1:制限あり 0:制限なし
		/// </summary>
		public int LockAbyss { get; set; }

		/// <summary>
		/// バースト使用制限 1:制限あり 0:制限なし
		/// </summary>
		public int LockBurst { get; set; }

		/// <summary>
		/// フィールドセット1
		/// </summary>
		public int FieldSetId1 { get; set; }

		/// <summary>
		/// フィールドセット2
		/// 設定しない場合は-1
		/// </summary>
		public int FieldSetId2 { get; set; }

		/// <summary>
		/// フィールドセット3
		/// 設定しない場合は-1
		/// </summary>
		public int FieldSetId3 { get; set; }

		/// <summary>
		/// 討伐対象の敵種別ID1
		/// </summary>
		public int TargetSpeaciesId1 { get; set; }

		/// <summary>
		/// 討伐対象の数
		/// </summary>
		public int TargetCount1 { get; set; }

		/// <summary>
		/// 討伐対象の敵種別ID2
		/// </summary>
		public int TargetSpeaciesId2 { get; set; }

		/// <summary>
		/// 討伐対象の数
		/// </summary>
		public int TargetCount2 { get; set; }

		/// <summary>
		/// 討伐対象の敵種別ID3
		/// </summary>
		public int TargetSpeaciesId3 { get; set; }

		/// <summary>
		/// 討伐対象の数
		/// </summary>
		public int TargetCount3 { get; set; }

		/// <summary>
		/// 討伐対象の敵種別ID(サブ)
		/// 現時点ではボスもこちらに追加
		/// </summary>
		public int SubTargetSpeaciesId { get; set; }

		/// <summary>
		/// 討伐対象の数
		/// </summary>
		public int SubTargetCount { get; set; }

		/// <summary>
		/// 報酬ID 
		/// </summary>
		public int BaseRewardId { get; set; }

		/// <summary>
		/// 討伐にっこり報酬ID
		/// </summary>
		public int DrawRewardId { get; set; }

		/// <summary>
		/// ノーデス報酬ID
		/// </summary>
		public int NoDeathRewardId { get; set; }

		/// <summary>
		/// 討伐対象サブ報酬ID
		/// </summary>
		public int SubTargetRewardId { get; set; }

		/// <summary>
		/// 討伐対象サブで何体倒せば報酬が貰えるか
		/// </summary>
		public int SubTargetNumber { get; set; }

		/// <summary>
		/// 専用武器ID
		/// </summary>
		public int SpecialWeaponId { get; set; }

		/// <summary>
		/// 戦力温度BASE値
		/// </summary>
		public int RelationalPtBase { get; set; }

		/// <summary>
		/// カテゴリ別拡張用パラメータ
		/// </summary>
		public int ExtraParameter { get; set; }
	}
}
