/*
 * Shows the character-creation confirmation and error dialogs one at a time and acts on the
 * player's answer. A caller queues a dialog kind with SetNextMsg, and Update opens it only once
 * the shared message box manager is idle. show_message_box then picks the text and button layout
 * and records the kind in msg_menu. The Yes callback reads msg_menu to decide whether to send the
 * new character or discard it, and both callbacks clear msg_menu afterwards. Init must run before
 * Update, because an unset enum field holds CANCEL, the first member, not NONE.
 */
using UnityEngine;

public class CharaCreateMessageBox {
    public enum MessageMenu {
        CANCEL,
        ENTER,
        NAME_NONE,
        NAME_DUPLICATE,
        NAME_NG,
        NAME_SPACE,
        OVER_PLAYER,
        NONE
    }

    /// <summary>
    /// Kind of dialog currently open. The button callbacks read it, so it is set when the box is
    /// created and reset to NONE once answered.
    /// </summary>
    MessageMenu     msg_menu;
    /// <summary>
    /// Holds a single pending request; a second SetNextMsg before the next Update overwrites the
    /// first instead of queuing behind it.
    /// </summary>
    MessageMenu     msg_next;

    CharaCreateEvent    create_event;

	public CharaCreateMessageBox( CharaCreateEvent _create_event )
    {
        create_event    = _create_event;
    }

    public void Init()
    {
        msg_menu        = MessageMenu.NONE;
        msg_next        = MessageMenu.NONE;
    }

	public void Update()
    {
	    // Waits while any message box is awake, so a request made while another dialog is up
	    // appears on the first frame after that dialog closes.
	    if( msg_next != MessageMenu.NONE && !SingletonMonoBehaviour< MessageBoxManager >.Instance.isAwake ) {
            show_message_box( msg_next );
            msg_next    = MessageMenu.NONE;
        }
	}

    private void show_message_box( MessageMenu _menu )
    {
        SingletonMonoBehaviour< SoundManager >.Instance.PlayOneShotSE( SoundManager.SE_SYS_WINDOW1 );

        ParamMessageBox box_param       = new ParamMessageBox();
        string          str_message     = string.Empty;
        // NONE, or any kind not listed below, keeps this one-button default with an empty message.
        MessageBoxType  type_box        = MessageBoxType.Selections1;
        switch( _menu ) {
        case MessageMenu.CANCEL:
            str_message     = Singleton< TextDataManager >.Instance.GetMenuTextData( WordsAndText.MenuTextID.CharaCreate_CancelMessage );
            type_box        = MessageBoxType.Selections2;
            break;
        case MessageMenu.ENTER:
            str_message     = Singleton< TextDataManager >.Instance.GetMenuTextData( WordsAndText.MenuTextID.CharaCreate_EnterMessage );
            type_box        = MessageBoxType.Selections2;
            break;
        case MessageMenu.NAME_NONE:
            str_message     = Singleton< TextDataManager >.Instance.GetMenuTextData( WordsAndText.MenuTextID.CharaCreate_NameNone );
            type_box        = MessageBoxType.Selections1;
            break;
        case MessageMenu.NAME_DUPLICATE:
            str_message     = Singleton< TextDataManager >.Instance.GetMenuTextData( WordsAndText.MenuTextID.CharaCreate_NameOverlap );
            type_box        = MessageBoxType.Selections1;
            break;
        case MessageMenu.NAME_NG:
            str_message     = Singleton< TextDataManager >.Instance.GetMenuTextData( WordsAndText.MenuTextID.CharaCreate_NameNg );
            type_box        = MessageBoxType.Selections1;
            break;
        case MessageMenu.NAME_SPACE:
            str_message     = Singleton< TextDataManager >.Instance.GetMenuTextData( WordsAndText.MenuTextID.CharaCreate_NameSpace );
            type_box        = MessageBoxType.Selections1;
            break;
        case MessageMenu.OVER_PLAYER:
            str_message     = Singleton< TextDataManager >.Instance.GetMenuTextData( WordsAndText.MenuTextID.CharaCreate_OverPlayerCount );
            type_box        = MessageBoxType.Selections1;
            break;
        }
        box_param.SetParameters( type_box, str_message, true, ParamMessageBox.AlphaStrength.LIGHT, TextAnchor.MiddleCenter );

        // Selections2 gets No then Yes, each wired to its own callback. Selections1 gets only a
        // Yes button, so error dialogs can only be acknowledged through ok_btn_callback, which for
        // those kinds just clears msg_menu.
        switch( type_box ) {
        case MessageBoxType.Selections1:
            box_param.AddButtonParamater( Singleton< TextDataManager >.Instance.GetChoiceText( WordsAndText.ChoiceTextID.Yes ), true, new GeneralWindowButtonManager.OnGeneralWindowButton( ok_btn_callback ), true );
            break;
        case MessageBoxType.Selections2:
            box_param.AddButtonParamater( Singleton< TextDataManager >.Instance.GetChoiceText( WordsAndText.ChoiceTextID.No ),  true, new GeneralWindowButtonManager.OnGeneralWindowButton( cancel_btn_callback ), true );
            box_param.AddButtonParamater( Singleton< TextDataManager >.Instance.GetChoiceText( WordsAndText.ChoiceTextID.Yes ), true, new GeneralWindowButtonManager.OnGeneralWindowButton( ok_btn_callback ), false );
            break;
        }
        SingletonMonoBehaviour< MessageBoxManager >.Instance.CreateMessageBox( box_param );

        // Set after the box is created; the callbacks fire later, on a button press, and rely on
        // this value.
        msg_menu        = _menu;
    }

    private void ok_btn_callback()
    {
        switch( msg_menu ) {
        case MessageMenu.ENTER:
            // Sends a clone of the edited looks and moves the creation event into NAME_CHECK.
            SingletonDeletableMonoBehaviour< CharaSelectCommManager >.Instance.SendCreatePlayer( SingletonDeletableMonoBehaviour< CharaParamManager >.Instance.charaParam.looksParametersClone );
            create_event.SetState( CharaCreateEvent.CharaCreateState.NAME_CHECK );
            break;
        case MessageMenu.CANCEL:
            // Replaces the parameters of the slot chosen on the select screen with a fresh
            // CharaParam, discarding the edits, before telling the event to cancel.
            SingletonDeletableMonoBehaviour< CharaParamManager >.Instance.SetParam( SingletonDeletableMonoBehaviour< CharaSelectManager >.Instance.selectEvent.selectBtnNo, new CharaParam() );
            create_event.OnCancel();
            break;
        }
        msg_menu            = MessageMenu.NONE;
        SingletonMonoBehaviour< SoundManager >.Instance.PlayOneShotSE( SoundManager.SE_SYS_ENTER2 );
    }

    private void cancel_btn_callback()
    {
        msg_menu            = MessageMenu.NONE;
        SingletonMonoBehaviour< SoundManager >.Instance.PlayOneShotSE( SoundManager.SE_SYS_CANCEL1 );
    }

    /// <summary>
    /// Only records the request; nothing is shown until the next Update finds the message box
    /// manager idle.
    /// </summary>
    public void SetNextMsg( MessageMenu _next )
    {
        msg_next            = _next;
    }
}
