/*
 * Declares the item enums used by menus, shops and traps: categories, detail and list display
 * modes, icon layouts, inventory owners, ranks, use motions and trap kinds. Each member carries a
 * Unity Tooltip attribute holding its Japanese label. Where values are not written out, members
 * count up from 0 in the order listed.
 */
using UnityEngine;
using System.Collections;

// アイテムカテゴリータイプ
public enum ItemCategoryType {
	/// <summary>
	/// All is 0 and the values rise by one, so Max is 12.
	/// </summary>
	[Tooltip("全て")]				All,
	[Tooltip("消費アイテム")]		Expendables,		
	[Tooltip("売却アイテム")]		ForTurnMoney,
	[Tooltip("宝箱リスト")]			Tresures,
	[Tooltip("素材")]				Material,
	[Tooltip("刀剣")]				Blades,
	[Tooltip("銃器")]				Guns,
	[Tooltip("防具")]				Shields,
	[Tooltip("弾丸")]				Bullets,
	[Tooltip("武器強化")]			Upgrades,
	[Tooltip("捕食器機")]			PredatorUnits,
	[Tooltip("アバター")]			Avatar,
	[Tooltip("最大値")]				Max,
	/// <summary>
	/// Invalid is 13, past Max, so a loop bounded by Max never reaches it.
	/// </summary>
	[Tooltip("無効")]				Invalid,
}

// アイテム詳細表示タイプ
public enum ItemDetailShowType {
	[Tooltip("非表示")]				None,			// ※ 通常はしない
	[Tooltip("アイテム／メニュー")]	ItemMenu,		// アイテム(消費アイテム)
	[Tooltip("装備／メニュー")]		EquipMenu,		// アイテム(装備品)
	[Tooltip("装備／変更")]			EquipChange,	// 装備ボタン決定時
	[Tooltip("装備／倉庫")]			GarageMenu,		// 装備品メニュー(倉庫)
	[Tooltip("ショップ／購入")]		ShopMenuBuy,	// ショップのアイテム欄
	[Tooltip("ショップ／売却")]		ShopMenuSell,	// ショップのアイテム欄
	[Tooltip("錬金／標準")]			ForgeDefault,	// 錬金確認
}

// アイテムアイコン元タイプ
public enum ItemIconBaseType {
	/// <summary>
	/// Values are fixed by hand, so reordering these members keeps their numbers.
	/// </summary>
	[Tooltip("ベース")] Item = 0,			// ベース
	[Tooltip("バフ・デバフ小")] Buff = 1,				// 右下小アイコン
	[Tooltip("バフ・デバフ大")] DefenseBuff = 2,		// 右下大アイコン
}

// アイテムアイコンタイプ
public enum ItemIconType {
	[Tooltip("1枚(個別テクスチャ)")]		Item,			// ベース
	[Tooltip("1枚(固定座標)")]			Single,			// ベース
	[Tooltip("2枚")]					Double,			// ベース＋カテゴリ
	[Tooltip("3枚(積み重ね)")]			Stack,			// スタック + ベース + カテゴリ
	[Tooltip("4枚(縦横ズレ積み重ね)")]	StackDisplace,	// スタック + ベース + カテゴリ
	/// <summary>
	/// Max is 5, the count of icon layouts above it, from Item at 0 to StackDisplace at 4.
	/// </summary>
	Max,
}

// アイテム所有元
public enum ItemInventoryType {
	/// <summary>
	/// None is 0, so a default-initialized field of this type reads as None.
	/// </summary>
	[Tooltip("なし")]				None = 0,			// ※ 通常はしない
	[Tooltip("カバン")]				Bag,				// アイテム(消費アイテム)
	[Tooltip("倉庫")]				Garage,				// アイテム(装備品)
	[Tooltip("ショップ買取→カバン")]	BuyToBag,			// アイテム(消費アイテム)
	[Tooltip("ショップ買取→倉庫")]	BuyToGarage,		// アイテム(装備品)
	[Tooltip("他プレイヤー情報")]		OtherPlayerItem,	// 他プレイヤーのアイテム(装備品のみ)
}

// アイテムリストタイプ
public enum ItemListType {
	[Tooltip("アイテム一覧")] ItemMenu,			// 鍵アイコン、ナンバー表示無し
	[Tooltip("鍵アイコン")] LockIcon,			// 鍵アイコン
	[Tooltip("ナンバー表示")] ItemAmount,		// ナンバー表示
	[Tooltip("ショップ売却")] ShopSellMenu,		// アイテム所持数
	[Tooltip("ショップ購入")] ShopBuyMenu,		// アイテム所持数
	[Tooltip("アイコンと名前")] IconAndName,		// アイコンと名前
	[Tooltip("修理")] Repair,						// 倉庫（解毒と同じ）
	[Tooltip("継承武器一覧")] InheritArmsSkill,	// アイコンと名前、継承スキルのLv・Ppt表示
}

// アイテムランク
public enum ItemRank {
	[Tooltip("なし")]None = 0,
	/// <summary>
	/// Rank1 is 1 and each rank adds one, so a member's value equals its rank number, up to Rank15
	/// at 15.
	/// </summary>
	[Tooltip("ランク1")]Rank1,
	[Tooltip("ランク2")]Rank2,
	[Tooltip("ランク3")]Rank3,
	[Tooltip("ランク4")]Rank4,
	[Tooltip("ランク5")]Rank5,
	[Tooltip("ランク6")]Rank6,
	[Tooltip("ランク7")]Rank7,
    [Tooltip("ランク8")]Rank8,
    [Tooltip("ランク9")]Rank9,
    [Tooltip("ランク10")] Rank10,
    [Tooltip("ランク11")] Rank11,
    [Tooltip("ランク12")] Rank12,
	[Tooltip("ランク13")] Rank13,
	[Tooltip("ランク14")] Rank14,
    [Tooltip("ランク15")] Rank15,
}

public enum ItemUseMotionId {
	[Tooltip("無効")] Invalid = 0,
	[Tooltip("飲む")] ItemDrink = 1,
	[Tooltip("使う")] ItemUse = 2,
}

// トラップタイプ
public enum ItemTrapType {
	/// <summary>
	/// Trap values run from 0 to 8 and are written out, so each stays tied to the same member.
	/// </summary>
	[Tooltip("無効")] None	= 0,		// ※未使用
	[Tooltip("猛毒")] Venom	= 1,		// 猛毒エフェクト
	[Tooltip("麻痺")] Hold	= 2,		// 麻痺エフェクト(訂正：スタンではない)
	[Tooltip("束縛")] Bind = 3,		// 束縛エフェクト
	[Tooltip("回復玉")] RestoreBall = 4,	// 回復エフェクト
	[Tooltip("回復塔")] RestorePost = 5,	// 回復エフェクト
	[Tooltip("束縛玉")] StunGrenade = 6,		// 束縛エフェクト
	[Tooltip("爆発玉")] BurstBall = 7,		// 爆発エフェクト
	[Tooltip("爆発塔")] BurstPost = 8,		// 爆発エフェクト
}
