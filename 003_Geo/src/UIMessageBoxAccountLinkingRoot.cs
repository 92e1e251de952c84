/*
 * View for the account-linking box: a title, a scrollable message and three buttons, plus IWindow
 * so the focus manager can query and escape it. Start binds each button to a private handler. Each
 * handler runs the matching stored action and then registers itself on its button again.
 * SetMessageBoxData replaces all texts and actions at once, sizes the message to its text, and
 * then decides whether scrolling is needed.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMessageBoxAccountLinkingRoot : MonoBehaviour, IWindow
{
	//!< コンポーネント
	[SerializeField] private Text text_title;
	[SerializeField] private Text text_message;
	[SerializeField] private GameObject scroll_mask;
	[SerializeField] private GameObject scroll_bar;
	[SerializeField] private CommonButton button_01;
	[SerializeField] private Text text_button_01;
	[SerializeField] private CommonButton button_02;
	[SerializeField] private Text text_button_02;
	[SerializeField] private CommonButton button_03;
	[SerializeField] private Text text_button_03;

	//!< pushされた際のAction
	private System.Action on_push_button_01;
	private System.Action on_push_button_02;
	private System.Action on_push_button_03;
	private System.Action on_push_back_key;
	
	void Start()
	{
		//ボタン設定
		this.button_01.SetResponse( callback_button_01 );
		this.button_02.SetResponse( callback_button_02 );
		this.button_03.SetResponse( callback_button_03 );
	}
	
	void Update()
	{
	}

	/// <summary>
	/// ボタンの色をリセットする
	/// </summary>
	public void InitButtonColor()
	{
		this.button_01.SetDestinationColor();
		this.button_02.SetDestinationColor();
		this.button_03.SetDestinationColor();
	}
	
	/// <summary>
	/// データ設定
	/// </summary>
	public void SetMessageBoxData( string _text_title , string _text_message , 
									string _text_button_01 , string _text_button_02 , string _text_button_03 , 
									System.Action _on_push_button_01 , System.Action _on_push_button_02 , System.Action _on_push_button_03 , System.Action _on_push_back_key)
	{
		this.text_title.text = _text_title;
		this.text_message.text = _text_message;
		
		this.text_button_01.text = _text_button_01;
		this.text_button_02.text = _text_button_02;
		this.text_button_03.text = _text_button_03;

		this.on_push_button_01 = _on_push_button_01;
		this.on_push_button_02 = _on_push_button_02;
		this.on_push_button_03 = _on_push_button_03;

		this.on_push_back_key = _on_push_back_key;

		RectTransform rect_transform = this.text_message.gameObject.GetComponent<RectTransform>();
		// The height is set to the text's preferred height and the width is kept.
		// set_active_scroll reads this height, so this line must run before it.
		rect_transform.sizeDelta = new Vector2( this.text_message.rectTransform.sizeDelta.x , this.text_message.preferredHeight );

		//下カバー。スクロールする必要のないものはスクロールしない
		set_active_scroll();
	}

	private void set_active_scroll()
	{
		RectTransform rect_mask = scroll_mask.GetComponent<RectTransform>() ;
		float mask_height = rect_mask.sizeDelta.y;
		
		RectTransform rect = text_message.GetComponent<RectTransform>();
		float text_height = rect.sizeDelta.y;
		
		// Only the short-text case changes anything. For example, with a mask 300 high and text
		// 120 high, the scroll bar is hidden and the mask's x moves to 0. Text at least as tall as
		// the mask leaves both untouched.
		if( text_height < mask_height )
		{
			scroll_bar.SetActive( false );
			scroll_mask.transform.localPosition = new Vector3( 0 , scroll_mask.transform.localPosition.y , scroll_mask.transform.localPosition.z );
		}
	}

	/// <summary>
	/// ボタンバー 1
	/// </summary>
	void callback_button_01()
	{
		if( this.on_push_button_01 != null )
		{
			// The stored action runs before this handler is registered on the button again.
			on_push_button_01();
		}
		this.button_01.SetResponse( this.callback_button_01 );
	}

	/// <summary>
	/// ボタンバー 2
	/// </summary>
	void callback_button_02()
	{
		if( this.on_push_button_02 != null )
		{
			on_push_button_02();
		}
		this.button_02.SetResponse( this.callback_button_02 );
	}

	/// <summary>
	/// ボタンバー 3
	/// </summary>
	void callback_button_03()
	{
		if( this.on_push_button_03 != null )
		{
			on_push_button_03();
		}
		this.button_03.SetResponse( this.callback_button_03 );
	}

	#region Implementation of IWindow
	 /// <summary>
	 /// Reports the fixed AccountLinking priority and always allows control.
	 /// </summary>
	 public WindowPriority Priority{get{ return WindowPriority.AccountLinking;}}
	 public bool IsEnableControll{get{ return true;}}
	 public void OnEscape()
	 {
		// The manager fills this action with its Close, so escape closes the box.
		if(on_push_back_key !=null)
		{
			on_push_back_key();
		}
	 }	
	#endregion
}
