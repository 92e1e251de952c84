/*
 * Runs the voice selection popup of character creation. Up and down buttons step a voice number
 * starting at 1 that wraps within the voice count for the current sex, and a play button plays a
 * sample. The constructor finds the buttons and texts, fills the labels from text data, attaches a
 * PopUpWindow and subscribes onButtonEvent to UIManager. Uninit removes that subscription. Every
 * change of number updates both texts, sets the personality through CalcVoiceType and
 * reinitialises creation for the new voice. Show and Hide register the popup with
 * WindowFocusManager.
 */
using System;
using UnityEngine;
using Geo.Common.Player;
using UnityEngine.UI;


/// <summary>
/// ボイスポップアップウィンドウ
/// </summary>
public class PopUpWindowVoice : ICharaCreatePopup, IWindow
{
	private const string str_path_popup			= "/PopUpVoice";
	private const string str_path_item			= "/Item";
	private const string str_path_text			= "/text";
	private const string str_path_up			= "/up";
	private const string str_path_down			= "/down";
	private const string str_path_btn			= "/Button";
	private const string str_path_title_name	= "/BackGround/name";

	private GameObject gobj_up;			//アップボタン
	private GameObject gobj_down;		//ダウンボタン
	private CommonButton button;
	private Text num_text;

	/// <summary>
	/// Runs from 1 to num_of_voice, not from 0.
	/// </summary>
	private int voice_no = 1;
	/// <summary>
	/// Set in Init from the male or female voice count of CharaCreateManager.
	/// </summary>
	private int num_of_voice;

	private PopUpWindow popup_window;
	private System.Action hide_callback;  //非表示呼び出しコールバック関数

	public PopUpWindowVoice( System.Action _hide_callback )
	{
		String str_path = "CharaCreate";

		//ボタン類Assetを取得
		gobj_up = UIManager.FindChildObject( str_path + str_path_popup + str_path_item + str_path_up );
		if( null == gobj_up ) {
			Debug.LogError( "Don't Found CharaCreate -> PopUpVoice -> Up" );
		}
		// Registering the buttons lets their events reach onButtonEvent.
		SingletonMonoBehaviour<UIManager>.Instance.AddButton( gobj_up );

		gobj_down = UIManager.FindChildObject( str_path + str_path_popup + str_path_item + str_path_down );
		if( null == gobj_down ) {
			Debug.LogError( "Don't Found CharaCreate -> PopUpVoice -> Down" );
		}
		SingletonMonoBehaviour<UIManager>.Instance.AddButton( gobj_down );

		GameObject gobj = UIManager.FindChildObject(  str_path + str_path_popup + str_path_btn );
		if( null == gobj ) {
			Debug.LogError( "Don't Found CharaCreate -> PopUpVoice -> Button" );
		}
		button = gobj.GetComponent<CommonButton>();

		//プレイするボタンテキストAssetを取得し設定
		gobj = UIManager.FindChildObject( str_path + str_path_popup + str_path_btn + str_path_text );
		if( null != gobj ) {
			Text txt = gobj.GetComponent<Text>();
			txt.text = Singleton<TextDataManager>.Instance.GetChoiceText( WordsAndText.ChoiceTextID.Play );
		}

		gobj = UIManager.FindChildObject( str_path + str_path_popup + str_path_item + str_path_text );
		if( null == gobj ) {
			Debug.LogError( "Don't Found CharaCreate -> PopUpVoice -> Item/Text" );
		}
		num_text = gobj.GetComponent<Text>();

		//ボイス選択ポップアップタイトルAssetを取得し設定
		gobj = UIManager.FindChildObject( str_path + str_path_popup + str_path_item + str_path_title_name );
		if( null != gobj ) {
			Text txt = gobj.GetComponent<Text>();
			txt.text = Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.Voice );
		}

		//トークウィンドウAssetの取得
		gobj = UIManager.FindChildObject( "CharaCreate" + str_path_popup  );
		if( null == gobj ) {
			Debug.LogError( "Don't Found CharaCreate -> PopUpVoice" );
		}

		//トークウィンドウアタッチ
		popup_window = gobj.GetComponentWithAdd<PopUpWindow>();
		
		//UI登録
		SingletonMonoBehaviour<UIManager>.Instance.AddButtonEvent( onButtonEvent );

