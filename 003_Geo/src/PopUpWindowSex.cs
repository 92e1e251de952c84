/*
 * Runs the sex selection popup of character creation. The constructor finds the two buttons, fills
 * the title and button labels from text data, and attaches a PopUpWindow. Init registers the
 * button callbacks and records the current sex from CharaCreateManager. A press writes the chosen
 * sex to the parameters, updates the summary text and hides the popup. Only when the sex differs
 * from the recorded one does it also swap the model and reinitialise creation. Show and Hide
 * register the popup with WindowFocusManager, which reads the IWindow members for priority, input
 * and escape.
 */
using System;
using Geo.Common.Player;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 性別ポップアップウィンドウ
/// </summary>
public class PopUpWindowSex : ICharaCreatePopup, IWindow
{
	private const string str_path_popup			= "/PopUpSex";
	private const string str_path_title_text	= "/Item/BackGround/name";
	private const string str_path_male_text		= "/ButtonMan/text";
	private const string str_path_female_text	= "/ButtonWoman/text";

	/// <summary>
	/// Init casts 0 and 1 to SexTypeCode and uses the same number as the button index, so
	/// a_str_path_btn must follow the enum order.
	/// </summary>
	private const int MAX_SEX_TYPE				= 2;

	/// <summary>
	/// Holds the sex at Init or at the last change. A new choice is compared with it to decide
	/// whether to reset.
	/// </summary>
	public LooksParameters.SexTypeCode sexType { get; private set; }

	private PopUpWindow popup_window;
	private System.Action hide_callback;  //非表示呼び出しコールバック関数

	private readonly String[] a_str_path_btn = { "/ButtonMan", "/ButtonWoman" };	//性別button
	private CommonButton[] array_button = new CommonButton[MAX_SEX_TYPE];

	public PopUpWindowSex( System.Action _hide_callback )
	{
		String str_path = "CharaCreate";

		//男女ボタンAssetを取得
		GameObject gobj;
		for( int i = 0; i < MAX_SEX_TYPE; i++ )
		{
			gobj = UIManager.FindChildObject( str_path + str_path_popup + a_str_path_btn[ i ] );
			if( null == gobj ) {
				Debug.LogError( "Don't Found CharaCreate -> PopUpSex -> Button" );
			}
			array_button[ i ] = gobj.GetComponent<CommonButton>();
		}

		//性別選択ポップアップタイトルAssetを取得し設定
		gobj = UIManager.FindChildObject( str_path + str_path_popup + str_path_title_text );
		if( null != gobj ) {
			Text txt = gobj.GetComponent<Text>();
			txt.text = Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.Sex );
		}
		//男用ボタンテキストAssetを取得し設定
		gobj = UIManager.FindChildObject( str_path + str_path_popup + str_path_male_text );
		if( null != gobj ) {
			Text txt = gobj.GetComponent<Text>();
			txt.text = Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.CharaCreate_Man );
		}
		//女用ボタンテキストAssetを取得し設定
		gobj = UIManager.FindChildObject( str_path + str_path_popup + str_path_female_text );
		if( null != gobj ) {
			Text txt = gobj.GetComponent<Text>();
			txt.text = Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.CharaCreate_Woman );
		}

		//トークウィンドウAssetの取得
		gobj = UIManager.FindChildObject( str_path + str_path_popup  );
		if( null == gobj ) {
			Debug.LogError( "Don't Found CharaCreate -> PopUpSex" );
		}

		//トークウィンドウアタッチ
		popup_window = gobj.GetComponentWithAdd<PopUpWindow>();
		// Called on every Hide, including a hide after a selection and an escape.
		hide_callback = _hide_callback;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init()
	{
		for( int i = 0; i < MAX_SEX_TYPE; i++ ) {
			// Only the Male and Female codes get a callback. Any other value is skipped in
			// set_callback_button.
			set_callback_button( (Geo.Common.Player.LooksParameters.SexTypeCode)i );
		}
		//初期設定
		sexType = SingletonDeletableMonoBehaviour<CharaCreateManager>.Instance.charaParam.sexType;
		SingletonDeletableMonoBehaviour<CharaCreateWindowManager>.Instance.SetText( CharaCreateWindowManager.TextElem.SEX, SingletonDeletableMonoBehaviour<CharaCreateManager>.Instance.charaParam.GetCharaElemText() );

		// The popup starts hidden without animation.
		popup_window.HideImmediately();
	}

	/// <summary>
	/// ボタンに選択時のコールバックを登録
	/// </summary>
	private void set_callback_button( LooksParameters.SexTypeCode _sex_type )
	{
		int index = ( int )_sex_type;
		switch( _sex_type )
		{
			case LooksParameters.SexTypeCode.Male:
			case LooksParameters.SexTypeCode.Female:
			// The index passed here comes back as the argument of callback_select_sex_type.
			array_button[index].SetResponse( callback_select_sex_type, index );
			array_button[index].SetDestinationColor();
			break;
		}
	}

	/// <summary>
	/// ボタン選択時のコールバック
	/// </summary>
	/// <param name="_sex_index">Sex index.</param>
	private void callback_select_sex_type( int _sex_index )
	{
		//選択された値
		LooksParameters.SexTypeCode pre_sex_type = ( LooksParameters.SexTypeCode )( byte )_sex_index;
		
		//パラメータ更新
		switch(pre_sex_type)
		{
			case LooksParameters.SexTypeCode.Male:
			SingletonDeletableMonoBehaviour<CharaCreateManager>.Instance.charaParam.SetSexType( LooksParameters.SexTypeCode.Male );
			break;
	
			case LooksParameters.SexTypeCode.Female:
			SingletonDeletableMonoBehaviour<CharaCreateManager>.Instance.charaParam.SetSexType( LooksParameters.SexTypeCode.Female );
			break;
		
			default:
			// Any other value returns without hiding the popup or playing a sound.
			return;
		}

		//テキスト設定
		SingletonDeletableMonoBehaviour<CharaCreateWindowManager>.Instance.SetText( CharaCreateWindowManager.TextElem.SEX, SingletonDeletableMonoBehaviour<CharaCreateManager>.Instance.charaParam.GetCharaElemText() );

		//ポップアップ終了
		Hide();

		//変更されていたら、モデルを切り替えてキャラ作成を初期化する
		if( pre_sex_type != this.sexType )
		{
			// Choosing the same sex again only hides the popup. A new sex reloads model 0 for that
			// sex and reinitialises character creation.
			this.sexType = pre_sex_type;
			//モデル切り替え
			SingletonDeletableMonoBehaviour<CharaModelChangeManager>.Instance.ModelChange( 0, pre_sex_type );
			//キャラ作成初期化
			SingletonDeletableMonoBehaviour<CharaCreateManager>.Instance.InitByChangeSexType();
		}

		// Registers the response again on the pressed button, as callback_voice_play does for its
		// own button.
		set_callback_button( pre_sex_type );
		//ボタン音
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_ENTER1 );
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
		get{ return WindowPriority.CharacterCreatePopupSex; }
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
