/*
 * Fills a fixed set of inspector-assigned dismantle result rows from an item array. Row i shows
 * item i's icon, name and success rate, and rows without a matching non-null item are hidden;
 * SetVisible toggles the whole list.
 */
using UnityEngine;
using UnityEngine.UI;
using WordsAndText;

public class DetailListDismantle : MonoBehaviour
{
	#region Field_inspector

	[SerializeField]
	private GameObject root_obj;

	[SerializeField]
	private DismantleRecord[] a_dismantle_item;

	#endregion


	#region Method_public

	public void SetVisible(bool _is_active)
	{
		this.root_obj.SetActive(_is_active);
	}

	//--------------------------------
	public void SetResultItem(InventoryItemParameter[] _a_item)
	{
		for (int i = 0, max = a_dismantle_item.Length; i < max; ++i)
		{
			DismantleRecord record = a_dismantle_item[i];
			// A null array hides every row; items beyond the row count are ignored.
			if (_a_item == null ||
				_a_item.Length <= i ||
				_a_item[i] == null)
			{
				record.rootObject.SetActive(false);
				continue;
			}
			InventoryItemParameter itemParam = _a_item[i];
			record.itemIcon.SetIcon(itemParam.iconParam);
			record.textName.text = itemParam.Name;
			record.textRate.color = get_success_rate_color(itemParam.successRate);
			record.textRate.text = get_success_rate_string(itemParam.successRate);
			record.rootObject.SetActive(true);
		}
	}

	#endregion


	#region Method_static_private

	private static Color32 get_success_rate_color(float _rate)
	{
		// Opaque white whatever the rate.
		return new Color32(255, 255, 255, 255);
	}

	private static string get_success_rate_string(float _rate)
	{
		// The rate is a fraction floored to a whole percent, so 0.756 gives 75, followed by the
		// localized percent symbol.
		int rate = Mathf.FloorToInt(_rate * 100);
		return string.Format("{0}{1}", rate, Singleton<TextDataManager>.Instance.GetSymbolText(SymbolTextID.Percent));
	}

	#endregion


	#region Class_method

	[System.Serializable]
	private class DismantleRecord
	{
		#region Field_inspector

		[SerializeField]
		public GameObject rootObject;
		[SerializeField]
		public ItemIcon itemIcon;
		[SerializeField]
		public Text textName;
		[SerializeField]
		public Text textRate;

		#endregion
	}

	#endregion
}
