/*
 * Holds one chat line wrapped in a rich-text color tag. The two-argument setters record the color,
 * and for the filter overload the filter too, then call the one-argument SetText, which builds the
 * tagged string.
 */
using System;


public class ChatText
{
	const string _str_tag_color_start = "<color=";
	const string _str_tag_close = ">";
	const string _str_tag_color_end = "</color>";

	public enum FILTER_COLOR
	{
		white,
		lime,
		yellow,
		orange,
		magenta,
		cyan,
		blue,
		red,
		black,
	}
	FILTER_COLOR color;

	String _str;

    public ChatText()
    {
        _str = string.Empty;
        Filter = FilterMenuManager.FILTER.Say;
    }

    public String strText{
		get{
			return _str;
		}	

	}
	public FilterMenuManager.FILTER Filter
    {
		get;
		private set;
	}

	public void SetText(String _str,FILTER_COLOR _filter_color){
		color = _filter_color;
		SetText (_str);
	}

    public void SetText(String _str, FilterMenuManager.FILTER _filter)
    {
        this.Filter = _filter;
        // The filter's numeric value picks the color by its position in FILTER_COLOR.
        color = (FILTER_COLOR)_filter;
        SetText(_str);
    }

	public void SetText( String _str ){
		// The enum name is the tag value; for example, lime with "hi" gives
		// <color=lime>hi</color>. The color set last stays in use.
		this._str = _str_tag_color_start + color.ToString() + _str_tag_close
					+ _str
					+ _str_tag_color_end;
	}
}
