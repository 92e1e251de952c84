/*
 * Plays a touch-effect animation at each tap. Start pauses both effect animators under one rect,
 * registers a tap-down callback and caches the inverse UI scale. A tap moves the rect and restarts
 * the animations only after the previous play ends; LateUpdate marks the end.
 */
using UnityEngine;

/// <summary>
/// タッチ時のタップ効果ポップのエフェクト
/// </summary>
public class UIEffectTouch : SingletonMonoBehaviour< UIEffectTouch > {
	private const string str_effect_touch_path = "TouchEffect/MoveRect";

	private enum EffectSize{
		Small,
		Large,
		TotalNum
	}

	private string[] str_effect_touch = new string[(int)EffectSize.TotalNum]{
		"ef_touch_00",
		"ef_touch_s",
	};

	Animator[] anim_effect = new Animator[(int)EffectSize.TotalNum];
	RectTransform rect_effect;

	bool is_play_end = true;

	private float reciprocal_scaling;		//!< 逆数の倍率
	

	void Awake(){
		SetParent( "UIManager" );
	}

	// Use this for initialization
	void Start () {
		for (int i = 0; i < (int)EffectSize.TotalNum; i++) {
			GameObject effect_object = UIManager.FindChildObject( str_effect_touch_path + "/" + str_effect_touch[i] );
			anim_effect[i] = effect_object.GetComponent<Animator>();
			anim_effect[i].speed = 0.0f;
		}

		rect_effect = UIManager.FindChildObject( str_effect_touch_path ).GetComponent<RectTransform>();

		//タッチの確認と更新は動かす人に
		SingletonMonoBehaviour<UIManager>.Instance.touchManager.AddCallbackEventTapDown( event_tap_down );

		float scaling = UIManager.RelativeUIScale;
		// A zero scale falls back to 1; otherwise, e.g., a scale of 2 stores 0.5, which divides
		// tap positions back into unscaled UI units.
		reciprocal_scaling = ( scaling == 0 ) ? 1f : ( 1f / scaling );

	}
	
	void LateUpdate () {
		if (is_play_end == false) 
		{
			for ( int i = 0; i < (int)EffectSize.TotalNum; i++ ){
				if( null != anim_effect[i] )
				{
					// Whichever animator first reaches normalized time 1 on layer 0 ends the play,
					// which lets the next tap through.
					if( anim_effect[i].GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f ){
						anim_effect[i].speed = 0f;
						is_play_end = true;
					}
				}
			}
		}
	}
	
	private void event_tap_down( int _fingerID, Vector2 _pos ){
		
		// Taps that arrive while an effect is still playing are ignored.
		if( is_play_end && ( null != rect_effect ) ) {
	
			Vector2 offset = UIManager.AnchorPositionLaw( AnchorHoriz.Right, AnchorVert.Top );
			
			_pos -= offset;
			
			rect_effect.anchoredPosition = _pos * reciprocal_scaling;
			
			//再生する
			for ( int i = 0; i < (int)EffectSize.TotalNum; i++ ){
				anim_effect[i].speed = 1.0f;
				anim_effect[i].Play(0, 0, 0f);
			}
			
			is_play_end = false;
		}
	}
}
