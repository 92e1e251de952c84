using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Single tips panel: image, title and body text, filled by the loading manager.
/// </summary>
public class UILoadingTipsRoot : MonoBehaviour {

	#region define

	/// <summary>
	/// tipsの画像
	/// </summary>
	[SerializeField]
	private Image tips_image_component;

	/// <summary>
	/// tipsの背面イメージ
	/// </summary>
	[SerializeField]
	private Image tips_back_component;

	/// <summary>
	/// tipsのラインイメージ
	/// </summary>
	[SerializeField]
	private Image tips_line_component;

	/// <summary>
	/// tipsのタイトル
	/// </summary>
	[SerializeField]
	private Text tips_title_component;

	/// <summary>
	/// tipsのテキスト
	/// </summary>
	[SerializeField]
	private Text tips_text_component;
	#endregion

	private void Start() {

	}

	private void Update() {
	}

	/// <summary>
	/// tipsの画像を設定する
	/// </summary>
	/// <param name="_texture">画像のテクスチャ</param>
	public void SetTipsSprite(Texture2D _texture){
		tips_image_component.sprite = create_sprite(_texture);
	}

	/// <summary>
	/// tipsの画像スプライトを作る
	/// </summary>
	/// <returns>画像スプライト(取れなければnull)</returns>
	/// <param name="_texture">画像のテクスチャ</param>
	private Sprite create_sprite(Texture2D _texture){
		if(null == _texture){
			return null;
		}
		// Uses the whole texture with the pivot at the bottom-left.
		Sprite _sprite = Sprite.Create(_texture, new Rect(0, 0, _texture.width, _texture.height), Vector2.zero);
		if(null == _sprite){
			return null;
		}
		return _sprite;
	}

	/// <summary>
	/// tipsのタイトルとテキストを設定する
	/// </summary>
	/// <param name="_title">タイトル</param>
	/// <param name="_text">本文テキスト</param>
	public void SetText(string _title, string _text){
		tips_title_component.text = _title;
		tips_text_component.text = _text;
	}
}
