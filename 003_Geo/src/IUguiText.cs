/*
 * Sets a text element's font, string, color, anchor and size.
 */
using UnityEngine;

public interface IUguiText {
    void SetFont(Font _font);
    void SetText( string _text_str );
    void SetTextColor(Color _color);
    void SetTextAnchor(TextAnchor _anchor);
    void SetFontSize(int _font_size);
}
