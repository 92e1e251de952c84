/*
 * Builds and shows a two-choice confirmation box, either for resetting slots or for leaving
 * unsaved slot changes. The message text is formatted around the name of the page the slot config
 * menu currently shows. The caller supplies the Yes and No callbacks, and MessageBoxManager
 * creates the box from the filled ParamMessageBox.
 */
using System;
using UnityEngine;

public class SlotConfigMessageBox
{
  #region enum

  public enum MessageType
  {
    SlotReset
  , SlotChangeAndNotSave
  }

  #endregion enum

  /// <param name="_message_type">\tbZ[W̎</param>
  /// <param name="_callback_select">͖߂葱{^ɐݒŜŜ</param>
  /// <param name="_callback_cancel">͖߂L߂㉽Ȃ</param>
  public static void Show
  (
    MessageType _message_type
  , GeneralWindowButtonManager.OnGeneralWindowButton _callback_select
  , GeneralWindowButtonManager.OnGeneralWindowButton _callback_cancel
  )
  {
    // bZ[WEBhE󂯎
    ParamMessageBox box = new ParamMessageBox();

    // ǂ₢킹邩ݒ
    MessageBoxType mbox_type = MessageBoxType.Selections2;

    // bZ[W
    string message = string.Empty;

    // ^Cg
    string title;
    // The title depends on the menu's current page. For any other page, including MAX before the
    // menu has started, the method returns and no box appears.
    switch ( SingletonMonoBehaviour< SlotConfigMenuManager >.Instance.currentPageType )
    {
    case UIBtlSpritesManager.PageType.BLADE:
    {
      title = Singleton< TextDataManager >.Instance.GetMenuTextData( WordsAndText.MenuTextID.Blades );
    }
    break;
    case UIBtlSpritesManager.PageType.GUN:
    {
      title = Singleton< TextDataManager >.Instance.GetMenuTextData( WordsAndText.MenuTextID.Guns );
    }
    break;
    case UIBtlSpritesManager.PageType.CITY:
    {
      title = Singleton< TextDataManager >.Instance.GetMenuTextData( WordsAndText.MenuTextID.City );
    }
    break;
    default:
    {
      return;
    }
    }

    switch ( _message_type )
    {
    case MessageType.SlotReset:
    {
      message = Singleton< TextDataManager >.Instance.GetMenuTextData( WordsAndText.MenuTextID.SlotResetMessage );
    }
    break;

    case MessageType.SlotChangeAndNotSave:
    {
      message = Singleton< TextDataManager >.Instance.GetMenuTextData( WordsAndText.MenuTextID.SlotSaveMessage );
    }
    break;

    default:
    {
      return;
    }
    }
    // The page title fills the placeholder in the message text, so one text serves blades, guns
    // and city.
    message = String.Format( message, title );

    // No is added before Yes and gets the cancel callback; Yes gets the select callback. The slot
    // config manager passes its save-and-back handler as select and its back-without-saving
    // handler as cancel.
    box.AddButtonParamater( Singleton< TextDataManager >.Instance.GetChoiceText( WordsAndText.ChoiceTextID.No ), true, _callback_cancel, true );
    box.AddButtonParamater( Singleton< TextDataManager >.Instance.GetChoiceText( WordsAndText.ChoiceTextID.Yes ), true, _callback_select, false );

    box.SetParameters
    (
      mbox_type
    , message
    , true
    , ParamMessageBox.AlphaStrength.LIGHT
    , TextAnchor.MiddleCenter
    );
    box.SetOverwrite( ParamMessageBox.OverwriteMode.Enable );

    // b^2
    SingletonMonoBehaviour< MessageBoxManager >.Instance.CreateMessageBox( box );
  }
}
