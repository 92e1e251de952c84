/*
 * Runs the selection icon that grows in, shrinks out and slides between buttons, plus a child
 * effect that pulses in alpha and scale while the icon is shown. Show or Move parent the icon to a
 * target button; set_visible starts the grow or shrink on ctr_anim_icon. Update must be called
 * each frame: once the icon animation ends it runs the blink cycle, or deactivates the icon after
 * a hide. Init hides the icon at start, and param_anim_icon is one shared parameter object reused
 * by every icon animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonSelectIcon
{

	//アイコンの大きさを変化させるときの速度
	private const float icon_anime_speed = 5.0f;
	//点滅スピード
	private const float effect_animation_time = 0.8f;


	UIAnimationController ctr_anim_icon;
	UIAnimationController ctr_anim_effect;


	GameObject		gobj_icon;		//アイコンのGameObject
	RectTransform	rect_icon;

	RectTransform	rect_effect;
	Image			image_effect;
	
	/// <summary>
	/// Duration for show, hide and move; it is passed to the shared parameter once, in the
	/// constructor.
	/// </summary>
	[SerializeField]
	private float animation_time = 0.2f;

	bool			icon_visible;	//アイコンが表示されているかどうか

	ParamUIAnimation param_anim_icon = new ParamUIAnimation();
	

	Color		start_color = new Color( 1.0f , 1.0f , 1.0f , 1.0f);
	Color		goal_color	= new Color( 1.0f , 1.0f , 1.0f , 0.8f);

	Vector3		start_scale = new Vector3(1.0f , 1.0f , 1.0f);
	Vector3		goal_scale	= new Vector3(0.8f, 0.8f , 1.0f);
	
	/// <summary>
	/// Direction of the next blink half: 1 goes from start to goal, -1 goes back; it flips after
	/// each run.
	/// </summary>
	int			sign = 1;

	public ButtonSelectIcon(string _str_path)
	{
		this.gobj_icon = UIManager.FindChildObject(_str_path);

		this.rect_icon = this.gobj_icon.GetComponent<RectTransform>();
		ctr_anim_icon = this.gobj_icon.GetComponentWithAdd<UIAnimationController>();
		param_anim_icon.SetAnimationTime(animation_time);


		// The effect is the icon's first child, so the icon needs at least one child with an
		// Image.
		var effect = this.rect_icon.GetChild(0);

		ctr_anim_effect = effect.gameObject.GetComponentWithAdd<UIAnimationController>();
		image_effect = effect.GetComponent<Image>();
		rect_effect = effect.GetComponent<RectTransform>();
	}
	
	public bool		isShow
	{
		get { return this.icon_visible; }
	}
	
	public	void	Init()
	{
		this.gobj_icon.SetActive(false);
		icon_visible = false;
	}

	public	void Update()
	{
		if (this.icon_visible)
		{
			if (this.ctr_anim_icon.is_end)
			{
				blink_update();
			}
		}
		
		if (!this.icon_visible)
		{
			if (gobj_icon.activeSelf)
			{
				// Deactivation waits for the shrink to finish so the hide stays visible; showing
				// again before that reuses the active object.
				if (this.ctr_anim_icon.is_end)
				{
					this.gobj_icon.SetActive(false);
				}
			}
			
		}
	}


	//点滅アイコンの点滅処理
	private void blink_update()
	{
		// A new half starts only after the last one ends, so the pulse alternates every 0.8 with
		// no overlap.
		if (!this.ctr_anim_effect.is_end)
			return;

		ParamUIAnimation param_effect = new ParamUIAnimation();
		
		if (sign > 0)
		{
			param_effect.SetColorAnimation(this.start_color, this.goal_color, InterpolationType.Decelerate);
			param_effect.SetScaleAnimation(this.start_scale , this.goal_scale , InterpolationType.Decelerate);
		}
		else
		{
			param_effect.SetColorAnimation(this.goal_color, this.start_color, InterpolationType.Decelerate);
			param_effect.SetScaleAnimation(this.goal_scale, this.start_scale, InterpolationType.Decelerate);
		}

		param_effect.SetAnimationTime(effect_animation_time);
		ctr_anim_effect.RunAnimation(param_effect);

		this.sign *= -1;
	}

	
	/// <summary>
	/// Does nothing if the state already matches. Showing snaps the effect animation to its end,
	/// resets the effect to full size and opacity with sign 1, and activates the icon before
	/// scaling it from zero to one. Hiding scales down from the current size to zero.
	/// </summary>
	public void		set_visible(bool _visible)
	{
		if (this.icon_visible == _visible)
			return;
		
		Vector3		scale_start = Vector3.zero;
		Vector3		scale_goal = Vector3.zero;
		
		if(_visible)
		{
			//見えるように設定する場合
			scale_start		= Vector3.zero;
			scale_goal		= new Vector3(1.0f , 1.0f , 1.0f);
			
			this.ctr_anim_effect.SetToEnd();
			
			this.rect_effect.localScale		= this.start_scale;
			this.image_effect.color			= this.start_color;
			this.sign						= 1;
			
			this.gobj_icon.SetActive(_visible);
		}
		else
		{
			scale_start		= this.rect_icon.localScale;
			scale_goal		= Vector3.zero;
		}
		

		// Equal start and goal hold the icon still, overwriting any translation left in the shared
		// parameter by Move.
		param_anim_icon.SetTranslateAnimation( this.rect_icon.anchoredPosition, this.rect_icon.anchoredPosition, InterpolationType.Accelerate );
		param_anim_icon.SetScaleAnimation(scale_start,scale_goal,InterpolationType.Accelerate);
		ctr_anim_icon.RunAnimation(param_anim_icon);

		this.icon_visible = _visible;
	}
	

	public	void			Show( GameObject _gobj )
	{
		
		this.rect_icon.SetParent(_gobj.transform);

		Vector2 pos = this.rect_icon.anchoredPosition;
		
		// Puts the icon half the target's width left of its anchor, so a width of 200 gives x =
		// -100.
		pos.x = _gobj.GetComponent<RectTransform>().sizeDelta.x * -0.5f;
		pos.y = 0.0f;

		this.rect_icon.anchoredPosition = pos;

		set_visible(true);
	}


	public	void			Hide()
	{
		set_visible(false);
	}

	/// <summary>
	/// Slides from the icon's position under the new parent to the same left-side spot used by
	/// Show, holding scale at one, and marks the icon shown so Update keeps blinking it.
	/// </summary>
	public void				Move(GameObject _gobj)
	{
		this.rect_icon.SetParent(_gobj.transform);

		Vector2 start = this.rect_icon.anchoredPosition;

		Vector2 goal = start;
		goal.x = _gobj.GetComponent<RectTransform>().sizeDelta.x * -0.5f;
		goal.y = 0.0f;

		param_anim_icon.SetTranslateAnimation( start , goal , InterpolationType.Accelerate );
		param_anim_icon.SetScaleAnimation(Vector3.one, Vector3.one, InterpolationType.Accelerate);
		ctr_anim_icon.RunAnimation(param_anim_icon);


		this.icon_visible				= true;
	}
}
