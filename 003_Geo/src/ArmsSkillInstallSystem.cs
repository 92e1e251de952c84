/*
 * Drives the menu flow that moves the special skill of one owned weapon (the material) onto a
 * chosen target weapon. Start stores the target, and every screen change goes through
 * change_state, which sets the back fade and calls one show_ method. Button callbacks registered
 * by those methods call change_state again, so the flow runs material list, first-time help, slot
 * choice, coin confirm, skill confirm, server request, coin result, skill result, and back to the
 * list. The fields are shared state for one pass: reset_parameter clears them whenever the list is
 * redrawn, and later screens return to the list when data they need is null.
 */
using UnityEngine;
using Geo.Common.GameParameter;
using System.Collections.Generic;
using WordsAndText;

/// <summary>
/// 武器スキル継承システム.
/// </summary>
public class ArmsSkillInstallSystem
{
	/// <summary>
	/// メニュー状態.
	/// </summary>
	private enum MenuState
	{
		/// <summary>
		/// 素材武器選択.
		/// </summary>
		SelectMaterialArms,
		/// <summary>
		/// ヘルプ表示.
		/// </summary>
		ShowHelpMessaga,
		/// <summary>
		/// 継承する武器スキルを選択.
		/// </summary>
		SelectInstallArmsSkill,
		/// <summary>
		/// 所持アーマコイン確認.
		/// </summary>
		ConfirmMoney,
		/// <summary>
		/// 武器スキル継承確認.
		/// </summary>
		ConfirmArmsSkill,
		/// <summary>
		/// 所持アーマコイン結果.
		/// </summary>
		ResultMoney,
		/// <summary>
		/// 武器スキル継承結果.
		/// </summary>
		ResultArmsSkill,
	}

	/// <summary>
	/// ヘルプメッセージを表示状態か.
	/// </summary>
	private bool is_opend_help_message = false;

	/// <summary>
	/// UI.
	/// </summary>
	private readonly ArmsCreateMenu ui_menu = null;
	
	/// <summary>
	/// キャンセルボタンコールバック.
	/// </summary>
	private CommonButton.CommonCallback cancel_calllback = null;
	/// <summary>
	/// 継承させる武器.
	/// </summary>
	private InventoryItemParameter selected_arms = null;

	/// <summary>
	/// 継承後の武器スキル.
	/// </summary>
	private ArmsSkillCollection select_arms_skill;

	/// <summary>
	/// 候補の武器スキル.
	/// </summary>
	private EquipSkill[] array_propose_arms_skill = null;
	
	/// <summary>
	/// 一時パラメータ.
	/// </summary>
	private DetailSelectSkillInstall.SkillParameter parameter_container = null;

	/// <summary>
	/// 継承対象の武器.
	/// </summary>
	private InventoryItemParameter material_arms = null;

	/// <summary>
	/// 継承完了の武器.
	/// </summary>
	private InventoryItemParameter finish_installed_param = null;

	/// <summary>
	/// 武器スキルのタイトル色.
	/// </summary>
	private readonly Color32 COLOR_TITLE = new Color32(205, 130, 65, 255);

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	/// <param name="_ui_menu">武器メニューUI.</param>
	/// <param name="_cancel_callback">選択がキャンセルされたときのコールバック.</param>
	public ArmsSkillInstallSystem (ArmsCreateMenu _ui_menu, CommonButton.CommonCallback _cancel_callback)
	{
		// With a null menu the constructor returns at once, which leaves both ui_menu and the
		// cancel callback null.
		if (_ui_menu == null) {
			return;
		}
		ui_menu = _ui_menu;
		// Switches the menu's sub list to the skill-inherit layout once, at construction, before
		// show_select_material_arms fills any list.
		ui_menu.ChangeSubItemScrollType (ItemListType.InheritArmsSkill);
		cancel_calllback = _cancel_callback;
	}

