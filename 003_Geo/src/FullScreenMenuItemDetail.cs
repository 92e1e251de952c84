/*
 * Embeds one ItemDetail instance in a full-screen menu and forwards setup, button state and
 * callbacks to it. The detail is created in Awake, so every other method relies on Awake having
 * run. After InitalizeCreated the object stays inactive until a non-null parameter reaches
 * SetDetail, and a null parameter hides it again. Background 2 is shortened for blade, gun and
 * shield categories.
 */
using UnityEngine;
using Geo.Common;
using Geo.Common.GameParameter;
using WordsAndText;
using System;

public class FullScreenMenuItemDetail : MonoBehaviour
{
	[SerializeField] private GameObject prefab_item_detail;

	[SerializeField] private RectTransform background_1;
	[SerializeField] private RectTransform background_2;
	[SerializeField] private Transform arms_skill_window_hierarchy;

	private ItemDetail item_detail;

	private static readonly Vector2 DEFAULT_BACKGROUND_2_SIZE = new Vector2( 886.0f, 664.0f );
	private static readonly Vector2 ARMS_BACKGROUND_2_SIZE    = new Vector2( 886.0f, 570.0f );

	void Awake() {
		// 生成
		GameObject instance = Instantiate( prefab_item_detail );
		this.item_detail = instance.GetComponent<ItemDetail>();
		this.item_detail.SetParentAndSiblingIndex( this.transform, this.transform.childCount );
	}

	public void InitalizeCreated( ItemDetailShowType _type ) {
		this.item_detail.InitalizeCreated( _type );
		if( null != arms_skill_window_hierarchy ) {
			// The arms-skill window parent is passed on only when one is assigned in the
			// inspector.
			this.item_detail.SetArmsSkillWindowHierarchy( arms_skill_window_hierarchy );
		}

		// 初期ステータスへ変更
		this.gameObject.SetActive( false );
	}

	public void SetButtonEnable(bool _enable) {
		this.item_detail.SetButtonEnable( _enable );
	}

	public void SetDetail(InventoryItemParameter _parameter) {
		if( null == _parameter ) {
			// A null parameter hides the panel without clearing the detail's previous content.
			this.gameObject.SetActive( false );
			return;
		}

		if( false == this.gameObject.activeSelf ) {
			this.gameObject.SetActive( true );
		}

		this.item_detail.SetDetail( _parameter, null );

		this.background_size_setting( _parameter );
	}

	// [Lock]ボタンを押した際に呼ばれるコールバック
	public void SetCallbackLock( DetailCaption.CallbackLockEvent _callback ) {
		this.item_detail.SetCallbackLock( _callback );
	}

	// 属性詳細を呼び出した際ののコールバック
	public void SetCallbackArmsSkill( Action _select_action,
									  Action _close_action )
	{
		this.item_detail.SetCallbackArmsSkill( _select_action,
											   _close_action );
	}

	private void background_size_setting( InventoryItemParameter _parameter ) {
		if( null == background_2 ) {
			return;
		}

		// Defaults to 886x664; Blades, Guns and Shields use 886x570, which is 94 shorter. The
		// category is read from masterData whatever the item type, and a missing masterData keeps
		// the default.
		Vector2 size = DEFAULT_BACKGROUND_2_SIZE;

		if( null != _parameter
		 && null != _parameter.masterData ) {
			ArmsCategory arms_category = _parameter.masterData.ArmsCategory;

			switch( arms_category )
			{
			case ArmsCategory.Blades:
			case ArmsCategory.Guns:
			case ArmsCategory.Shields:
				size = ARMS_BACKGROUND_2_SIZE;
				break;
			default:
				break;
			}
		}

		background_2.sizeDelta = size;
	}
}
