/*
 * Builds and owns the whole story-scene UI under one Canvas root: two background images, six
 * character slots, an interval fade, three cut illustrations, the text box, buttons, a screen
 * fade, the chapter title and a margin decoration. Create must run before the other methods,
 * because they use these parts directly. Public methods turn script enums into table values:
 * colours from a_color, timings from a_animation_speed, x positions from a_character_position.
 * Out-of-range enums fall back to defaults, and out-of-range slot numbers make the call do
 * nothing. ExecuteAnimationOrder starts the parts' animations together, IsAllAnimationEnd polls
 * them, and ForceAnimationEnd completes them all.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoryPartUIController 
{
    private const string root_name = "StoryPart";

    private const string back_root_name = "BackImages";
    private const string chara_root_name = "Characters";
    private const string text_root_name = "TextBox";

    /// <summary>
    /// These counts fix the array sizes, and every slot-number check compares against them.
    /// </summary>
    private const int back_num = 2;
    private const int character_max = 6;
    private const int CUT_ILLUST_MAX = 3;

    public delegate void StoryButtonCallBack();

    private GameObject obj_root;

    private GameObject back_papa;
    private GameObject chara_papa;
    private GameObject text_papa;

    /// <summary>
    /// Filled in Create; before that every entry is null.
    /// </summary>
    StoryPartBackImage[] a_back_image = new StoryPartBackImage[back_num];
    StoryPartCharacter[] a_character = new StoryPartCharacter[character_max];
    StoryPartCutIllust[] a_cut_illust = new StoryPartCutIllust[CUT_ILLUST_MAX];
    StoryPartTextBox text_box;
    StoryPartFade fade;
    StoryPartButtonUI button_ui;
    StoryPartTitle title;
    StoryPartIntervalFade interval_fade;
    StoryPartBackGroundShaker back_shaker;

    UnityEngine.UI.GraphicRaycaster raycaster;


    /// <summary>
    /// Indexed by StoryPartColor; an invalid colour falls back to WHITE.
    /// </summary>
    Color32[] a_color = new Color32[]
    {
        new Color32(0,0,0,255),
        new Color32(255,255,255,255),
        new Color32(255,0,0,255),
        new Color32(0,0,255,255),
    };

    /// <summary>
    /// Indexed by StoryPartAnimationSpeed; the chosen value is passed unchanged to the part being
    /// animated.
    /// </summary>
    float[] a_animation_speed = new float[]
    {
        1.0f,
        0.0f,
        0.5f,
        0.25f,
        2.0f,
        3.0f,
    };

    /// <summary>
    /// Indexed by StoryPartCharacterPosition and multiplied by 960 to give an x offset; for
    /// example, 0.64 gives 614.4, and 1.5 gives 1440, past the 960 half-width.
    /// </summary>
    float[] a_character_position = new float[]
    {
        -1.5f,
        -0.64f,
        -0.205f,
        0.0f,
        0.205f,
        0.64f,
        1.5f,
    };

    public StoryPartUIController()
    {
    }

    /// <summary>
    /// The two background objects swap roles: the previous front image moves to index 1 and the new
    /// sprite goes on the other object, now index 0.
    /// </summary>
    public void SetBackImage(Sprite _sp, StoryPartAnimationSpeed _speed)
    {
        if ( check_valid_range((int)_speed , (int)StoryPartAnimationSpeed.MAX_COUNT) == false )
        {
            _speed = StoryPartAnimationSpeed.NORMAL;
        }

        int speed_num = (int)_speed;

        StoryPartBackImage temp = a_back_image[1];

        a_back_image[1] = a_back_image[0];
        a_back_image[0] = temp;

        a_back_image[0].SetSprite( _sp , a_animation_speed[ speed_num ] );
    }

    /// <summary>
    /// An invalid slot makes the call do nothing; an invalid position falls back to CENTER, and an
    /// invalid speed to NORMAL.
    /// </summary>
    public void SetCharaImage(int _chara_number,Sprite _sp,StoryPartCharacterPosition _pos,float _offset_horizon,StoryPartAnimationSpeed _speed)
    {
        if ( check_valid_range( _chara_number , character_max ) == false)
        {
            return;
        }

        if ( check_valid_range( (int)_pos , (int)StoryPartCharacterPosition.MAX_COUNT) == false )
        {
            _pos = StoryPartCharacterPosition.CENTER;
        }

        if (check_valid_range((int)_speed, (int)StoryPartAnimationSpeed.MAX_COUNT) == false)
        {
            _speed = StoryPartAnimationSpeed.NORMAL;
        }

        int speed_num = (int)_speed;
        float position = a_character_position[ (int)_pos ] + _offset_horizon;

        // Integer arithmetic: 540 * 16 = 8640, and 8640 / 9 = 960 exactly, so a table entry of 1.0
        // means 960 units.
        position *= 540 * 16 / 9;

        if (a_character[_chara_number] != null)
        {
            a_character[_chara_number].SetSprite(_sp, a_animation_speed[speed_num]);
            a_character[_chara_number].SetPosition(new Vector2(position, 0));
        }
    }

    /// <summary>
    /// Same as the single-sprite overload, but passes two sprites to the character.
    /// </summary>
    public void SetCharaImage(int _chara_number, Sprite _sp_a , Sprite _sp_b, StoryPartCharacterPosition _pos, float _offset_horizon, StoryPartAnimationSpeed _speed)
    {
        if (check_valid_range(_chara_number, character_max) == false)
        {
            return;
        }

        if (check_valid_range((int)_pos, (int)StoryPartCharacterPosition.MAX_COUNT) == false)
        {
            _pos = StoryPartCharacterPosition.CENTER;
        }

        if (check_valid_range((int)_speed, (int)StoryPartAnimationSpeed.MAX_COUNT) == false)
        {
            _speed = StoryPartAnimationSpeed.NORMAL;
        }

        int speed_num = (int)_speed;
        float position = a_character_position[(int)_pos] + _offset_horizon;

        position *= 540 * 16 / 9;

        if (a_character[_chara_number] != null)
        {
            a_character[_chara_number].SetSprite(_sp_a ,_sp_b ,a_animation_speed[speed_num]);
            a_character[_chara_number].SetPosition(new Vector2(position, 0));
        }
    }

    /// <summary>
    /// Hides the slot's character with a fade at the chosen speed; the character is not removed.
    /// </summary>
    public void SetCharaImageHide( int _chara_number , StoryPartAnimationSpeed _speed )
    {
        if ( check_valid_range(_chara_number,character_max) == false )
        {
            return;
        }

        if (check_valid_range((int)_speed, (int)StoryPartAnimationSpeed.MAX_COUNT) == false)
        {
            _speed = StoryPartAnimationSpeed.NORMAL;
        }

        int speed_num = (int)_speed;

        a_character[_chara_number].HideWithFade(a_animation_speed[speed_num]);

    }

    public void SetText(string _text ,StoryPartTextSpeed _speed , StoryPartColor _color , StoryPartTextSize _size )
    {
        if ( check_valid_range((int)_color , (int)StoryPartColor.MAX_COUNT) == false )
        {
            _color = StoryPartColor.WHITE;
        }

        Color32 color = a_color[(int)_color];

        // NORMAL and any unlisted value keep the Normal typing speed; the size is range-checked
        // inside the text box.
        AutoTypeText.TypeSpeed speed = AutoTypeText.TypeSpeed.Normal;

        switch ( _speed )
        {
            case StoryPartTextSpeed.LOW:
                speed = AutoTypeText.TypeSpeed.Slow;
                break;
            case StoryPartTextSpeed.NORMAL:
                break;
            case StoryPartTextSpeed.HIGH:
                speed = AutoTypeText.TypeSpeed.Fast;
                break;
        }

        text_box.SetText(_text, _size, color, speed);
    }

    public void SetName(string _name)
    {
        text_box.SetName(_name);
    }

    /// <summary>
    /// Colour and speed are checked separately, each with its own fallback, before the fade starts.
    /// </summary>
    public void FadeIn( StoryPartAnimationSpeed _speed, StoryPartColor _color)
    {
        if (check_valid_range((int)_color, (int)StoryPartColor.MAX_COUNT) == false)
        {
            _color = StoryPartColor.WHITE;
        }

        int color_num = (int)_color;

        if (check_valid_range((int)_speed, (int)StoryPartAnimationSpeed.MAX_COUNT) == false)
        {
            _speed = StoryPartAnimationSpeed.NORMAL;
        }

        int speed_num = (int)_speed;

        fade.StartFade(StoryPartFade.FadePattern.FadeIn, a_color[color_num], a_animation_speed[speed_num]);
    }

    public void FadeOut(StoryPartAnimationSpeed _speed, StoryPartColor _color)
    {
        if (check_valid_range((int)_color, (int)StoryPartColor.MAX_COUNT) == false)
        {
            _color = StoryPartColor.WHITE;
        }

        int color_num = (int)_color;

        if (check_valid_range((int)_speed, (int)StoryPartAnimationSpeed.MAX_COUNT) == false)
        {
            _speed = StoryPartAnimationSpeed.NORMAL;
        }

        int speed_num = (int)_speed;

        fade.StartFade( StoryPartFade.FadePattern.FadeOut, a_color[color_num] , a_animation_speed[speed_num] );
    }

    /// <summary>
    /// The target is negated, so a target of (100, 0) moves the front image to (-100, 0); only
    /// image 0 moves.
    /// </summary>
    public void MoveBackImage( float _time, Vector2 _target_pos)
    {
        _target_pos *= -1;
        a_back_image[0].SetMoveAnimation(_target_pos, _time);
    }


    /// <summary>
    /// Scales only the current front background, index 0.
    /// </summary>
    public void ScaleBackImage( float _time , float _target_size)
    {
        a_back_image[0].SetScaleAnimation(_target_size, _time);

    }

    /// <summary>
    /// Uses the same position conversion as SetCharaImage but animates the move instead of jumping.
    /// </summary>
    public void MoveCharacter(int _charcter_num, StoryPartCharacterPosition _pos, float _offset_horizon, StoryPartAnimationSpeed _speed)
    {
        if (check_valid_range(_charcter_num, character_max) == false)
        {
            return;
        }

        if (check_valid_range((int)_pos, (int)StoryPartCharacterPosition.MAX_COUNT) == false)
        {
            _pos = StoryPartCharacterPosition.CENTER;
        }

        if (check_valid_range((int)_speed, (int)StoryPartAnimationSpeed.MAX_COUNT) == false)
        {
            _speed = StoryPartAnimationSpeed.NORMAL;
        }

        int speed_num = (int)_speed;
        float position = a_character_position[(int)_pos] + _offset_horizon;

        position *= 540 * 16 / 9;
        a_character[_charcter_num].SetMoveAnimation(new Vector2(position, 0), a_animation_speed[speed_num]);
    }


    public void SetTextActive(StoryPartVisible _visible)
    {
        switch (_visible)
        {
            case StoryPartVisible.SHOW:
                text_papa.SetActive( true );
                break;
            case StoryPartVisible.HIDE:
                // Typing is completed before hiding, so the box shows the full message when it is
                // shown again; other enum values change nothing.
                text_box.TextViewAll();
                text_papa.SetActive(false);
                break;
        }

    }

    /// <summary>
    /// Each slot is spotlit only if its index appears in the array; for example, {0, 2} turns on
    /// slots 0 and 2 and turns off 1, 3, 4 and 5. Duplicate or out-of-range numbers have no extra
    /// effect.
    /// </summary>
    public void SetSpotCharacter( int[] _a_character_num)
    { 
        List<int> a_num = new List<int>();
        a_num.AddRange(_a_character_num);

        for( int i = 0 ; i < a_character.Length;++i )
        {
            if ( a_num.Contains( i ) )
            {
                a_character[i].SetSpotActive(true);
            }
            else
            {
                a_character[i].SetSpotActive(false);
            }
        }
    }


    public void StartTitle( string _chapter ,  string _title)
    {
        title.StartTitle(_chapter, _title);
    }

    public void ShakeCharacter( int _chara_num , StoryPartShakeMode _shake_mode )
    {
        if ( check_valid_range(_chara_num,character_max) == false )
        {
            return;
        }

        a_character[_chara_num].SetShake(_shake_mode);
    }

    public void SetEmoticon( int _chara_num , GameObject _emoticon , Vector2 _position)
    {
        if (check_valid_range(_chara_num, character_max) == false)
        {
            return;
        }

        a_character[_chara_num].SetEmoticon(_emoticon, _position);
    }

    public void RemoveEmoticon(int _chara_num)
    {
        if (check_valid_range(_chara_num, character_max) == false)
        {
            return;
        }

        a_character[_chara_num].RemoveEmoticon();
    }

    /// <summary>
    /// Clears emoticons on all six slots; no range check is needed.
    /// </summary>
    public void RemoveAllEmoticon()
    {
        for( int i = 0 ; i < a_character.Length ; ++ i   )
        {
            a_character[i].RemoveEmoticon();
        }
    }

    public void StartBackShake( float _move_length )
    {
        back_shaker.StartShake(_move_length);
    }

    public void StopBackShake()
    {
        back_shaker.StopShake();
    }

    /// <summary>
    /// _alpha_power is passed through unchanged; only the speed is validated.
    /// </summary>
    public void ExecIntervalFade( int _alpha_power ,  StoryPartAnimationSpeed _speed )
    {
        if (check_valid_range((int)_speed, (int)StoryPartAnimationSpeed.MAX_COUNT) == false)
        {
            _speed = StoryPartAnimationSpeed.NORMAL;
        }

        int speed_num = (int)_speed;

        interval_fade.ExecFade(_alpha_power, a_animation_speed[speed_num]);
    }

    /// <summary>
    /// The call is ignored if the slot number is out of range or the slot is empty; integer offsets
    /// become the illustration's position.
    /// </summary>
    public void ShowCutIllust(int _use_num , Sprite _sp , int _offset_x , int _offset_y , StoryPartAnimationSpeed _speed )
    {
        if ( check_valid_range(_use_num , CUT_ILLUST_MAX) == false )
        {
            return;
        }

        if (a_cut_illust[_use_num] == null)
        {
            return;
        }

        if (check_valid_range((int)_speed, (int)StoryPartAnimationSpeed.MAX_COUNT) == false)
        {
            _speed = StoryPartAnimationSpeed.NORMAL;
        }

        Vector2 pos = new Vector2( (float)_offset_x , (float)_offset_y);
         
        a_cut_illust[_use_num].Show(pos, _sp, a_animation_speed[(int)_speed]);
    }

    public void HideCutIllust( int _use_num , StoryPartAnimationSpeed _speed )
    {
        if (check_valid_range(_use_num, CUT_ILLUST_MAX) == false)
        {
            return;
        }
        if (a_cut_illust[_use_num] == null)
        {
            return;
        }

        if (check_valid_range((int)_speed, (int)StoryPartAnimationSpeed.MAX_COUNT) == false)
        {
            _speed = StoryPartAnimationSpeed.NORMAL;
        }

        a_cut_illust[_use_num].Hide(a_animation_speed[(int)_speed]);
    }

    public void MoveCutIllust( int _use_num , int _offset_x , int _offset_y , StoryPartAnimationSpeed _speed )
    {
        if (check_valid_range(_use_num, CUT_ILLUST_MAX) == false)
        {
            return;
        }
        if (a_cut_illust[_use_num] == null)
        {
            return;
        }

        if (check_valid_range((int)_speed, (int)StoryPartAnimationSpeed.MAX_COUNT) == false)
        {
            _speed = StoryPartAnimationSpeed.NORMAL;
        }

        a_cut_illust[_use_num].SetMoveAnimation( new Vector2(_offset_x , _offset_y ) , a_animation_speed[(int)_speed] );

    }

    /// <summary>
    /// A null array leaves every spotlight as it was; otherwise, as in SetSpotCharacter, each
    /// illustration is spotlit only if its index is listed.
    /// </summary>
    public void SpotCutIllust(int[] _a_enable_number)
    {
        if (_a_enable_number == null)
        {
            return;
        }

        List<int> list = new List<int>();
        list.AddRange(_a_enable_number);

        for ( int i = 0 ; i < a_cut_illust.Length ; ++ i )
        {
            var ill = a_cut_illust[i];

            if ( list.Contains( i ) )
            {
                ill.SetSpot(true);
            }
            else
            {
                ill.SetSpot(false);
            }
        }
    }

    /// <summary>
    /// Valid values form the half-open range 0..max-1; for example, with max 6, 5 passes and 6
    /// fails.
    /// </summary>
    private bool check_valid_range(int _check_num, int _max_number)
    {
        if (_check_num < 0 || _check_num >= _max_number)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Turns the root Canvas's GraphicRaycaster on or off, so pointer input to this UI is switched
    /// with it.
    /// </summary>
    public void EnableRaycaster( bool _is_enable )
    {
        raycaster.enabled = _is_enable;
    }

    /// <summary>
    /// Returns false without changes if the root already exists, so a second call cannot build a
    /// duplicate UI.
    /// </summary>
    public bool Create()
    {
        if (obj_root != null)
        {
            return false;
        }

        obj_root = new GameObject();
        obj_root.name = root_name;
        obj_root.AddComponent<Canvas>();
        raycaster = obj_root.AddComponent<UnityEngine.UI.GraphicRaycaster>();

        back_papa = new GameObject();
        back_papa.name = back_root_name;
        back_papa.transform.SetParent(obj_root.transform);
        back_papa.transform.localPosition = Vector3.zero;


        chara_papa = new GameObject();
        chara_papa.name = chara_root_name;
        chara_papa.transform.SetParent(obj_root.transform);
        // Characters and the text box sit 540 units below the root's centre, and cut-ins 540 above
        // it, so their groups start at those edges.
        chara_papa.transform.localPosition = new Vector3(0.0f, -540.0f, 0.0f);

        GameObject ground_side = new GameObject();
        ground_side.transform.SetParent(obj_root.transform);
        ground_side.transform.localPosition = Vector3.zero;

        GameObject cutin_ognj = new GameObject();
        cutin_ognj.transform.SetParent(obj_root.transform);
        cutin_ognj.transform.localPosition = new Vector3(0.0f, 540.0f, 0.0f);

        text_papa = new GameObject();
        text_papa.name = text_root_name;
        text_papa.transform.SetParent(obj_root.transform);
        text_papa.transform.localPosition = new Vector3(0.0f, -540.0f, 0.0f);

        GameObject decoration = new GameObject();
        decoration.transform.SetParent(obj_root.transform);
        decoration.transform.localPosition = Vector3.zero;

        // Parts are built into the groups created above, so each kind draws within its own layer.
        for (int i = 0; i < a_back_image.Length; ++i)
        {
            a_back_image[i] = new StoryPartBackImage( back_papa );
        }

        for (int i = 0; i < a_character.Length; ++i)
        {
            a_character[i] = new StoryPartCharacter( chara_papa );
        }

        interval_fade = new StoryPartIntervalFade( ground_side );

        for ( int i = 0 ; i < a_cut_illust.Length ; ++ i )
        {
            a_cut_illust[i] = new StoryPartCutIllust( cutin_ognj );
        }

        text_box = new StoryPartTextBox( text_papa );
        button_ui = new StoryPartButtonUI( obj_root );
        fade = new StoryPartFade( obj_root );
        title = new StoryPartTitle( obj_root );
        // The margin decoration keeps no reference; it lives only as objects under decoration.
        new StoryPartBackMargin(decoration.transform);
        // The shaker sits on the background group, so a shake moves both background images
        // together.
        back_shaker = back_papa.AddComponent<StoryPartBackGroundShaker>();

        // The root is registered with UIManager before the scale update and sibling alignment,
        // which act on registered roots.
        SingletonMonoBehaviour<UIManager>.Instance.RegisterRootUIObject(UIIndex.StoryPart, obj_root);
        obj_root.transform.localPosition = Vector3.zero;

        SingletonMonoBehaviour<UIManager>.Instance.UpdateRootUIScale();
        SingletonMonoBehaviour<UIManager>.Instance.AlignmentSiblingUI();

        // The text box starts hidden until SetTextActive(SHOW).
        text_papa.SetActive(false);

        return true;

    }

    public void RegisterButtonCallBack( StoryButtonCallBack _next , StoryButtonCallBack _skip )
    {
        // Before Create, button_ui is null and the registration is ignored.
        if ( button_ui == null )
        {
            return;
        }
    
        button_ui.RegisterCallBack( _next , _skip );
    }

    /// <summary>
    /// Destroying the root also removes every child part built in Create.
    /// </summary>
    public void Destroy()
    {
        GameObject.Destroy(obj_root);
    }


    /// <summary>
    /// Returns false at the first unfinished part; text typing, the title and the background shake
    /// are not checked.
    /// </summary>
    public bool IsAllAnimationEnd()
    {
        for( int i = 0 ; i < a_back_image.Length; ++i )
        {
            if ( a_back_image[i].isAnimationEnd == false )
            {
                return false;
            }
        }

        for( int i = 0 ; i < a_character.Length ; ++i )
        {
            if ( a_character[i].isAnimationEnd == false )
            {
                return false;
            }
        }

        if (interval_fade.isEndAnimation == false  )
        {
            return false;
        }


        for( int i = 0 ; i < a_cut_illust.Length ; ++i )
        {
            if ( a_cut_illust[i].isEndAnimation == false )
            {
                return false;
            }
        }

        if (fade.isAnimationEnd == false )
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Starts the queued animations of backgrounds, characters and cut illustrations in that order;
    /// fades are not included.
    /// </summary>
    public void ExecuteAnimationOrder()
    {
        for ( int i = 0 ; i < a_back_image.Length ; ++ i )
        {
            a_back_image[i].ExecuteAnimation();
        }

        for ( int i = 0 ; i < a_character.Length ; ++ i )
        {
            a_character[i].ExecuteAnimation();
        }

        for ( int i = 0 ; i < a_cut_illust.Length ; ++ i )
        {
            a_cut_illust[i].ExecAnimation();
        }
    }

    public bool IsEndAutoType()
    {
        return text_box.IsEndAutoType();
    }


    public void ShowAllText()
    {
        text_box.TextViewAll();
    }

    /// <summary>
    /// Returns true once the title is idle; otherwise it advances the title by one step, so call it
    /// every frame until it returns true.
    /// </summary>
    public bool CheckAndDoTitle()
    {
        if ( title.isEnd )
        {
            return true;
        }

        title.Update();

        return false;
    }

    /// <summary>
    /// Besides finishing every part's animation, it completes the typing and stops the background
    /// shake.
    /// </summary>
    public void ForceAnimationEnd()
    {
        for (int i = 0; i < a_back_image.Length; ++i)
        {
            a_back_image[i].ForceAnimationEnd();
        }

        for (int i = 0; i < a_character.Length; ++i)
        {
            a_character[i].ForceAnimationEnd();
        }

        interval_fade.ForceAnimationEnd();

        for (int i = 0; i < a_cut_illust.Length; ++i)
        {
            a_cut_illust[i].ForceAnimationEnd();
        }

        fade.ForceAnimationEnd();
        text_box.TextViewAll();
        back_shaker.StopShake();
    }
}
