/*
 * Runs the two-step weapon upgrade screen. First the player picks a weapon from the Bag and Garage
 * that has upgrade master data; then they pick one upgrade recipe from the list built for that
 * weapon. set_select_state rewires the exit button, right button, titles and lists for each step,
 * while SetDetailTargetList and SetRecipe fill the shared recipe list and the cost display.
 * Confirming opens a chain of forge popups, driven by show_grade_up_window and
 * show_next_forge_window, and the chosen arms skills become slot index lists sent to the server.
 * The reply, followed by an inventory refresh that arrives at OnFinishInventoryEvent, moves the
 * popups to the result pages and then back to the first step.
 */
using Geo.Common;
using Geo.Common.Item;
using Geo.Common.Packet;
using System.Collections.Generic;
using WordsAndText;

/// <summary>
/// Fields written by one method are read by later ones: the base weapon, its recipe list, the
/// arms-skill selection and the credit snapshot. The call order matters, for example
/// SetDetailTargetList before TargetTo, and the SelectArmsSkill page before JudgeArmsSkill.
/// </summary>
public class ArmsGradeUpMenu
{
    // 初期ステータスは素材確認窓、次に強化窓
    public enum GradeUpSelectState
    {
        TargetFrom, //素材
        TargetTo, //強化後武器一覧
    }

    /// <summary>
    /// 強化武器リスト、強化前、右上武器情報、強化素材一覧、強化後武器ステータスなどの表示
    /// </summary>
    readonly private ArmsGradeUpButtons menu_buttons;

    /// <summary>
    /// 強化できる武器の詳細情報
    /// </summary>
    readonly private ArmsGradeUpDetail detail;

    /// <summary>
    /// 強化（強化前）武器リスト
    /// </summary>
    private ItemSelect item_select;

    /// <summary>
    /// 強化参照（強化後）武器リスト
    /// </summary>
    private ItemSelect target_select;

    /// <summary>
    /// 上部のアポロン（薄い赤色）が表示されている画面
    /// </summary>
    private CommonFullScreenWindow full_screen_window;

    /// <summary>
    /// FCの表示のポップアップ
    /// </summary>
    private ForgeWindow forge_window;

    /// <summary>
    /// このメニューの表示順で、武器強化を申請した際の強化前の武器
    /// </summary>
    private ItemButton item_grade_up_base;

    /// <summary>
    /// 強化前の武器パラメータ
    /// </summary>
    private InventoryItemParameter grade_up_arms_base_parameter;
    /// <summary>
    /// 選択可能な武器を強化した場合の武器
    /// </summary>
    private List<InventoryItemParameter> list_target_to_parameter = new List<InventoryItemParameter>();

    /// <summary>
    /// 強化ツリーの構造上、アームススキルは足される確率が低い
    /// そのため、表示上の選択位置をアームススキルのスロット位置と考える
    /// </summary>
    private EquipSkill[] array_target_to_arms_skill;
    /// <summary>
    /// 強化前のアームススキルのスロットのインデックス
    /// スキルIDで選択可能チェックを行う
    /// </summary>
    private List<byte> list_base_arms_skill_slot_index = new List<byte>();
    /// <summary>
    /// 強化後の新規追加されたアームススキルのスロットのインデックス
    /// スキルIDで選択可能チェックを行う
    /// </summary>
    private List<byte> list_new_arms_skill_slot_index = new List<byte>();
    /// <summary>
    /// Position in array_target_to_arms_skill where the skills added by the recipe begin; positions
    /// below it hold the base weapon's skills. get_and_set_arms_skill_parameter sets it, and the
    /// JudgeArmsSkill page reads it to split the checked skills into base and new slot lists.
    /// </summary>
    private int start_new_arms_skill_index;

    /// <summary>
    /// 強化後の武器パラメータ
    /// </summary>
    private InventoryItemParameter grade_up_arms_new_parameter;
    /// <summary>
    /// 強化した時点での武器資金
    /// </summary>
    private long grade_up_before_fc;

    /// <summary>
    /// 今のモードのステ抜け時
    /// </summary>
    private ArmsGradeUpMenu.GradeUpSelectState grade_up_select_state;

    /// <summary>
    /// このメニューの表示順にあわせたパラメータ
    /// </summary>
    private ForgeWindow.ShowType forge_window_show_type;

    /// <summary>
    /// Only stores the UI parts that are shared with the manager; nothing is shown or bound until
    /// Initalize runs set_select_state.
    /// </summary>
    public ArmsGradeUpMenu(CommonFullScreenWindow _full_screen_window, ArmsGradeUpButtons _menu_buttons, ArmsGradeUpDetail _detail,
        ItemSelect _item_select, ItemSelect _target_select, ItemButton _item_grade_up_base, ForgeWindow _forge_window)
    {
        full_screen_window = _full_screen_window;
        menu_buttons = _menu_buttons;
        detail = _detail;
        item_select = _item_select;
        target_select = _target_select;
        item_grade_up_base = _item_grade_up_base;
        forge_window = _forge_window;
    }

    /// <summary>
    /// Null until SetDetailTargetList receives a weapon; SetRecipe, the forge popups and the
    /// upgrade request all return early while it is null.
    /// </summary>
    public InventoryItemParameter baseParameter { get { return grade_up_arms_base_parameter; } }

