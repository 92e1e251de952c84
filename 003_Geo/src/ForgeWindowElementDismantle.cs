/*
 * Lists dismantle results in a fixed set of inspector-wired slots and makes each slot's get text
 * blink. SetItem fills the slots by index from the item array, hides the unused ones, and colors
 * name and amount by whether the amount is positive. Update builds the blink animation lazily, on
 * the first frame the root is active, and advances it on every active frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ForgeWindowElementDismantle : MonoBehaviour {
	private const float BLINK_ANIMATION_INTERVAL = 0.5f;

	[SerializeField]
	private GameObject rootObject;
	/// <summary>
	/// Created lazily in Update, so it exists only after the panel has been active once.
	/// </summary>
	private BlinkAlphaAnimation alpha_animation;

	private static readonly Color32 color_enable = new Color32 (255, 245, 210, 255);
	private static readonly Color32 color_disable = new Color32 (225, 40, 40, 255);


	[SerializeField]
	private DismantleItemUI[] a_item_ui = new DismantleItemUI[5];

	private void Update ()
	{
		if(null == rootObject)
		{
			return;
		}

		if(!rootObject.activeInHierarchy)
		{
			return;
		}


		// Built once, from the slots present at that moment: each textGet blinks its alpha between
		// 0 and 1 with a 0.5 interval.
		if(null == alpha_animation)
		{
			alpha_animation = new BlinkAlphaAnimation (BLINK_ANIMATION_INTERVAL);
			for(int i=0; i<a_item_ui.Length; ++i)
			{
				alpha_animation.AddAnimationParam (
					new BlinkAlphaAnimationParam<Graphic> (a_item_ui[i].textGet, 0.0f, 1.0f)
				);
			}
			alpha_animation.Init ();
		}

		alpha_animation.UpdateAnimation ();
	}



	public void SetItem (InventoryItemParameter[] _a_item)
	{
		for(int i=0; i<a_item_ui.Length; ++i)
		{
			// Slots without data are hidden: a null array, an index past the end of the array
			// (three items leave slots 3 and up hidden), or a null entry.
			if( null == _a_item )
			{
				a_item_ui[i].rootObject.SetActive (false);
				continue;
			}

			if( _a_item.Length <= i )
			{
				a_item_ui[i].rootObject.SetActive (false);
				continue;
			}

			if( null == _a_item[i] )
			{
				a_item_ui[i].rootObject.SetActive (false);
				continue;
			}

			InventoryItemParameter item_data = _a_item [i];
			
			DismantleItemUI parameter = a_item_ui [i];

			parameter.itemIcon.SetIcon (item_data.iconParam);
			parameter.textName.text = item_data.Name;

			// A positive amount shows the get text and uses the enable color; zero or a negative
			// amount hides the get text and uses the disable color.
			if(0 < item_data.Amount)
			{
				parameter.textGet.gameObject.SetActive(true);
				parameter.textGet.text = Singleton<TextDataManager>.Instance.GetMenuTextData (WordsAndText.MenuTextID.MissionRewardGetIcon);
				parameter.textAmount.color = color_enable;
				parameter.textName.color = color_enable;
			}
			else
			{
				parameter.textGet.gameObject.SetActive(false);
				parameter.textAmount.color = color_disable;
				parameter.textName.color = color_disable;
			}

			// NumOf is a format template that receives the amount as {0}; it is written in both
			// branches, so zero amounts are still shown.
			parameter.textAmount.text = string.Format (Singleton<TextDataManager>.Instance.GetMenuTextData (WordsAndText.MenuTextID.NumOf), item_data.Amount);
			parameter.rootObject.SetActive(true);
		}
	}

	public void SetVisible (bool _is_active)
	{
		rootObject.SetActive (_is_active);
	}

	[System.Serializable]
	private class DismantleItemUI
	{
		public GameObject rootObject;
		public Text textGet;
		public ItemIcon itemIcon;
		public Text textName;
		public Text textAmount;
	}
}
