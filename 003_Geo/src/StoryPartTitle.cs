/*
 * Shows a chapter line and a title line centred on screen: both fade in, stay visible briefly,
 * then fade out. StartTitle sets both strings and starts the same fade-in on both
 * UIAnimationControllers. Update must then be called every frame; it moves through FadeIn, Show
 * and FadeOut and returns to Idel. Only the title's controller is polled for completion, since
 * both lines run the same parameters. isEnd is true whenever the state is Idel, including before
 * the first StartTitle.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoryPartTitle {
    private const string name_chapter = "Chapter";
    private const string name_title = "Title";


    /// <summary>
    /// Each fade lasts animation_time seconds; WAIT_TIME is how long both lines stay fully visible
    /// between the two fades.
    /// </summary>
    private const float animation_time = 2.0f;
    private const float WAIT_TIME = 0.5f;


    private enum State
    {
        /// <summary>
        /// Idel is the enum's default value, so a fresh instance reports isEnd as true.
        /// </summary>
        Idel,
        FadeIn,
        Show,
        FadeOut,

    }

    private State current_state;

    private int font_size_chapter = 54;
    private Vector2 chapter_pos = new Vector2(0, 100);
    private Vector2 chapter_size = new Vector2(1920, 200);
    private Text text_chapter;
    private UIAnimationController anim_chapter;

    /// <summary>
    /// Both colours are white and differ only in alpha, so the fades change opacity alone.
    /// </summary>
    private Color32 color_white = new Color32(255, 255, 255, 255);
    private Color32 color_clear = new Color32(255, 255, 255, 0);

    private int font_size_title = 80;
    private Vector2 title_pos = new Vector2(0, 0);
    private Vector2 title_size = new Vector2(1920, 300);
    private Text text_title;
    private UIAnimationController anim_title;

    private float current_wait_time;

    public bool isEnd
    {
        get
        {
            return current_state == State.Idel;
        }
    }

    /// <summary>
    /// Both lines start fully transparent, so nothing shows until StartTitle runs.
    /// </summary>
    public StoryPartTitle(GameObject _root)
    {
        GameObject gobj = new GameObject();
        gobj.name = name_chapter;
        gobj.transform.SetParent(_root.transform);
        gobj.AddComponent<UIRaycastFilter>();
        text_chapter = gobj.AddComponent<Text>();
        text_chapter.font = SingletonMonoBehaviour<UIManager>.Instance.fontManager.GetFont(FontManager.FontType.Chiaro);
        text_chapter.fontSize= font_size_chapter;
        text_chapter.lineSpacing = 1;
        text_chapter.alignment = TextAnchor.MiddleCenter;
        text_chapter.rectTransform.anchoredPosition = chapter_pos;
        text_chapter.rectTransform.sizeDelta = chapter_size;
        text_chapter.color = color_clear;
        anim_chapter = gobj.AddComponent < UIAnimationController>();

        gobj = new GameObject();
        gobj.name = name_title;
        gobj.transform.SetParent(_root.transform);
        gobj.AddComponent<UIRaycastFilter>();
        text_title = gobj.AddComponent<Text>();
        text_title.font = SingletonMonoBehaviour<UIManager>.Instance.fontManager.GetFont(FontManager.FontType.Chiaro);
        text_title.fontSize = font_size_title;
        text_title.lineSpacing = 1;
        text_title.alignment = TextAnchor.MiddleCenter;
        text_title.rectTransform.anchoredPosition = title_pos;
        text_title.rectTransform.sizeDelta = title_size;
        text_title.color = color_clear;
        anim_title = gobj.AddComponent<UIAnimationController>();

    }

    public void StartTitle(string _chapter, string _title)
    {
        text_chapter.text = _chapter;
        text_title.text = _title;

        // One parameter object drives both controllers, so the chapter and title fade in together.
        ParamUIAnimation param = new ParamUIAnimation();
        param.SetAnimationTime(animation_time);
        param.SetColorAnimation(color_clear, color_white, InterpolationType.SINE_IN);

        anim_title.RunAnimation(param);
        anim_chapter.RunAnimation(param);

        // The state is set after the animations start, so the next Update polls a fade that is
        // already running.
        current_state = State.FadeIn;
    }

    public void Update()
    {
        switch (current_state)
        {
            case State.FadeIn:
                {
                    // When the fade-in ends, the wait counter resets so each Show phase times from
                    // zero.
                    if ( anim_title.is_end )
                    {
                        current_wait_time = 0;
                        current_state = State.Show;
                    }
                }
                break;
            case State.Show:
                {
                    // The fade-out starts on the first Update after at least 0.5 s of frame time
                    // has accumulated, so the hold can run one frame longer than WAIT_TIME.
                    if (current_wait_time < WAIT_TIME)
                    {
                        current_wait_time += Time.deltaTime; 
                    }
                    else
                    {
                        ParamUIAnimation param = new ParamUIAnimation();
                        param.SetAnimationTime(animation_time);
                        param.SetColorAnimation(color_white, color_clear, InterpolationType.SINE_IN);

                        anim_title.RunAnimation(param);
                        anim_chapter.RunAnimation(param);

                        current_state = State.FadeOut;
                    }
                }
                break;
            case State.FadeOut:
                {
                    // Once the fade-out ends, the strings stay set but are fully transparent.
                    if ( anim_title.is_end == true)
                    {
                        current_state = State.Idel;
                    }
                }
                break;
        }
    }
}
