/*
 * Runs the weapon attribute enhancement flow as a small state machine over one shared
 * ArmsCreateMenu. The player picks an attribute for the selected item, chooses how much to add and
 * confirms. The request is then sent, and the money screen and the new status are shown. Every
 * screen change goes through change_state, and each show_ method falls back to SelectAttribute
 * when the data it needs is missing. The selection, the cost and the server result are kept in
 * fields, and reset_parameter clears them each time the selection screen is drawn.
 */
using System.Collections.Generic;
using UnityEngine;
using Geo.Common;

//スプレッドシート上は「武器属性強化」に、コード上は「武器属性付与」に変更。
public class ArmsAttributeEnhanceSystem : IPlusMinusValueUser
{
	/// <summary>
	/// Shared menu that every screen draws into; it is only assigned when the constructor gets a
	/// non-null menu.
	/// </summary>
	private readonly ArmsCreateMenu ui_menu;
	/// <summary>
	/// Passed to the target item pickup view each time the selection screen is drawn.
	/// </summary>
	private CommonButton.CommonCallback cancel_calllback;

	/// <summary>
	/// Item being enhanced; UpdateInventory replaces it with the latest copy from the bag or
	/// garage, matched by uniqueID.
	/// </summary>
	private InventoryItemParameter selected_arms;
	/// <summary>
	/// None means no attribute is chosen yet, and show_confirm_enhance treats that as a reason to
	/// go back to selection.
	/// </summary>
	private GameParameter.ArmsAttributeEnhanceType selected_attribute;
	/// <summary>
	/// Cost and before/after values built in OnChangeValue and reused by the confirm and money
	/// result screens.
	/// </summary>
	private AttributeEnhanceParameter enhance_parameter;
	/// <summary>
	/// Amount to add on top of the current enhancement, not the target value; on_select_confirm_yes
	/// adds the two.
	/// </summary>
	private int enhance_value;
	/// <summary>
	/// Master row for the chosen attribute; null sends show_decide_enhance back to selection and
	/// makes OnChangeValue return early.
	/// </summary>
	private ArmsAttributeEnhanceMaterialMaster attribute_master;
	/// <summary>
	/// Item returned by the server after a successful enhancement; both result screens require it
	/// to be non-null.
	/// </summary>
	private InventoryItemParameter enhanced_item_param;

	private readonly Color32 COLOR_TITLE = new Color32(205, 130, 65, 255);
	/// <summary>
	/// Attribute order per category is also the button order in the selector, and
	/// on_select_attribute looks up the same array by the index it gets back. Blades have seven
	/// entries, which fits within the selector's eight buttons.
	/// </summary>
	private readonly GameParameter.ArmsAttributeEnhanceType[] A_BLADE_ATTRIBUTE = new GameParameter.ArmsAttributeEnhanceType[]
	{
		GameParameter.ArmsAttributeEnhanceType.Sunder,
		GameParameter.ArmsAttributeEnhanceType.Crush,
		GameParameter.ArmsAttributeEnhanceType.Pierce,
		GameParameter.ArmsAttributeEnhanceType.Fire,
		GameParameter.ArmsAttributeEnhanceType.Ice,
		GameParameter.ArmsAttributeEnhanceType.Thunder,
		GameParameter.ArmsAttributeEnhanceType.God
	};
	/// <summary>
	/// Guns have no Sunder, so index 0 here is Crush, while for blades it is Sunder.
	/// </summary>
	private readonly GameParameter.ArmsAttributeEnhanceType[] A_GUN_ATTRIBUTE = new GameParameter.ArmsAttributeEnhanceType[]
	{
		GameParameter.ArmsAttributeEnhanceType.Crush,
		GameParameter.ArmsAttributeEnhanceType.Pierce,
		GameParameter.ArmsAttributeEnhanceType.Fire,
		GameParameter.ArmsAttributeEnhanceType.Ice,
		GameParameter.ArmsAttributeEnhanceType.Thunder,
		GameParameter.ArmsAttributeEnhanceType.God
	};
	/// <summary>
	/// Shields offer PhysicalDefense in place of the physical attack types.
	/// </summary>
	private readonly GameParameter.ArmsAttributeEnhanceType[] A_SHIELD_ATTRIBUTE = new GameParameter.ArmsAttributeEnhanceType[]
	{
		GameParameter.ArmsAttributeEnhanceType.PhysicalDefense,
		GameParameter.ArmsAttributeEnhanceType.Fire,
		GameParameter.ArmsAttributeEnhanceType.Ice,
		GameParameter.ArmsAttributeEnhanceType.Thunder,
		GameParameter.ArmsAttributeEnhanceType.God
	};

