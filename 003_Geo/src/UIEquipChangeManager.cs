/*
 * A singleton in front of the equip-change popup. The constructor finds the UIEquipChange
 * component under a fixed UI path. Show vets the selection before opening the popup: reselecting
 * the equipped item is refused, a sub slot cannot take the item in the PredatorUnits slot, and the
 * PredatorUnits slot may refuse an item equipped elsewhere. A refusal shows a message box and runs
 * the caller's cancel callback with the cancel sound. ShowRemove asks yes/no and, on yes, sends a
 * change with id 0 and then refreshes the equip list.
 */
using UnityEngine;

using System;

using Geo.Common;
using Geo.Common.GameParameter;

using WordsAndText;

public class UIEquipChangeManager : Singleton<UIEquipChangeManager>
{
	#region フィールド

	/// <summary>
	/// Appended to "SubMenu/EquipMenu", giving the path "SubMenu/EquipMenu/Change".
	/// </summary>
	private const string PATH_CHANGE = "/Change";

	private UIEquipChange 	ui_equip_change = null;

	private System.Action remove_decide_callback	= null;
	private System.Action remove_cancel_callback	= null;

	#endregion

	public UIEquipChangeManager()
	{
        if (null == ui_equip_change)
        {
			GameObject obj = UIManager.FindChildObject( "SubMenu/EquipMenu" + PATH_CHANGE );
			ui_equip_change = obj.GetComponent<UIEquipChange>();
		}
	}

	public void Init()
	{
		ui_equip_change.HideImmediate();
	}

	#region パブリック関数

	/// <summary>
	/// Picking the same unique ID as the equipped item shows a one-button notice and stops; a null
	/// selection passes this check.
	/// </summary>
	public void Show( EquipPartsType _equip_parts_type, InventoryItemParameter _current_data, InventoryItemParameter _select_data,
	                 System.Action<Geo.Common.GameParameter.EquipPartsType, long, int> _callback_decide, System.Action _callback_cancel )
	{
		// 現在装備しているアイテムを変更できないようにする
		if( ( _current_data != null && _select_data != null && _current_data.uniqueID == _select_data.uniqueID ) )
		{
			ParamMessageBox param = new ParamMessageBox();
			
			// 表示テキストを取得
			string message = TextDataManager.Instance.GetMenuTextData( MenuTextID.NowCurrentEquip );
			param.SetParameters( MessageBoxType.Selections1, message, true, ParamMessageBox.AlphaStrength.MIDDLE, TextAnchor.MiddleCenter );

			param.AddButtonParamater
			( 
			 TextDataManager.Instance.GetChoiceText( ChoiceTextID.Close ), 
			 true,
			 ()=>{
					this.on_select_invelid_window(_callback_cancel);
				}
			);
			
			// メッセージボックスを表示
			SingletonMonoBehaviour<MessageBoxManager>.Instance.CreateMessageBox( param );
			return;
		}
		// A null selection means the slot is being emptied, so each case skips its check and falls
		// through to the popup.
		switch( _equip_parts_type ) {
		// スロット
		case EquipPartsType.PredatorUnitsSub1:
        case EquipPartsType.PredatorUnitsSub2:
			// 装着を外す場合
			if( _select_data == null )
				break;

			// 入れ替え先が天使核装備中なら
            long angel_core_id = SingletonMonoBehaviour<GameManager>.Instance.GetEquipUniqueID(EquipPartsType.PredatorUnits);
            // Refused when the chosen item is the one in the PredatorUnits slot.
            if (angel_core_id == _select_data.uniqueID)
            {
				EquipMenuMessageBox.ShowEquipCanNotChange( EquipPartsType.PredatorUnits ,()=>{
						this.on_select_invelid_window(_callback_cancel);
					});
				return;
			}
			break;
		
		// 天使核
		case EquipPartsType.PredatorUnits:
			// 装着を外す場合
			if( _select_data == null )
				break;

			// 入れ替え先にすでに登録されていたら
			
			EquipItemData set_equip = SingletonMonoBehaviour<GameManager>.Instance.playerEquipItemCollection.FindEquipItem( _select_data.uniqueID );
			// The item is refused when it is already equipped elsewhere and the current core's
			// limit type excludes equipped items. With no current item there is no limit to
			// apply.
			if( set_equip.isValid && _current_data != null &&
			   _current_data.masterData.PredatorUnitsSlotLimitType == PredatorUnitsSlotLimitType.EXCLUDE_EQUIPPRED_ITEMS )
			{
				// The message names the slot where the chosen item is already equipped.
				EquipMenuMessageBox.ShowEquipCanNotChange( set_equip.partsType ,()=>{
						this.on_select_invelid_window(_callback_cancel);
				});
				return;
			}
			break;
		}
		
		// Reached only when every check above passes.
		ui_equip_change.Show( _equip_parts_type, _current_data, _select_data, _callback_decide, _callback_cancel );
	}

