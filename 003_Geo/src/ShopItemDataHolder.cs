/*
 * Turns shop master rows into two parallel lists of display items, one for buying into the bag and
 * one for buying into the garage. Each row whose product is found adds one item with quantity 1 to
 * each list, at the same position, and both items get the same arms skills copied from the product
 * master. SetShopItem replaces both lists, and the properties hand out array copies of them.
 */
using System.Collections.Generic;


/// <summary>
/// ショップアイテムデータ保持用。
/// </summary>
public class ShopItemDataHolder
{
    /// <summary>
    /// ショップデータ
    /// </summary>
    private List<InventoryItemParameter> list_shop_data_to_bag      = new List<InventoryItemParameter>();
    /// <summary>
    /// Kept in step with list_shop_data_to_bag: position i in both lists comes from the same shop
    /// row.
    /// </summary>
    private List<InventoryItemParameter> list_shop_data_to_garage   = new List<InventoryItemParameter>();

    /// <summary>
    /// ショップデータ取得
    /// </summary>
    public InventoryItemParameter[] arrayShopDataBuyToBag
    {
        // ToArray returns a new array each call, so callers cannot reorder or resize the list; the
        // items themselves are the same objects.
        get {return list_shop_data_to_bag.ToArray();}
    }
    public InventoryItemParameter[] arrayShopDataBuyToGarage
    {
        get {return list_shop_data_to_garage.ToArray();}
    }

    /// <summary>
    /// ショップデータセット
    /// </summary>
    /// <param name="_array_shop_master_data"></param>
    public void SetShopItem(ShopMasterData[] _array_shop_master_data)
    {
        // Both lists are cleared first, so each call replaces the previous shop contents.
        this.list_shop_data_to_bag.Clear();
        this.list_shop_data_to_garage.Clear();


        foreach(ShopMasterData shop_data in _array_shop_master_data)
        {
            ItemProductMaster item_product_master = MasterDataManager.itemProductManager.Find(shop_data.itemProductId);
            // Rows whose product id is not found are skipped for both lists, which keeps them
            // aligned.
            if (null == item_product_master) {continue;}
            EquipSkill[] equip_skills = item_product_master.ArmsSkills.armsSkills;
            
            // Quantity is fixed at 1; the two items differ only in their inventory type.
            InventoryItemParameter item_to_bag     = InventoryItemParameter.CreateDisplayItem(shop_data.displayID,item_product_master.ItemMaster.ItemMasterID,1,ItemInventoryType.BuyToBag);
            this.list_shop_data_to_bag.Add(item_to_bag);

            InventoryItemParameter item_to_garage   = InventoryItemParameter.CreateDisplayItem(shop_data.displayID,item_product_master.ItemMaster.ItemMasterID,1,ItemInventoryType.BuyToGarage);
            this.list_shop_data_to_garage.Add(item_to_garage);

            // アームズスキルをセット
            for (int j=0;j<equip_skills.Length;++j)
            {
                // The skill's position j in armsSkills becomes its slot index in the item's
                // collection.
                EquipSkill equip_skill = equip_skills[j];

                // The level is cast to byte, which in an unchecked context keeps only the low 8
                // bits, so for example 300 would become 44.
                item_to_bag.armsSkillCollection.Set(j,equip_skill.skillData.Id,
                                                        (byte)equip_skill.skillData.Lv,
                                                        equip_skill.needVisibleSkill);

                item_to_garage.armsSkillCollection.Set(j,equip_skill.skillData.Id,
                                                        (byte)equip_skill.skillData.Lv,
                                                        equip_skill.needVisibleSkill);
            }
        }

    }
}