    /// <summary>
    /// Starts on the weapon list; through set_select_state this also loads the list from the
    /// inventory and resets the manager's selection.
    /// </summary>
    public void Initalize()
    {
        set_select_state(ArmsGradeUpMenu.GradeUpSelectState.TargetFrom);
    }

    /// <summary>
    /// Called every frame; only the panel that belongs to the current step gets its text blink
    /// updated.
    /// </summary>
    public void Update()
    {
        switch (grade_up_select_state)
        {
            case ArmsGradeUpMenu.GradeUpSelectState.TargetFrom:
                detail.UpdateBlinkAlphaText();
                break;
            case ArmsGradeUpMenu.GradeUpSelectState.TargetTo:
                target_select.UpdateBlinkAlphaText();
                break;
            default:
                break;
        }
    }

    //強化系のステ遷移
    private void set_select_state(ArmsGradeUpMenu.GradeUpSelectState _next_state)
    {
        // 強化メニューが基礎のオブジェクトにしてあるので、ここだけ手動
        SingletonDeletable<ArmsGradeUpMenuManager>.Instance.SetVisibleObject(_next_state);

        // The state must be stored before the switch, because RefreshItemList below reads
        // grade_up_select_state and only fills the weapon list while it is TargetFrom.
        grade_up_select_state = _next_state;

        set_title_name(grade_up_select_state);
        switch (grade_up_select_state)
        {
            case ArmsGradeUpMenu.GradeUpSelectState.TargetFrom:
                // In the first step the exit button closes the whole menu through the manager.
                full_screen_window.SetExitButtonResponse(new CommonButton.CommonCallback(SingletonDeletable<ArmsGradeUpMenuManager>.Instance.Hide));
                full_screen_window.SetExitButtonText(Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.Exit));
                // The right button moves on to the recipe step; that re-enters set_select_state,
                // which binds the same buttons to new callbacks.
                menu_buttons.SetCallback((() =>
                {
                    set_select_state(ArmsGradeUpMenu.GradeUpSelectState.TargetTo);
                    play_se_enter();
                }), ArmsGradeUpButtons.ButtonType.ButtonRight);

                // 右の決定ボタン
                menu_buttons.SetRightButtonName(Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.Decide));
                // 左のボタン名
                detail.SetTabButtonName(Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.GradeUpTarget));

                // 強化する武器一覧を再表示
                item_select.SetVisible(true);
                // The recipe list is hidden and emptied, so recipes of the previously chosen
                // weapon don't show when the player comes back to this step.
                target_select.SetVisible(false);
                target_select.SetItemList(null, true, false);
                // Reloads the weapons from the inventory and moves the cursor to the top, so items
                // changed by a finished upgrade appear.
                RefreshItemList(true);
                detail.SetDetailType(ArmsGradeUpDetail.DetailType.TargetList);
                detail.SetVisibleLock(false);
                // Unlike TargetTo, which returns, this break lets the first step reach
                // InitSelectParameter at the end of the method.
                break;

            case ArmsGradeUpMenu.GradeUpSelectState.TargetTo:
                // 戻る
                full_screen_window.SetExitButtonResponse(new CommonButton.CommonCallback(() =>
                {
                    set_select_state(ArmsGradeUpMenu.GradeUpSelectState.TargetFrom);
                    play_se_enter();
                }));
                full_screen_window.SetExitButtonText(Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.Back));

                // 強化をするかどうかの確認ウィンドウ
                menu_buttons.SetCallback((() =>
                {
                    // Each confirmation from this button starts the popup chain at its first page,
                    // JudgeMoney.
                    show_grade_up_window(ForgeWindow.ShowType.JudgeMoney);
                    play_se_enter();
                }), ArmsGradeUpButtons.ButtonType.ButtonRight);

                // 右の「強化する」ボタン
                menu_buttons.SetRightButtonName(Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.GradeUp));

                // 強化する武器の確認（強化前武器）→強化後武器一覧
                detail.SetDetailType(ArmsGradeUpDetail.DetailType.Recipe);
                // The detail lock is cleared in both steps before the lists are swapped.
                detail.SetVisibleLock(false);
                // 左のボタン名
                detail.SetTabButtonName(Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.NeedMaterial));

                // メインのボタンに、強化前武器を表示
                item_grade_up_base.ChangeButtonData(new ItemButtonData(grade_up_arms_base_parameter, 0));

                // 強化後の武器一覧
                target_select.SetVisible(true);
                // The weapon list is hidden and emptied, and the recipe list takes
                // list_target_to_parameter, which SetDetailTargetList must already have built for
                // the current base weapon.
                item_select.SetVisible(false);
                item_select.SetItemList(null, true, false);
                target_select.SetItemList(list_target_to_parameter.ToArray(), true, true);
                return;

            default:
                return;
        }

        // 決定とかする時に、参照したい下のリストの武器パラメータ
        SingletonDeletable<ArmsGradeUpMenuManager>.Instance.InitSelectParameter();
    }

    //強化系のステ遷移の際の文言変更
    private void set_title_name(ArmsGradeUpMenu.GradeUpSelectState _select_state)
    {
        // Title is the main name followed by a smaller subtitle, for example "GradeUp
        // <size=50>" + dot line + step name + "</size>", using a rich-text size tag. For a state
        // not listed, the method returns and the old title stays.
        string line = Singleton<TextDataManager>.Instance.GetSymbolText(SymbolTextID.DotLine);
        switch (_select_state)
        {
            case ArmsGradeUpMenu.GradeUpSelectState.TargetFrom:
                line += Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.BaseSelect);//養成対象選択
                break;

            case ArmsGradeUpMenu.GradeUpSelectState.TargetTo:
                line += Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.GradeUpSelect);//武器強化選択
                break;

            default:
                return;
        }

        string name = Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.GradeUp);
        name += string.Format("    <size=50>{0}</size>", line);
        full_screen_window.SetTitleText(name, ArmsGradeUpMenuManager.colorTitle);
    }

    public void RefreshItemList(bool _move_top)
    {
        // Candidates are the Bag and the Garage combined, with Bag entries first.
        List<InventoryItemParameter> list_arms_parameter = new List<InventoryItemParameter>(
            SingletonDeletable<InventoryDataManager>.Instance.GetInventoryArrayData(Geo.Common.GameParameter.InventoryType.Bag));
        list_arms_parameter.AddRange(
            SingletonDeletable<InventoryDataManager>.Instance.GetInventoryArrayData(Geo.Common.GameParameter.InventoryType.Garage));

        // Walks backwards so that removing an entry does not shift entries not yet visited. Null
        // entries are passed over and stay in the list.
        for (int i = list_arms_parameter.Count - 1; i >= 0; i--)
        {
            InventoryItemParameter parameter = list_arms_parameter[i];
            if (parameter == null)
            {
                continue;
            }
            // 強化できるデータを持っているものだけ
            if (!Singleton<ArmsGradeUpMasterDataManager>.Instance.HasData(parameter.masterID))
            {
                // Weapons that have no upgrade master data are dropped, so every listed weapon has
                // at least a lookup entry.
                list_arms_parameter.Remove(list_arms_parameter[i]);
            }
        }

        // The manager applies the current sort and category setting; a null result leaves the
        // on-screen list as it was.
        InventoryItemParameter[] sort_array_parameter = SingletonDeletable<ArmsGradeUpMenuManager>.Instance.ConvertSortAndCategoryArray(list_arms_parameter.ToArray());
        if (sort_array_parameter == null)
        {
            return;
        }

        // The weapon list is only pushed in the first step; in TargetTo it is hidden and empty.
        switch (grade_up_select_state)
        {
            case ArmsGradeUpMenu.GradeUpSelectState.TargetFrom:
                item_select.SetItemList(sort_array_parameter, _move_top, false);
                break;

            default:
                break;
        }
    }
    /// <summary>
    /// 武器強化の機能ID
    /// </summary>
    /// <param name="_master_id"></param>
    public void SetItemSelect(int _master_id)
    {
        // 強化データを強化素材で変換してくれる親切さん
        ArmsGradeUpMasterData[] array_up_data = null;

        // Recipes are looked up by the given master id. Unlike SetDetailTargetList, this neither
        // changes the stored base weapon nor fills arms skills into the entries.
        array_up_data = Singleton<ArmsGradeUpMasterDataManager>.Instance.GetArrayArmsGradeUpData(_master_id);
        list_target_to_parameter.Clear();
        // With no recipes, the detail list is cleared and list_target_to_parameter stays empty.
        if (array_up_data == null)
        {
            detail.SetItemList(null, true, false);
            return;
        }

        for (int i = 0; i < array_up_data.Length; i++)
        {
            ArmsGradeUpMasterData data = array_up_data[i];

            RecipeMaterial[] array_material = data.arrayRecipeMaterial;
            bool is_can_grade_up = true;
            foreach (RecipeMaterial material in array_material)
            {
                if (material.masterID == 0)
                {	// 要素数が6個あり空のデータで妙に数が必要だと誤判定
                    continue;
                }
                // The amount held is Bag plus Garage. For example, need 5 with Bag 2 and Garage 3
                // gives 5, which is enough; with Garage 2 it gives 4 < 5, so the recipe is
                // flagged.
                int in_inv_amount = 0;
                in_inv_amount += SingletonDeletable<InventoryDataManager>.Instance.GetInventoryHasAmount(
                    Geo.Common.GameParameter.InventoryType.Bag, material.masterID);
                in_inv_amount += SingletonDeletable<InventoryDataManager>.Instance.GetInventoryHasAmount(
                    Geo.Common.GameParameter.InventoryType.Garage, material.masterID);
                if (in_inv_amount < material.needAmount)
                {
                    is_can_grade_up = false;

                    // 全部の素材を見つけるためにブレイク禁止
                }
            }

            // i + 1 numbers the recipes from 1 in master order. The flag covers materials only;
            // the money cost is attached separately by SetShowTaldavexCredit.
            InventoryItemParameter set_parameter = InventoryItemParameter.CreateArmsGradeUpRecipe(i + 1, data.targetMasterID, data.recipeID, is_can_grade_up);
            set_parameter.SetShowTaldavexCredit(data.needMoney);
            list_target_to_parameter.Add(set_parameter);
        }

        detail.SetItemList(list_target_to_parameter.ToArray(), true, true);
    }

    /// <summary>
    /// 強化する武器の確認（強化前武器）→強化後武器一覧への遷移
    /// </summary>
    /// <param name="_grade_up_base_parameter"></param>
    public void SetDetailTargetList(InventoryItemParameter _grade_up_base_parameter)
    {
        // Stored even when null, so passing null clears the base weapon and the later recipe and
        // popup paths stop early.
        grade_up_arms_base_parameter = _grade_up_base_parameter;

        // 強化できるデータを入れる
        ArmsGradeUpMasterData[] array_up_data = null;
        // そこに指定した武器データで取得
        if (_grade_up_base_parameter != null)
        {
            array_up_data = Singleton<ArmsGradeUpMasterDataManager>.Instance.GetArrayArmsGradeUpData(_grade_up_base_parameter.masterID);
        }

        list_target_to_parameter.Clear();
        // A null weapon or missing master data leaves an empty recipe list; the TargetTo step then
        // shows nothing to choose.
        if (array_up_data == null)
        {
            detail.SetItemList(null, true, false);
            return;
        }

        // データが有効ならループ
        for (int i = 0; i < array_up_data.Length; i++)
        {
            ArmsGradeUpMasterData data = array_up_data[i];

            RecipeMaterial[] array_material = data.arrayRecipeMaterial;
            bool is_can_grade_up = true;
            foreach (RecipeMaterial material in array_material)
            {
                if (material.masterID == 0)
                {	// 要素数が6個あり空のデータで妙に数が必要だと誤判定
                    continue;
                }
                int in_inv_amount = 0;
                in_inv_amount += SingletonDeletable<InventoryDataManager>.Instance.GetInventoryHasAmount(
                    Geo.Common.GameParameter.InventoryType.Bag, material.masterID);
                in_inv_amount += SingletonDeletable<InventoryDataManager>.Instance.GetInventoryHasAmount(
                    Geo.Common.GameParameter.InventoryType.Garage, material.masterID);
                if (in_inv_amount < material.needAmount)
                {
                    // The loop keeps going after a shortage, so every material entry is counted,
                    // the same as in SetItemSelect.
                    is_can_grade_up = false;
                }
            }

            // Reocipe_argsを1～にしておくと、↑を比較文として
            // 素材がない武器を画面上側で強調表示して不足気味だよと表示する
            InventoryItemParameter set_parameter = InventoryItemParameter.CreateArmsGradeUpRecipe(i + 1, data.targetMasterID, data.recipeID, is_can_grade_up);

            // Copies each recipe slot's arms skill into the preview by slot position j. An empty
            // slot is shown only if NeedVisibleEmptySkill approves that item type and position.
            for (int j = 0; j < data.arrayArmsSkill.Length; j++)
            {
                ArmsSkillStatusSimple skill = data.arrayArmsSkill[j];

                bool visible = true;
                if (skill.IsEmpty)
                {
                    visible = ArmsSkillCollection.NeedVisibleEmptySkill(set_parameter.itemType, j);
                }
                set_parameter.armsSkillCollection.Set(j, skill, visible);
            }
            set_parameter.SetShowTaldavexCredit(data.needMoney);
            list_target_to_parameter.Add(set_parameter);
        }
        // These entries are the same objects that set_select_state later hands to target_select in
        // the TargetTo step.
        detail.SetItemList(list_target_to_parameter.ToArray(), true, true);
    }

    /// <summary>
    /// 強化した場合の状態表示
    /// </summary>
    /// <param name="_recipe_id"></param>
    public void SetRecipe(int _recipe_id)
    {
        // Each missing piece (base weapon, recipe, materials) clears the recipe panel and returns
        // before any cost is shown.
        if (grade_up_arms_base_parameter == null)
        {
            detail.SetRecipe(null, null);
            return;
        }
        ArmsGradeUpMasterData data = Singleton<ArmsGradeUpMasterDataManager>.Instance.FindMasterData(grade_up_arms_base_parameter.masterID, _recipe_id);
        if (data == null)
        {
            detail.SetRecipe(null, null);
            return;
        }
        RecipeMaterial[] array_material = data.arrayRecipeMaterial;
        if (array_material == null)
        {
            detail.SetRecipe(null, null);
            return;
        }
        // One amount held per material, in the same order as array_material, so the detail panel
        // can pair them by index. Entries with master id 0 are also queried here.
        int[] array_material_have_amount = new int[array_material.Length];
        // （所持数は担保したので必要オブジェクト数を上にあげる）
        for (int i = 0; i < array_material.Length; i++)
        {
            array_material_have_amount[i] = SingletonDeletable<InventoryDataManager>.Instance.GetInventoryHasAmount(
                Geo.Common.GameParameter.InventoryType.Bag, array_material[i].masterID);
            array_material_have_amount[i] += SingletonDeletable<InventoryDataManager>.Instance.GetInventoryHasAmount(
                Geo.Common.GameParameter.InventoryType.Garage, array_material[i].masterID);
        }
        // 一緒に入っている素材の情報
        detail.SetRecipe(array_material, array_material_have_amount);

        // 強化費用で文字色を変える
        ArmsGradeUpDetail.ColorType color_type = ArmsGradeUpDetail.ColorType.RightYellow;
        bool is_grade_up_stop = false;			// 強化不可
        // Money is checked first. Too little credit paints the cost red and stops the upgrade, and
        // the material shortage is then not looked at. isRecipeLacking is read after
        // detail.SetRecipe, so it reflects the amounts just passed.
        if (SingletonMonoBehaviour<CreditManager>.Instance.taldavexCredit < data.needMoney)
        {
            is_grade_up_stop = true;			// 強化不可
            color_type = ArmsGradeUpDetail.ColorType.Red;
        }
        //	 魔素材が足りない（リストを参照）
        else if (detail.isRecipeLacking)
        {
            is_grade_up_stop = true;			// 強化不可
        }
        // 強化費用の書き出し
        detail.SetFenfirCredit(data.needMoney, color_type);

        // This path only disables the right button; nothing in this method enables it again.
        if (is_grade_up_stop)
        {
            menu_buttons.SetRightButtonDeactive();	// 強化ボタン押せない
        }
    }

    /// <summary>
    /// Builds one page of the forge popup for the given type and hands it to the manager. Once the
    /// early checks pass, None or an unlisted type closes the popup instead.
    /// </summary>
    private void show_grade_up_window(ForgeWindow.ShowType _show_type)
    {
        if (grade_up_arms_base_parameter == null)
        {
            return;
        }

        // A full Bag, checked before the Garage, stops the flow with a message whose button closes
        // the forge popup.
        if (SingletonDeletable<InventoryDataManager>.Instance.IsMaxInventory(Geo.Common.GameParameter.InventoryType.Bag))
        {
            ItemMessageBox.Show(ItemMessageBox.MessageType.BuyBagMax,
                delegate ()
                {
                    SingletonDeletable<ArmsGradeUpMenuManager>.Instance.ShowForgeWindow(null);
                    play_se_enter();
                },
                null);
            return;
        }

        // Same stop for a full Garage.
        if (SingletonDeletable<InventoryDataManager>.Instance.IsMaxInventory(Geo.Common.GameParameter.InventoryType.Garage))
        {
            ItemMessageBox.Show(ItemMessageBox.MessageType.BuyGarageMax,
                delegate ()
                {
                    SingletonDeletable<ArmsGradeUpMenuManager>.Instance.ShowForgeWindow(null);
                    play_se_enter();
                },
                null);
            return;
        }

        // 強化を確定するかどうかの窓
        CaptionAndButtonWindowParameter parameter = new CaptionAndButtonWindowParameter();

        // 次に強化する武器のパラメータ？
        ForgeWindowParameter forge_window_param = new ForgeWindowParameter(_show_type);

        // 選んだ強化先のレシピ
        ArmsGradeUpMasterData select_recipe_data = Singleton<ArmsGradeUpMasterDataManager>.Instance.FindMasterData(
            grade_up_arms_base_parameter.masterID, target_select.selectItemParameter.recipeId);
        if (select_recipe_data == null)
        {
            return;
        }
        forge_window_param.SetItemParameter(target_select.selectItemParameter);

        // Stored for every page that gets this far. OnFinishInventoryEvent checks it to tell that
        // an inventory refresh follows an upgrade sent from the JudgeArmsSkill page.
        forge_window_show_type = _show_type;

        switch (_show_type)
        {
            case ForgeWindow.ShowType.JudgeMoney:
                // 研究費が足りてるかどうか

                grade_up_before_fc = SingletonMonoBehaviour<CreditManager>.Instance.taldavexCredit;
                // The credit snapshot is taken here and reused on the MoneyEnd page, so that page
                // shows the balance from before the server took the cost.
                parameter.SetCaption(Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.CaptionGradeUpDecide));//強化実行確認
                parameter.SetLabel(Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.GradeUpResult), CaptionAndButtonWindow.LabelType.Normal);//GradeUp結果
                // Before, cost and after, each in "#,0" grouping. For example, credit 12000 and
                // cost 3500 give "12,000", "3,500", "8,500".
                forge_window_param.SetText(grade_up_before_fc.ToString("#,0"), select_recipe_data.needMoney.ToString("#,0"),
                    (grade_up_before_fc - select_recipe_data.needMoney).ToString("#,0"));

                // "No" goes through show_prev_forge_window, which maps JudgeMoney to None and so
                // closes the popup.
                parameter.AddButtonParameter(Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.No), delegate ()
                {
                    show_prev_forge_window(_show_type);
                }, true);

                parameter.AddButtonParameter(Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.Yes), delegate ()
                {
                    show_next_forge_window(_show_type);
                }, false);
                break;

            case ForgeWindow.ShowType.SelectArmsSkill:

                // アームススキル変更箇所選択
                parameter.SetCaption(Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.CaptionGradeUpChoiceArmsSkill));
                // This page has only a forward button.
                parameter.AddButtonParameter(Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.Next), delegate ()
                {
                    // 次に進む
                    show_next_forge_window(_show_type);
                }, true);

                // Builds the merged base-plus-recipe skill list for the player to choose from. It
                // also sets array_target_to_arms_skill and start_new_arms_skill_index, which the
                // next page depends on.
                forge_window_param.SetArmsSkills(get_and_set_arms_skill_parameter(select_recipe_data.arrayArmsSkill));
                break;

            case ForgeWindow.ShowType.JudgeArmsSkill:
                // アームススキルの変化の最終確認

                list_base_arms_skill_slot_index.Clear();
                list_new_arms_skill_slot_index.Clear();

                // The checked positions index array_target_to_arms_skill. For example, with 2 base
                // skills and checks {0, 3}, the base list gets the first base skill's slotIndex
                // and the new list gets the second recipe skill's slotIndex.
                if (forge_window.arrayCheckArmsSkillIndex != null)
                {
                    List<EquipSkill> list_skill = new List<EquipSkill>();

                    foreach (int index in forge_window.arrayCheckArmsSkillIndex)
                    {
                        EquipSkill skill = array_target_to_arms_skill[index];
                        if (skill == null)
                        {
                            continue;
                        }
                        if (index >= start_new_arms_skill_index)
                        {
                            list_new_arms_skill_slot_index.Add((byte)skill.slotIndex);
                        }
                        else
                        {
                            list_base_arms_skill_slot_index.Add((byte)skill.slotIndex);
                        }
                        list_skill.Add(skill);
                    }

                    // The skills are sorted by id for display, and each slot list is sorted
                    // ascending on its own, so the lists don't line up by position with
                    // list_skill.
                    list_skill.Sort((_skill_1, _skill_2) =>
                    {
                        return _skill_1.skillData.Id - _skill_2.skillData.Id;
                    });

                    list_base_arms_skill_slot_index.Sort((_slot_1, _slot_2) =>
                    {
                        return (_slot_1 - _slot_2);
                    });
                    list_new_arms_skill_slot_index.Sort((_slot_1, _slot_2) =>
                    {
                        return (_slot_1 - _slot_2);
                    });

                    forge_window_param.SetArmsSkills(list_skill.ToArray());
                }
                parameter.SetCaption(Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.CaptionGradeUpArmsSkillDecide));
                parameter.AddButtonParameter(Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.No), delegate ()
                {
                    show_prev_forge_window(_show_type);
                }, true);

                // "Yes" sends the request instead of moving to the next page; MoneyEnd is opened
                // later by OnFinishInventoryEvent once the inventory refresh arrives.
                parameter.AddButtonParameter(Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.Yes), send_grade_up, false);
                break;

            case ForgeWindow.ShowType.MoneyEnd:
                // 研究費消費後

                parameter.SetCaption(Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.CaptionGradeUpEnd));
                parameter.SetLabel(Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.GradeUpResult), CaptionAndButtonWindow.LabelType.Normal);
                forge_window_param.SetItemParameter(target_select.selectItemParameter);
                // Uses the snapshot from the JudgeMoney page, not the current credit.
                forge_window_param.SetText(grade_up_before_fc.ToString("#,0"), select_recipe_data.needMoney.ToString("#,0"),
                    (grade_up_before_fc - select_recipe_data.needMoney).ToString("#,0"));
                parameter.AddButtonParameter(Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.Next), delegate ()
                {
                    show_next_forge_window(_show_type);
                }, true);
                break;

            case ForgeWindow.ShowType.ShowArmsStatus:
                // 武器ステータス変化の確認

                parameter.SetCaption(Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.CaptionGradeUpArmsEnd));
                parameter.SetLabel(Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.ArmsStatus), CaptionAndButtonWindow.LabelType.Normal);

                parameter.AddButtonParameter(Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.Next), delegate ()
                {
                    show_next_forge_window(_show_type);
                }, true);
                // grade_up_arms_new_parameter is built from the server reply in
                // on_recv_grade_up_event.
                forge_window_param.SetItemParameter(grade_up_arms_new_parameter);

                break;

            case ForgeWindow.ShowType.ShowArmsSkill:
                // 武器スキル変化の最終確認

                parameter.SetCaption(Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.CaptionGradeUpArmsEnd));
                parameter.SetLabel(Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.ArmsSkill), CaptionAndButtonWindow.LabelType.Normal);

                // Last page of the chain; Close ends the flow and returns to the weapon list.
                parameter.AddButtonParameter(Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.Close), delegate ()
                {
                    finish_forge_window();
                }, false);
                forge_window_param.SetItemParameter(grade_up_arms_new_parameter);
                break;

            case ForgeWindow.ShowType.Max:
                finish_forge_window();
                break;

            default:
                // None and unlisted types close the popup; forge_window_show_type has already been
                // set to that type above.
                SingletonDeletable<ArmsGradeUpMenuManager>.Instance.ShowForgeWindow(null);
                return;
        }

        // The caption and buttons built in the switch travel inside the forge parameter to the
        // manager.
        forge_window_param.SetCaptionAndButtonWindowParameter(parameter);
        SingletonDeletable<ArmsGradeUpMenuManager>.Instance.ShowForgeWindow(forge_window_param);
    }

    //このポップアップの処理の終了
    private void finish_forge_window()
    {
        // Returning to TargetFrom reloads the weapon list from the inventory and resets the
        // manager's selection.
        play_se_enter();
        SingletonDeletable<ArmsGradeUpMenuManager>.Instance.ShowForgeWindow(null);

        set_select_state(ArmsGradeUpMenu.GradeUpSelectState.TargetFrom);
    }

    /// <summary>
    /// 強化の確認ときのポップアップ側のイベント次へボタン処理
    /// </summary>
    /// <param name="_current_show_type"></param>
    private void show_next_forge_window(ForgeWindow.ShowType _current_show_type)
    {
        // Forward order: JudgeMoney → SelectArmsSkill → JudgeArmsSkill → MoneyEnd → ShowArmsStatus
        // → ShowArmsSkill → None, and None closes the popup.
        ForgeWindow.ShowType next_type = ForgeWindow.ShowType.None;
        switch (_current_show_type)
        {
            case ForgeWindow.ShowType.JudgeMoney:
                next_type = ForgeWindow.ShowType.SelectArmsSkill;
                //(どの位置に装備するか選ぶ)
                break;

            case ForgeWindow.ShowType.SelectArmsSkill:
                next_type = ForgeWindow.ShowType.JudgeArmsSkill;
                //(これでよいかどうか最終確認)
                break;

            case ForgeWindow.ShowType.JudgeArmsSkill:
                next_type = ForgeWindow.ShowType.MoneyEnd;
                //武器強化が完了しましたと表示
                break;

            case ForgeWindow.ShowType.MoneyEnd:
                next_type = ForgeWindow.ShowType.ShowArmsStatus;
                //強化後のアームスが変わったことを示す
                break;

            case ForgeWindow.ShowType.ShowArmsStatus:
                next_type = ForgeWindow.ShowType.ShowArmsSkill;
                //強化後のスキルが変わったことを示す
                break;

            case ForgeWindow.ShowType.ShowArmsSkill:
                next_type = ForgeWindow.ShowType.None;
                break;

            default:
                next_type = ForgeWindow.ShowType.None;
                break;
        }

        show_grade_up_window(next_type);
        play_se_enter();

        // The completion voice is delayed 1.0 s after the status page opens.
        if (next_type == ForgeWindow.ShowType.ShowArmsStatus)
        {
            SingletonDeletable<ArmsGradeUpMenuManager>.Instance.PlaySeVoiceWaitSec(SoundManager.SE_VO_FORGE_COMP2, 1.0f);
        }
    }
    /// <summary>
    /// Only ShowArmsSkill has a previous page (ShowArmsStatus); every other type maps to None, so
    /// "No" closes the popup and plays the cancel sound.
    /// </summary>
    private void show_prev_forge_window(ForgeWindow.ShowType _current_show_type)
    {
        ForgeWindow.ShowType prev_type = ForgeWindow.ShowType.None;
        switch (_current_show_type)
        {
            case ForgeWindow.ShowType.ShowArmsSkill:
                prev_type = ForgeWindow.ShowType.ShowArmsStatus;
                break;

            default:
                prev_type = ForgeWindow.ShowType.None;
                break;
        }

        show_grade_up_window(prev_type);
        play_se_cancel();
    }
    /// <summary>
    /// 変化する箇所の選択画面を表示する際のアームススキルを用意する処理
    /// </summary>
    /// <param name="_array_skill_id_and_level"></param>
    private EquipSkill[] get_and_set_arms_skill_parameter(ArmsSkillStatusSimple[] _array_skill_id_and_level)
    {
        // Merged order is the base weapon's skills first, then the recipe's skills; the
        // JudgeArmsSkill page relies on this order.
        List<EquipSkill> list_arms_skill = new List<EquipSkill>();

        // 元のアームススキルとマージ
        ArmsSkillCollection base_arms_skill = grade_up_arms_base_parameter.armsSkillCollection;
        if (base_arms_skill != null)
        {
            // Skills with id 0 are empty slots and are skipped.
            base_arms_skill.ForeachArmsSkill((EquipSkill _arms_skill) =>
            {
                if (_arms_skill.skillData.Id == 0)
                {
                    return;
                }
                list_arms_skill.Add(_arms_skill);
            });
        }
        // The boundary is the number of base skills, recorded before any recipe skill is added.
        start_new_arms_skill_index = UnityEngine.Mathf.Clamp(list_arms_skill.Count, 0, list_arms_skill.Count);


        // 新しいアームススキルでマージ
        for (int i = 0; i < _array_skill_id_and_level.Length; i++)
        {
            ArmsSkillStatusSimple skill = _array_skill_id_and_level[i];
            if (skill.Id == 0)
            {
                continue;
            }

            // A recipe skill keeps its position i in the recipe array as its slot index. For
            // example, recipe skills [empty, A, B] give A slot 1 and B slot 2.
            list_arms_skill.Add(new EquipSkill(skill.Id, (int)skill.Level, i, true, true));
        }

        // If neither source has a skill, the method returns null and leaves
        // array_target_to_arms_skill as it was.
        if (list_arms_skill.Count > 0)
        {
            array_target_to_arms_skill = list_arms_skill.ToArray();
            return array_target_to_arms_skill;
        }
        return null;
    }

    /// <summary>
    /// 強化の剣気
    /// </summary>
    private void send_grade_up()
    {
        if (grade_up_arms_base_parameter == null)
        {
            return;
        }
        if (target_select.selectItemParameter == null)
        {
        }
        // The recipe is found again from the current selection, so the request uses the same
        // recipe the popup pages showed.
        ArmsGradeUpMasterData select_recipe_data = Singleton<ArmsGradeUpMasterDataManager>.Instance.FindMasterData(
            grade_up_arms_base_parameter.masterID, target_select.selectItemParameter.recipeId);
        if (select_recipe_data == null)
        {
            return;
        }

        // ロード開始（レスポンスで止める）
        SingletonMonoBehaviour<UILoadingManager>.Instance.Show();

        // The request carries the base weapon's unique id, the recipe id and the two ascending
        // slot lists from the JudgeArmsSkill page, and replies to on_recv_grade_up_event. The
        // loading overlay stays until the reply path hides it.
        SingletonMonoBehaviour<ForgeCommManager>.Instance.ArmsGradeUpReq(grade_up_arms_base_parameter.uniqueID,
            select_recipe_data.recipeID,
            list_base_arms_skill_slot_index.ToArray(),
            list_new_arms_skill_slot_index.ToArray(),
            on_recv_grade_up_event);
    }

    /// <summary>
    /// 強化通信の時に呼ばれるメソッド
    /// 通信で取っているパラメータで処理
    /// </summary>
    /// <param name="_result"></param>
    /// <param name="_upgrade_res"></param>
    private void on_recv_grade_up_event(ReqResTimeoutResult _result, ArmsGradeUpRes _upgrade_res)
    {
        // NGか、通信成功レスポンスが取れていなかったら
        if (_result != ReqResTimeoutResult.Success || _upgrade_res == null || _upgrade_res.NewItem == null)
        {
            // 強化できないエラー処理
            SingletonMonoBehaviour<UILoadingManager>.Instance.Hide();

            // The error text is the result name followed by the server code and result, joined
            // with no separator.
            string error_text = _result.ToString();
            if (_upgrade_res != null)
            {
                error_text += _upgrade_res.Code + _upgrade_res.Result.ToString();
            }

            // 失敗なら通らず確認もなくす
            ItemMessageBox.ShowErrorMessage(error_text, null);
            // Reset so that a later inventory refresh doesn't open the result pages for a failed
            // upgrade.
            forge_window_show_type = ForgeWindow.ShowType.None;
            finish_forge_window();
            return;
        }

        // 強化素材強化済み
        grade_up_arms_new_parameter = new InventoryItemParameter(_upgrade_res.NewItem, _upgrade_res.InventoryType);

        // 強化可能リストの一覧を更新しないと、たまに入れ替わらんやつがあったよ
        SingletonDeletable<InventoryCommManager>.Instance.InventoryListReq(
            InventoryCommManager.InventoryListReqType.All, false);

        play_se_streng();
    }

    /// <summary>
    /// 強化後のリスト更新戻り側の処理
    /// </summary>
    public void OnFinishInventoryEvent()
    {
        // Hides the loading overlay for every inventory refresh, whether or not an upgrade came
        // before it.
        SingletonMonoBehaviour<UILoadingManager>.Instance.Hide();

        // Result pages open only when the last popup page was JudgeArmsSkill, which is the case
        // only after a successful reply to a request sent from that page.
        if (forge_window_show_type == ForgeWindow.ShowType.JudgeArmsSkill)
        {
            // 強化に失敗していると、restuleがダメじゃし以下処理まで通らない

            //強化に成功していれば、持ち替え
            if (SingletonMonoBehaviour<GameManager>.Instance.IsEquipParts(grade_up_arms_base_parameter.uniqueID))
            {
                Geo.Common.GameParameter.EquipPartsType parts_type = EquipDataUtility.GetEquipPartsType(grade_up_arms_new_parameter.masterData);
                SingletonMonoBehaviour<GameManager>.Instance.SetCurrentEquip(parts_type, grade_up_arms_new_parameter.uniqueID, grade_up_arms_new_parameter.masterID);
            }

            // Opens the MoneyEnd page, then plays the first completion voice after 1.0 s.
            show_grade_up_window(ForgeWindow.ShowType.MoneyEnd);

            SingletonDeletable<ArmsGradeUpMenuManager>.Instance.PlaySeVoiceWaitSec(SoundManager.SE_VO_FORGE_COMP1, 1.0f);
        }
    }

    #region SE
    /// <summary>
    /// Sound effect helpers shared by the button and popup callbacks above.
    /// </summary>
    private void play_se_enter()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
    }

    private void play_se_cancel()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_CANCEL1);
    }

    private void play_se_streng()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_STRENG);
    }
    #endregion

    /// <summary>
    /// Escape mirrors the exit button: it closes the menu in the first step and goes back to the
    /// weapon list in the second.
    /// </summary>
    public void OnEscape()
    {
        switch (grade_up_select_state)
        {
            case ArmsGradeUpMenu.GradeUpSelectState.TargetFrom:
                SingletonDeletable<ArmsGradeUpMenuManager>.Instance.Hide();
                break;

            case ArmsGradeUpMenu.GradeUpSelectState.TargetTo:
                set_select_state(ArmsGradeUpMenu.GradeUpSelectState.TargetFrom);
                play_se_enter();
                break;

            default:
                break;
        }
    }
}
