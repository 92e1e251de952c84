/*
 * Fills an item icon and its name text from item master data. Every SetData overload ends in the
 * ItemMasterData version, which builds an icon param from the master, sizes it to this ItemIcon
 * and sets the item name. The overload that takes a parts type falls back to SetNoneData when the
 * id is 0 or the lookup gives null. SetNoneData shows the placeholder icon for that slot's avatar
 * category and the menu text for MenuTextID.NonCategory.
 */
using UnityEngine;
using UnityEngine.UI;
using WordsAndText;
using Geo.Common;

[System.Serializable]
public class AttachItemIconWithText
{
	public ItemIcon Icon;
	public Text Text;

	public void SetData(int _item_master_id)
	{
		ItemMasterData masterData = Singleton<ItemMasterDataManager>.Instance.Find(_item_master_id);
		SetData(masterData);
	}

	public void SetData(int _item_master_id, Geo.Common.GameParameter.EquipPartsType _parts_type)
	{
		ItemMasterData masterData = null;
		// An id of 0 skips the lookup and goes straight to the empty-slot display.
		if (_item_master_id != 0)
		{
			masterData = Singleton<ItemMasterDataManager>.Instance.Find(_item_master_id);
		}

		if (masterData != null)
		{
			SetData(masterData);
		}
		else
		{
			SetNoneData(_parts_type);
		}
	}

	public void SetData(ItemMasterData _master)
	{
		// A null master leaves icon and text as they were; the int overload reaches here with
		// whatever Find returned.
		if (_master == null)
		{
			return;
		}

		var icon_param = Singleton<ItemIconMasterDataManager>.Instance.CreateAndGetItemIconParam(_master);
		// The param takes the image sizes configured on this ItemIcon before it is applied.
		icon_param.SetCustomSize(Icon.baseImageSize, Icon.mainImageSize, Icon.subImageSize);

		Icon.SetIcon(icon_param);
		Text.text = Singleton<TextDataManager>.Instance.GetItemNameText(_master);
	}

	public void SetNoneData( Geo.Common.GameParameter.EquipPartsType _parts_type )
	{
		var avatar_type = EquipDataUtility.ConvertAvatarCategory(_parts_type);
		var icon_param = Singleton<ItemIconMasterDataManager>.Instance.CreateIconParam(avatar_type);
		icon_param.SetCustomSize(Icon.baseImageSize, Icon.mainImageSize, Icon.subImageSize);
		Icon.SetIcon(icon_param);

		Text.text = Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.NonCategory);
	}
}
