/*
 * Builds a screen-space overlay canvas under the UGuiRoot object and creates debug text and
 * image-backed text elements on it. Elements can be created before the shared font and sprite are
 * ready: each one is recorded in a list, and Update polls the UIManager's font and sprite managers
 * every frame until both are ready. It then applies the font and the tofu sprite to every recorded
 * element. Elements created after that point get the font and sprite directly when they are made.
 */
using UnityEngine;
using Geo;
using Geo.UI;
using System.Collections.Generic;

public class DebugCanvas : SingletonDeletableMonoBehaviour<DebugCanvas> {

	/// <summary>
	/// Every element created here is recorded; a UguiTextWithSprite goes into both lists, so it
	/// receives both the font and the sprite.
	/// </summary>
	private List< IUguiText > ugui_text_list;
	private List< IUguiSprite > ugui_sprites_list;

	private Font font_chiaro;
	private bool is_initialize_font;
	private Sprite sprite_tofu;
	private bool is_initialize_sprite;


	/// <summary>
	/// Does nothing if an instance already exists or no UGuiRoot object is found, so repeated calls
	/// create at most one canvas, and only under that root.
	/// </summary>
	public static void Create() {
		if (SingletonDeletableMonoBehaviour<DebugCanvas>.IsEntityInstance) {
			return;
		}

		var root_object = GameObject.Find ("UGuiRoot");
		if (null == root_object) {
			return;
		}

		CreateInstance ();

		var self = DebugCanvas.Instance;
		self.gameObject.AddComponent (typeof(RectTransform));
		self.gameObject.AddComponent (typeof(Canvas));
		self.gameObject.AddComponent (typeof(UnityEngine.UI.GraphicRaycaster));

		self.gameObject.transform.SetParent (root_object.transform);

		Canvas canvas = self.gameObject.GetComponent<Canvas> ();
		canvas.renderMode = RenderMode.ScreenSpaceOverlay;

	}
	
	void Awake() {
		ugui_text_list = new List<IUguiText>();
		ugui_sprites_list = new List<IUguiSprite>();
	}
	void Start() {
	}

	void Update() {
		
		// Once both the font and the sprite have been applied, polling stops for the lifetime of
		// the canvas.
		if (is_initialized) {
			return;
		}
		
		initialize ();
	}

	private void initialize() {
		// Font and sprite are tracked separately, so whichever is ready is applied without waiting
		// for the other; each retries next frame until its manager reports ready.
		if (!is_initialize_font) {
			initialize_font ();
		}
		if (!is_initialize_sprite) {
			initialize_sprite();
		}
	}

	private void initialize_font() {
		if (!SingletonMonoBehaviour<UIManager>.Instance.fontManager.isReady) {
			return;
		}

		font_chiaro = SingletonMonoBehaviour<UIManager>.Instance.fontManager.GetFont ( FontManager.FontType.Chiaro );
		for (int i = 0; i < ugui_text_list.Count; i++) {
			ugui_text_list [i].SetFont (font_chiaro);
		}

		is_initialize_font = true;
	}

	private void initialize_sprite() {
		if (!SingletonMonoBehaviour<UIManager>.Instance.BtlSpriteManager.isSpriteReady) {
			return;
		}

		sprite_tofu = SingletonMonoBehaviour<UIManager>.Instance.BtlSpriteManager.SpritebyName ("tofu");
		for (int i = 0; i < ugui_sprites_list.Count; i++) {
			ugui_sprites_list [i].SetSprite ( sprite_tofu );
		}

		is_initialize_sprite = true;
	}

	private bool is_initialized {
		get { return is_initialize_font && is_initialize_sprite; }
	}


	public UguiText CreateUguiText( string _name, string _text_str) {
		GameObject obj = new GameObject(_name, typeof(RectTransform), typeof(CanvasRenderer), typeof(UnityEngine.UI.Text));
		UnityEngine.UI.Text ugui_text = obj.GetComponent <UnityEngine.UI.Text>();
		RectTransform rect_trans = obj.GetComponent <RectTransform>();
	
		obj.transform.SetParent(this.transform);
		
		if (!string.IsNullOrEmpty(_text_str)) {
			ugui_text.text = _text_str;
		}
		
		// Before the font is ready the Text keeps its default font; initialize_font later assigns
		// it through ugui_text_list.
		if (is_initialize_font) {
			ugui_text.font = font_chiaro;
		}
		
		UguiText uguiText = new UguiText(ugui_text, rect_trans);
		ugui_text_list.Add(uguiText);
		return uguiText;
	}
	
	public UguiTextWithSprite CreateUguiTextWithSprite( string _name, string _text_str) {

		// The image object is the outer element under the canvas and the text is its child, so
		// positioning the image moves the text with it.
		GameObject obj_image = new GameObject(_name + ":IMAGE", typeof(RectTransform), typeof(CanvasRenderer), typeof(UnityEngine.UI.Image));
		RectTransform rect_trans_image = obj_image.GetComponent <RectTransform>();
		UnityEngine.UI.Image ugui_image = obj_image.GetComponent <UnityEngine.UI.Image>();
		
		obj_image.transform.SetParent(this.transform);
		
		if (is_initialize_sprite) {
			ugui_image.sprite = sprite_tofu;
		}
		
		
		GameObject obj = new GameObject(_name, typeof(RectTransform), typeof(CanvasRenderer), typeof(UnityEngine.UI.Text));
		UnityEngine.UI.Text ugui_text = obj.GetComponent <UnityEngine.UI.Text>();
		RectTransform rect_trans = obj.GetComponent <RectTransform>();

	
		obj.transform.SetParent(obj_image.transform);
		
		if (!string.IsNullOrEmpty(_text_str)) {
			ugui_text.text = _text_str;
		}
		
		if (is_initialize_font) {
			ugui_text.font = font_chiaro;
		}
		
		UguiTextWithSprite uguiText = new UguiTextWithSprite( ugui_text, rect_trans, ugui_image, rect_trans_image );
		ugui_sprites_list.Add(uguiText);
		ugui_text_list.Add(uguiText);
		return uguiText;
	}
}
