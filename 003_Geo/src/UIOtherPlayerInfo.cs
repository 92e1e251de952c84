/*
 * Pop-up window that shows another player's name, status page and equipment page, then closes
 * itself and asks its manager to destroy it. Awake prepares a hidden mail window and subscribes to
 * global tap-down events. SetInfoWithShow fills both pages, wires the page and close buttons,
 * shows the window and registers it with the focus manager. Close moves to the Close state, and
 * Update then waits for the hide animation to end before calling the manager's DestroyInfoObject;
 * OnDestroy removes the tap callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIOtherPlayerInfo : MonoBehaviour, IWindow
{
  [System.Serializable]
  public class AttachObject
  {
    public AttachLabel        TitleLabel;
    public AttachLabel        NameLabel;
    public RectTransform      BackGroundTransfrom;
    public Text               TextName;
    public CommonButton       CloseButton;
    public PopUpWindow        Window;
    public AttachPage         Page;
    public AttachPageButton   PageButton;
    public UIOtherPlayerStatus Status;
    public UIOtherPlayerEquip Equip;
    public AttachPrefabCreator MailWindowPrefabCreator;
  }

  [System.Serializable]
  public class AttachPageButton
  {
    public CommonButton UpButton;
    public CommonButton DownButton;
    public Text         Text;
  }

  [SerializeField]
  private AttachObject          attach_object           = null;
  /// <summary>
  /// Drives IsEnableControll and stops Close from running twice.
  /// </summary>
  private State                 current_state           = State.None;
  private MailWindow            mail_window             = null;

  // Use this for initialization
  private void Awake()
  {
    mail_window = attach_object.MailWindowPrefabCreator.InstantiatePrefab<MailWindow>();
    mail_window.HideImmediate();

    attach_object.TitleLabel.LabelSetting();
    attach_object.NameLabel.LabelSetting();

    set_state( State.None );

    UIManager.Instance.touchManager.AddCallbackEventTapDown( on_event_tap_down );
  }

  public  void SetInfoWithShow( UIOtherPlayerStatus.MenuType _menu_type, Geo.Common.Packet.OtherPlayerInfoRes _packet, System.Action<UIOtherPlayerStatus.ButtonType> _select_status_button_callback )
  {
    attach_object.TextName.text = _packet.Name;

    // Delegates combine with +=, so the caller's callback runs before on_select_status_button. If
    // the caller passed null, only on_select_status_button is called.
    _select_status_button_callback += on_select_status_button;

    // ステータスに情報をセットします.
    attach_object.Status.SetBaseStatus( _menu_type, _packet, on_close_request, _select_status_button_callback );

    // 装備ページに装備情報をセットします.
    attach_object.Equip.SetEquipData( _packet );


    attach_object.PageButton.UpButton.SetResponse( on_next_page_event );
    attach_object.PageButton.DownButton.SetResponse( on_prev_page_event );

    // 表示します.
    attach_object.Window.Show();

    attach_object.CloseButton.SetResponse( on_close_event );

    // Resets to the first page before the label is built, so the label starts at 1 over the page
    // count.
    attach_object.Page.InitalizeShowPage( 0 );
    update_page_label();
    play_se_window();
    set_state( State.Home );
    Singleton<WindowFocusManager>.Instance.OpenWindow( this );
  }

  private void on_select_status_button( UIOtherPlayerStatus.ButtonType _button_type )
  {
    if( _button_type == UIOtherPlayerStatus.ButtonType.Mail )
    {
      mail_window.ShowSendMail( attach_object.Status.playerId, attach_object.Status.playerName, null );
    }
  }

  private void set_state( State _state )
  {
    current_state = _state;
  }

  private void Update()
  {
    update_destroy_own();
  }

  private void update_destroy_own()
  {
    // Destruction needs all three: the Close state, the window no longer shown, and the hide
    // animation finished. Until then this returns on every frame.
    if( current_state != State.Close )
    {
      return;
    }

    if( attach_object.Window.isShow )
    {
      return;
    }

    if( !attach_object.Window.isEndAnimation ) 
    {
      return;
    }

    UIOtherPlayerInfoManager.Instance.DestroyInfoObject();
  }

  private void OnDestroy()
  {
    if( !UIManager.IsEntity )
    {
      return;
    }
    UIManager.Instance.touchManager.DelCallbackEventTapDown( on_event_tap_down );
  }

  private void on_close_request()
  {
    Close();
  }
  private void on_close_event()
  {
    var result = Close();
    if ( result )
    {
      play_se_enter();
    }
  }

  private void on_next_page_event()
  {
    attach_object.Page.ChangeNextPage();
    attach_object.PageButton.UpButton.SetResponse( on_next_page_event );
    update_page_label();
    play_se_page();
  }
  private void on_prev_page_event()
  {
    attach_object.Page.ChangePrevPage();
    attach_object.PageButton.DownButton.SetResponse( on_prev_page_event );
    update_page_label();
    play_se_page();
  }


  private void on_event_tap_down( int _finger_id, Vector2 _pos )
  {
    // While the mail window is shown, taps are ignored, so tapping while writing mail cannot close
    // this window.
    if ( mail_window.isShow )
    {
      return;
    }

    // A tap outside the background rectangle closes the window. The window sound plays only when
    // Close actually changed the state.
    bool hit = UIManager.Instance.RectangleContainsUI( ref attach_object.BackGroundTransfrom, ref _pos );
    if ( !hit )
    {
      bool result = Close();
      if( result ) { play_se_window(); }
    }
  }

  private void play_se_enter()
  {
    SoundManager.Instance.PlayOneShotSE( SoundManager.SE_SYS_ENTER1 );
  }
  private void play_se_page()
  {
    SoundManager.Instance.PlayOneShotSE( SoundManager.SE_SYS_PAGE1 );
  }
  private void play_se_window()
  {
    SoundManager.Instance.PlayOneShotSE( SoundManager.SE_SYS_WINDOW1 );
  }

  private void update_page_label()
  {
    // Example: with currentIndex 0 and 3 pages, this gives "1", then the slash symbol text, then
    // "3".
    string text = ( attach_object.Page.currentIndex + 1 ) + Singleton<TextDataManager>.Instance.GetSymbolText( WordsAndText.SymbolTextID.Slash ) + attach_object.Page.pageObjectsCount;
    attach_object.PageButton.Text.text = text;
  }

  /// <summary>
  /// Returns false when the window is already closing, so callers play a sound only on the first
  /// close and the focus manager is told only once.
  /// </summary>
  public bool Close()
  {
    if( current_state == State.Close )
    {
      return false;
    }

    attach_object.Window.Hide();

    set_state( State.Close );

    Singleton<WindowFocusManager>.Instance.CloseWindow( this );

    return true;
  }

  public WindowPriority Priority 
  {
    get { return WindowPriority.OtherPlayerInfo; }
  }

  public bool IsEnableControll 
  {
    // Only Home counts, so both None before the first show and Close during the hide animation
    // report false.
    get { return current_state == State.Home; }
  }

  public void OnEscape()
  {
    Close();
  }


  private enum State
  {
    None,
    Home,
    Close,
  }
}
