/*
 * Builds and drives the message window of a story scene: a sliced backing image with a typed main
 * text, a name plate with its own text, and a blinking next-page symbol. One constructor creates
 * every object in code under a given root, sizing each child relative to the window; the other
 * wraps existing Image and Text objects and attaches the typing and blink components to them.
 * After construction, SetText picks a font size and offset from a small table and hands the string
 * to the typing component. SetName writes the name plate directly, and IsEndAutoType and
 * TextViewAll let a caller wait for or skip the typing.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class StoryPartTextBox {
    /// <summary>
    /// Names given to the GameObjects the first constructor creates.
    /// </summary>
    private const string name_window = "Window";
    private const string name_text_main = "Text";
    private const string name_board = "NameBack";
    private const string name_text_name = "Name";
    private const string next_symbol_name = "NextSymbol";

    /// <summary>
    /// Only the name plate uses a fixed size; the main text size comes from a_text_param on each
    /// SetText call.
    /// </summary>
    private const int name_text_font_size = 54;

    /// <summary>
    /// Duration passed to SimpleBlinkUIAnimation.StartBlink for the next-page symbol.
    /// </summary>
    private const float blink_time = 0.55f;

    /// <summary>
    /// Pairs a font size with the anchored position the main text should use at that size;
    /// read-only after construction.
    /// </summary>
    private class TextParam
    {
        public TextParam(int _font_size ,Vector2 _anchord_pos)
        {
            fontSize = _font_size;
            anchordPos = _anchord_pos;
        }

        public int fontSize { get; private set; }
        public Vector2 anchordPos { get; private set; }
    }

    [SerializeField]
    private Image image_window_back;

    private Vector2 window_back_size = new Vector2(1920, 268);

    [SerializeField]
    private Text text_main;
    private Vector2 text_main_size = new Vector2(1560, 136);
    /// <summary>
    /// Matches entries 0 and 1 of a_text_param, so SetText only moves the text for the largest
    /// size.
    /// </summary>
    private Vector2 text_main_pos = new Vector2(0, -8);

    [SerializeField]
    private AutoTypeText auto_type;

    [SerializeField]
    private Image image_name_back;
    private Vector2 name_board_size = new Vector2(600, 78);
    private Vector2 name_board_pos = new Vector2(-660, 156);

    [SerializeField]
    private Text text_name;
    private Vector2 text_name_size = new Vector2(600, 78);

    private Vector2 next_size = new Vector2(72, 78);
    /// <summary>
    /// Near the window's right edge: 848 + 72/2 = 884, inside the 960 half-width of the 1920-wide
    /// window.
    /// </summary>
    private Vector2 next_pos = new Vector2(848, -56);

    private Color32 color_name_text = new Color32(70, 40, 30, 255);

    [SerializeField]
    private SimpleBlinkUIAnimation blink_next;

    /// <summary>
    /// The blink alternates between opaque white and white at 30% alpha.
    /// </summary>
    private Color color_1 = Color.white;
    private Color color_2 = new Color(1, 1, 1, 0.3f);


    /// <summary>
    /// Needs the UIManager singleton to exist, because sprites and fonts are fetched from it; the
    /// window is created first because every other child is parented to it.
    /// </summary>
    public StoryPartTextBox(GameObject _root)
    {

        GameObject gobj = new GameObject();
        gobj.name = name_window;
        gobj.transform.SetParent(_root.transform);
        image_window_back = gobj.AddComponent<Image>();
        image_window_back.rectTransform.sizeDelta = window_back_size;
        // A bottom-centre pivot makes anchoredPosition place the window's bottom edge rather than
        // its middle.
        image_window_back.rectTransform.pivot = new Vector2(0.5f, 0);
        image_window_back.rectTransform.anchoredPosition = new Vector2(0, -0.5f);
        // Sliced keeps the sprite's border regions unstretched while the image is sized to
        // 1920x268.
        image_window_back.type = Image.Type.Sliced;
        image_window_back.sprite = SingletonMonoBehaviour<UIManager>.Instance.BtlSpriteManager.GetStoryPartSprite(UIBtlSpritesManager.StoryPartSprite.MessageBack);

        gobj = new GameObject();
        gobj.name = name_text_main;
        gobj.transform.SetParent(image_window_back.transform);
        text_main = gobj.AddComponent<Text>();
        text_main.font = SingletonMonoBehaviour<UIManager>.Instance.fontManager.GetFont(FontManager.FontType.Chiaro);
        text_main.lineSpacing = 1.4f;
        text_main.rectTransform.anchoredPosition = text_main_pos;
        text_main.rectTransform.sizeDelta = text_main_size;
        text_main.alignment = TextAnchor.UpperLeft; 
        // UpperLeft with Overflow lets lines beyond the 136-unit height keep drawing downward
        // instead of being clipped.
        text_main.verticalOverflow = VerticalWrapMode.Overflow;

        // Attached to the same GameObject as text_main, so both live on one object.
        auto_type = gobj.AddComponent<AutoTypeText>();


        gobj = new GameObject();
        gobj.name = name_board;
        gobj.transform.SetParent(image_window_back.transform);
        image_name_back = gobj.AddComponent<Image>();
        image_name_back.rectTransform.sizeDelta = name_board_size;
        image_name_back.rectTransform.anchoredPosition = name_board_pos;
        // Tiled repeats the sprite across the 600x78 board instead of stretching it.
        image_name_back.type = Image.Type.Tiled;
        image_name_back.sprite = SingletonMonoBehaviour<UIManager>.Instance.BtlSpriteManager.GetStoryPartSprite(UIBtlSpritesManager.StoryPartSprite.NameBack);

        gobj = new GameObject();
        gobj.name = name_text_name;
        gobj.transform.SetParent(image_name_back.transform);
        text_name = gobj.AddComponent<Text>();
        // The name text has the same size as the board and sits at its centre, so MiddleCenter
        // centres the name on the plate.
        text_name.rectTransform.anchoredPosition = Vector2.zero;
        text_name.rectTransform.sizeDelta = text_name_size;
        text_name.font = SingletonMonoBehaviour<UIManager>.Instance.fontManager.GetFont(FontManager.FontType.Chiaro);
        text_name.lineSpacing = 1;
        text_name.fontSize = name_text_font_size;
        text_name.alignment = TextAnchor.MiddleCenter;
        text_name.color = color_name_text;

        gobj = new GameObject();
        gobj.name = next_symbol_name;
        gobj.transform.SetParent(image_window_back.transform);
        Image page_image = gobj.AddComponent<Image>();
        page_image.rectTransform.anchoredPosition = next_pos;
        page_image.rectTransform.sizeDelta = next_size;

        page_image.sprite = SingletonMonoBehaviour<UIManager>.Instance.BtlSpriteManager.GetStoryPartSprite(UIBtlSpritesManager.StoryPartSprite.NextSymbol);

        // Blinking starts immediately; both scale arguments are Vector2.one, so only the colour
        // varies.
        blink_next = gobj.AddComponent<SimpleBlinkUIAnimation>();
        blink_next.StartBlink(Vector2.one, Vector2.one, color_1, color_2, blink_time);

    }

    /// <summary>
    /// Wraps already-built UI; no sizes, fonts or positions are set here, and the typing and blink
    /// components come from GetComponentWithAdd on the given objects.
    /// </summary>
    public StoryPartTextBox( Image _image_window_back ,
                             Text _text_main,
                             Image _image_name_back,
                             Text _text_name,
                             Image _blink_next)
    {
        image_window_back = _image_window_back;
        text_main = _text_main;
        auto_type = text_main.gameObject.GetComponentWithAdd<AutoTypeText>();
        image_name_back = _image_name_back;
        text_name = _text_name;
        blink_next = _blink_next.gameObject.GetComponentWithAdd<SimpleBlinkUIAnimation>();
    }

    /// <summary>
    /// Indexed by the int value of StoryPartTextSize; the 72-size entry moves the text down 32
    /// instead of 8.
    /// </summary>
    private static TextParam[] a_text_param = new TextParam[]
    {
        new TextParam(24 , new Vector2(0, -8)),
        new TextParam(48 , new Vector2(0, -8)),
        new TextParam(72 , new Vector2(0, -32) ),
    };

    public void SetText(string _text , StoryPartTextSize _size , Color32 _color , AutoTypeText.TypeSpeed _speed)
    {
        int param_index = (int)_size;

        // Any index outside 0..2 falls back to entry 0; for example, size 5 gives font size 24 at
        // (0, -8).
        if ( param_index < 0 || param_index >= a_text_param.Length )
        {
            param_index = 0;
        }

        text_main.fontSize = a_text_param[param_index].fontSize;
        text_main.rectTransform.anchoredPosition = a_text_param[param_index].anchordPos;
        // Style is applied before typing starts, so the first typed characters already have the
        // new size and colour.
        text_main.color = _color;

        auto_type.SetText( _text , _speed );
    }

    public void SetName(string _name)
    {
        text_name.text = _name;
    }

    public bool IsEndAutoType()
    {
        return auto_type.isEnd;
    }


    /// <summary>
    /// Ends the typing at once through SetToEnd.
    /// </summary>
    public void TextViewAll()
    {
        auto_type.SetToEnd();
    }
}
