/*
 * Loads a prefab, either asynchronously or from a prefab passed in, instantiates it and caches its
 * child display elements. It then shows one element at a time inside a supplied
 * CaptionAndButtonWindow, chosen by a ForgeWindowParameter's ShowType. The expected order is:
 * create through CreateObjectAndInstantiateReq or AttachPrefab, hand over the window with
 * SetCaptionAndButtonWindow, optionally reparent with SetParentAndSiblingIndex, then call Show.
 * Show hides every element, fills and reveals only the one matching the type, and moves the
 * top-left item display to one of two fixed positions. A Show that arrives while the window is not
 * yet closed is held, and Update replays it once the window reports closed.
 */
using UnityEngine;

public class ForgeWindow : IWindow
{
	/* プレハブへのパス */
	private const string PATH_PREFAB = "Prefabs/ForgeWindow";

	/* キャプションテキストへのパス */
	private const string PATH_CAPTION_TEXT = "Caption/text";

	/* ボタンへのパス */
	private const string PATH_BUTTON_NAME = "Buttons/ForgeWindowButton_";

	/* お金子要素へのパス */
	private const string PATH_OBJ_MONEY = "ElementMoney";

	/* 中央のラベルへのパス */
	private const string PATH_OBJ_LABEL = "Label";

	/* 効果選択子要素へのパス */
	private const string PATH_OBJ_SELECT_ARMS_SKILL = "ElementSelectArmsSkill";

	/* 判定時に表示する効果の要素へのパス */
	private const string PATH_OBJ_JUDGE_ARMS_SKILL = "ElementJudgeArmsSkill";
	/// <summary>
	/// Appended to PATH_OBJ_JUDGE_ARMS_SKILL together with a slot index, giving child paths such as
	/// ElementJudgeArmsSkill/ArmsSkill_0.
	/// </summary>
	private const string PATH_ARMS_SKILL = "/ArmsSkill_";

	/* メッセージを表示するテキストへのパス */
	private const string PATH_MESSAGE_TEXT = "/text_message";

	/* 強化素材表示へのパス */
	private const string PATH_OBJ_ARMS_STATUS = "ElementArmsStatus";

	/* 効果を表示する子要素へのパス */
	private const string PATH_OBJ_ARMS_SKILL = "ElementArmsSkill";

	/* アイテムを表示する子要素へのパス */
	private const string PATH_OBJ_ITEM = "Item";

	/* 神機一覧を表示する子要素へのパス */
	private const string PATH_OBJ_ARMS_LIST = "ElementArmsList";

	/* 確統合効果の選択可能数 */
	private const int MAX_ARMS_SKILL = 4;

	/* 神機一覧でスクロールバーを表示する数 */
	private const int SHOW_SCROLL_BAR_ARMS_LIST = 5;


	/// <summary>
	/// Runs after the asynchronous load completes and receives back the same kickback id the caller
	/// passed to CreateObjectAndInstantiateReq.
	/// </summary>
	public delegate void CallbackCreatedObject (int _kickback_id);

	/* 表示の種類 */
	public enum ShowType
	{
		/// <summary>
		/// Show handles every value except None and Max, which fall through to its default branch.
		/// </summary>
		None,

		/* 成功率の判定とできあがりの効果の表示 */
		JudgeMoney,

		/* 統合する効果の選択 */
		SelectArmsSkill,

		/* 統合成功か失敗かの判定 */
		JudgeArmsSkill,

		/* お金の表示だけ */
		MoneyEnd,

		/* 性能値を表示 */
		ShowArmsStatus,

		/* 振り分けに必用な情報を表示 */
		AttributeEnhanceStatus,

		/* 選択した装備の性能を表示 */
		ShowArmsSkill,

		/* 神機の一覧 */
		ShowArmsList,

		/* 強化/現在とこれからの状態を表示 */
		ConfirmCraft,

		/* アイテムと使用する可能性のある数量だけの表示 */
		ItemAmount,

		/* 使用する価値ありお金のことを伝え会計 */
		UseVirtualMoney,

		/* ボーナス強化に使う機数の神機名 */
		ShowBonusArmsName,

		/* ボーナス強化に成功したとき得る特性の詳細 */
		ShowDetailArmsSkill,