	// 表示できない場合の処理
	void on_select_invelid_window(System.Action _callback_cancel)
	{
		// Runs when a refusal message box is closed: notifies the caller first, then plays the
		// cancel sound.
		if(_callback_cancel != null)
		{
			_callback_cancel();
		}
		
		// アイテムの変更時の音
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_CANCEL1 );
	}

	#endregion

	public void ShowRemove( EquipPartsType _equip_parts_type, System.Action _callback_decide, System.Action _callback_cancel )
	{
		//保持
		remove_decide_callback	= _callback_decide;
		// Callbacks are kept in fields, so a second ShowRemove before the first is answered
		// replaces them.
		remove_cancel_callback	= _callback_cancel;
		
		//メッセージボックス
		ParamMessageBox param = new ParamMessageBox();
		string message = TextDataManager.Instance.GetMenuTextData( MenuTextID.DetachEquip );
		
		param.SetParameters( MessageBoxType.Selections2, message, true, ParamMessageBox.AlphaStrength.MIDDLE, TextAnchor.MiddleCenter );
		param.AddButtonParamater( TextDataManager.Instance.GetChoiceText( ChoiceTextID.No ), true, ()=>{ on_remove_cancel();} );
		param.AddButtonParamater( TextDataManager.Instance.GetChoiceText( ChoiceTextID.Yes ), true, ()=>{ on_remove_decide( _equip_parts_type ); }, false );
		SingletonMonoBehaviour<MessageBoxManager>.Instance.CreateMessageBox( param );
	}
	/// <summary>
	/// Sends 0 as the item ID to empty the slot. On success it refetches the equip list before
	/// finishing; on failure it finishes at once.
	/// </summary>
	private void on_remove_decide( EquipPartsType _parts_type )
	{
		SingletonMonoBehaviour<UILoadingManager>.Instance.Show();

		Singleton<EquipCommManager>.Instance.EquipChangeReq ( _parts_type, 0 , 
			(bool _is_success) => 
			{
				//装備変更に成功したら関連するデータを更新
				if( _is_success )
					Singleton<EquipCommManager>.Instance.EquipListReq ( SingletonMonoBehaviour<GameManager>.Instance.controlPlayerId, on_finish_comm_remove );
				else
					on_finish_comm_remove( false );
			}
		);
	}
	private void on_remove_cancel()
	{
		if( remove_cancel_callback != null )
			remove_cancel_callback();
	}
	/// <summary>
	/// Hides the loading overlay and calls the decide callback whether or not the request
	/// succeeded.
	/// </summary>
	private void on_finish_comm_remove( bool _is_success )
	{
		SingletonMonoBehaviour<UILoadingManager>.Instance.Hide();

		//コールバック呼ぶ
		if( remove_decide_callback != null )
			remove_decide_callback();
	}


    /// <summary>
    /// Forwards to the popup, which reparents itself to its starting parent and hides.
    /// </summary>
    public void InitHierarcy()
    {
        ui_equip_change.InitHierarcy();
    }

    public void ChangeHierarcy(Transform _transform_target)
    {
        ui_equip_change.ChangeHierarcy(_transform_target);
    }
}
