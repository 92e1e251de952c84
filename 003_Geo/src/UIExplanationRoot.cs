/*
 * Drives an explanation overlay made of several parts: a talk window with name and message text, a
 * character portrait, a tips image, a highlight line, an arrow, and a full-screen tap area that
 * forwards taps to a callback set by the caller. Init clears both sprites, hides every part and
 * builds the line's blink animation. Callers then show parts with the SetActive methods, place
 * them, and call UpdateBlinkAlphaAnimationLine each frame to make the line blink. The character
 * and tips images load asynchronously through ResourceManager from one folder. Each IsLoadEnd flag
 * drops to false when a load is requested and becomes true once a texture has arrived and been
 * shown as a sprite, so callers can poll the flags before showing the images.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UIExplanationRoot : MonoBehaviour, IWindow {

	/// <summary>
	/// Both the character names and the tips names are appended to this folder, so a tips name
	/// passed to SetSpriteAndLoadTips is relative to it as well.
	/// </summary>
	private const string PATH_IMAGE_FOLDER = "StoryPart/CharacterImage/";
	private const string NAME_JJ = "JJ_normal";
	private const string NAME_KARINA = "Karina_normal";
	/// <summary>
	/// The line's blink runs between fully transparent and fully opaque.
	/// </summary>
	private const float START_BLINK_ALPHA = 0f;
	private const float GOAL_BLINK_ALPHA = 1f;

	[SerializeField]
	private GameObject talk;
	[SerializeField]
	private Text text_talk_name;
	[SerializeField]
	private Text text_talk_message;

	[SerializeField]
	private GameObject talk_character_image;
	[SerializeField]
	private Image image_character;
	[SerializeField]
	private RectTransform rect_transform_move_node_talk_character_image;

	[SerializeField]
	private GameObject talk_tips_image;
	[SerializeField]
	private Image image_tips;

	[SerializeField]
	private GameObject line;
	[SerializeField]
	private RectTransform rect_transform_line;
	[SerializeField]
	private GameObject arrow;
	[SerializeField]
	private RectTransform rect_transform_arrow;

	[SerializeField]
	private CommonButton button_tap_collision;

	/// <summary>
	/// Set through SetCallbackTapCollision; while it is null, a tap only registers the button
	/// response again.
	/// </summary>
	private Action callback_tap_collision = null;

	/// <summary>
	/// Stays null until Init runs, so UpdateBlinkAlphaAnimationLine does nothing before then.
	/// </summary>
	private BlinkAlphaAnimation blink_alpha_animation = null;

	public enum ExplanationCharacter
	{
		Jj,
		karina,
	}

	/// <summary>
	/// False from SetSpriteAndLoadCharacter until on_load_character receives a non-null texture; if
	/// the load yields no texture, it stays false.
	/// </summary>
	public bool IsLoadEndSpriteCharacter{
		get;
		private set;
	}

	/// <summary>
	/// False from SetSpriteAndLoadTips until on_load_tips receives a non-null texture; a failed
	/// load leaves it false.
	/// </summary>
	public bool IsLoadEndSpriteTips{
		get;
		private set;
	}

	private void Start() {
		button_tap_collision.SetResponse(on_tap_collision);

		// 画面下にウィンドウを置いておく
		Vector3 position = UIManager.AnchorPosition(AnchorHoriz.Center, AnchorVert.Bottom);
		// Lowers the bottom-centre anchor point by one unit, and the talk window and the portrait
		// both start at that same position.
		position.y -= 1f;
		talk.transform.localPosition = position;
		talk_character_image.transform.localPosition = position;
	}

	private void Update() {

	}
	/// <summary>
	/// 各プロパティの初期化を行う
	/// </summary>
	public void Init(){
		// Sprites are reset first and every part is hidden, then the blink animation is rebuilt,
		// so calling Init again replaces the earlier line animation.
		init_sprite ();
		SetActiveTalk (false);
		SetActiveTalkCharacterImage (false);
		SetActiveTalkTipsImage (false);
		SetActiveTapCollision (false);
		SetActiveLine (false);
		SetActiveArrow (false);

		init_blink_alpha_animation_line ();
	}

	public void SetActiveTalk(bool _is_active){
		talk.SetActive (_is_active);
	}

	public void SetActiveTalkCharacterImage(bool _is_active){
		talk_character_image.SetActive (_is_active);
	}

	public void SetActiveTalkTipsImage(bool _is_active){
		talk_tips_image.SetActive (_is_active);
	}

    public void SetActiveTapCollision(bool _is_active){
		button_tap_collision.gameObject.SetActive (_is_active);
	}
		
	public void SetActiveLine(bool _is_active){
		line.SetActive (_is_active);
	}

	public void SetActiveArrow(bool _is_active){
		arrow.SetActive (_is_active);
	}

	public void SetTextTalkName(string _talk_name){
		text_talk_name.text = _talk_name;
	}

	public void SetTextTalkMessage(string _talk_message){
		text_talk_message.text = _talk_message;
	}

	public void SetCallbackTapCollision(Action _callback_tap_collision){
		callback_tap_collision = _callback_tap_collision;
	}

	public void SetPositionTalkCharacterImage(int _x){
		// Only x moves; the node keeps its y and z, and the int argument is widened to float.
		rect_transform_move_node_talk_character_image.localPosition = new Vector3(_x, rect_transform_move_node_talk_character_image.localPosition.y, rect_transform_move_node_talk_character_image.localPosition.z);
	}

    public void SetLineData(float _x, float _y, float _w, float _h){
        // The line rect takes the given position with z forced to 0, and its size is set through
        // sizeDelta.
        rect_transform_line.localPosition = new Vector3 (_x, _y, 0f);
        rect_transform_line.sizeDelta = new Vector2 (_w, _h);
    }

	public void SetArrowPosition(float _x, float _y){
		// The two-argument Vector3 leaves z at 0.
		rect_transform_arrow.localPosition = new Vector3 (_x, _y);
	}

    /// <summary>
    /// The owner must call this every frame, because this class's own Update is empty and nothing
    /// else advances the blink.
    /// </summary>
    public void UpdateBlinkAlphaAnimationLine(){
        if(blink_alpha_animation == null){
            return;
        }
        blink_alpha_animation.UpdateAnimation ();
    }
	/// <summary>
	/// Lineの明滅アニメーションの設定
	/// </summary>
	private void init_blink_alpha_animation_line(){
		// The animation object is created even when the line has no CanvasGroup; in that case the
		// early returns below add no parameter to it.
		blink_alpha_animation = new BlinkAlphaAnimation (0.5f);

		Transform _rect_trans = line.GetComponent<Transform>();
		if(_rect_trans == null){
			return;
		}
		// Alpha is driven through a CanvasGroup on the line, so the line and all its children fade
		// together.
		CanvasGroup _canvas_group = _rect_trans.GetComponent<CanvasGroup> ();
		if (_canvas_group == null) {
			return;
		}

		BlinkAlphaAnimationParam<CanvasGroup> _blink_alpha_animation_param = 
			new BlinkAlphaAnimationParam<CanvasGroup> (_canvas_group, START_BLINK_ALPHA ,GOAL_BLINK_ALPHA);

		blink_alpha_animation.AddAnimationParam (_blink_alpha_animation_param);
	}

	private void on_tap_collision(){
		if(callback_tap_collision != null){
			callback_tap_collision();
		}

		// The same handler that Start registers is set again after every tap.
		button_tap_collision.SetResponse(on_tap_collision);
	}

	/// <summary>
	/// 全てのsptriteをnullに初期化する
	/// </summary>
	private void init_sprite(){
		image_character.sprite = null;

		// The bottom-centre pivot with a zero anchored position puts the portrait's feet on its
		// parent's anchor, so resizing it to the sprite makes it grow upward.
		image_character.rectTransform.pivot = new Vector2 (0.5f, 0f);
		image_character.rectTransform.anchoredPosition = Vector2.zero;
		image_character.rectTransform.localScale = Vector2.one;

		image_tips.sprite = null;
	}

	/// <summary>
	/// キャラのスプライト名に応じた画像を読み込みを行う
	/// </summary>
	/// <param name="_explanation_character">説明キャラ番号</param>
	public void SetSpriteAndLoadCharacter(ExplanationCharacter _explanation_character){
		// Example: ExplanationCharacter.Jj gives NAME_JJ, so the request path is
		// "StoryPart/CharacterImage/JJ_normal".
		string _sprite_name = get_image_name (_explanation_character);
		IsLoadEndSpriteCharacter = false;

		// The 0 is the kickback id, which comes back to on_load_character, and that method does
		// not use it.
		Singleton<ResourceManager>.Instance.LoadResourceAsync<Texture2D> (
			PATH_IMAGE_FOLDER + _sprite_name, 
			0,
			on_load_character, 
			ResourceManager.ResourceLocation.Auto);
	}
	/// <summary>
	/// キャラの番号に対応したスプライト名を返す
	/// </summary>
	/// <returns>スプライト名</returns>
	/// <param name="_explanation_character">キャラ番号</param>
	private string get_image_name(ExplanationCharacter _explanation_character){
		switch(_explanation_character){
		case ExplanationCharacter.Jj:
			return NAME_JJ;
		case ExplanationCharacter.karina:
			return NAME_KARINA;
		}

		// Any value outside the two cases, such as a cast integer, falls back to Karina's image.
		return NAME_KARINA;
	}

	/// <summary>
	/// 読み込んだキャラのスプライトを表示する
	/// </summary>
	/// <param name="_load_object">読み込みハンドル</param>
	/// <param name="_kickback_id">読み込み時に引数で指定したキックバックID</param>
	private void on_load_character(ResourceHolder _load_object, int _kickback_id){
		// On a null texture it returns early, leaving the flag false and the previous sprite in
		// place.
		Texture2D _tex = ResourceHolder.GetResource<Texture2D>(_load_object);
		if(null == _tex){
			return;
		}

		set_sprite_character (generate_sprite_from_loaded_object(_tex));

		IsLoadEndSpriteCharacter = true;
	}

	/// <summary>
	/// 画像の表示を行う
	/// </summary>
	private void set_sprite_character(Sprite _sprite){
		image_character.sprite = _sprite;

		bool _is_active = (null == _sprite) ? false : true;
		image_character.gameObject.SetActive(_is_active);

		// UIのキャラクターは全身が入っているる画像を表示している
		//　そこに補間をかけると縮小したイメージ画像がUIの中央に出力されて
		// 分かりにくインジケータになってしまっていた
		// 対応策として補間なしで描画されるのであれば問題ないので
		// UIのサイズを表示するイメージのサイズにあわせるで対応するとす。
		if(_is_active){
			// The rect takes the sprite's pixel size; for example, a 512x1024 texture gives a
			// sizeDelta of 512x1024.
			image_character.rectTransform.sizeDelta = _sprite.rect.size;
		}
	}

	/// <summary>
	/// Sets the spritename  tips image path and load.
	/// </summary>
	/// <param name="_sprite_name">Sprite name.</param>
	public void SetSpriteAndLoadTips(string _sprite_name){
		IsLoadEndSpriteTips = false;

		Singleton<ResourceManager>.Instance.LoadResourceAsync<Texture2D> (
			PATH_IMAGE_FOLDER + _sprite_name, 
			0,
			on_load_tips, 
			ResourceManager.ResourceLocation.Auto);
	}

	/// <summary>
	/// Raises the load tips event.
	/// </summary>
	/// <param name="_load_object">preload data.</param>
	/// <param name="_kickback_id">kick back id.</param>
	private void on_load_tips(ResourceHolder _load_object, int _kickback_id){

		// On a null texture it returns early, keeping IsLoadEndSpriteTips false and the old tips
		// sprite.
		Texture2D _tex = ResourceHolder.GetResource<Texture2D>(_load_object);
		if(null == _tex){
			return;
		}

		set_sprite_tips (generate_sprite_from_loaded_object(_tex));

		IsLoadEndSpriteTips = true;
	}

	/// <summary>
	/// Sets the sprite tips.
	/// </summary>
	/// <param name="_sprite">Sprite.</param>
	private void set_sprite_tips(Sprite _sprite){
		image_tips.sprite = _sprite;

		bool _is_active = (null == _sprite) ? false : true;
		image_tips.gameObject.SetActive(_is_active);

		if(_is_active){
			// The tips rect is sized to the sprite in pixels, in the same way as the portrait.
			image_tips.rectTransform.sizeDelta = _sprite.rect.size;
		}
	}

	/// <summary>
	/// A Texture2D is wrapped in a new Sprite covering the whole texture, with its pivot at the
	/// bottom-left; a Sprite is returned as it is; any other type gives null. Types are compared
	/// exactly, so a derived type also gives null, and each call on a texture creates a new Sprite.
	/// </summary>
	static Sprite generate_sprite_from_loaded_object(UnityEngine.Object _loaded_object){
		Sprite _sprite = null;
		if(typeof(Texture2D) == _loaded_object.GetType()){
			Texture2D _tex = _loaded_object as Texture2D;
			if(null != _tex){
				_sprite = Sprite.Create(_tex, new Rect(0,0,_tex.width,_tex.height), Vector2.zero);
			} 
		} else if(typeof(Sprite) == _loaded_object.GetType()){
			_sprite = _loaded_object as Sprite;
		}

		return _sprite;
	}

    #region IWindow
    /// <summary>
    /// The explanation window reports its own priority and always reports that it accepts control,
    /// and its escape handler does nothing.
    /// </summary>
    public WindowPriority Priority
    {
        get
        {
            return WindowPriority.Explanation;
        }
    }
    public bool IsEnableControll
    {
        get
        {
            return true;
        }
    }
    public void OnEscape()
    {
    }
    #endregion
}