		/* 分解結果 */
		ShowDismantleResult,

		/* 強化結果確認 */
		ShowEnhanceConfirm,

		/* メッセージだけ表示 */
		ShowMessageOnly,

		/* 装着特性の差し替え */
		ShowSkillInstall,

		/* 最大 */
		Max
	}

	/* 下部に表示する文 */
	private enum MoneyMenuBottom
	{
		/// <summary>
		/// Selects the bottom row in set_element_money: None hides both bottom rows, Total shows
		/// the Bottom row with its underline, and SeuceccRate shows the BottomRate row.
		/// </summary>
		None,
		Total,
		SeuceccRate
	}


	/* ウィンドウ内で使用するUIコンテナ */
	private ForgeWindowUIContainer ui_container;

	/* 親オブジェクト */
	private GameObject root_object;

	/* ウィンドウ */
	private CaptionAndButtonWindow window;

	/// <summary>
	/// Child display elements, each created or fetched once in initialize and then toggled by
	/// all_hide and Show; all of them must exist before Show runs.
	/// </summary>
	private ForgeWindowElementMoney element_money;
	private ForgeSelectArmsSkill element_select_arms_skill;
	private GameObject gobj_judge_arms_skill;
	/// <summary>
	/// One display slot per selectable skill for JudgeArmsSkill, indexed 0 to MAX_ARMS_SKILL - 1.
	/// </summary>
	private UIArmsSkill[] array_ui_arms_skill = new UIArmsSkill[MAX_ARMS_SKILL];
	private DetailArmsStatus element_arms_status;
	private DetailArmsSkill element_arms_skill;
	private ItemSelect element_arms_list;
	private ForgeWindowItemAmount element_item_amount;
	private ForgeWindowElementAccounting element_accounting;
	private ForgeWindowElementBonusArmsSkill element_bonus_arms_skill;
	private ForgeWindowElementDetailArmsSkill element_detail_arms_skill;
	private ForgeWindowElementDismantle element_dismantle;
	private ForgeEnhanceConfirmWindow enhance_confirm;
	private ForgeElementMessageOnly message_only;
	private ForgeElementSkillInstall skill_install;

	/* 左上表示アイテムのトランスフォーム */
	private RectTransform transform_item;
	/// <summary>
	/// Icon-and-name view bound to the Item child; Show refills it from itemData.
	/// </summary>
	private ItemButton item_graphic;

	/* pos.width == 0 の状態で見ておく */
	private readonly Vector2 pos_item_top = new Vector2(0.0f,220.0f);
	/// <summary>
	/// Top is the default item position in Show, and center, at half that height, is used by the
	/// money, status, accounting and enhance confirm types.
	/// </summary>
	private readonly Vector2 pos_item_center = new Vector2(0.0f,110.0f);

	/* 取り出し中はなにもさせない */
	private ForgeWindowParameter stack_parameter;

	/* 読み込み中フラグ */
	private bool is_loading = false;

	/* 作成したときに呼び出すコールバック */
	private CallbackCreatedObject callback_created;


	/* 確定した神機統合効果一覧のインデックス */
	public int[] arrayCheckArmsSkillIndex
	{
		// Reads straight from the selection element, so it only works after initialize has built
		// that element.
		get
		{
			return element_select_arms_skill.arrayCheckIndex;
		}
	}


	/* 子オブジェクトを探してキャッシュする */
	private GameObject find_child_object(string _path)
	{
		// Find takes a slash-separated path relative to the root, so nested children such as
		// ElementJudgeArmsSkill/ArmsSkill_0 resolve; a missing path gives null.
		Transform trans = root_object.transform.Find(_path);
		if(	null == trans )
		{
			return null;
		}

		return trans.gameObject;
	}



