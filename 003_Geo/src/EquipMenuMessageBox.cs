/*
 * Builds one-button message boxes for the equipment menu: a lock notice chosen by part type, and a
 * cannot-equip notice formatted with the part's name. Both create a ParamMessageBox with a Close
 * choice that runs the caller's action, configure it as a single-selection box with light alpha
 * and centred text, and hand it to MessageBoxManager.
 */
using UnityEngine;
using System;
using Geo.Common.GameParameter;

/// <summary>
/// 装備メニューメッセージボックス
/// </summary>
public class EquipMenuMessageBox
{
    /// <summary>
    /// スロットロック情報
    /// </summary>
    public static void ShowEquipSlotLockMessage( EquipPartsType _parts_type, System.Action _close_action )
    {
        // メッセージ取得
        WordsAndText.MenuTextID menu_text_id = WordsAndText.MenuTextID.PredatorUnitsSub1LockMessage;
        // Only the four lockable part types map to a message. Any other type returns before a box
        // is created, so _close_action is never called for it; the initial value above is
        // overwritten by every case that continues.
        switch( _parts_type )
        {
            case EquipPartsType.PredatorUnitsSub1: menu_text_id = WordsAndText.MenuTextID.PredatorUnitsSub1LockMessage; break;
            case EquipPartsType.PredatorUnitsSub2: menu_text_id = WordsAndText.MenuTextID.PredatorUnitsSub2LockMessage; break;
            case EquipPartsType.Upgrades2: menu_text_id = WordsAndText.MenuTextID.Upgrades2LockMessage; break;
            case EquipPartsType.Upgrades3: menu_text_id = WordsAndText.MenuTextID.Upgrades3LockMessage; break;
            default: return;
        }

        ParamMessageBox param = new ParamMessageBox();
        // The Close choice is the box's only button, and pressing it invokes _close_action.
        param.AddButtonParamater( Singleton<TextDataManager>.Instance.GetChoiceText( WordsAndText.ChoiceTextID.Close ), true, () => { _close_action(); }, true );

        param.SetParameters
        (
            MessageBoxType.Selections1,
            Singleton<TextDataManager>.Instance.GetMenuTextData( menu_text_id ),
            true, ParamMessageBox.AlphaStrength.LIGHT, TextAnchor.MiddleCenter
        );
        SingletonMonoBehaviour<MessageBoxManager>.Instance.CreateMessageBox( param );
    }

    /// <summary>
    /// 切り替え不可情報
    /// </summary>
    public static void ShowEquipCanNotChange( EquipPartsType _use_item_parts_type, System.Action _close_action )
    {
        ParamMessageBox msgBox = new ParamMessageBox();

        string message = Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.CanNotPutOnEquipItem );
        // The menu text serves as a format pattern, filled with the part's display text as its
        // only argument.
        string send_message = string.Format
        (
            message,
            Singleton<TextDataManager>.Instance.GetEquipPartsText( _use_item_parts_type )
        );

        msgBox.SetParameters
        (
            MessageBoxType.Selections1,
            send_message,
            true, ParamMessageBox.AlphaStrength.LIGHT, TextAnchor.MiddleCenter
        );

        string cancelText = Singleton<TextDataManager>.Instance.GetChoiceText( WordsAndText.ChoiceTextID.Close );
        msgBox.AddButtonParamater( cancelText, true, () => { _close_action(); }, true );

        SingletonMonoBehaviour<MessageBoxManager>.Instance.CreateMessageBox( msgBox );
    }
}
