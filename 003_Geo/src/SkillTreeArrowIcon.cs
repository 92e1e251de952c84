/*
 * Animates up to four directional arrows by moving each back and forth between a start and an end
 * anchored position. Update must be called once per frame: AnimOut moves the arrows from start to
 * end over 0.1 s, AnimIn moves them back over 0.5 s, both with cubic-in easing, and each switch
 * resets elapsed_time. SetArrowActive shows or hides a single arrow.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class SkillTreeArrowIcon
{
    /// <summary>
    /// Max is the count of arrows and sizes the arrays; it is not an arrow itself.
    /// </summary>
    public enum Arrows{ Top, Right, Bottom, Left, Max}

    private enum State { AnimOut, AnimIn };

    private const float animation_time_to_out = 0.1f;
    private const float animation_time_to_in  = 0.5f;

    /// <summary>
    /// Indexed by Arrows. The animation loops over a_arrow.Length, while the start and end tables
    /// hold exactly four entries.
    /// </summary>
    [SerializeField] private Image[] a_arrow = new Image[ (int)Arrows.Max ];

    private State current_state;

    private float elapsed_time;

    /// <summary>
    /// Each end position is 15 units further out than its start, for example Top moves from y 295
    /// to 310 and Right from x 613 to 628.
    /// </summary>
    private Vector2[] a_move_arrows_start = new Vector2[ (int)Arrows.Max ]
    {
        new Vector2(  0.0f, 295.0f),
        new Vector2(613.0f,   0.0f),
        new Vector2(  0.0f,-295.0f),
        new Vector2(-613.0f,  0.0f),
    };


    private Vector2[] a_move_arrows_end = new Vector2[ (int)Arrows.Max ]
    {
        new Vector2(   0.0f, 310.0f),
        new Vector2( 628.0f,   0.0f),
        new Vector2(   0.0f,-310.0f),
        new Vector2(-628.0f,   0.0f),
    };

    /// <summary>
    /// 更新
    /// </summary>
    public void Update()
    {
        switch( current_state )
        {
            case State.AnimOut :
                anim_out();
                break;

            case State.AnimIn :
                anim_in();
                break;
        }
    }

    private void anim_out()
    {
        for (int i = 0; i < a_arrow.Length; ++i)
        {
            // The position is computed before elapsed_time advances, so the first frame of each
            // phase sits exactly at the phase's starting point.
            Vector2 pos = Interpolator.Vec2Interpolation(a_move_arrows_start[i], a_move_arrows_end[i], elapsed_time, animation_time_to_out, InterpolationType.Cubic_In);

            a_arrow[i].rectTransform.anchoredPosition = pos;
        }

        elapsed_time += Time.deltaTime;
        // The phase switches once elapsed reaches 0.1 s. The last frame drawn used a smaller
        // elapsed time, so the next phase starts from the exact end position.
        if (elapsed_time >= animation_time_to_out)
        {
            elapsed_time = 0;

            current_state = State.AnimIn;
        }
    }

    private void anim_in()
    {
        for (int i = 0; i < a_arrow.Length; ++i)
        {
            Vector2 pos = Interpolator.Vec2Interpolation(a_move_arrows_end[i], a_move_arrows_start[i], elapsed_time, animation_time_to_in, InterpolationType.Cubic_In);

            a_arrow[i].rectTransform.anchoredPosition = pos;
        }

        elapsed_time += Time.deltaTime;
        if (elapsed_time >= animation_time_to_in)
        {
            elapsed_time = 0;

            current_state = State.AnimOut;
        }
    }

    /// <summary>
    /// 矢印表示設定
    /// </summary>
    public void SetArrowActive(Arrows _arrow, bool _is_active)
    {
        int arrows = (int)_arrow;

        // Values outside 0..3, Max included, are ignored.
        if (0 > arrows || (int)Arrows.Max <= arrows) return;

        // Toggles the arrow only when its active state differs.
        if (a_arrow[arrows].gameObject.activeSelf != _is_active)
            a_arrow[arrows].gameObject.SetActive(_is_active);
    }
}
