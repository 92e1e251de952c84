/*
 * View and IWindow for the user-policy dialog. Start loads the title, body and three button labels
 * from TextDataManager menu texts, then binds each button to a private handler. Each handler runs
 * the action stored by the matching Set method, if there is one, and then registers itself on its
 * button again. Priority is always UserPolicy and control is always enabled. Escape is routed to
 * the disagree handler, so the back key behaves exactly like pressing disagree.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMessageBoxUserPolicyRoot : MonoBehaviour,IWindow
{
	//!< コンポーネント
	[SerializeField] private Text text_title;
	[SerializeField] private Text text_message;
	[SerializeField] private CommonButton button_jump_url;
	[SerializeField] private Text text_button_jump_url;
	[SerializeField] private CommonButton button_agree_user_policy;
	[SerializeField] private Text text_button_agree_user_policy;
	[SerializeField] private CommonButton button_disagree_user_policy;
	[SerializeField] private Text text_button_disagree_user_policy;

	//!< ボタンが押された際に呼ばれるAction
	private System.Action on_push_button_jump_url;
	private System.Action on_push_button_agree_user_policy;
	private System.Action on_push_button_disagree_user_policy;
		
	void Start()
	{
        text_title.text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.UserPolicy);
		text_message.text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.UserPolicyText);
		text_button_jump_url.text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.UserPolicyRead);
		text_button_agree_user_policy.text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.UserPolicyAgree);
		text_button_disagree_user_policy.text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.UserPolicyDisagree);

		this.button_jump_url.SetResponse( callback_button_jump_url );
		this.button_agree_user_policy.SetResponse( callback_button_agree_user_policy );
		this.button_disagree_user_policy.SetResponse( callback_button_disagree_user_policy );
	}
	
	void Update()
	{
	}

	/// <summary>
	/// ボタンの色をリセットする
	/// </summary>
	public void InitButtonColor()
	{
		// Each button is reset to its destination color. The manager calls this before every Open.
		this.button_jump_url.SetDestinationColor();
		this.button_agree_user_policy.SetDestinationColor();
		this.button_disagree_user_policy.SetDestinationColor();
	}

    public void SetOnPushButtonJumpUrl( System.Action _on_push_button_jump_url )
	{
		this.on_push_button_jump_url = _on_push_button_jump_url;
	}

	public void SetOnPushButtonAgreeUserPolicy( System.Action _on_push_button_agree_user_policy )
	{
		this.on_push_button_agree_user_policy = _on_push_button_agree_user_policy;
	}

	public void SetOnPushButtonDisagreeUserPolicy( System.Action _on_push_button_disagree_user_policy )
	{
		this.on_push_button_disagree_user_policy = _on_push_button_disagree_user_policy;
	}

	void callback_button_jump_url()
	{
		// Runs the jump action set through the manager, if any, and then registers this handler on
		// the button again.
		if( this.on_push_button_jump_url != null )
		{
			on_push_button_jump_url();
		}
		this.button_jump_url.SetResponse( this.callback_button_jump_url );
	}

	void callback_button_agree_user_policy()
	{
		// Runs the agree action set through the manager, if any, and then registers this handler
		// on the button again.
		if( this.on_push_button_agree_user_policy != null )
		{
			on_push_button_agree_user_policy();
		}
		this.button_agree_user_policy.SetResponse( this.callback_button_agree_user_policy );
	}

	void callback_button_disagree_user_policy()
	{
		// Runs the disagree action set through the manager, if any, and then registers this
		// handler on the button again.
		if( this.on_push_button_disagree_user_policy != null )
		{
			on_push_button_disagree_user_policy();
		}
		this.button_disagree_user_policy.SetResponse( this.callback_button_disagree_user_policy );
	}

	#region Implementation of IWindow
	public WindowPriority Priority{get{ return WindowPriority.UserPolicy;}}
	public bool IsEnableControll{get{ return true;}}
	public void OnEscape()
	{
		// The back key runs the disagree action and also registers the disagree handler on its
		// button again.
		this.callback_button_disagree_user_policy();
	}
	#endregion
}