	/// <summary>
	/// インベントリ情報を更新.
	/// </summary>
	public void UpdateInventory ()
	{
		// There is nothing to refresh until Start has stored a target.
		if (selected_arms == null) {
			return;
		}

		// Re-reads the target by unique ID so its skills reflect the latest inventory data,
		// searching the bag first and the garage only when the bag has no match. If neither holds
		// the item, the old object is kept and the screen is not redrawn.
		InventoryItemParameter arms_param = SingletonDeletable<InventoryDataManager>.Instance.InventoryItem (InventoryType.Bag, selected_arms.uniqueID);
		if (arms_param == null) {
			arms_param = SingletonDeletable<InventoryDataManager>.Instance.InventoryItem (InventoryType.Garage, selected_arms.uniqueID);
		}
		if (arms_param == null) {
			return;
		}
		selected_arms = arms_param;

		// メニュー再表示.
		change_state (MenuState.SelectMaterialArms);
	}

	/// <summary>
	/// 継承開始.
	/// </summary>
	/// <param name="_select_item">継承先の武器.</param>
	public void Start (InventoryItemParameter _select_item)
	{
		// The target must be stored before change_state, because the material filter and the
		// target pickup view both read selected_arms.
		selected_arms = _select_item;

		change_state (MenuState.SelectMaterialArms);
	}

	/// <summary>
	/// 状態を変更.
	/// </summary>
	/// <param name="_next_state">状態.</param>
	private void change_state (MenuState _next_state)
	{
		switch (_next_state) {
		case MenuState.SelectMaterialArms:
			// InventoryListReqDirty(true) decides whether the list is drawn now; when it returns
			// true, this call leaves both the fade and the screen untouched.
			bool is_req_dirty_inventory_list = SingletonDeletable<InventoryCommManager>.Instance.InventoryListReqDirty (true);
			if (!is_req_dirty_inventory_list) {
				ui_menu.SetVisibleBackFade (false);
				show_select_material_arms ();
			}
			break;

		case MenuState.ShowHelpMessaga:
			// Dialog states turn the back fade on, while the two list-based states (material list
			// and slot choice) turn it off.
			ui_menu.SetVisibleBackFade (true);
			show_help_message ();
			break;

		case MenuState.SelectInstallArmsSkill:
			ui_menu.SetVisibleBackFade (false);
			show_select_install_arms_skill ();
			break;

		case MenuState.ConfirmMoney:
			ui_menu.SetVisibleBackFade (true);
			show_confirm_money ();
			break;

		case MenuState.ConfirmArmsSkill:
			ui_menu.SetVisibleBackFade (true);
			show_confirm_arms_skill ();
			break;

		case MenuState.ResultMoney:
			ui_menu.SetVisibleBackFade (true);
			show_resul_money ();
			break;

		case MenuState.ResultArmsSkill:
			ui_menu.SetVisibleBackFade (true);
			show_resul_skill ();
			break;

		default:
			break;
		}
	}

	/// <summary>
	/// サウンド再生.決定.
	/// </summary>
	private void play_se_enter ()
	{
		// Sound for forward buttons; the final skill-confirm Yes button plays its own sound
		// instead of this one.
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE (30002);
	}
	
	/// <summary>
	/// サウンド再生.キャンセル.
	/// </summary>
	private void play_se_cancel ()
	{
		// Sound for the two No buttons, both of which return to slot choice.
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE (30003);
	}

	/// <summary>
	/// 選択情報をリセット.
	/// </summary>
	private void reset_parameter ()
	{
		// Clears everything derived from one material choice. The target weapon, the help flag and
		// the callbacks are kept, so a new pass starts from the same target.
		select_arms_skill = null;
		array_propose_arms_skill = null;
		parameter_container = null;
		material_arms = null;
		finish_installed_param = null;
	}