	/// <summary>
	/// Each state maps to one show_ method in change_state; screens only switch through
	/// change_state.
	/// </summary>
	private enum MenuState
	{
		SelectAttribute,
		DecideEnhance,
		ConfirmEnhance,
		ResultMoney,
		ResultStatus
	}

	//-------------------------------------------------
	/// <summary> コンストラクタ </summary>
	//-------------------------------------------------
	public ArmsAttributeEnhanceSystem(ArmsCreateMenu _ui_menu, CommonButton.CommonCallback _cancel_callback)
	{
		// With a null menu, the object is left with no menu and no cancel callback.
		if(_ui_menu == null)
		{
			return;
		}

		this.ui_menu = _ui_menu;
		this.cancel_calllback = _cancel_callback;
	}

	//-------------------------------------------------
	/// <summary> 処理中に来たインベントリ更新情報からインベントリを更新し、表示も更新 </summary>
	//-------------------------------------------------
	public void UpdateInventory()
	{
		//選択中のアイテムがなければ処理なし
		if(this.selected_arms == null)
		{
			return;
		}
		
		// Looks in the bag first and then in the garage, since the item may sit in either.
		InventoryItemParameter new_item_param = SingletonDeletable<InventoryDataManager>.Instance.InventoryItem(GameParameter.InventoryType.Bag, this.selected_arms.uniqueID);
		if(new_item_param == null)
		{
			new_item_param = SingletonDeletable<InventoryDataManager>.Instance.InventoryItem(GameParameter.InventoryType.Garage, this.selected_arms.uniqueID);
		}
		//インベントリデータが更新されて削除されていたら処理なし（事実上ありえない）
		if(new_item_param == null)
		{
			return;
		}
		// Keeps the fresh copy so that the enhancement values read later come from the updated
		// inventory.
		this.selected_arms = new_item_param;
		this.change_state(MenuState.SelectAttribute);
	}

	//-------------------------------------------------
	/// <summary> 選択アイテムがある状態で開始する場合に呼び出す </summary>
	//-------------------------------------------------
	public void Start(InventoryItemParameter _select_item)
	{
		this.selected_arms = _select_item;
		this.change_state(MenuState.SelectAttribute);
	}

