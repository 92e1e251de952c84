/*
 * Lays out up to three UI parts, a text, an image and a second text, in one centred horizontal
 * row. SetText and SetVisibleImage decide which parts are active. RefreshTextPosition then
 * measures only the active parts and places them. It has to be called again after any change to
 * text, font size or visibility.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 画像を挟んだテキスト( 前テキスト・画像・後テキスト ).
/// RefreshTextPosition は表示中の部品を、このオブジェクトを中心に横に並べる。
/// </summary>
public class UITextInImage : MonoBehaviour
{
	[SerializeField]
	private Text text_begin;
	[SerializeField]
	private Image image;
	[SerializeField]
	private Text text_end;
	[SerializeField]
	private float space = 4.0f;

	/// <summary>
	/// 画像の前後の文字列を設定する( 空の方は表示しない )
	/// </summary>
	public void SetText( string _begin_text, string _end_text )
	{
		set_text( text_begin, _begin_text );
		set_text( text_end, _end_text );
	}

	public void SetVisibleImage( bool _is_visible )
	{
		if( null != image )
		{
			image.gameObject.SetActive( _is_visible );
		}
	}

	public void SetFontSize( int _font_size )
	{
		if( null != text_begin )	{ text_begin.fontSize = _font_size; }
		if( null != text_end )		{ text_end.fontSize = _font_size; }
	}

	/// <summary>
	/// 表示中の部品を横に並べて中央に寄せる
	/// </summary>
	public void RefreshTextPosition()
	{
		RectTransform[] a_parts = new RectTransform[ 3 ];
		float[] a_width = new float[ 3 ];
		int count = 0;
		float total = 0f;

		add_part( text_begin, text_begin != null ? text_begin.preferredWidth : 0f, a_parts, a_width, ref count, ref total );
		add_part( image, image != null ? image.rectTransform.sizeDelta.x : 0f, a_parts, a_width, ref count, ref total );
		add_part( text_end, text_end != null ? text_end.preferredWidth : 0f, a_parts, a_width, ref count, ref total );
		if( count > 1 )
		{
			total += space * ( count - 1 );
		}

		// The row spans -total/2 to +total/2, and each x written is a part's centre. Example:
		// begin width 40, image width 20, end text hidden, space 4 gives count 2, total 64 and
		// left -32. The begin text is centred at -12, left then becomes 12, and the image is
		// centred at 22.
		float left = -total * 0.5f;
		for( int i = 0; i < count; ++i )
		{
			Vector2 pos = a_parts[ i ].anchoredPosition;
			pos.x = left + a_width[ i ] * 0.5f;
			a_parts[ i ].anchoredPosition = pos;
			left += a_width[ i ] + space;
		}
	}

	private static void set_text( Text _text, string _str )
	{
		if( null == _text )
		{
			return;
		}
		_text.text = _str;
		_text.gameObject.SetActive( !string.IsNullOrEmpty( _str ) );
	}

	private static void add_part( Graphic _graphic, float _width, RectTransform[] _a_parts, float[] _a_width, ref int _count, ref float _total )
	{
		// activeSelf is checked, so a part hidden only by an inactive parent still takes space in
		// the row.
		if( null == _graphic || !_graphic.gameObject.activeSelf )
		{
			return;
		}
		_a_parts[ _count ] = _graphic.rectTransform;
		_a_width[ _count ] = _width;
		++_count;
		_total += _width;
	}
}
