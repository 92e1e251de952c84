/*
 * Copies a ShopData row's shop, display, mission and product IDs into read-only properties;
 * nothing is checked or looked up.
 */
using Geo.MasterData;

[System.Serializable]
public class ShopMasterData
{
	public ShopMasterData(ShopData _shop_data)
	{
		this.shopID = _shop_data.ShopID;
		this.displayID = _shop_data.DisplayID;
		this.missionID = _shop_data.MissionID;
		this.itemProductId = _shop_data.ItemProductId;
	}

	public int shopID { get; private set; }
	public int displayID { get; private set; }
	public int missionID { get; private set; }
	public int itemProductId { get; private set; }
}
