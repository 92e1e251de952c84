/*
 * Shows up to ten gasha results in fixed slots and closes them with a single button. Callers run
 * Init to hide every slot, then call SetItemData with the drawn item ids, which fills slots in
 * array order, and register a close callback with SetCallbackOnTapCommonButtonClose. Start sets
 * the localized title and button label and wires the button to on_tap_common_button_close, which
 * resets every visible slot before running the callback. Slots are resolved by index through
 * get_result_item, so the ten serialized slot fields are the list's whole capacity.
 */
using Mst;
using UnityEngine;
using UnityEngine.UI;

public class GashaResultList : MonoBehaviour {

	/* =========================================================================================================== 
	*		SerializeField
	* =========================================================================================================== */
	[SerializeField]
	Text text_title;

	/// <summary>
	/// Ten fixed slots: get_result_item maps index 0 to result_item_1 through index 9 to
	/// result_item_10.
	/// </summary>
	[SerializeField]
	GashaResultListItem result_item_1;
	[SerializeField]
	GashaResultListItem result_item_2;
	[SerializeField]
	GashaResultListItem result_item_3;
	[SerializeField]
	GashaResultListItem result_item_4;
	[SerializeField]
	GashaResultListItem result_item_5;
	[SerializeField]
	GashaResultListItem result_item_6;
	[SerializeField]
	GashaResultListItem result_item_7;
	[SerializeField]
	GashaResultListItem result_item_8;
	[SerializeField]
	GashaResultListItem result_item_9;
	[SerializeField]
	GashaResultListItem result_item_10;

	[SerializeField]
	CommonButton common_button_close;
	[SerializeField]
	Text text_common_button_close;

	/* =========================================================================================================== 
	*		Member
	* =========================================================================================================== */
	System.Action callback_on_tap_common_button_close;

	/* =========================================================================================================== 
	*		システム関数
	* =========================================================================================================== */
	void Awake()
	{

	}
	void Start()
	{
		// Both texts are read from TextDataManager once in Start, not on each Init.
		text_title.text = TextDataManager.Instance.GetMenuTextData(WordsAndText.MenuTextID.GashaResultListTitle);

		text_common_button_close.text = TextDataManager.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Back);

		//==============================
		// イベント設定
		//==============================
		common_button_close.SetResponse(on_tap_common_button_close);
	}
	void Update()
	{

	}

	/* =========================================================================================================== 
	*		初期化
	* =========================================================================================================== */
	public void Init()
	{
		// Hides every slot. SetItemData only activates slots and never hides them, so Init must
		// run before a draw with fewer results than the last one, or slots from that earlier draw
		// stay visible.
		result_item_1.gameObject.SetActive(false);
		result_item_2.gameObject.SetActive(false);
		result_item_3.gameObject.SetActive(false);
		result_item_4.gameObject.SetActive(false);
		result_item_5.gameObject.SetActive(false);
		result_item_6.gameObject.SetActive(false);
		result_item_7.gameObject.SetActive(false);
		result_item_8.gameObject.SetActive(false);
		result_item_9.gameObject.SetActive(false);
		result_item_10.gameObject.SetActive(false);

		common_button_close.SetDestinationColor();
	}

	/* =========================================================================================================== 
	*		サーバーで抽選した結果をセットする
	* =========================================================================================================== */
	public void SetItemData(int[] _item_master_ids)
	{
		// Slot i takes id i. Ids past the tenth find no slot and are skipped: with 12 ids, indices
		// 10 and 11 return null and only the first ten show. An empty array shows nothing.
		for(int i = 0; i < _item_master_ids.Length; ++i) {
			GashaResultListItem item = get_result_item(i);
			if(item == null) continue;

			item.gameObject.SetActive(true);
			item.SetItemMasterData(_item_master_ids[i]);
		}
	}

	/* =========================================================================================================== 
	*		閉じるボタンを押したときに呼ばれるコールバック
	* =========================================================================================================== */
	public void SetCallbackOnTapCommonButtonClose(System.Action _callback_on_tap_common_button_close)
	{
		callback_on_tap_common_button_close = _callback_on_tap_common_button_close;
	}

	/* =========================================================================================================== 
	*		プロトタイプ宣言
	* =========================================================================================================== */
	GashaResultListItem get_result_item(int _index)
	{
		// Any index outside 0 to 9, negatives included, falls through to null, which SetItemData
		// treats as no slot.
		switch(_index) {
			case 0: return result_item_1;
			case 1: return result_item_2;
			case 2: return result_item_3;
			case 3: return result_item_4;
			case 4: return result_item_5;
			case 5: return result_item_6;
			case 6: return result_item_7;
			case 7: return result_item_8;
			case 8: return result_item_9;
			case 9: return result_item_10;
		}
		return null;
	}

	/* =========================================================================================================== 
	*		イベント
	* =========================================================================================================== */
	void on_tap_common_button_close()
	{
		// Only active slots are reset to their neutral look. Nothing is hidden here; the next Init
		// does that.
		if(result_item_1.gameObject.activeSelf) result_item_1.Init();
		if(result_item_2.gameObject.activeSelf) result_item_2.Init();
		if(result_item_3.gameObject.activeSelf) result_item_3.Init();
		if(result_item_4.gameObject.activeSelf) result_item_4.Init();
		if(result_item_5.gameObject.activeSelf) result_item_5.Init();
		if(result_item_6.gameObject.activeSelf) result_item_6.Init();
		if(result_item_7.gameObject.activeSelf) result_item_7.Init();
		if(result_item_8.gameObject.activeSelf) result_item_8.Init();
		if(result_item_9.gameObject.activeSelf) result_item_9.Init();
		if(result_item_10.gameObject.activeSelf) result_item_10.Init();

		// The callback is optional; with none set, a tap only resets the slots.
		if(callback_on_tap_common_button_close != null) callback_on_tap_common_button_close();

		// The handler is registered again after the callback has run, so the close button ends up
		// wired to this method whatever the callback did to its response.
		common_button_close.SetResponse(on_tap_common_button_close);
	}
}