	/* 生成する */
	public void CreateObjectAndInstantiateReq (CallbackCreatedObject _callback_created, int _kickback_id)
	{
		// A request made while a load is in flight is ignored, together with its callback and
		// kickback id.
		if(is_loading)
		{
			return;
		}

		is_loading = true;

		// The kickback id travels through the resource manager and comes back in
		// load_object_callback.
		Singleton<ResourceManager>.Instance.LoadResourceAsync<GameObject> (PATH_PREFAB, _kickback_id, new System.Action<ResourceHolder,int>(this.load_object_callback), ResourceManager.ResourceLocation.Auto);
		callback_created = _callback_created;
	}
	private void load_object_callback(ResourceHolder _load_object, int _kickback_id)
	{
		GameObject load_object = ResourceHolder.GetResource<GameObject>(_load_object);
		// On a failed load is_loading is cleared, so a later CreateObjectAndInstantiateReq can load
		// again.
		if(null == load_object)
		{
			is_loading = false;
			return;
		}

		// AttachPrefab instantiates the prefab and caches the elements before the callback fires,
		// so the callee can use the window at once.
		AttachPrefab (load_object);

		is_loading = false;

		if(null != callback_created)
		{
			callback_created (_kickback_id);
		}
	}

	/* プレハブを与えて生成する */
	public void AttachPrefab(GameObject _prefab)
	{
		// Each call instantiates a new copy and rebinds root_object and every cached element to
		// it.
		root_object = GameObject.Instantiate(_prefab) as GameObject;

		// initialize reads several elements from this container, so it has to be fetched first.
		ui_container = root_object.GetComponent<ForgeWindowUIContainer> ();

		initialize ();
	}
	/// <summary>
	/// Resolves every element once; Show, all_hide and HideImmediately rely on them all being set.
	/// </summary>
	private void initialize()
	{
		/* お金表示子要素を初期化 */
		GameObject gobj_element = find_child_object(PATH_OBJ_MONEY);
		element_money = new ForgeWindowElementMoney(gobj_element);

		/* 神機統合効果を選択する画面を取り出す */
		gobj_element = find_child_object(PATH_OBJ_SELECT_ARMS_SKILL);
		element_select_arms_skill = new ForgeSelectArmsSkill(gobj_element, MAX_ARMS_SKILL);

		/* 神機統合効果を判定する画面を取り出す */
		gobj_judge_arms_skill = find_child_object(PATH_OBJ_JUDGE_ARMS_SKILL);
		// Builds the paths ElementJudgeArmsSkill/ArmsSkill_0 through ArmsSkill_3, one for each
		// judge slot.
		for(int i=0; i<MAX_ARMS_SKILL; ++i)
		{
			string path = PATH_OBJ_JUDGE_ARMS_SKILL + PATH_ARMS_SKILL + i.ToString();
			GameObject gobj_arms_skill = find_child_object(path);

			array_ui_arms_skill[i] = new UIArmsSkill(gobj_arms_skill);
		}

		/* 神機の性能を表示するを表示する子要素を取り出す */
		element_arms_status = new DetailArmsStatus (ui_container.attachArmsStatus, ItemDetailShowType.None);

		/* 神機の神機統合効果を表示する画面を取り出す */
		element_arms_skill = new DetailArmsSkill (ui_container.attachArmsSkill, ItemDetailShowType.None);
		// Buttons on the skill detail are disabled here, and again each time ShowArmsSkill is
		// shown.
		element_arms_skill.SetButtonEnable (false);

		/* 左上に配置するアイテムを表示する子要素を取り出す */
		GameObject gobj_item = find_child_object(PATH_OBJ_ITEM);
		transform_item = gobj_item.GetComponent<RectTransform>();
		item_graphic = new ItemButton (gobj_item, ItemListType.IconAndName);

		/* 神機一覧を取り出す */
		GameObject gobj_arms_list = find_child_object(PATH_OBJ_ARMS_LIST);
		element_arms_list = new ItemSelect(gobj_arms_list, 5, ItemListType.IconAndName);

		element_item_amount = new ForgeWindowItemAmount (
			ui_container.rootItemAmount,
			ui_container.scrollItemAmount,
			ui_container.scrollBar
		);

		element_accounting = ui_container.elementAccounting;
		// Sets the accounting labels and places the icon beside them; this has to run once before
		// that view is shown.
		element_accounting.Initialize ();

		element_bonus_arms_skill = ui_container.elementBonusArmsSkill;

		element_detail_arms_skill = ui_container.elementDetailArmsSkill;

		element_dismantle = ui_container.elementDismantle;

		enhance_confirm = ui_container.enhanceConfirm;

		message_only = ui_container.messageOnly;

		skill_install = ui_container.skillInstall;
		// skill_install needs its own Initialize call; the other container elements are used as
		// they are.
		skill_install.Initialize ();
	}