	/// <summary>
	/// 素材武器選択画面.
	/// </summary>
	private void show_select_material_arms ()
	{
		// パラメータをリセット.
		reset_parameter ();

		// リストを非アクティブに.
		ui_menu.SetItemScrollActive (false);

		// カテゴリ＆フィルターを非アクティブに.
		ui_menu.SetCategoryAndSortButtonActive (false);

		// 詳細を非アクティブ.
		ui_menu.SetActiveDetail (false);

		// プレビューボタンを非アクティブ.
		ui_menu.SetButtonActive (ArmsCreateMenu.ButtonType.Preview, false);

		// スキル継承画面を非アクティブ.
		ui_menu.SetVisibleSkillInstallWindow (false);

		// タイトル.
		ui_menu.SetTitleText (
			Singleton<TextDataManager>.Instance.GetMenuTextData (MenuTextID.TitleSkillInstall),
			COLOR_TITLE
		);

		// 決定ボタン.
		ui_menu.SetButtonText(
			ArmsCreateMenu.ButtonType.Decide,
			Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.Decide)
		);
		// Decide is shown but deactivated and has no callback; show_select_install_arms_skill
		// attaches one only after a material is chosen and the coin is enough.
		ui_menu.SetButtonDeactive (ArmsCreateMenu.ButtonType.Decide);
		ui_menu.SetButtonActive (ArmsCreateMenu.ButtonType.Decide, true);

		// ターゲットの武器を表示.
		ui_menu.TargetArmsPickupViewVisible (true);
		// The cancel callback from the constructor is handed to the pickup view, and nothing else
		// in this class calls it.
		ui_menu.SetTargetArmsPickupView (
			Singleton<TextDataManager>.Instance.GetMenuTextData (MenuTextID.TargetArms),
			selected_arms,
			cancel_calllback
		);

		// ソートされた武器リスト.
		ui_menu.SetItemScrollSubActive(true);
		
		// アイテムリストを再表示.
		List<InventoryItemParameter> list = new List<InventoryItemParameter> (SingletonDeletable<InventoryDataManager>.Instance.GetInventoryArrayData (InventoryType.Bag));

		// Candidates come from the bag and the garage together, so a material may sit in either.
		list.AddRange (SingletonDeletable<InventoryDataManager>.Instance.GetInventoryArrayData (InventoryType.Garage));

		// 不要なアイテムを削除.
		List<InventoryItemParameter> remove_list = new List<InventoryItemParameter> ();
		// Removal happens in a second loop so that the list is not changed while it is being
		// indexed.
		for (int i = 0; i < list.Count; ++i) {
			if (is_remove_material_target (list [i])) {
				remove_list.Add (list [i]);
			}
		}
		for (int i = 0; i < remove_list.Count; ++i) {
			list.Remove (remove_list [i]);
		}

		// カテゴリ選択用.
		ItemCategoryAndFilterType init_category_and_filter = ItemCategoryAndFilterType.All;
		// Opens the filter on the target's own category, and any other category starts at All.
		switch (selected_arms.masterData.ArmsCategory) {
		case ArmsCategory.Blades:
			init_category_and_filter = ItemCategoryAndFilterType.Blades;
			break;

		case ArmsCategory.Guns:
			init_category_and_filter = ItemCategoryAndFilterType.Guns;
			break;

		case ArmsCategory.Shields:
			init_category_and_filter = ItemCategoryAndFilterType.Shields;
			break;

		default:
			break;
		}

		InventoryItemParameter[] ary = ItemCategoryAndFilterWindow.ConvertCategoryAndFilterParameterArray (
										list.ToArray (), 
										init_category_and_filter, 
										ItemCategoryAndFilterType.All
									  );
		
		// リストをセットする.
		ui_menu.SetItemScrollSub(ary, true, false);

