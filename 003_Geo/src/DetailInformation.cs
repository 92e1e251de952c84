/*
 * Controls the item detail's information area, which shows the flavor text. In equip-change mode
 * the area is hidden once at construction and later visibility requests are ignored.
 */
using UnityEngine;

public class DetailInformation
{
	const string PATH_TEXT = "text";

	public enum PosType {
		Header,
		ArmsStatus,
		ArmsSkill,
	}

	private AttachDetailInformation attach_info;
	private ItemDetailShowType show_type;
	private bool visible_object = true;

	public DetailInformation( AttachDetailInformation _attach_info, ItemDetailShowType _show_type ) {
		attach_info = _attach_info;
		show_type = _show_type;

		if( ItemDetailShowType.EquipChange == _show_type ) {
			visible_object = false;
			attach_info.RootTransform.gameObject.SetActive( false );
		}
	}

	public void SetText( string _text, PosType _type ) {
		// The text always goes to FlavorText, whichever PosType is passed.
		attach_info.FlavorText.text = _text;
	}

	public void SetVisible( bool _visible ) {
		// Stays false only in equip-change mode, which keeps the area hidden for good.
		if( false == visible_object ) {
			return;
		}

		attach_info.RootTransform.gameObject.SetActive( _visible );
	}
}