	/* 選択したボタンを使用する・しない */
	public void WindowDeactiveButton(int _index)
	{
		// Precondition: SetCaptionAndButtonWindow has already run, because window is used directly
		// here.
		window.SetDeactiveButton (_index);
	}

	/* カレントを親にする */
	public void SetParentAndSiblingIndex (Transform _target_parent, int _sibling_index)
	{
		// Does nothing until a prefab has been attached.
		if(null == root_object)
		{
			return;
		}

		// With worldPositionStays set to false the local layout is kept, so the object takes its
		// placement from the new parent instead of keeping its world position.
		root_object.transform.SetParent (_target_parent, false);

		/* CaptionAndButtonWindow　を作成し自分がカレントに収まるように再設定 */
		root_object.transform.GetComponent<RectTransform>().anchoredPosition = UIManager.AnchorPosition (AnchorHoriz.Center, AnchorVert.Center);

		/* siblingの再設定 */
		root_object.transform.SetSiblingIndex (_sibling_index);
	}



	/* メニューウィンドウを受け取る */
	public void SetCaptionAndButtonWindow(CaptionAndButtonWindow _window)
	{
		// Must be called before Show, which does nothing while window is null.
		window = _window;
	}

	/* ウィンドウを表示する */
	public void Show(ForgeWindowParameter _parameter)
	{
		/* ウィンドウが収まっていなければ何も出来ない */
		if(null == window)
		{
			return;
		}

		// A null parameter, or one without a caption parameter, leaves the window untouched.
		if(null == _parameter)
		{
			return;
		}

		if(null == _parameter.captionWindowParameter)
		{
			return;
		}

		// Only the latest parameter is kept, so an earlier stacked one is overwritten; Update
		// shows it once isClosed becomes true.
		if(false == window.isClosed)
		{
			/* 取り出し中につき未設定 */
			stack_parameter = _parameter;
			return;
		}


		/* CaptionAndButtonWindow　を作成し自分がカレントに収まるように再設定 */
		_parameter.captionWindowParameter.SetGameObject (root_object, root_object.transform.parent);
		// The caption window is told to use root_object under its current parent, and
		// on_select_button is registered as its button callback.
		window.Show(_parameter.captionWindowParameter, on_select_button);


		/* フォーカスをセットする */
		Singleton<WindowFocusManager>.Instance.OpenWindow(this);


		// Every element is hidden first, so only the one picked by the switch below ends up
		// visible.
		all_hide ();

		/* 子オブジェクトへのパラメータセット */
		if(null != _parameter.itemData)
		{
			// The item display appears only when itemData is given; ShowArmsSkill and
			// ShowSkillInstall hide it again below.
			item_graphic.ChangeButtonData (_parameter.itemData);
			transform_item.gameObject.SetActive(true);
		}
		else
		{
			transform_item.gameObject.SetActive(false);
		}

		// Default position, which some cases override; for example JudgeMoney moves the item from
		// (0, 220) to (0, 110).
		Vector2 item_pos = pos_item_top;

		switch(_parameter.showType)
		{
		// The three money types differ only in the bottom row: JudgeMoney shows none, ConfirmCraft
		// shows the success rate and MoneyEnd shows the total.
		case ShowType.JudgeMoney:
			set_element_money (_parameter.textTop, _parameter.textCenter, _parameter.textBottom, MoneyMenuBottom.None);
			element_money.SetCaptionText(_parameter.textMoneyCaption);

			element_money.SetVisible (true);

			item_pos = pos_item_center;
			break;
		case ShowType.ConfirmCraft:
			/* 最終的な成功率（最大値が100%とはかぎらないための表示） */
			set_element_money (
				_parameter.textTop,
				_parameter.textCenter,
				_parameter.textBottom,
				MoneyMenuBottom.SeuceccRate
			);
			element_money.SetCaptionText(_parameter.textMoneyCaption);

			element_money.SetVisible (true);

			item_pos = pos_item_center;
			break;
		case ShowType.MoneyEnd:
			set_element_money (_parameter.textTop, _parameter.textCenter, _parameter.textBottom, MoneyMenuBottom.Total);
			element_money.SetCaptionText(_parameter.textMoneyCaption);

			element_money.SetVisible (true);

			item_pos = pos_item_center;
			break;

		case ShowType.SelectArmsSkill:
			// The selection element builds its rows from arrayArmsSkill; the chosen indexes are
			// read back through arrayCheckArmsSkillIndex.
			element_select_arms_skill.SetArmsSkillList(_parameter.arrayArmsSkill);

			element_select_arms_skill.SetVisible (true);
			break;

		case ShowType.JudgeArmsSkill:
			gobj_judge_arms_skill.SetActive(true);
			// Fills the slots in order and clears the rest. With two skills, slots 0 and 1 show
			// them and slots 2 and 3 get null; a null array gives null to all four.
			for(int i=0; i<array_ui_arms_skill.Length; ++i)
			{
				if( null == _parameter.arrayArmsSkill )
				{
					array_ui_arms_skill[i].ChangeSkill(null, null);
				}
				else
				if( i >= _parameter.arrayArmsSkill.Length )
				{
					array_ui_arms_skill[i].ChangeSkill(null, null);
				}
				else
				{
					array_ui_arms_skill[i].ChangeSkill(_parameter.arrayArmsSkill[i].skillData, null);
				}
			}
			break;

		// Status fields are filled only when both itemData and its Parameter exist; otherwise the
		// element is shown with whatever it last held.
		case ShowType.ShowArmsStatus:
			item_pos = pos_item_center;

			if(null != _parameter.itemData)
			{
				if(null != _parameter.itemData.Parameter)
				{
					element_arms_status.SetArmsStatus (_parameter.itemData.Parameter,null);
				}
			}
			element_arms_status.SetVisible(true);
			break;

		// Uses the same guards as ShowArmsStatus, but fills the status through the enhance-limit
		// check variant.
		case ShowType.AttributeEnhanceStatus:
			item_pos = pos_item_center;

			if(null != _parameter.itemData)
			{
				if(null != _parameter.itemData.Parameter)
				{
					element_arms_status.SetArmsStatusCheckEnhanceLimit (_parameter.itemData.Parameter);
				}
			}
			element_arms_status.SetVisible(true);
			break;

		case ShowType.ShowArmsSkill:
			if(null != _parameter.itemData)
			{
				if(null != _parameter.itemData.Parameter)
				{
					element_arms_skill.SetArmsSkill (_parameter.itemData.Parameter);
				}
			}
			// The item display is hidden for this type even when itemData was given.
			transform_item.gameObject.SetActive(false);
			element_arms_skill.SetVisible(true);
			element_arms_skill.SetButtonEnable (false);
			break;

		case ShowType.ShowArmsList:
			element_arms_list.SetVisible (true);
			element_arms_list.SetItemList (_parameter.arrayInventoryParam, true, true);
			break;

		case ShowType.ItemAmount:
			element_item_amount.SetActive (true);
			element_item_amount.SetItemList (_parameter.arrayInventoryParam);
			break;

		case ShowType.UseVirtualMoney:
			element_accounting.SetVisible (true);
			{
				// Shows the balance before and after paying: a current value of 500 and a cost of
				// 120 give "500" and "380".
				var virtual_money_current = _parameter.currentVirtualMoney.ToString ();
				var virtual_money_result = (_parameter.currentVirtualMoney - _parameter.costVirtualMoney).ToString ();
				element_accounting.SetText (virtual_money_current, virtual_money_result, _parameter.textBaseRate, _parameter.textSubmitRate);
			}

			item_pos = pos_item_center;
			break;

		case ShowType.ShowBonusArmsName:
			element_bonus_arms_skill.SetVisible (true);

			element_bonus_arms_skill.SetText (
				Singleton<TextDataManager>.Instance.GetMenuTextData (WordsAndText.MenuTextID.EarnBonusArrmsSkillTop),
				Singleton<TextDataManager>.Instance.GetMenuTextData (WordsAndText.MenuTextID.EarnBonusArrmsSkillBottom)
			);

			{
				// skill_data stays null when singleArmsSkill is null, so SetArmsSkill receives
				// null instead of being skipped.
				IEquipSkillData skill_data = null;
				if (null != _parameter.singleArmsSkill)
				{
					skill_data = _parameter.singleArmsSkill.skillData;
				}
				element_bonus_arms_skill.SetArmsSkill (skill_data);
			}
			break;

		case ShowType.ShowDetailArmsSkill:
			element_detail_arms_skill.SetVisible (true);
			element_detail_arms_skill.SetText (
				"神機特性IDから参照する詳細文（仮）"
			);
			{
				// Uses the same null fallback as ShowBonusArmsName.
				IEquipSkillData skill_data = null;
				if (null != _parameter.singleArmsSkill)
				{
					skill_data = _parameter.singleArmsSkill.skillData;
				}
				element_detail_arms_skill.SetArmsSkill (skill_data);
			}
			break;

		case ShowType.ShowDismantleResult:
			element_dismantle.SetVisible (true);

			element_dismantle.SetItem (_parameter.arrayInventoryParam);
			break;

		case ShowType.ShowEnhanceConfirm:
			enhance_confirm.SetVisible (true);

			// Each label gets a colon symbol from the text data; textTop is paired with the
			// HasMoney label and textCenter with MoneyCost.
			enhance_confirm.SetMoney (
				Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.HasMoney) + Singleton<TextDataManager>.Instance.GetSymbolText(WordsAndText.SymbolTextID.Colon),
				_parameter.textTop,
				Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.MoneyCost) + Singleton<TextDataManager>.Instance.GetSymbolText(WordsAndText.SymbolTextID.Colon),
				_parameter.textCenter
			);