	//-------------------------------------------------
	/// <summary> 状態を切り替える </summary>
	//-------------------------------------------------
	private void change_state(MenuState _next_state)
	{
		switch(_next_state)
		{
			case MenuState.SelectAttribute:
				// InventoryListReqDirty(true) reports whether it started a request; the selection
				// screen is drawn here only when no request was started.
				bool started_communication = SingletonDeletable<InventoryCommManager>.Instance.InventoryListReqDirty(true);
				if(started_communication == false)
				{
					this.show_select_attribute();
				}
				break;
			case MenuState.DecideEnhance:
				// The back fade is off while picking a value and on for the popup windows of the
				// later states.
				this.ui_menu.SetVisibleBackFade(false);
				this.show_decide_enhance();
				break;
			case MenuState.ConfirmEnhance:
				this.ui_menu.SetVisibleBackFade(true);
				this.show_confirm_enhance();
				break;
			case MenuState.ResultMoney:
				this.ui_menu.SetVisibleBackFade(true);
				this.show_result_money();
				break;
			case MenuState.ResultStatus:
				this.ui_menu.SetVisibleBackFade(true);
				this.show_result_status();
				break;
		}
	}
	private void play_se_enter()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
	}
	private void play_se_cancel()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_CANCEL1);
	}

	//-------------------------------------------------
	/// <summary> 属性付与選択画面を表示 </summary>
	//-------------------------------------------------
	private void show_select_attribute()
	{
		this.ui_menu.SetVisibleBackFade(false);
		ui_menu.SetTitleText(TextDataManager.Instance.GetMenuTextData(WordsAndText.MenuTextID.TitleAttributeEnhance), this.COLOR_TITLE);
		ui_menu.SetButtonText(ArmsCreateMenu.ButtonType.Decide, TextDataManager.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Decide));
		// Decide is deactivated and then made visible, and it stays that way until the value
		// screen sets a callback on it.
		ui_menu.SetButtonDeactive(ArmsCreateMenu.ButtonType.Decide);
		ui_menu.SetButtonActive(ArmsCreateMenu.ButtonType.Decide, true);
		ui_menu.SetButtonActive(ArmsCreateMenu.ButtonType.Preview, false);
		ui_menu.SetItemScrollActive(false);
		ui_menu.SetCategoryAndSortButtonActive(false);
		ui_menu.SetActiveDetail(false);
		//「対象の武器・防具」を表示
		ui_menu.TargetArmsPickupViewVisible(true);
		ui_menu.SetTargetArmsPickupView(TextDataManager.Instance.GetMenuTextData(WordsAndText.MenuTextID.TargetArms), this.selected_arms, this.cancel_calllback);
		//属性付与の情報は非表示に
		ui_menu.SetAttributeEnhanceValueVisible(false);
		//属性付与の選択UIを表示
		this.setting_attribute_selector();
		//各パラメータをリセット
		this.reset_parameter();
	}
	/// <summary>
	/// Fills the selector with labels for the item's category; for any category other than blades,
	/// guns or shields the selector is shown but left unfilled.
	/// </summary>
	private void setting_attribute_selector()
	{
		if(this.selected_arms == null)
		{
			return;
		}

		ui_menu.ShowAttributeSelector(true);
		GameParameter.ArmsAttributeEnhanceType[] a_attribute = null;
		switch(this.selected_arms.masterData.ArmsCategory)
		{
			case GameParameter.ArmsCategory.Blades:
				a_attribute = this.A_BLADE_ATTRIBUTE;
				break;
			case GameParameter.ArmsCategory.Guns:
				a_attribute = this.A_GUN_ATTRIBUTE;
				break;
			case GameParameter.ArmsCategory.Shields:
				a_attribute = this.A_SHIELD_ATTRIBUTE;
				break;
		}
		if(a_attribute == null)
		{
			return;
		}
		List<string> list_text = new List<string>();
		for(int j = 0; j < a_attribute.Length; j++)
		{
			list_text.Add(get_attribute_text_selector(a_attribute[j]));
		}
		// Labels are added in array order, so selector index j maps back to a_attribute[j] in
		// on_select_attribute.
		ui_menu.SetAttributeSelector(list_text.ToArray(), this.on_select_attribute, TextDataManager.Instance.GetMenuTextData(WordsAndText.MenuTextID.SelectAttribute));
		ui_menu.ResetAttributeSelector();
	}
	//属性を選択した時のコールバック
	private void on_select_attribute(int _attribute_id)
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_SELECT1);
		if(this.selected_arms == null)
		{
			return;
		}
		// Rebuilds the same category array as setting_attribute_selector so that the index
		// resolves to the attribute that was shown; for a gun, index 2 gives Fire.
		GameParameter.ArmsAttributeEnhanceType[] a_attribute = null;
		switch(this.selected_arms.masterData.ArmsCategory)
		{
			case GameParameter.ArmsCategory.Blades:
				a_attribute = this.A_BLADE_ATTRIBUTE;
				break;
			case GameParameter.ArmsCategory.Guns:
				a_attribute = this.A_GUN_ATTRIBUTE;
				break;
			case GameParameter.ArmsCategory.Shields:
				a_attribute = this.A_SHIELD_ATTRIBUTE;
				break;
		}
		if(a_attribute == null)
		{
			return;
		}
		// An index past the array end, such as 6 for a shield with five entries, is ignored.
		if(a_attribute.Length <= _attribute_id)
		{
			return;
		}
		this.selected_attribute = a_attribute[_attribute_id];
		// A missing master row leaves this null, and show_decide_enhance then returns to the
		// selection screen.
		this.attribute_master = MasterDataManager.armsEnhanceMaterialMaster.Find(this.selected_attribute);

		this.change_state(MenuState.DecideEnhance);
	}
	/// <summary>
	/// Returns the selector button label; an attribute without a case gets an empty string.
	/// </summary>
	private static string get_attribute_text_selector(GameParameter.ArmsAttributeEnhanceType _type)
	{
		switch(_type)
		{
			case GameParameter.ArmsAttributeEnhanceType.Sunder: return TextDataManager.Instance.GetMenuTextData(WordsAndText.MenuTextID.AttributeSunder);
			case GameParameter.ArmsAttributeEnhanceType.Crush: return TextDataManager.Instance.GetMenuTextData(WordsAndText.MenuTextID.AttributeCrush);
			case GameParameter.ArmsAttributeEnhanceType.Pierce: return TextDataManager.Instance.GetMenuTextData(WordsAndText.MenuTextID.AttributePierce);
			case GameParameter.ArmsAttributeEnhanceType.PhysicalDefense: return TextDataManager.Instance.GetMenuTextData(WordsAndText.MenuTextID.AttributePhysicalDefence);
			case GameParameter.ArmsAttributeEnhanceType.Fire: return TextDataManager.Instance.GetMenuTextData(WordsAndText.MenuTextID.AttributeFire);
			case GameParameter.ArmsAttributeEnhanceType.Ice: return TextDataManager.Instance.GetMenuTextData(WordsAndText.MenuTextID.AttributeIce);
			case GameParameter.ArmsAttributeEnhanceType.Thunder: return TextDataManager.Instance.GetMenuTextData(WordsAndText.MenuTextID.AttributeThunder);
			case GameParameter.ArmsAttributeEnhanceType.God: return TextDataManager.Instance.GetMenuTextData(WordsAndText.MenuTextID.AttributeGod);
			default: return string.Empty;
		}
	}
	/// <summary>
	/// Returns the shorter attribute name used in the confirm window; PhysicalDefense uses the
	/// BaseDefense text.
	/// </summary>
	private static string get_attribute_text(GameParameter.ArmsAttributeEnhanceType _type)
	{
		switch(_type)
		{
			case GameParameter.ArmsAttributeEnhanceType.Sunder: return TextDataManager.Instance.GetMenuTextData(WordsAndText.MenuTextID.Sunder);
			case GameParameter.ArmsAttributeEnhanceType.Crush: return TextDataManager.Instance.GetMenuTextData(WordsAndText.MenuTextID.Crush);
			case GameParameter.ArmsAttributeEnhanceType.Pierce: return TextDataManager.Instance.GetMenuTextData(WordsAndText.MenuTextID.Pierce);
			case GameParameter.ArmsAttributeEnhanceType.PhysicalDefense: return TextDataManager.Instance.GetMenuTextData(WordsAndText.MenuTextID.BaseDefense);
			case GameParameter.ArmsAttributeEnhanceType.Fire: return TextDataManager.Instance.GetMenuTextData(WordsAndText.MenuTextID.Fire);
			case GameParameter.ArmsAttributeEnhanceType.Ice: return TextDataManager.Instance.GetMenuTextData(WordsAndText.MenuTextID.Ice);
			case GameParameter.ArmsAttributeEnhanceType.Thunder: return TextDataManager.Instance.GetMenuTextData(WordsAndText.MenuTextID.Thunder);
			case GameParameter.ArmsAttributeEnhanceType.God: return TextDataManager.Instance.GetMenuTextData(WordsAndText.MenuTextID.God);
			default: return string.Empty;
		}
	}
	/// <summary>
	/// Called at the end of each selection screen so that no earlier choice, cost or result carries
	/// into the next round.
	/// </summary>
	private void reset_parameter()
	{
		//属性付与に関する情報を初期化
		this.selected_attribute = GameParameter.ArmsAttributeEnhanceType.None;
		this.enhance_parameter = new AttributeEnhanceParameter();
		this.enhance_value = 0;
		this.attribute_master = null;
		this.enhanced_item_param = null;
	}

	//-------------------------------------------------
	/// <summary> ここからはDecideAttributeの画面 </summary>
	//-------------------------------------------------
	/// <summary> 属性付与画面の表示 </summary>
	//-------------------------------------------------
	private void show_decide_enhance()
	{
		if(this.attribute_master == null)
		{
			this.change_state(MenuState.SelectAttribute);
			return;
		}

		//猫石のItemIconParamと名前を拾って表示
		ItemIconParam nekoseki_param = ItemIconParam.INVALID_PARAM;
		string name = string.Empty;
		for(int i = 0; i < this.attribute_master.MaterialIds.Length; i++)
		{
			GameParameter.ArmsAttributeEnhanceMaterial material = this.attribute_master.MaterialIds[i];
			if(material.MaterialType == GameParameter.ArmsAttributeEnhanceMaterialType.Material_S)
			{
				// Temporary item built only to read its icon and name; it has uniqueID 0 and is
				// not stored.
				InventoryItemParameter nekoseki_inventory = new InventoryItemParameter(0L, material.ItemMasterId, 0, ItemInventoryType.Bag, true);
				nekoseki_param = nekoseki_inventory.iconParam;
				name = nekoseki_inventory.Name;
				break;
			}
		}

		// The callback is set here, and OnChangeValue later enables or disables the button as the
		// value changes.
		ui_menu.SetButtonCallback(ArmsCreateMenu.ButtonType.Decide, this.on_press_decide_button, 0);
		ui_menu.SetAttributeEnhanceValueVisible(true);
		// Registers this object so that the menu calls OnChangeValue when the amount changes.
		ui_menu.SetEnhanceValueEventReceiver(this);
		// The most that can still be added is the master maximum minus what is already enhanced; a
		// maximum of 50 with 20 already added allows up to 30.
		int enhance_target_max_value = this.selected_arms.masterData.MaxArmsEnhanceAttributeData.Find(this.selected_attribute);
		enhance_target_max_value -= this.selected_arms.armsAttributeCollection.EnhanceAttribute.GetValue(this.selected_attribute);
		ui_menu.SettingAttributeEnhanceVelue(enhance_target_max_value, this.attribute_master.GetItemIconParam(), this.attribute_master.GetItemName(), nekoseki_param, name);
	}
	//属性値が変更された時に呼び出されるコールバック
	public void OnChangeValue(int _value)
	{
		if(this.attribute_master == null)
		{
			return;
		}
		// Each change recomputes the whole cost from scratch; nothing carries over between calls.
		this.enhance_value = _value;
		int enhanced_value = this.selected_arms.armsAttributeCollection.EnhanceAttribute.GetValue(this.selected_attribute);
		//強化回数と値段を計算
		GameParameter.ArmsAttributeEnhanceCostItemAmount item_amount;
		int fc_amount = 0;
		// Cost covers the step from the current enhancement to current plus the chosen amount, for
		// example 20 to 25 when 5 is chosen. It also depends on item rank and IsBilling.
		MasterDataManager.armsEnhanceMaster.CalcAmountAndPrice(enhanced_value, enhanced_value + _value, (int)this.selected_arms.itemRank, this.selected_arms.masterData.IsBilling, out item_amount, out fc_amount);
		//計算した値を格納
		int current_max = this.selected_arms.armsAttributeCollection.TotalAttribute.GetValue(this.selected_attribute);
		// Captures the credit held right now; the money result screen later shows this same
		// figure.
		this.enhance_parameter = new AttributeEnhanceParameter(this.selected_arms.masterData.ArmsCategory, current_max, current_max + _value, SingletonMonoBehaviour<CreditManager>.Instance.taldavexCredit, fc_amount);
		//要求素材の数をセットするパラメータを作成する
		for(int i = 0; i < this.attribute_master.MaterialIds.Length; i++)
		{
			GameParameter.ArmsAttributeEnhanceMaterial material = this.attribute_master.MaterialIds[i];
			//持ってるアイテムの数を拾う
			int hasAmount = SingletonDeletable<InventoryDataManager>.Instance.GetInventoryHasAmount(GameParameter.InventoryType.Bag, material.ItemMasterId);
			hasAmount += SingletonDeletable<InventoryDataManager>.Instance.GetInventoryHasAmount(GameParameter.InventoryType.Garage, material.ItemMasterId);
			this.enhance_parameter.SetMaterial(material.MaterialType, hasAmount, item_amount.Find(material.MaterialType));
		}
		ui_menu.SetAttributeCostParameter(this.enhance_parameter);
		//値が0より大きく強化可能ならボタンをアクティブにする
		if(ui_menu.GetAttributeEnhanceValue() > 0 && this.enhance_parameter.IsCanEnhance())
		{
			ui_menu.SetButtonCallback(ArmsCreateMenu.ButtonType.Decide, this.on_press_decide_button, 0);
		}
		else
		{
			ui_menu.SetButtonDeactive(ArmsCreateMenu.ButtonType.Decide);
		}
	}
	//強化ボタンを押した時のコールバック
	private void on_press_decide_button(int _kickback_id)
	{
		this.play_se_enter();
		this.change_state(MenuState.ConfirmEnhance);
	}

	//-------------------------------------------------
	/// <summary> 属性付与確認画面の表示 </summary>
	//-------------------------------------------------
	private void show_confirm_enhance()
	{
		// Guards the case where the flow reaches this screen without an item or an attribute.
		if(this.selected_arms == null || this.selected_attribute == GameParameter.ArmsAttributeEnhanceType.None)
		{
			this.change_state(MenuState.SelectAttribute);
			return;
		}

		//アイテム情報を下に表示しないバージョンのCaptionAndButtonWindowParameterを作成
		CaptionAndButtonWindowParameter caption_parameter = new CaptionAndButtonWindowParameter();
		caption_parameter.AddButtonParameter(TextDataManager.Instance.GetChoiceText(WordsAndText.ChoiceTextID.No), this.on_select_confirm_no, true);
		caption_parameter.AddButtonParameter(TextDataManager.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Yes), this.on_select_confirm_yes, false);
		caption_parameter.SetCaption(TextDataManager.Instance.GetMenuTextData(WordsAndText.MenuTextID.ConfirmArmsEnhance));
		caption_parameter.SetLabel(TextDataManager.Instance.GetMenuTextData(WordsAndText.MenuTextID.ResultImprove), CaptionAndButtonWindow.LabelType.Normal);
		//強化ウィンドウの表示情報を作成
		ForgeWindowParameter window_paremeter = new ForgeWindowParameter(ForgeWindow.ShowType.ShowEnhanceConfirm);
		window_paremeter.SetItemParameter(this.selected_arms);
		window_paremeter.SetCaptionAndButtonWindowParameter(caption_parameter);
		// Credit values get thousands separators, so 12345 becomes 12,345; the third text is empty
		// on this screen.
		window_paremeter.SetText(this.enhance_parameter.hasFC.ToString("#,0"), this.enhance_parameter.needFC.ToString("#,0"), string.Empty);
		// The last argument is true only for guns.
		window_paremeter.SetAttributeEnhanceParam(get_attribute_text(this.selected_attribute), this.enhance_parameter.paramBefore, this.enhance_parameter.paramAfter, this.enhance_parameter.armsCategory == GameParameter.ArmsCategory.Guns);
		//ウィンドウを表示
		this.ui_menu.ShowForgeWindow(window_paremeter);
	}
	private void on_select_confirm_yes()
	{
		this.play_se_enter();
		//ここでウインドウ表示
		SingletonMonoBehaviour<UILoadingManager>.Instance.Show();
		//通信を実行
		int afterValue = this.selected_arms.armsAttributeCollection.EnhanceAttribute.GetValue(this.selected_attribute) + this.enhance_value;
		SingletonMonoBehaviour<ForgeCommManager>.Instance.RequestArmsAttributeEnhance(this.selected_arms.uniqueID, this.selected_attribute, (short)afterValue, this.on_responce_enhance);
	}
	private void on_select_confirm_no()
	{
		this.play_se_cancel();
		this.change_state(MenuState.DecideEnhance);
	}

	//-------------------------------------------------
	/// <summary> 属性付与実行結果を受け取った時の処理 </summary>
	//-------------------------------------------------
	private void on_responce_enhance(ReqResTimeoutResult _result, Geo.Common.Packet.ArmsAttributeEnhanceRes _enhance_res)
	{
		// The loading overlay shown in on_select_confirm_yes is hidden, and the inventory is
		// marked dirty, before the result is checked, so both happen on failure too.
		SingletonMonoBehaviour<UILoadingManager>.Instance.Hide();
		SingletonDeletable<InventoryCommManager>.Instance.AddDirtyFlag(InventoryDirtyFlag.All);
		//結果が失敗時は終了
		if(_enhance_res == null || _enhance_res.Result != Geo.Common.Packet.ArmsAttributeEnhanceRes.ResultCode.Success)
		{
			// A null response or any code other than Success returns to selection without a
			// message.
			this.change_state(MenuState.SelectAttribute);
			return;
		}

		// The result item is built from the server's parameter as a bag item and drives both
		// result screens.
		this.enhanced_item_param = new InventoryItemParameter(_enhance_res.ItemParameter, GameParameter.InventoryType.Bag);
		this.change_state(MenuState.ResultMoney);
	}

	//-------------------------------------------------
	/// <summary> 属性付与終了時の所持お金表示画面 </summary>
	//-------------------------------------------------
	private void show_result_money()
	{
		// Without a server result there is nothing to show, so the flow restarts at selection.
		if(this.enhanced_item_param == null)
		{
			this.change_state(MenuState.SelectAttribute);
			return;
		}
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_STRENG);

		//ButtonParameter
		CaptionAndButtonWindowParameter caption_parameter = new CaptionAndButtonWindowParameter();
		caption_parameter.AddButtonParameter(TextDataManager.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Next), this.on_select_result_money_next, true);
		caption_parameter.SetCaption(TextDataManager.Instance.GetMenuTextData(WordsAndText.MenuTextID.FinishAttributeEnhance));
		caption_parameter.SetLabel(TextDataManager.Instance.GetMenuTextData(WordsAndText.MenuTextID.ResultImprove), CaptionAndButtonWindow.LabelType.Normal);
		ForgeWindowParameter window_paremeter = new ForgeWindowParameter(ForgeWindow.ShowType.MoneyEnd);
		window_paremeter.SetItemParameter(this.enhanced_item_param);
		window_paremeter.SetCaptionAndButtonWindowParameter(caption_parameter);
		// Remaining credit is derived from the values captured in OnChangeValue; 10000 held and
		// 2500 needed shows 7,500.
		window_paremeter.SetText(this.enhance_parameter.hasFC.ToString("#,0"), this.enhance_parameter.needFC.ToString("#,0"), (this.enhance_parameter.hasFC - this.enhance_parameter.needFC).ToString("#,0"));
		ui_menu.ShowForgeWindow(window_paremeter);
	}
	private void on_select_result_money_next()
	{
		this.play_se_enter();
		this.change_state(MenuState.ResultStatus);
	}

	//-------------------------------------------------
	/// <summary> 属性付与終了時の変更後ステータス表示画面 </summary>
	//-------------------------------------------------
	private void show_result_status()
	{
		if(this.enhanced_item_param == null)
		{
			this.change_state(MenuState.SelectAttribute);
			return;
		}
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_VO_FORGE_COMP1);

		//ButtonParameter
		CaptionAndButtonWindowParameter caption_parameter = new CaptionAndButtonWindowParameter();
		caption_parameter.AddButtonParameter(TextDataManager.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Close), this.on_select_result_status_close, true);
		caption_parameter.SetCaption(TextDataManager.Instance.GetMenuTextData(WordsAndText.MenuTextID.FinishAttributeEnhance));
		caption_parameter.SetLabel(TextDataManager.Instance.GetMenuTextData(WordsAndText.MenuTextID.ResultImprove), CaptionAndButtonWindow.LabelType.Normal);
		ForgeWindowParameter window_paremeter = new ForgeWindowParameter(ForgeWindow.ShowType.AttributeEnhanceStatus);
		window_paremeter.SetItemParameter(this.enhanced_item_param);
		window_paremeter.SetCaptionAndButtonWindowParameter(caption_parameter);
		ui_menu.ShowForgeWindow(window_paremeter);
	}
	private void on_select_result_status_close()
	{
		this.play_se_enter();
		// Closing returns to selection for the same item, which resets every parameter for another
		// round.
		this.change_state(MenuState.SelectAttribute);
	}
}
