/*
 * Drives the alpha of one UI graphic through a fade in, an endless pulse between alpha_max and
 * alpha_loop_min, and a fade out. StartAnimation and EndAnimation only switch the state. Each
 * frame, Update moves the alpha from its current value at that state's rate and writes base_color
 * with the new alpha to the graphic.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBlinkAnimator : MonoBehaviour {
    [SerializeField]
    private float pow_fade_in = 1.0f;
    [SerializeField]
    private float pow_loop_decrease = 0.5f;
    [SerializeField]
    private float pow_loop_increase = 0.5f;
    [SerializeField]
    private float pow_fade_out = 1.0f;
    [SerializeField]
    private float alpha_max = 1.0f;
    [SerializeField]
    private float alpha_min = 0.0f;
    [SerializeField]
    private float alpha_loop_min = 0.5f;
    [SerializeField]
    private Graphic target_image;
    [SerializeField]
    private Color base_color = Color.white;

    /// <summary>
    /// Hide is the idle state; while in it Update changes nothing, and the graphic keeps whatever
    /// colour it had.
    /// </summary>
    private AnimationState current_animation = AnimationState.Hide;

    private float current_alpha_value = 0.0f;

    private enum AnimationState {
        Hide,
        FadeIn,
        LoopDecrease,
        LoopIncrease,
        FadeOut,
    };

    void Update () {
        float new_value = current_alpha_value;

        switch (current_animation) {
        case AnimationState.Hide:
            return;

        case AnimationState.FadeIn:
            // Rates are alpha units per second. With pow_fade_in 1, a fade from 0 to 1 takes one
            // second, and at 0.5 per second a pulse from 1 down to 0.5 also takes one second.
            new_value += pow_fade_in * Time.deltaTime;
            if (alpha_max <= new_value) {
                new_value = alpha_max;
                current_animation = AnimationState.LoopDecrease;
            }
            break;

        case AnimationState.LoopDecrease:
            new_value -= pow_loop_decrease * Time.deltaTime;
            if (alpha_loop_min >= new_value) {
                new_value = alpha_loop_min;
                current_animation = AnimationState.LoopIncrease;
            }
            break;

        case AnimationState.LoopIncrease:
            new_value += pow_loop_increase * Time.deltaTime;
            if (alpha_max <= new_value) {
                new_value = alpha_max;
                current_animation = AnimationState.LoopDecrease;
            }
            break;

        case AnimationState.FadeOut:
            new_value -= pow_fade_out * Time.deltaTime;
            if (alpha_min >= new_value) {
                new_value = alpha_min;
                current_animation = AnimationState.Hide;
            }
            break;
        }

        // The colour is written only when the alpha changed, so nothing is written on a frame
        // where Time.deltaTime is zero.
        if (new_value == current_alpha_value) {
            return;
        }
        current_alpha_value = new_value;

        Color new_color = base_color;
        new_color.a = current_alpha_value;
        target_image.color = new_color;

    }

    /// <summary>
    /// Starts from the current alpha, so calling it during a fade out resumes fading in from that
    /// point.
    /// </summary>
    public void StartAnimation() {
        current_animation = AnimationState.FadeIn;
    }
    public void EndAnimation() {
        current_animation = AnimationState.FadeOut;
    }
}
