/*
 * Drives one category entry made of a label, banner image and button, reporting taps to a menu
 * user by index. Initialize must run first: it stores the user and index, remembers the banner's
 * starting texture and attaches the animation controller that SetPositionMove needs. SetEnable and
 * SetDisable only set a flag, which takes effect on the next ResetButton call.
 */
using UnityEngine;
using UnityEngine.UI;


[System.Serializable]
public class OrderReceiveCategoryItem
{
	private const float ANIMATION_TIME = 0.14f;

	[SerializeField]
	private Text text;
	[SerializeField]
	private Image image;
	[SerializeField]
	private CommonButton button;

	private IOrderReceiveCategoryMenuUser menu_user;
	private int index;

	private Texture2D init_texture;

	private UIAnimationController ctr_anim;
	private ParamUIAnimation param_anim = new ParamUIAnimation();

	private bool button_enable;

	private void on_button_select()
	{
		if( null == button ) return;

		// The button goes non-responsive before notifying, so it ignores further taps until
		// ResetButton runs again.
		button.SetNonResponse();

		if( menu_user != null ){
			menu_user.OnTouchCategoryItem( index );
		}
	}

	public void Initialize( IOrderReceiveCategoryMenuUser _menu_user, int _index, string _text )
	{
		menu_user = _menu_user;
		index = _index;

		SetText( _text );
		if( null != image && null != image.sprite ){
			// Only this starting texture is unloaded later, not sprites set afterwards.
			init_texture = image.sprite.texture;
		}

		ctr_anim = GameObjectExtention.GetComponentWithAdd<UIAnimationController>( button.gameObject );
	}

	public void SetText( string _text )
	{
		text.text = _text;
	}

	public void SetBannerSprite( Sprite _sprite ){
		if( null != image ){
			image.sprite = _sprite;
		}
	}
	public void SetBannerFade( float _fade_rate ){
		var fade = _fade_rate;
		if( fade < 0 ) fade = 0;
		if( fade > 1.0f ) fade = 1.0f;
		// With the value clamped to 0..1 and used for every channel, 1.5 gives white and 0.5 gives
		// mid grey.
		image.color = new Color( fade, fade, fade );
	}

	public void SetEnable()
	{
		button_enable = true;
	}
	public void SetDisable()
	{
		button_enable = false;
	}

	public void ResetButton()
	{
		if( null != button ){
			if( button_enable ){
				button.SetResponse( this.on_button_select );
			}else{
				button.SetDeactive();
			}
		}
	}

	public void UnloadTexture()
	{
		if( null != init_texture ){
			Resources.UnloadAsset( init_texture );
		}
	}

	public void SetPositionMove( Vector2 _goal_pos )
	{
		// Movement starts from the button's current local position.
		Vector2 init_pos = button.transform.GetComponent<RectTransform>().localPosition;
		param_anim.SetTranslateAnimation( init_pos, _goal_pos, InterpolationType.Linear );
		param_anim.SetAnimationTime( ANIMATION_TIME );

		ctr_anim.RunAnimation( param_anim );
	}
}