		// アイテム選択.
		ui_menu.SetCallbackSelectItemScrollSub (on_select_material_target);
	}

	/// <summary>
	/// 対象外かチェック.
	/// </summary>
	/// <returns><c>true</c>, 対象外です, <c>false</c> otherwise.</returns>
	/// <param name="_item">Item.</param>
	private bool is_remove_material_target (InventoryItemParameter _item)
	{
		// A null entry is not flagged, so it stays in the list.
		if (_item == null) {
			return false;
		}

		// 継承先の武器がない.
		if (selected_arms == null) {
			// With no target, every item is removed, which leaves an empty list.
			return true;
		}

		// スキルがそもそもついていない.
		if (_item.armsSkillCollection.specialSkill == null) {
			return true;
		}

		// An item qualifies only if it has a special skill whose data is valid.
		if (!_item.armsSkillCollection.specialSkill.skillData.isValid) {
			return true;
		}

		// 相手が同じ自分.
		if (selected_arms.uniqueID == _item.uniqueID) {
			// The target cannot be its own material.
			return true;
		}

		// ロックされているのは対象外.
		if (_item.isLock) {
			return true;
		}

		// 装備しているので対象外.
		if (SingletonMonoBehaviour<GameManager>.Instance.IsEquipParts (_item.uniqueID)) {
			// Locked weapons and currently equipped weapons are never offered as material.
			return true;
		}

		// 対象武器のスキルがマックスレベルの場合は消費対象外.
		EquipSkill equip = selected_arms.armsSkillCollection.GetEquipArmsSkill (_item.armsSkillCollection.specialSkill.skillData.Id);
		// If the target already carries the material's skill at max level, the material is
		// removed. For example, if the target has skill 12 at max level and the material's special
		// skill is 12, the item is excluded; at a lower level it stays.
		if (equip != null) {
			if (equip.skillData.isMaxLevel) {
				return true;
			}
		}

		// それ以外は素材.
		return false;
	}

	/// <summary>
	/// 消費する武器選択時.
	/// </summary>
	/// <param name="_parameter">Parameter.</param>
	private void on_select_material_target (InventoryItemParameter _parameter)
	{
		// A null selection is ignored and the current screen stays as it is.
		if (_parameter == null) {
			return;
		}

		// A material without a special skill sends the flow back to a fresh material list.
		if (_parameter.armsSkillCollection.specialSkill == null) {
			change_state (MenuState.SelectMaterialArms);
			return;
		}

		// 名前つけて格納.
		material_arms = _parameter;

		// マスター情報を検索.
		ArmsSkillMaster master = MasterDataManager.armsSkillMasterManager.Find (_parameter.armsSkillCollection.specialSkill.skillData.Id);
		// The master entry supplies the inherit cost and the max level used for the price; without
		// it, the choice is dropped.
		if (master == null) {
			change_state (MenuState.SelectMaterialArms);
			return;
		}

		// 選択武器の候補.
		List<EquipSkill> equip_skill_list = new List<EquipSkill> ();

		// 継承先の武器スキルを複製.
		ArmsSkillCollection exclude_collection = selected_arms.armsSkillCollection.Clone ();

		// 武器スキルをコピー.
		equip_skill_list.AddRange (exclude_collection.armsSkills);

		// 入っていないものはリストから除外.
		equip_skill_list.RemoveAll (_a => _a.skillData.Id == 0);

		// レベル加算、またはコピー.
		bool now_equip_new = true;
		// The candidate slots are the target's skills with empty (Id 0) entries removed. If the
		// target already has the material's skill, that entry's level rises by the material
		// skill's Lv; otherwise the material skill is appended last. For example, target skills
		// 10, 20, 0 with material skill 30 give 10, 20, 30 with 30 marked new, while material
		// skill 20 at Lv 2 gives 10, 20 with 20 raised by 2.
		EquipSkill current_skill = equip_skill_list.Find (_a => _a.skillData.Id == _parameter.armsSkillCollection.specialSkill.skillData.Id);

		if (current_skill != null) {
			// GainLevel acts on an entry taken from the Clone() result, not on the entries of
			// selected_arms' collection.
			current_skill.skillData.GainLevel(_parameter.armsSkillCollection.specialSkill.skillData.Lv);
			now_equip_new = false;
		} else {
			equip_skill_list.Add (_parameter.armsSkillCollection.specialSkill);
			now_equip_new = true;
		}

		// 継承候補.
		array_propose_arms_skill = equip_skill_list.ToArray ();

		ui_menu.SetVisibleSkillInstallWindow (true);

		// A new container is made for each material choice; later screens treat a null here as no
		// valid choice and return to the list.
		parameter_container = new DetailSelectSkillInstall.SkillParameter ();

		// 消費金額.
		int need_money = ArmsSkillInstallParameter.CalcPrice (
									master.InheritCost,
									_parameter.armsSkillCollection.specialSkill.skillData.Lv,
									(int)master.MaxLevel,
									(int)selected_arms.itemRank,
									selected_arms.masterData.IsBilling
								  );
		// Pairs the price with the player's current credit. Slot choice, the coin confirm and the
		// coin result all read these stored values, so the result shows the balance as it was at
		// this point.
		parameter_container.SetNeedMoney (
										need_money,
										SingletonMonoBehaviour<CreditManager>.Instance.taldavexCredit
									  );
		for (int i = 0; i < array_propose_arms_skill.Length; ++i) {
			// Only the last entry, and only when it was appended as new, is marked as the
			// inherited skill; every other entry, including a raised existing one, is marked as
			// already owned.
			if (i == array_propose_arms_skill.Length - 1 && now_equip_new) {
				parameter_container.AddData (DetailSelectSkillInstall.SkillInstallParameterState.InheritSkill, array_propose_arms_skill [i]);
			} else {
				parameter_container.AddData (DetailSelectSkillInstall.SkillInstallParameterState.AlreadySkill, array_propose_arms_skill [i]);
			}
		}

		// The window receives both the candidate list and the target's current collection.
		ui_menu.SetParamSkillInstallWindow (parameter_container, selected_arms.armsSkillCollection);
		ui_menu.SetArmsIconSkillInstallWindow (selected_arms);

		// 最初だけ、説明を表示.
		if (is_opend_help_message == false) {
			is_opend_help_message = true;
			change_state (MenuState.ShowHelpMessaga);
		} else {
			change_state (MenuState.SelectInstallArmsSkill);
		}
	}

	/// <summary>
	/// ヘルプ.
	/// </summary>
	private void show_help_message ()
	{
		// The help dialog has a single Next button and shows only the message.
		CaptionAndButtonWindowParameter parameter = new CaptionAndButtonWindowParameter ();
		
		parameter.AddButtonParameter (
										Singleton<TextDataManager>.Instance.GetChoiceText (ChoiceTextID.Next),
										on_select_help_next,
										true
									  );
		parameter.SetCaption (
			Singleton<TextDataManager>.Instance.GetMenuTextData (MenuTextID.SkillInstallHelpTitle)
		);
		ForgeWindowParameter forge_param = new ForgeWindowParameter (ForgeWindow.ShowType.ShowMessageOnly);

		forge_param.SetCaptionAndButtonWindowParameter (parameter);
		forge_param.SetText (
			Singleton<TextDataManager>.Instance.GetMenuTextData (MenuTextID.SkillInstallHelpMessage),
			string.Empty,
			string.Empty
		);

		ui_menu.ShowForgeWindow (forge_param);
	}

	/// <summary>
	/// ヘルプ→次へボタン.
	/// </summary>
	private void on_select_help_next ()
	{
		play_se_enter ();
		change_state (MenuState.SelectInstallArmsSkill);
	}

	/// <summary>
	/// 武器スキル選択画面.
	/// </summary>
	private void show_select_install_arms_skill ()
	{
		// If this state is reached without a material choice, the flow restarts at the list.
		if (parameter_container == null) {
			change_state (MenuState.SelectMaterialArms);
			return;
		}

		// 足りないならコールバックなし.
		if (parameter_container.needMoney > parameter_container.currentMoney) {
			// When the price exceeds credit, Decide is deactivated and the flow cannot pass slot
			// choice. Otherwise on_select_arms_skill_exec is attached with the argument 0, which
			// that handler does not read.
			ui_menu.SetButtonDeactive(ArmsCreateMenu.ButtonType.Decide);
		} else {
			ui_menu.SetButtonCallback (ArmsCreateMenu.ButtonType.Decide, on_select_arms_skill_exec, 0);
		}
	}

	/// <summary>
	/// スキル選択→決定ボタン.
	/// </summary>
	private void on_select_arms_skill_exec (int _foo)
	{
		play_se_enter ();

		// The window returns indexes into parameter_container's candidate list, and position i in
		// this array becomes slot i of the new collection. For example, checked indexes 2, 0 put
		// candidate 2 in slot 0 and candidate 0 in slot 1.
		int[] selected_slot = ui_menu.GetCheckSlotNumSkillInstallWindow ();

		select_arms_skill = new ArmsSkillCollection ();
		for (int i = 0; i < selected_slot.Length; ++i) {
			DetailSelectSkillInstall.SkillParameter.SkillAndState asp = parameter_container.arraySkillAndState [selected_slot [i]];

			// スキルIDが初期値でないならコレクションを追加.
			bool not_empty_id = true;
			// An empty skill id is kept visible only where NeedVisibleEmptySkill allows it for the
			// target weapon's item type and position.
			if (asp.armsSkill.skillData.Id == 0) {
				not_empty_id = ArmsSkillCollection.NeedVisibleEmptySkill (selected_arms.itemType, i);
			}

			// The level is cast to byte, so only values from 0 to 255 are kept unchanged.
			select_arms_skill.Set (
				i,
				asp.armsSkill.skillData.Id,
				(byte)asp.armsSkill.skillData.Lv,
				not_empty_id
			);
		}
		
		change_state (MenuState.ConfirmMoney);
	}

	/// <summary>
	/// 所持アーマコイン確認.
	/// </summary>
	private void show_confirm_money ()
	{
		// The confirm needs the price and credit that were captured when the material was chosen.
		if (parameter_container == null) {
			change_state (MenuState.SelectMaterialArms);
			return;
		}

		CaptionAndButtonWindowParameter parameter = new CaptionAndButtonWindowParameter ();
		
		parameter.AddButtonParameter (
										Singleton<TextDataManager>.Instance.GetChoiceText (ChoiceTextID.No),
										on_select_confirm_money_no,
										true
									  );
		parameter.AddButtonParameter (
										Singleton<TextDataManager>.Instance.GetChoiceText (ChoiceTextID.Yes),
										on_select_confirm_money_yes,
										false
									  );
		parameter.SetCaption (
			Singleton<TextDataManager>.Instance.GetMenuTextData (MenuTextID.SkillInstallConfirm)
		);
		parameter.SetLabel (
			Singleton<TextDataManager>.Instance.GetMenuTextData (MenuTextID.ResultImprove),
			CaptionAndButtonWindow.LabelType.Normal
		);

		// JudgeMoney shows held credit and then the price, each formatted with "#,0" group
		// separators; for example, 12345 shows as 12,345 in a culture that groups with commas.
		ForgeWindowParameter forge_param = new ForgeWindowParameter (ForgeWindow.ShowType.JudgeMoney);

		forge_param.SetCaptionAndButtonWindowParameter (parameter);
		forge_param.SetItemParameter (selected_arms);
		forge_param.SetText (
			parameter_container.currentMoney.ToString ("#,0"),
			parameter_container.needMoney.ToString ("#,0"),
			string.Empty
		);

		ui_menu.ShowForgeWindow (forge_param);
	}

	/// <summary>
	/// 金額確認→YESボタン.
	/// </summary>
	private void on_select_confirm_money_yes ()
	{
		play_se_enter ();
		change_state (MenuState.ConfirmArmsSkill);
	}

	/// <summary>
	/// 金額確認→NOボタン.
	/// </summary>
	private void on_select_confirm_money_no ()
	{
		play_se_cancel ();
		// No returns to slot choice, which checks credit again and re-attaches Decide.
		change_state (MenuState.SelectInstallArmsSkill);
	}

	/// <summary>
	/// 武器スキル確認表示.
	/// </summary>
	private void show_confirm_arms_skill ()
	{
		// Confirming needs the collection built by on_select_arms_skill_exec.
		if (select_arms_skill == null) {
			change_state (MenuState.SelectMaterialArms);
			return;
		}

		CaptionAndButtonWindowParameter parameter = new CaptionAndButtonWindowParameter ();
		
		parameter.AddButtonParameter (
										Singleton<TextDataManager>.Instance.GetChoiceText (ChoiceTextID.No),
										on_select_confirm_arms_skill_no,
										true
									  );
		parameter.AddButtonParameter (
										Singleton<TextDataManager>.Instance.GetChoiceText (ChoiceTextID.Yes),
										on_select_confirm_arms_skill_yes,
										false
									  );
		parameter.SetCaption (
			Singleton<TextDataManager>.Instance.GetMenuTextData (MenuTextID.SkillInstallConfirm)
		);
		parameter.SetLabel (
			Singleton<TextDataManager>.Instance.GetMenuTextData (MenuTextID.ResultImprove),
			CaptionAndButtonWindow.LabelType.Normal
		);

		ForgeWindowParameter forge_param = new ForgeWindowParameter (ForgeWindow.ShowType.ShowSkillInstall);

		forge_param.SetCaptionAndButtonWindowParameter (parameter);
		// The window compares the chosen layout with the target's current skills.
		forge_param.SetArmsSkill (select_arms_skill, selected_arms.armsSkillCollection);
		ui_menu.ShowForgeWindow (forge_param);
	}

	/// <summary>
	/// 武器スキル確認→YESボタン.
	/// </summary>
	private void on_select_confirm_arms_skill_yes ()
	{
		// The request needs both unique IDs, so a missing material restarts the flow.
		if (material_arms == null) {
			change_state (MenuState.SelectMaterialArms);
			return;
		}

		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE (30036);
		// The loading overlay stays up until on_res_skill_install hides it.
		SingletonMonoBehaviour<UILoadingManager>.Instance.Show ();

		List<int> list_skill_id = new List<int>();
		// Every slot of the chosen collection is sent in order, including slots whose Id is 0.
		for (int i = 0; i < select_arms_skill.armsSkills.Length; ++i) {
			list_skill_id.Add (select_arms_skill.armsSkills[i].skillData.Id);
		}

		// The install itself is requested from the server, and the reply arrives in
		// on_res_skill_install.
		SingletonMonoBehaviour<ForgeCommManager>.Instance.RequestArmsSkillInstall (
			selected_arms.uniqueID,
			material_arms.uniqueID,
			list_skill_id.ToArray (),
			on_res_skill_install
		);
	}

	/// <summary>
	/// 武器スキル確認→NOボタン.
	/// </summary>
	private void on_select_confirm_arms_skill_no ()
	{
		play_se_cancel ();
		change_state (MenuState.SelectInstallArmsSkill);
	}

	/// <summary>
	/// 武器スキル継承レスポンス.
	/// </summary>
	/// <param name="_result">通信結果.</param>
	/// <param name="_skill_install_res">解析結果.</param>
	private void on_res_skill_install(
			ReqResTimeoutResult _result,
			Geo.Common.Packet.ArmsSkillInstallRes _skill_install_res
	)
	{
		// Hides the loading overlay and marks the whole inventory dirty before the result is
		// checked, so both also happen on failure.
		SingletonMonoBehaviour<UILoadingManager>.Instance.Hide ();
		SingletonDeletable<InventoryCommManager>.Instance.AddDirtyFlag (InventoryDirtyFlag.All);

		// A missing reply, or any result other than Success, returns to the material list and
		// skips the result screens.
		if (_skill_install_res == null
		    || _skill_install_res.Result != Geo.Common.Packet.ArmsSkillInstallRes.ResultCode.Success
		   ) {
			change_state (MenuState.SelectMaterialArms);
			return;
		}
		Geo.Common.Packet.Utility.ItemPacketParameter item_param = _skill_install_res.ItemParameter;

		// インストールしたスロットを装備していたら.
		if (SingletonMonoBehaviour<GameManager>.Instance.IsEquipParts (item_param.ItemUniqueID)) {
			SingletonMonoBehaviour<PlayerStatusManager>.Instance.SetDirty ();
		}
		
		// Builds the updated weapon from the reply as a bag item for the result screens, while
		// selected_arms still holds the weapon as it was before the install.
		finish_installed_param = new InventoryItemParameter (item_param, InventoryType.Bag);

		change_state (MenuState.ResultMoney);
	}

	/// <summary>
	/// 所持金額の結果.
	/// </summary>
	private void show_resul_money ()
	{
		if (parameter_container == null) {
			change_state (MenuState.SelectMaterialArms);
			return;
		}

		CaptionAndButtonWindowParameter parameter = new CaptionAndButtonWindowParameter ();
		
		parameter.AddButtonParameter (
										Singleton<TextDataManager>.Instance.GetChoiceText (ChoiceTextID.Next),
										on_select_result_money_next,
										true
									  );
		parameter.SetCaption (
			Singleton<TextDataManager>.Instance.GetMenuTextData (MenuTextID.SkillInstallEarn)
		);
		parameter.SetLabel (
			Singleton<TextDataManager>.Instance.GetMenuTextData (MenuTextID.ResultImprove),
			CaptionAndButtonWindow.LabelType.Normal
		);

		// Shows held credit, the price and their difference from the values stored at material
		// choice; for example, 5,000 held with a price of 1,200 shows 3,800.
		ForgeWindowParameter forge_param = new ForgeWindowParameter (ForgeWindow.ShowType.MoneyEnd);
		
		forge_param.SetCaptionAndButtonWindowParameter (parameter);
		forge_param.SetItemParameter (finish_installed_param);
		forge_param.SetText (
			parameter_container.currentMoney.ToString ("#,0"),
			parameter_container.needMoney.ToString ("#,0"),
			(parameter_container.currentMoney - parameter_container.needMoney).ToString ("#,0")
		);

		ui_menu.ShowForgeWindow (forge_param);
	}

	/// <summary>
	/// アーマ結果→次へボタン.
	/// </summary>
	private void on_select_result_money_next ()
	{
		play_se_enter ();

		change_state (MenuState.ResultArmsSkill);
	}

	/// <summary>
	/// 武器スキルの結果.
	/// </summary>
	private void show_resul_skill ()
	{
		if (parameter_container == null) {
			change_state (MenuState.SelectMaterialArms);
			return;
		}

		CaptionAndButtonWindowParameter parameter = new CaptionAndButtonWindowParameter ();
		
		parameter.AddButtonParameter (
										Singleton<TextDataManager>.Instance.GetChoiceText (ChoiceTextID.Close),
										on_select_result_skill_close,
										true
									  );
		parameter.SetCaption (
			Singleton<TextDataManager>.Instance.GetMenuTextData (MenuTextID.SkillInstallEarn)
		);
		parameter.SetLabel (
			Singleton<TextDataManager>.Instance.GetMenuTextData (MenuTextID.ResultImprove),
			CaptionAndButtonWindow.LabelType.Normal
		);

		ForgeWindowParameter forge_param = new ForgeWindowParameter (ForgeWindow.ShowType.ShowSkillInstall);

		forge_param.SetCaptionAndButtonWindowParameter (parameter);
		// Compares the installed weapon's skills with selected_arms' collection, which the reply
		// has not replaced.
		forge_param.SetArmsSkill (finish_installed_param.armsSkillCollection, selected_arms.armsSkillCollection);

		ui_menu.ShowForgeWindow (forge_param);

		// The sound plays after the window is shown.
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE (30305);
	}

	/// <summary>
	/// 武器スキル結果→閉じるボタン.
	/// </summary>
	private void on_select_result_skill_close ()
	{
		play_se_enter ();
		// Close returns to the material list, whose redraw clears the per-pass fields; the target
		// stays the same object until UpdateInventory or Start replaces it.
		change_state (MenuState.SelectMaterialArms);
	}
}
