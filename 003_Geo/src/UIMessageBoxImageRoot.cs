/*
 * View for the image message box: a title, an image, a body text and one close button. Start fills
 * the button label with the Close choice text from TextDataManager and binds callback_button. That
 * handler runs the action given to SetOnPushButton and then registers itself again. SetSprite
 * wraps a texture in a new sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMessageBoxImageRoot : MonoBehaviour
{
	//!< タイトル
	[SerializeField] private Text text_component_title;
	//!< 画像コンポーネント
	[SerializeField] private Image image_component;
	//!< テキスト画像コンポーネント
	[SerializeField] private Text text_component;
	//!< 閉じるボタン
	[SerializeField] private CommonButton button_component;
	//!< 閉じるボタンのテキスト
	[SerializeField] private Text text_component_button;

	//!< ボタンが押された際に呼ばれる
	private System.Action on_push_button;

	/// <summary>
	/// 開始
	/// </summary>
	void Start()
	{
		//閉じるボタンのテキストを変更する
		this.text_component_button.text = Singleton<TextDataManager>.Instance.GetChoiceText( WordsAndText.ChoiceTextID.Close );
		//ボタンの押下時の処理を登録する
		this.button_component.SetResponse( this.callback_button );
	}

	/// <summary>
	/// 更新
	/// </summary>
	void Update()
	{
	}
	
	/// <summary>
	/// スプライトを設定する
	/// </summary>
	public void SetSprite( Texture2D _texture )
	{
		// A null texture clears the image's sprite to null.
		this.image_component.sprite = this.create_sprite( _texture );
	}

	/// <summary>
	/// ボタンを押した際に呼ばれるActionを設定する
	/// </summary>
	public void SetOnPushButton( System.Action _on_push_button )
	{
		this.on_push_button = _on_push_button;
	}

	/// <summary>
	/// スプライトを生成
	/// </summary>
	private Sprite create_sprite( Texture2D _texture )
	{
		//nullチェック
		if( _texture == null )
		{
			return null;
		}

		//生成
		Sprite sprite = Sprite.Create( _texture , new Rect( 0 , 0 , _texture.width , _texture.height ) , Vector2.zero);
		if( sprite == null )
		{
			return null;
		}

		return sprite;
	}

	/// <summary>
	/// テキストを設定する
	/// </summary>
	public void SetText( string _title , string _text )
	{
		this.text_component_title.text = _title;
		this.text_component.text = _text;
	}

	/// <summary>
	/// ボタンの色を色を初期化する
	/// </summary>
	public void InitButtonColor()
	{
		this.button_component.SetDestinationColor();
	}

	/// <summary>
	/// ボタンを押した際に呼ばれる
	/// </summary>
	private void callback_button()
	{
		if( this.on_push_button != null )
		{
			// The manager sets this to its Close.
			this.on_push_button();
		}
		this.button_component.SetResponse( this.callback_button );
	}
}
