/*
 * Wraps a UGUI Text and a RectTransform behind the IUguiText and IUguiRectTransform interfaces.
 * The subclass adds an Image and sends layout calls to the image's rect instead. Neither class
 * checks for null, so every component passed to a constructor must exist before the setters that
 * use it are called.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UGUI Text とその RectTransform のラッパー( デバッグ表示用 )
/// </summary>
public class UguiText : IUguiText, IUguiRectTransform
{
	protected Text ugui_text;
	protected RectTransform rect_transform;

	public UguiText( Text _text, RectTransform _rect_transform )
	{
		ugui_text = _text;
		rect_transform = _rect_transform;
	}

	#region IUguiText
	public void SetFont( Font _font )				{ ugui_text.font = _font; }
	public void SetText( string _text_str )			{ ugui_text.text = _text_str; }
	public void SetTextColor( Color _color )		{ ugui_text.color = _color; }
	public void SetTextAnchor( TextAnchor _anchor )	{ ugui_text.alignment = _anchor; }
	public void SetFontSize( int _font_size )		{ ugui_text.fontSize = _font_size; }
	#endregion

	#region IUguiRectTransform
	/// <summary>
	/// These members are virtual so that UguiTextWithSprite can move, size and show the image rect
	/// instead of this one.
	/// </summary>
	public virtual void SetAnchoredPosition( float _x, float _y )	{ rect_transform.anchoredPosition = new Vector2( _x, _y ); }
	public virtual void SetSizeDelta( float _dx, float _dy )		{ rect_transform.sizeDelta = new Vector2( _dx, _dy ); }
	public virtual void SetPivot( float _px, float _py )			{ rect_transform.pivot = new Vector2( _px, _py ); }
	/// <summary>
	/// This uses activeSelf, so it returns true even when a parent is inactive.
	/// </summary>
	public virtual bool isVisible { get { return rect_transform.gameObject.activeSelf; } }
	public virtual void SetVisible( bool _bvisible )				{ rect_transform.gameObject.SetActive( _bvisible ); }
	#endregion
}

/// <summary>
/// 背景画像付きの UguiText. 画像がテキストの親なので、位置・サイズ・ピボット・表示は画像に対して働く。
/// </summary>
public class UguiTextWithSprite : UguiText, IUguiSprite
{
	private Image ugui_image;
	private RectTransform rect_transform_image;

	public UguiTextWithSprite( Text _text, RectTransform _rect_transform, Image _image, RectTransform _rect_transform_image )
		: base( _text, _rect_transform )
	{
		ugui_image = _image;
		rect_transform_image = _rect_transform_image;
	}

	#region IUguiSprite
	public void SetSprite( Sprite _sprite )				{ ugui_image.sprite = _sprite; }
	public void SetSpriteType( Image.Type _image_type )	{ ugui_image.type = _image_type; }
	public void SetSpriteColor( Color _color )			{ ugui_image.color = _color; }
	#endregion

	#region IUguiRectTransform
	public override void SetAnchoredPosition( float _x, float _y )	{ rect_transform_image.anchoredPosition = new Vector2( _x, _y ); }
	/// <summary>
	/// Size is the only call applied to both rects, which keeps the text rect the same size as its
	/// background. For example, SetSizeDelta(120, 40) sets both rects to (120, 40).
	/// </summary>
	public override void SetSizeDelta( float _dx, float _dy )
	{
		rect_transform_image.sizeDelta = new Vector2( _dx, _dy );
		rect_transform.sizeDelta = new Vector2( _dx, _dy );
	}
	public override void SetPivot( float _px, float _py )			{ rect_transform_image.pivot = new Vector2( _px, _py ); }
	/// <summary>
	/// This reads the image's own active flag; the text rect's flag is not consulted.
	/// </summary>
	public override bool isVisible { get { return rect_transform_image.gameObject.activeSelf; } }
	public override void SetVisible( bool _bvisible )				{ rect_transform_image.gameObject.SetActive( _bvisible ); }
	#endregion
}
