/*
 * Runs the order-result window. Awake fills the localized labels, sets the value text to 0 and, in
 * the result tutorial, opens its explanation panel. Reset wires the buttons. A next press only
 * raises a flag that callers poll through isPageNext. A sell press is passed to the user given to
 * Initialize. OnDestroy closes the explanation if it is still open.
 */
using UnityEngine;
using UnityEngine.UI;

public class OrderResultOrderBaseWindow : MonoBehaviour {

	[SerializeField] Text get_label_text = null;
	[SerializeField] Text get_fc_value_text = null;
	[SerializeField] CommonButton button_next = null;
	[SerializeField] Text button_next_text = null;
	[SerializeField] CommonButton button_sell = null;
	[SerializeField] Text button_sell_text = null;

	bool is_page_next = false;
	IOrderResultOrderBaseWindowUser user = null;

	public void Awake()
	{
		get_label_text.text = Singleton<TextDataManager>.Instance.GetOrderMenuTextData( WordsAndText.OrderMenuID.ResultGet );
		button_next_text.text = Singleton<TextDataManager>.Instance.GetOrderMenuTextData( WordsAndText.OrderMenuID.ResultButtonNext );
		button_sell_text.text = Singleton<TextDataManager>.Instance.GetOrderMenuTextData( WordsAndText.OrderMenuID.ResultSellButton );
		get_fc_value_text.text = 0.ToString();

		if( OrderCommon.isOrderResultTutorial )
		{
			SingletonMonoBehaviour<UIExplanationManager>.Instance.Open( UIExplanationManager.ExplanationType.OrderResult );
		}
	}

	public void Initialize( IOrderResultOrderBaseWindowUser _user )
    {
		user = _user;
    }

	public void Show()
	{
		this.gameObject.SetActive( true );
    }

	void Update()
	{
	}

	public void Reset()
	{
		// Clears the flag so a caller polling isPageNext waits for a new press before moving on.
		is_page_next = false;

		button_next.SetResponse( this.on_page_next );
		// In the tutorial the sell button is disabled, and the explanation manager is triggered
		// instead of wiring on_sell.
		if (OrderCommon.isOrderResultTutorial)
		{
			button_sell.SetDeactive();
			SingletonMonoBehaviour<UIExplanationManager>.Instance.Trigger();
		}
		else
		{
			button_sell.SetResponse( this.on_sell );
		}
	}

	public bool
	isPageNext
	{
		get{ return is_page_next; }
	}

	void
	on_page_next()
	{
		is_page_next = true;
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_ENTER1 );
	}

	void on_sell()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_ENTER1 );
		button_sell.SetResponse( this.on_sell );
		// If Initialize was never called, a sell press only plays the sound.
		if( user != null ) user.OnSellButton();
    }

	public void SetUseSellButton( bool _use )
	{
		button_sell.gameObject.SetActive( _use );
	}

	public void OnDestroy()
	{
		// Only closes the panel when it is open.
		if (SingletonMonoBehaviour<UIExplanationManager>.Instance.IsOpen())
		{
			SingletonMonoBehaviour<UIExplanationManager>.Instance.Close();
		}
	}
}
