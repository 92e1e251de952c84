/*
 * Builds a fixed snapshot of an item's name, description, rarity, icon and buy and sell prices
 * from its master entry. Everything is resolved once in the constructor; if the master id is not
 * found, only the two ids are set.
 */
using UnityEngine;

public class ItemData
{
	#region メンバー

	#endregion
	
	#region プロパティ

	//--------------------
	// 設定情報
	//--------------------
	public long		uniqueID{ get; private set; }			// アイテムのユニークID
	public int		masterID{ get; private set; }			// 設定情報のマスタID
	
	public ItemRank				itemRank { get; private set; }			// アイテムのランク
	public Geo.Common.GameParameter.ItemType	itemType { get; private set; }			// アイテムの種類
	
	public string	Name{ get; private set; }				// アイテムの名称
	public string	Infomation{ get; private set; }			// アイテムの情報
	
	//--------------------
	// アイテムのステータス
	//--------------------
	public ItemIconParam iconParam { get; private set; }			// アイテムのパラメーター

	public int		sellFc{ get; private set; }				// 売却価格
	public int		buyFc{ get; private set; }				// 購入価格

	#endregion
	
	#region public メソッド

	public ItemData( long _unique_id, int _master_id )
	{
		uniqueID	= _unique_id;
		masterID	= _master_id;

		ItemMasterData	master = Singleton<ItemMasterDataManager>.Instance.Find( _master_id );
		if( master == null )
			return;

		itemType	= master.ItemType;

		// The name comes from the ItemData text category by NameID, not through GetItemNameText as
		// in InventoryItemParameter.
		Name		= Singleton<TextDataManager>.Instance.GetCategorizeTextData( WordsAndTextCategory.ItemData, master.NameID );
		Infomation	= Singleton<TextDataManager>.Instance.GetCategorizeTextData( WordsAndTextCategory.FlavorText, master.HelpTxtID );

		itemRank	= (ItemRank)master.Rarity;

		iconParam	= Singleton<ItemIconMasterDataManager>.Instance.CreateAndGetItemIconParam( master );

		sellFc		= master.SellPrice;
		buyFc		= master.BuyPrice;
	}

	#endregion
}