			{
				string str_before = string.Empty;
				string str_after = string.Empty;
				string str_multiply = string.Empty;

				// Guns values are converted and printed with two decimals plus a multiply sign, so
				// a converted 1.5 becomes "1.50". Other values print as they are, with an empty
				// multiply sign.
				if (_parameter.isGunsValue)
				{
					str_before = string.Format ("{0:f2}", ItemMasterDataManager.ConvertGunsValue (_parameter.beforeValue));
					str_after = string.Format ("{0:f2}", ItemMasterDataManager.ConvertGunsValue (_parameter.afterValue));
					str_multiply = Singleton<TextDataManager>.Instance.GetSymbolText (WordsAndText.SymbolTextID.Multiply);
				}
				else
				{
					str_before = "" + _parameter.beforeValue;
					str_after = "" + _parameter.afterValue;
				}

				enhance_confirm.SetAttributeValue (
					_parameter.textAttribute, 
					str_before,
					str_after,
					str_multiply
				);
			}

			item_pos = pos_item_center;
			break;

		case ShowType.ShowMessageOnly:
			message_only.SetVisible (true);
			message_only.SetMessage (_parameter.textTop);
			break;

		case ShowType.ShowSkillInstall:
			// Hides the item display and passes currentArmsSkill and comparisonArmsSkill to the
			// install view for side-by-side display.
			transform_item.gameObject.SetActive (false);
			skill_install.SetVisible (true);
			skill_install.SetData (
				_parameter.currentArmsSkill,
				_parameter.comparisonArmsSkill
			);
			break;