		// Called on every Hide.
		hide_callback = _hide_callback;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init( )
	{
		voice_no = 1;
		// For example, with a male character and a male count of 5, the number runs from 1 to 5.
		num_of_voice = ( SingletonDeletableMonoBehaviour<CharaCreateManager>.Instance.charaParam.sexType == LooksParameters.SexTypeCode.Male ?
			SingletonDeletableMonoBehaviour<CharaCreateManager>.Instance.numOfMaleVoice :
			SingletonDeletableMonoBehaviour<CharaCreateManager>.Instance.numOfFemaleVoice );
		// Writes voice 1 to the parameters, so Init replaces any earlier personality choice.
		change_voice_type();

		//プレイボタン設定
		button.SetResponse( callback_voice_play );
		button.SetDestinationColor();

		popup_window.HideImmediately();
	}

	/// <summary>
	/// 終了処理
	/// </summary>
	public void Uninit()
	{
		// Must pair with the subscription made in the constructor.
		SingletonMonoBehaviour<UIManager>.Instance.DelButtonEvent( onButtonEvent );
	}

	/// <summary>
	/// UI
	/// </summary>
	/// <param name="_state">State.</param>
	/// <param name="_game_object">Game object.</param>
	/// <param name="_id">Identifier.</param>
	void onButtonEvent( ButtonEventState _state, GameObject _game_object, int _id ){
		// Only the Select state counts. Other button states would otherwise move the voice
		// number several times per press.
		if( _state != ButtonEventState.Select )
		{
			return;
		}
		
		//ダウンボタン
		if( gobj_down == _game_object )
		{
			// For example, with 5 voices, 1 becomes 0 and wraps to 5.
			if( ( --voice_no ) < 1 )
			{
				voice_no = num_of_voice;
			}
			SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_SELECT1 );
			change_voice_type();
		}
		//アップボタン
		if( gobj_up == _game_object )
		{
			// For example, with 5 voices, 5 becomes 6 and wraps to 1.
			if( ( ++voice_no ) > num_of_voice )
			{
				voice_no = 1;
			}
			SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_SELECT1 );
			change_voice_type();
		}
	}

	/// <summary>
	/// ボイスボタン選択時のコールバック
	/// </summary>
	private void callback_voice_play()
	{
		// Plays the sample for the personality that change_voice_type last set.
		SingletonDeletableMonoBehaviour<CharaCreateManager>.Instance.PlaySampleVoice( SingletonDeletableMonoBehaviour<CharaCreateManager>.Instance.charaParam.persoalityType );
		// The response is registered again after each play, so the button keeps working on later
		// presses.
		button.SetResponse( callback_voice_play );
	}

	/// <summary>
	/// ボイスタイプ切替
	/// </summary>
	private void change_voice_type()
	{
		String str_num = voice_no.ToString();

		//テキスト反映
		num_text.text = str_num;
		// The popup text and the creation window's summary show the same number.
		SingletonDeletableMonoBehaviour<CharaCreateWindowManager>.Instance.SetText( CharaCreateWindowManager.TextElem.VOICE, str_num );

		//パラメータ更新
		SingletonDeletableMonoBehaviour<CharaCreateManager>.Instance.charaParam.SetPersonality( SingletonDeletableMonoBehaviour<CharaCreateManager>.Instance.CalcVoiceType( voice_no ) );

		//ボイス変更による初期化
		SingletonDeletableMonoBehaviour<CharaCreateManager>.Instance.InitByChangeVoiceType();
	}

	public void Show()
	{
		popup_window.Show();
		// Resets the camera zoom to its default while the popup is open.
		SingletonDeletableMonoBehaviour<CharaCreatePlayerCtrl>.Instance.TargetZoom( CharaCreatePlayerCtrl.ZoomTarget.DEFAULT );
		
		Singleton<WindowFocusManager>.Instance.OpenWindow( this as IWindow );
	}

	public void Hide()
	{
		popup_window.Hide();

		Singleton<WindowFocusManager>.Instance.CloseWindow( this as IWindow );
		
		if( hide_callback != null )
		{
			hide_callback();
		}
	}

	//------------------------------------Implement IWindow--------------------------------------------//

	public WindowPriority Priority{
		get{ return WindowPriority.CharacterCreatePopupVoice; }
	}

	public bool IsEnableControll{
		// Input reaches this window only while the popup is shown.
		get{ return popup_window.isShow;}
	}
	
	public void OnEscape(){
		// Escape plays the cancel sound and closes through Hide, so hide_callback runs as well.
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_CANCEL1 );
		Hide();
	}

}
