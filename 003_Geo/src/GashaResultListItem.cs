/*
 * Fills one result slot from an item master id: icon, localized name, rarity colour and number,
 * and a highlight frame for high rarities. Init returns the slot to a neutral look with the
 * default icon, empty texts, a white star and an invisible frame.
 */
using Mst;
using UnityEngine;
using UnityEngine.UI;

public class GashaResultListItem : MonoBehaviour {

	/* =========================================================================================================== 
	*		デフォルトの画像
	* =========================================================================================================== */
	const int DEFAULT_ICON_ID = 26;	// デフォルトの画像のid

	/* =========================================================================================================== 
	*		SerializeField
	* =========================================================================================================== */
	[SerializeField]
	ItemIcon item_icon;
	[SerializeField]
	Text text_item_name;
	[SerializeField]
	Image image_rarity_star;
	[SerializeField]
	Text text_rarity_number;
	[SerializeField]
	Image image_frame;

	/* =========================================================================================================== 
	*		Member
	* =========================================================================================================== */
	static readonly Color FRAME_COLOR = new Color32(255, 250, 95, 255);	// フレーム画像の初期色

	/* =========================================================================================================== 
	*		システム関数
	* =========================================================================================================== */
	void Awake()
	{
	}
	void Start()
	{
	}
	void Update()
	{
	}
	/* =========================================================================================================== 
	*		初期化
	* =========================================================================================================== */
	public void Init()
	{
		// Init and SetItemMasterData set the same five widgets, so a successful SetItemMasterData
		// fully replaces what Init left.
		item_icon.SetIcon(ItemIconMasterDataManager.Instance.CreateFromIconId(DEFAULT_ICON_ID));

		text_item_name.text = string.Empty;

		image_rarity_star.color = Color.white;
		text_rarity_number.text = string.Empty;

		image_frame.color = Color.clear;
	}

	/* =========================================================================================================== 
	*		マスターデータ指定
	* =========================================================================================================== */
	public void SetItemMasterData(int _item_master_id)
	{
		// When the id is not found, every widget stays unchanged, so the slot keeps whatever it
		// showed before, such as the Init defaults.
		ItemMasterData data = ItemMasterDataManager.Instance.Find(_item_master_id);
		if(data == null) return;

		item_icon.SetIcon(ItemIconMasterDataManager.Instance.CreateAndGetItemIconParam(data));
		text_item_name.text = TextDataManager.Instance.GetItemNameText(data);

		// The same numeric Rarity drives both the star colour, after a cast to ItemRank, and the
		// printed number.
		image_rarity_star.color = ItemRankColor.GetColor((ItemRank)data.Rarity);
		text_rarity_number.text = data.Rarity.ToString();
		// Rarity below 5 gives a transparent frame; 5 and above show the FRAME_COLOR tint. For
		// example, rarity 4 shows no frame and rarity 5 shows the tinted one.
		if(data.Rarity < 5) {
			image_frame.color = Color.clear;
		} else {
			image_frame.color = FRAME_COLOR;
		}
	}
}