		// None and Max arrive here after the window is already shown and every element hidden;
		// only the item position update is skipped.
		default:
			/* ウィンドウを開かない */
			return;
		}

		// Applied last, so that each case can choose its position first.
		transform_item.anchoredPosition = item_pos;
	}

	/// <summary>
	/// The Top and Center rows are always shown, with the owned-money and cost labels. The bool
	/// passed to SetText switches each row's image, and only the success rate row turns it off.
	/// </summary>
	private void set_element_money(string _text_top, string _text_center, string _text_bottom, MoneyMenuBottom _bottom_type)
	{
		element_money.SetText(
			ForgeWindowElementMoney.TextPositionType.Top,
			Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.HasMoney) + Singleton<TextDataManager>.Instance.GetSymbolText(WordsAndText.SymbolTextID.Colon),
			_text_top,
			true
		);
		element_money.SetTextVisible (ForgeWindowElementMoney.TextPositionType.Top, true);

		element_money.SetText(
			ForgeWindowElementMoney.TextPositionType.Center,
			Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.MoneyCost) + Singleton<TextDataManager>.Instance.GetSymbolText(WordsAndText.SymbolTextID.Colon),
			_text_center,
			true
		);
		element_money.SetTextVisible (ForgeWindowElementMoney.TextPositionType.Center, true);

		switch(_bottom_type)
		{
		case MoneyMenuBottom.SeuceccRate:
			element_money.SetTextVisible (ForgeWindowElementMoney.TextPositionType.Bottom, false);
			element_money.SetTextVisible (ForgeWindowElementMoney.TextPositionType.BottomRate, true);
			element_money.SetText(
				ForgeWindowElementMoney.TextPositionType.BottomRate,
				Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.SuccessRate) + Singleton<TextDataManager>.Instance.GetSymbolText(WordsAndText.SymbolTextID.Colon),
				_text_bottom,
				false
			);
			break;
		case MoneyMenuBottom.Total:
			// Bottom visibility also drives the underline, so Total shows the line and the other
			// two types hide it.
			element_money.SetTextVisible (ForgeWindowElementMoney.TextPositionType.Bottom, true);
			element_money.SetTextVisible (ForgeWindowElementMoney.TextPositionType.BottomRate, false);
			element_money.SetText(
				ForgeWindowElementMoney.TextPositionType.Bottom,
				Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.Total) + Singleton<TextDataManager>.Instance.GetSymbolText(WordsAndText.SymbolTextID.Colon),
				_text_bottom,
				true
			);
			break;
		case MoneyMenuBottom.None:
			element_money.SetTextVisible (ForgeWindowElementMoney.TextPositionType.Bottom, false);
			element_money.SetTextVisible (ForgeWindowElementMoney.TextPositionType.BottomRate, false);
			break;
		}
	}

	/* 即座に表示を消す */
	public void HideImmediately()
	{
		// window.HideImmediately runs only when a window is set; root_object is deactivated in any
		// case, which needs a prefab to have been attached.
		if(null != window)
		{
			/* ウィンドウが開いている場合 */
			window.HideImmediately();
		}

		/* 親オブジェクトを非表示に */
		root_object.SetActive(false);
	}

	/// <summary>
	/// Must list every element that Show can reveal; otherwise an element from a previous type
	/// would stay visible beside the new one.
	/// </summary>
	private void all_hide()
	{
		element_money.SetVisible(false);
		element_select_arms_skill.SetVisible(false);
		gobj_judge_arms_skill.SetActive(false);
		element_arms_status.SetVisible(false);
		element_arms_skill.SetVisible(false);
		element_arms_list.SetVisible(false);
		element_item_amount.SetActive (false);
		element_accounting.SetVisible (false);
		element_bonus_arms_skill.SetVisible (false);
		element_detail_arms_skill.SetVisible (false);
		element_dismantle.SetVisible (false);
		enhance_confirm.SetVisible (false);
		message_only.SetVisible (false);
		skill_install.SetVisible (false);
	}

	/// <summary>
	/// Replays a parameter that Show stacked, once the caption window reports closed.
	/// </summary>
	public void Update ()
	{
		if(null == window)
		{
			return;
		}

		if(false == window.isClosed)
		{
			/* まだ取り出し中 */
			return;
		}

		if(null != stack_parameter)
		{
			Show (stack_parameter);
			// Cleared after Show; because isClosed was true, Show does not stack it again.
			stack_parameter = null;
		}
	}

	/* ボタンを押された通知からの command を受け取る */
	private void on_select_button()
	{
		// Registered with window.Show as the button callback: it hides the caption window, then
		// tells WindowFocusManager to close this window.
		if(null != window)
		{
			window.Hide();
		}

		/* 親ウィンドウへ渡す */
		Singleton<WindowFocusManager>.Instance.CloseWindow(this);
	}

	/* 優先順位を返す */
	public WindowPriority Priority
	{
		get
		{
			return WindowPriority.ForgeWindow;
		}
	}

	/* 入力を受け付けることが出来るか */
	public bool IsEnableControll
	{
		get
		{
			// Input is accepted only while the caption window is shown and no prefab load is
			// running.
			return window.isShow && !is_loading;
		}
	}

	/* エスケープに対応 */
	public void OnEscape()
	{
		// Hands escape handling to the caption window, which must already be set.
		window.OnEscape();
	}
}
