/*
 * Shows a speaker portrait in the talk UI. The constructor looks up the root, move node and image
 * nodes under PATH_IMAGE_ROOT and anchors the root at bottom-centre. SetSpriteAndLoad starts an
 * async texture load, and its callback turns the texture into a Sprite, applies it and sets
 * isLoadEnd. SetPosition moves the move node to the left or right slot, and Initalize clears the
 * sprite, which hides the image.
 */
using UnityEngine;
using UnityEngine.UI;

public class TalkCharacterImage
{
	/// <summary> 話し手の位置タイプ </summary>
	public enum PositionType {
		Left,
		Right
	}

	// ----------------------------------------------
	// 定数

	/// <summary> 画像配置の親 </summary>
	private const string PATH_IMAGE_ROOT = "TalkUI/CharacterImage";
	/// <summary> キャラクター画像が格納されているフォルダへのパス </summary>
	private const string PATH_IMAGE_FOLDER = "StoryPart/CharacterImage/";
	/// <summary> キャラクター位置決めノードへのパス </summary>
	private const string PATH_MOVE_NODE = "/MoveNode";
	/// <summary> イメージオブジェクトへのパス </summary>
	private const string PATH_IMAGE = "/Image";

	// ----------------------------------------------
	// 設定値

	/// <summary> キャラクター出力位置（左、右） </summary>
	private Vector2[] character_positions = new Vector2[2] {
		new Vector2(-600, 0),
		new Vector2(600, 0)
	};

	// ----------------------------------------------
	// メンバ変数

	/// <summary> キャラクター画像 </summary>
	private Image image;
	/// <summary> キャラクターの画像配置位置 </summary>
	private RectTransform transform;

	// ----------------------------------------------
	// パブリック関数

	/// <summary>
	/// 読み込みが完了しているかどうかのフラグ取得
	/// </summary>
	public bool isLoadEnd { get; private set; }

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public TalkCharacterImage()
	{
		// 各オブジェクトを取得
		GameObject node_root = UIManager.FindChildObject(PATH_IMAGE_ROOT);
		RectTransform node_root_rect = node_root.GetComponent<RectTransform>();
		node_root_rect.anchoredPosition = UIManager.AnchorPosition(AnchorHoriz.Center, AnchorVert.Bottom);

		// 各オブジェクトから必要な情報を取得
		GameObject node_move = UIManager.FindChildObject(PATH_IMAGE_ROOT + PATH_MOVE_NODE);
		this.transform = node_move.GetComponent<RectTransform>();
		GameObject node_image = UIManager.FindChildObject(PATH_IMAGE_ROOT + PATH_MOVE_NODE + PATH_IMAGE);
		this.image = node_image.GetComponent<Image>();
		// A bottom-centre pivot with a zero anchoredPosition makes the portrait stand on the move
		// node and grow upward.
		this.image.rectTransform.pivot = new Vector2(0.5f, 0);
		this.image.rectTransform.anchoredPosition = Vector2.zero;
		this.image.rectTransform.localScale = Vector2.one;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Initalize()
	{
		// 各変数を初期化
		set_sprite(null);
	}

	/// <summary>
	/// 画像の設定
	/// </summary>
	/// <param name="_sprite_name">設定する画像の名前</param>
	public void SetSpriteAndLoad(string _sprite_name)
	{
		// Cleared before the async request so that a caller polling isLoadEnd waits until
		// set_sprite runs in the load callback.
		isLoadEnd = false;

		// リソースの読み込み
		Singleton<ResourceManager>.Instance.LoadResourceAsync<Texture2D>(PATH_IMAGE_FOLDER + _sprite_name, 0, on_load_callback, ResourceManager.ResourceLocation.Auto);
	}

	/// <summary>
	/// 話し手の位置を設定
	/// </summary>
	/// <param name="_type">設定位置</param>
	public void SetPosition(PositionType _type)
	{
		// An out-of-range enum cast would index past character_positions, so it is rejected and
		// the position stays unchanged; Right (1) gives (600, 0).
		if (!type_check(_type)) { return; }

		// 指定位置を設定
		transform.anchoredPosition = character_positions[(int)_type];
	}

	// ----------------------------------------------
	// プライベート関数

	private void set_sprite(Sprite _sprite)
	{
		image.sprite = _sprite;
		var is_valid_sprite = (null != _sprite) ? true : false;
		// A null sprite hides the image object and leaves its size untouched.
		image.gameObject.SetActive(is_valid_sprite);

		if (is_valid_sprite)
		{
			// The image takes the sprite's pixel size, so a 512×1024 texture gives a sizeDelta of
			// 512×1024.
			image.rectTransform.sizeDelta = _sprite.rect.size;
		}

		isLoadEnd = true;
	}

	private void on_load_callback(ResourceHolder _load_object, int _kickback_id)
	{
		var texture = ResourceHolder.GetResource<Texture2D>(_load_object);

		// On a failed load the method returns early, so isLoadEnd stays false and the previous
		// sprite remains.
		if (null == texture) { return; }

		set_sprite(generate_sprite_from_loaded_object(texture));
	}

	private Sprite generate_sprite_from_loaded_object(UnityEngine.Object _loaded_object)
	{
		// スプライトオブジェクトを生成
		Sprite result = null;
		// An exact type match, so subclasses fall through and the result is null. The sprite
		// covers the whole texture with its pivot at the bottom-left (Vector2.zero).
		if (typeof(Texture2D) == _loaded_object.GetType())
		{   // テクスチャが指定されているかどうかチェック
			var image = _loaded_object as Texture2D;
			if (null != image)
			{   // 基になるオブジェクトがテクスチャである場合
				result = Sprite.Create(
					image,
					new Rect(0, 0, image.width, image.height),
					Vector2.zero
					);
			}
		}
		else if (typeof(Sprite) == _loaded_object.GetType())
		{   // スプライトそのものが指定されているかどうかチェック
			result = _loaded_object as Sprite;
		}
		return result;
	}

	/// <summary>
	/// 指定の値が正しいかチェック
	/// </summary>
	/// <param name="_type">入力値</param>
	/// <returns>正しい値ならtrue</returns>
	bool type_check(PositionType _type)
	{
		// 値の確認
		switch (_type)
		{
			case PositionType.Left:
			case PositionType.Right:

				return true;
		}
		// Any value other than Left or Right is reported as invalid.
		return false;
	}
}
