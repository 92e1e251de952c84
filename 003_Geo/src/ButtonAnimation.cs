/*
 * Wraps one button object and drives its Animator's "Enable" bool from a stored flag. The path
 * constructor finds the object and registers it with UIManager; the GameObject constructor uses it
 * directly. Update pushes the stored flag again whenever the Animator's value differs while the
 * object is active, so state set before activation is applied later.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonAnimation
{
	///パブリック変数・プロパティ--------------------------------------------

	public GameObject		gameObj				{ get; private set; }
	public bool				isEnable			{ get; private set; }

	private Animator			anim;
	private int				anim_hash_id;

	private const string	str_anim_enable = "Enable";

	public ButtonAnimation(string _str_pass , bool _is_enable)
	{
		this.gameObj = UIManager.FindChildObject(_str_pass);

		SingletonMonoBehaviour<UIManager>.Instance.AddButton(gameObj);

		this.anim			= this.gameObj.GetComponent<Animator>();
		
		// Hashing once lets every SetBool and GetBool call skip the string lookup.
		this.anim_hash_id	= Animator.StringToHash(str_anim_enable);
		
		this.isEnable		= _is_enable;

		if (this.gameObj.activeInHierarchy)

			this.anim.SetBool(this.anim_hash_id, this.isEnable);

	}

	public ButtonAnimation(GameObject _gobj_button , bool _is_enable)
	{
		if(null == _gobj_button)
		{
			return ;
		}

		this.gameObj = _gobj_button;

		this.anim			= this.gameObj.GetComponent<Animator>();

		this.anim_hash_id	= Animator.StringToHash(str_anim_enable);

		this.isEnable		= _is_enable;

		if (this.gameObj.activeInHierarchy)
			this.anim.SetBool(this.anim_hash_id, this.isEnable);
	}

	public	void			Uninit()
	{
		
	}

	public	void			Update()
	{
		if (!this.gameObj.activeInHierarchy)
			return;

		if (this.anim.GetBool(this.anim_hash_id) != this.isEnable)
			this.anim.SetBool(this.anim_hash_id, this.isEnable);
	}
	

	public	void SetEnable( bool _enable )
	{
		// While the object is inactive the whole call is ignored: isEnable keeps its old value and
		// SetEnableEvent is not called.
		if (!this.gameObj.activeInHierarchy)
			return;

		this.isEnable = _enable;
		this.anim.SetBool(this.anim_hash_id , this.isEnable);
		SetEnableEvent( _enable );
	}

	/// <summary>
	/// Hook that runs after the new state is applied; the base version does nothing.
	/// </summary>
	public virtual void SetEnableEvent(bool _enable)
	{
		
	}
}
