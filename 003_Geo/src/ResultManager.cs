/*
 * Drives a three-page result screen: a score summary, a page of block-break rewards, and a page
 * where one mission reward is picked. Awake binds UI objects by path under the Result root and
 * fills the fixed labels. CreateResult then fills the values for this run, and it must run before
 * the first Update because Update reads the mission item array it builds. Update polls the page
 * slides and fades, and once they finish it enables the buttons for the current page; the next
 * button moves on through callback_next, and the mission page steps through MissionRewardState.
 * Reward selection, sell-all and finish requests run through one coroutine at a time, which waits
 * until SetReceivedData delivers the response and then acts on its type.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Geo.Common.Packet;
using WordsAndText;

/// <summary>
/// UI paths below are joined by string concatenation and looked up under result_ui_root, so window
/// roots carry no leading slash while every sub-path starts with one; for example path_base_root +
/// path_footer + path_button_next gives BaseWindow/Footer/ButtonNext.
/// </summary>
public class ResultManager : SingletonDeletableMonoBehaviour <ResultManager> {

	///////////////
	// Ui Path定義 //
	///////////////

	public const string pathResultRootUI = "Result";
	// 共通設定
	// ベースウィンドウ
	private const string path_base_root = "BaseWindow";
	// 上部
	private const string path_footer = "/Footer";
	private const string path_button_next = "/ButtonNext";
	private const string path_button_next_text = "/TextNext";
	private const string path_button_sellall = "/ButtonSell";
	private const string path_button_sellall_text = "/TextSell";
	//    FC
	private const string path_fcmark_base = "/fcBase";
	private const string path_credit_text_guid = "/TextGet";
	private const string path_credit_text_num = "/TextFC";
	// 下部
	private const string path_header = "/Header";
	private const string path_label_title = "/LabelResult";
	private const string path_explain_text = "/ExplanatoryText";
	// 制限時間系
	private const string path_time_limit = "/Limit";   // 上記に統合
	private const string path_text_timelimit_base = "/Time";
	private readonly string[] a_path_text_time_limit = new string[] {
		"/Num1",
		"/Num10"
	};

	// Reward画面定義
	private const string path_reward_root = "RewardWindow";
	/// <summary>
	/// Indexed by ResultState, so the order must match that enum (MissionScore, BreakReward,
	/// RandomReward); Awake builds one ResultPageData per entry.
	/// </summary>
	private readonly string[] a_path_rewards = new string[] {
		"/Score",
		"/RewardDestroy",
		"/RewardMission"
	};
	private const string path_page_title = "/RevicePosition/CommonWindow/LabelBase/LabelText";
	//   スコア画面
	private const string path_scoredata = "/RevicePosition/ScoreData";
	/// <summary>
	/// Indexed by ScoreDatas; each entry is a row holding a title text, filled in Awake, and a
	/// number text, filled in CreateResult.
	/// </summary>
	private readonly string[] a_path_scoredata_sentence = new string[] {
		"/ClearTime",
		"/EatSuccess",
		"/Death",
		"/ABGiftSuccess",
		"/ABReceive",
		"/ABAttackSuccess",
		"/LinkAidSuccess"
	};
	private const string path_scoredata_title = "/ExplainBase/TextExplain";
	private const string path_scoredata_num_text = "/NumberBase/Number";
	// スコア画面：スコアランク
	private const string path_rank_base = "/RevicePosition/RankBase";
	private const string path_rank_title = "/LabelRank";
	private const string path_rank_text = "/TextRank";

	//   破壊報酬画面
	private const string path_break_item_base = "/RevicePosition/RewardDataSet_";
	private const string path_button_getall = "/RevicePosition/ButtonGetAll";
	private const string path_getall_price = "/TextPay";
	private const string path_getall_explain = "/TextGetAll";
	//  ミッション報酬
	private const string path_mission_reward_item = "/RevicePosition/Items/Item_";

	// 100%の透明度
	private const float alpha_min = 0.0f;
	// 50%の透明度
	private const float alpha_max = 0.5f;
	// アニメーション時間
	private const float animation_time = 0.3f;
	// 静的アニメーション用：消える時間
	private const float static_animation_out = animation_time * (2 / 3.0f);

	/// <summary>
	/// Slot counts built into the UI: objects RewardDataSet_0..11 and Item_0..9 must exist, because
	/// CreateResult and Awake look each one up by index and dereference the result.
	/// </summary>
	private const int BREAK_REWARD_MAX = 12;
	private const int MISSION_REWARD_MAX = 10;
	/// <summary>
	/// Marks "no item selected" in selected_item_index, and is also passed as the slot number for
	/// requests that do not refer to a slot.
	/// </summary>
	private const int INVALID_ITEM_INDEX = -1;

	// 報酬選択後の表演出時間
	private const float reward_delay = 0.4f;

	// 経過時間の最大数値
	private const float page_time_limit_max = 99.99f;

	// 画面ステート
	private enum ResultState
	{
		/// <summary>
		/// Values double as page indices into a_page and a_path_rewards, and callback_next moves on
		/// by adding one, so pages run in declaration order; Max is the page count.
		/// </summary>
		MissionScore = 0,
		BreakReward,
		RandomReward,
		Max,
	}

	// ミッション報酬のステート
	private enum MissionRewardState
	{
		/// <summary>
		/// On the mission page: PageFade until the slide ends, then Idle waiting for a pick,
		/// SelectAnimation while the picked item opens, and StayEnd once the next button ends the
		/// screen. StayNonReward takes the place of PageFade when there are no mission items, and
		/// TimeUp calls callback_end after reward_delay.
		/// </summary>
		PageFade = 0,
		Idle,
		SelectAnimation,
		StayNonReward,
		StayEnd,
		TimeUp,
	}

	// 経過時間の表示桁数
	private enum ImageTimeLimitDigit
	{
		First = 0,
		Second,
		Max,
	}

	// スコア画面の記述
	private enum ScoreDatas
	{
		/// <summary>
		/// Order matches a_path_scoredata_sentence, which these values index.
		/// </summary>
		ClearTime = 0,
		EatSuccess,
		Death,
		SendAB,
		ReceiveAB,
		AttackAB,
		LinkaidSuccess
	}

	//////////////
	// 変数定義 //
	//////////////
	// 画面変数
	//   画面ステート
	private ResultState current_page;
	//   ミッション報酬デモステート
	private MissionRewardState mission_reward_state;

	//   キャンバスのルート
	private GameObject result_ui_root;
	//   共有ボタンの管理
	// 次へボタン
	private CommonButton button_next;
	// 一括売却ボタン
	private CommonButton button_sell_all;
	/// <summary>
	/// CanvasGroup of the sell-all button; its alpha starts at 0, so the first fade of
	/// fade_button_sell begins in the delay branch of FadeInterpolation.
	/// </summary>
	private CanvasGroup	group_sell_all;
	// 一括取得ボタン
	private CommonButton button_get_all;
	// 画面リザルトの説明文テキスト
	private FadeInterpolation fade_explain_text;
	/// <summary>
	/// Fades the sell-all button in when the score page is left; its end flag is part of the
	/// all-animations-done test in Update.
	/// </summary>
	private FadeInterpolation fade_button_sell;
	// 画面内容
	// １ページ目
	// ２ページ目(破壊報酬)
	//   ブロック破壊数
	private int num_break_reward;

	// ３ページ目(ミッション報酬)
	private ResultMissionRewardItem[] a_mission_reward_item;

	// FC枚数
	private int reward_fc;

	// フェード終了フラグ
	private bool is_fade_end;
	// ミッション報酬演出終了
	// 選択演出の管理用変数
	private float current_reward_delay;

	// 全項目選択フラグ
	private bool is_select_all;

	// 開始してからの経過時間
	private float current_time_limit;

	// 経過時間の表示(切り捨て)変動判定用
	private int show_time;

	// 制限時間経過後：戻るキーが押されたかどうかのフラグ
	private bool is_already_call_end;

	// ページのUI管理
	private ResultPageData[] a_page = new ResultPageData[(int)ResultState.Max];

	// 通信応答 受信待機用コルーチンハンドル
	private Coroutine current_warking_coroutine;
	// 受信したパケットの状態を保持しておくフラグ
	private bool is_received_response_data;
	// 受信したパケット
	private Geo.Common.Packet.MissionRewardRes received_data;

	// 開く報酬のオブジェクト(ＵＩの中身に依存)
	private GameObject[] a_temp_reward_object = new GameObject[MISSION_REWARD_MAX];

	// 選択済みの報酬枠
	private int selected_item_index = INVALID_ITEM_INDEX;

	// 購入
	private ProductPurchaseController purchase_controller;

	////////////
	// 関数定義 //
	////////////

	// ステータスの変化時クロスフェード時間(秒)
	private float static_animation_in { get { return animation_time * (1 / 3.0f); } }

	/// <summary>
	/// Attaches the Result root under the UI canvas and lays the three pages side by side 1920
	/// units apart (x = 0, 1920, 3840). It also caches the buttons and fade helpers, fills the
	/// fixed labels from TextDataManager, and caches the ten mission item objects.
	/// setting_page_init_buttons runs here while current_page is still MissionScore, so only that
	/// branch runs, before a_mission_reward_item exists.
	/// </summary>
	void Awake()
	{
		// UI基盤の設定
		result_ui_root = GameObject.Find( pathResultRootUI );
		if( null == result_ui_root )
		{
			Geo.Logger.Error( "[Object Searching error] Request Object name is : " + pathResultRootUI );
		}
		UIManager.Instance.SetCanvasChild( result_ui_root.transform );
		UIManager.Instance.RegisterRootUIObject( UIIndex.Result );
		UIManager.Instance.AlignmentSiblingUI();
		result_ui_root.transform.localPosition = Vector3.zero;
		UIManager.Instance.UpdateRootUIScale();
		// 親をUIManager下に変更
		SetParent( "UIManager" );

		// 各ページの初期化処理
		for (int i = 0; i < (int)ResultState.Max; i++)
		{
			// Page i starts at x = 1920 * i, so page 0 is on screen; each PageNext shifts all
			// three pages by -1920.
			a_page[i] = new ResultPageData (
				get_gameobject_in_result(path_reward_root + a_path_rewards[i])
				, 1920.0f * i, animation_time
			);
		}

		// ボタン類の初期化
		GameObject game_object;
		game_object = get_gameobject_in_result(path_base_root + path_footer + path_button_next);
		button_next = game_object.GetComponent<CommonButton>();
		game_object = get_gameobject_in_result(path_base_root + path_footer + path_button_sellall);
		button_sell_all = game_object.GetComponent<CommonButton>();
		group_sell_all = game_object.GetComponent<CanvasGroup>();
		// Hidden at start; the button is shown later by fade_button_sell when the score page is
		// left.
		group_sell_all.alpha = 0.0f;
		fade_button_sell = new FadeInterpolation(group_sell_all);

		// Must come after button_next and button_sell_all are assigned, since the MissionScore
		// branch sets both of them.
		setting_page_init_buttons();
		Text text_label;
		game_object = get_gameobject_in_result(path_base_root + path_footer + path_button_next + path_button_next_text);
		text_label = game_object.GetComponent<Text>();
		text_label.text = Singleton<TextDataManager>.Instance.GetChoiceText (ChoiceTextID.Next);
		game_object = get_gameobject_in_result(path_base_root + path_footer + path_button_sellall + path_button_sellall_text);
		text_label = game_object.GetComponent<Text>();
		text_label.text = Singleton<TextDataManager>.Instance.GetMenuTextData (MenuTextID.ButtonSellAll);
		game_object = get_gameobject_in_result(path_reward_root + a_path_rewards[(int)ResultState.RandomReward] + path_button_getall);
		button_get_all = game_object.GetComponent<CommonButton>();

		// ヘッダ
		game_object = get_gameobject_in_result(path_base_root + path_header + path_explain_text);
		Text text_explain = game_object.GetComponent<Text>();
		text_explain.text = Singleton<TextDataManager>.Instance.GetMenuTextData (MenuTextID.ExplainScore);
		fade_explain_text = new FadeInterpolation (text_explain);
		// ヘッダ
		set_text(path_base_root + path_header + path_label_title, Singleton<TextDataManager>.Instance.GetMenuTextData (MenuTextID.LabelResult));
		set_text(path_base_root + path_header + path_time_limit, Singleton<TextDataManager>.Instance.GetMenuTextData (MenuTextID.TimeLimit));
		// フッタ
		set_text(path_base_root + path_footer + path_fcmark_base + path_credit_text_guid, Singleton<TextDataManager>.Instance.GetMenuTextData (MenuTextID.GetFC));
		// スコア画面
		set_text(path_reward_root + a_path_rewards[(int)ResultState.MissionScore] + path_page_title, Singleton<TextDataManager>.Instance.GetMenuTextData (MenuTextID.TitleScore));
		string path = path_reward_root + a_path_rewards[(int)ResultState.MissionScore] + path_scoredata;
		set_text(path + a_path_scoredata_sentence[(int)ScoreDatas.ClearTime] + path_scoredata_title, Singleton<TextDataManager>.Instance.GetMenuTextData (MenuTextID.ScoreTime));
		set_text(path + a_path_scoredata_sentence[(int)ScoreDatas.EatSuccess] + path_scoredata_title, Singleton<TextDataManager>.Instance.GetMenuTextData (MenuTextID.ScoreEatNum));
		set_text(path + a_path_scoredata_sentence[(int)ScoreDatas.Death] + path_scoredata_title, Singleton<TextDataManager>.Instance.GetMenuTextData (MenuTextID.ScoreDeath));
		// These four score rows get empty titles here and, in CreateResult, a minus symbol as
		// their value.
		set_text(path + a_path_scoredata_sentence[(int)ScoreDatas.SendAB] + path_scoredata_title, string.Empty);
		set_text(path + a_path_scoredata_sentence[(int)ScoreDatas.ReceiveAB] + path_scoredata_title, string.Empty);
		set_text(path + a_path_scoredata_sentence[(int)ScoreDatas.AttackAB] + path_scoredata_title, string.Empty);
		set_text(path + a_path_scoredata_sentence[(int)ScoreDatas.LinkaidSuccess] + path_scoredata_title, string.Empty);

		// スコアランク
		set_text(path_reward_root + a_path_rewards[(int)ResultState.MissionScore] + path_rank_base + path_rank_title, Singleton<TextDataManager>.Instance.GetMenuTextData (MenuTextID.ItemRank));

		// ブロック破壊報酬
		set_text(path_reward_root + a_path_rewards[(int)ResultState.BreakReward] + path_page_title, Singleton<TextDataManager>.Instance.GetMenuTextData (MenuTextID.TitleBreakReward));

		// ミッション報酬
		set_text(path_reward_root + a_path_rewards[(int)ResultState.RandomReward] + path_page_title, Singleton<TextDataManager>.Instance.GetMenuTextData (MenuTextID.TitleMissionReward));
		set_text(path_reward_root + a_path_rewards[(int)ResultState.RandomReward] + path_button_getall + path_getall_explain, Singleton<TextDataManager>.Instance.GetMenuTextData (MenuTextID.MissionRewardGetAll));

		// 開く報酬の中身指定用にオブジェクト名を格納
		for(int i = 0; i < MISSION_REWARD_MAX; i++)
		{
			// Cached by slot number so CreateResult can bind data to Item_0..Item_n and hide the
			// remaining slots.
			a_temp_reward_object[i] = get_gameobject_in_result( path_reward_root + a_path_rewards[(int)ResultState.RandomReward] + path_mission_reward_item + i.ToString());
		}

	}
	// Use this for initialization
	void Start()
	{
		// Requests the get-all product detail; the callback fills the price label. The get-all
		// button stays deactivated until validate_get_all_button finds that detail loaded and the
		// tutorial finished.
		purchase_controller = new ProductPurchaseController(Geo.Common.Payment.SystemProductId.GetAllRewards);
		purchase_controller.RequestProductDetail(callback_request_purchase_detail);
		button_get_all.SetDeactive();
	}

	// 指定したパスにあるのゲームオブジェクトを返却
	private GameObject get_gameobject_in_result(string _path)
	{
		// Lookup is relative to result_ui_root, so this only works after Awake has found the root;
		// a lookup failure is logged with the full relative path.
		Transform ui_transform = result_ui_root.transform.FindChild(_path);
		if( null == ui_transform )
		{
			Geo.Logger.Error( "Result UI Search Object Failed!! : " + _path);
		}

		return ui_transform.gameObject;
	}
	// GameObject内のTextを変更するショートカット関数
	private void set_text(string _path, string _text)
	{
		Text compornent = get_gameobject_in_result(_path).GetComponent<Text>();
		// An object found without a Text component is skipped quietly, so set_text can be pointed
		// at any object on the path.
		if( null == compornent )
		{
			return;
		}
		compornent.text = _text;
	}

    #region << Call from AnotherWindow >>

	// Score画面から次へを出す設定を全Windowで統一するための処置
	public void PlayBGM()
	{
		SoundManager.Instance.PlayBGM(SoundManager.BGM_SYS_RESULT, 1.0f);
        SoundManager.Instance.PlayOneShotSE(SoundManager.SE_SYS_NEWRECORD);
	}
	public void StopBGM()
	{
		SoundManager.Instance.StopBGM(1.0f, true);
	}

	/// <summary>
	/// Fills the data for this run from ResultParameter: earned FC, score rows, rank, break reward
	/// slots and mission reward items. It must run before the first Update, which iterates
	/// a_mission_reward_item every frame, and before the mission page is reached.
	/// </summary>
	public void CreateResult( ResultParameter _param )
	{
		// 取得FCの設定
		reward_fc = _param.gainFc;
		set_text(path_base_root + path_footer + path_fcmark_base + path_credit_text_num, reward_fc.ToString());

		string path;
		path = path_reward_root + a_path_rewards[(int)ResultState.MissionScore] + path_scoredata;
		// クリアタイム
		int time = _param.clearTime;
		// Clear time is in seconds: 125 gives min 2 and time 5, shown as 02, a colon symbol, then
		// 05. Minutes are not capped, so 6000 seconds shows as 100.
		int min = time / 60;
		time %= 60;
		set_text(path + a_path_scoredata_sentence[(int)ScoreDatas.ClearTime] + path_scoredata_num_text,
			min.ToString().PadLeft(2, '0') + Singleton<TextDataManager>.Instance.GetSymbolText( SymbolTextID.Colon) + time.ToString().PadLeft(2, '0'));
		// 食事成功数
		set_text(path + a_path_scoredata_sentence[(int)ScoreDatas.EatSuccess] + path_scoredata_num_text, _param.eatNum.ToString());
		// 死亡リスト
		set_text(path + a_path_scoredata_sentence[(int)ScoreDatas.Death] + path_scoredata_num_text, _param.deathNum.ToString());
		// 未実装物
		set_text(path + a_path_scoredata_sentence[(int)ScoreDatas.SendAB] + path_scoredata_num_text, Singleton<TextDataManager>.Instance.GetSymbolText(SymbolTextID.Minus));
		set_text(path + a_path_scoredata_sentence[(int)ScoreDatas.ReceiveAB] + path_scoredata_num_text, Singleton<TextDataManager>.Instance.GetSymbolText(SymbolTextID.Minus));
		set_text(path + a_path_scoredata_sentence[(int)ScoreDatas.AttackAB] + path_scoredata_num_text, Singleton<TextDataManager>.Instance.GetSymbolText(SymbolTextID.Minus));
		set_text(path + a_path_scoredata_sentence[(int)ScoreDatas.LinkaidSuccess] + path_scoredata_num_text, Singleton<TextDataManager>.Instance.GetSymbolText(SymbolTextID.Minus));

		// ランクに合わせて色情報が異なるため、先に色設定を行う
		string text_rank_draw = path_reward_root + a_path_rewards[(int)ResultState.MissionScore] + path_rank_base + path_rank_text;
		Text text_rank_text = get_gameobject_in_result(text_rank_draw).GetComponent<Text>();
		if( null == text_rank_text )
		{
			Geo.Logger.Error( "Failed" );
		}
		text_rank_text.text = _param.clearRank.ToString();
		// The rank text and its color both come from clearRank; ClearRankColor.GetColor supplies
		// the color for each rank.
		text_rank_text.color = ClearRankColor.GetColor( _param.clearRank );

		// 選択枠(積む順を考慮)
		for( int i = 0; i < BREAK_REWARD_MAX; ++i )
		{
			GameObject gamebject_item = get_gameobject_in_result( path_reward_root + a_path_rewards[(int)ResultState.BreakReward] + path_break_item_base + i.ToString() );
			// Slots past the data length are hidden; with 3 break rewards, RewardDataSet_3..11 are
			// disabled. ResultBreakRewardItem binds its data to the slot object in its
			// constructor, so the instance is not stored.
			if( i >= _param.breakRewardDatas.Length )
			{
				gamebject_item.SetActive( false );
				continue;
			}
			new ResultBreakRewardItem( gamebject_item, _param.breakRewardDatas[i] );
		}
		// Counts all break reward data, even beyond the 12 slots; Update and
		// setting_page_init_buttons only test it against zero.
		num_break_reward = _param.breakRewardDatas.Length;

		List<ResultMissionRewardItem> list_items = new List<ResultMissionRewardItem>();
		for( int i = 0; i < MISSION_REWARD_MAX; ++i )
		{
			// Only slots with data become items, so a_mission_reward_item has min(count, 10)
			// entries in slot order; index i there matches Item_i and reward i in the server
			// response.
			if( i < _param.sortedMissionRewardDatas.Length )
			{
				// The item calls call_back_from_item_button with the pressed button's object name.
				list_items.Add( new ResultMissionRewardItem( a_temp_reward_object[i], _param.sortedMissionRewardDatas[i], call_back_from_item_button )  );
				continue;
			}
			// ゲーム的には必要分しか生成しない模様
			a_temp_reward_object[i].SetActive(false);
		}
		a_mission_reward_item = list_items.ToArray();
	}

	#endregion << Call from AnotherWindow >>

	/// <summary>
	/// Each frame this ANDs the end flags of the three page slides and the sell-button fade. When
	/// all of them are done and is_fade_end is still false, the current page's buttons are enabled
	/// once. page_animation clears is_fade_end, so this gate reopens after every page change. The
	/// header fade, the sell-button fade and every mission item are stepped at the end on every
	/// page.
	/// </summary>
	void Update ()
	{
		bool result_false = true;
		bool result_animation_end_flag = true;
		for (int i = 0; i < (int)ResultState.Max; i++)
		{
			// result_false is true, so the flag stays true only while every page reports
			// isAnimationEnd.
			result_animation_end_flag = result_animation_end_flag && result_false == a_page[i].isAnimationEnd;
		}
		result_animation_end_flag = result_animation_end_flag && result_false == fade_button_sell.isAnimationEnd;

		switch( current_page )
		{
		case ResultState.MissionScore:
		case ResultState.BreakReward:
			// スコアフェイズ終了時、「次」のレスポンスを受付
			if (result_animation_end_flag && ! is_fade_end)
			{
				button_next.SetResponse(callback_next);
				// Sell-all is checked only when break rewards exist; validate_sell_all_button
				// itself enables it only on the BreakReward page and deactivates it on the score
				// page.
				if( num_break_reward > 0 )
				{
					validate_sell_all_button();
				}
				is_fade_end = true;
			}
			break;
		case ResultState.RandomReward:
			switch( mission_reward_state )
			{
			case MissionRewardState.PageFade:
				// ミッション報酬へ移動後、フェードインが終り、演出待機状態へ
				if (result_animation_end_flag && ! is_fade_end)
				{
					// In Idle the next button is deactivated, so the page is left only after a
					// pick or a get-all purchase moves the state to StayEnd.
					button_next.SetDeactive();
					button_sell_all.SetDeactive();
					is_fade_end = true;
					mission_reward_state = MissionRewardState.Idle;
				}
				break;
			case MissionRewardState.Idle:
				break;
			case MissionRewardState.SelectAnimation:
				// 押したオブジェクトの演出期間中
				if (current_reward_delay >= reward_delay)
				{
					for (int i = 0; i < a_mission_reward_item.Length; i++)
					{
						// 押していない項目を閉じる演出を適用
						if (i != selected_item_index)
						{
							a_mission_reward_item[i].StartOpenItem (false );
						}
					}
					button_next.SetResponse(callback_end);
					validate_sell_all_button();
					// 終了処理
					mission_reward_state = MissionRewardState.StayEnd;
					// After a single pick, get-all is offered again, subject to the product detail
					// and tutorial checks.
					validate_get_all_button();
				}
				current_reward_delay += Time.deltaTime;
				break;
			case MissionRewardState.StayNonReward:
				// Used when the mission page has no items: once the slide ends, the next button
				// ends the screen and both sell-all and get-all stay off.
				if (result_animation_end_flag && ! is_fade_end)
				{
					button_next.SetResponse(callback_end);
					button_sell_all.SetDeactive();
					button_get_all.SetDeactive();
					is_fade_end = true;
					mission_reward_state = MissionRewardState.StayEnd;
				}
				break;
			case MissionRewardState.StayEnd:
				// 何もしない
				break;
			case MissionRewardState.TimeUp:
				// 時間調整後終端処理へ
				if (current_reward_delay >= reward_delay)
				{
					// 終端処理へ
					callback_end();
				}
				current_reward_delay += Time.deltaTime;
				break;
			}

			break;
		}

		fade_explain_text.Update();
		fade_button_sell.Update();
		// Requires a_mission_reward_item from CreateResult; an empty array simply skips this loop.
		for (int i = 0; i < a_mission_reward_item.Length; i++)
		{
			a_mission_reward_item[i].Update();
		}
    }

	// ページ単位のアニメーション
	void page_animation()
	{
		// 両方とも、次へ押下後の遷移部分のみの処理で十分
		string message = string.Empty;
		switch( current_page )
		{
		case ResultState.MissionScore:
			message = Singleton<TextDataManager>.Instance.GetMenuTextData (MenuTextID.ExplainBreakReward);
			break;
		case ResultState.BreakReward:
			message = Singleton<TextDataManager>.Instance.GetMenuTextData (MenuTextID.ExplainMissionReward);
			break;
		}
		// Fades the header text out over 0.3 * 2/3 = 0.2 s and back in over 0.3 / 3 = 0.1 s with a
		// new explanation. The message is picked from the page being left, so leaving MissionScore
		// shows the break-reward explanation.
		fade_explain_text.PlayAnimation(static_animation_out, static_animation_in, message);

		// 通常スライド
		for (int i = 0; i < (int)ResultState.Max; i++)
		{
			// All pages slide together by -1920: from 0, 1920, 3840 one call gives -1920, 0, 1920,
			// which brings the next page to x = 0.
			a_page[i].PageNext();
		}

		// The sell button only fades in when the score page is left; its group alpha is 0 then, so
		// FadeInterpolation first waits and then fades it up to full.
		if( ResultState.MissionScore == current_page )
		{
			fade_button_sell.PlayAnimation(static_animation_out, static_animation_in, string.Empty);
		}

		// Reopens the one-time button setup gate in Update for the page being entered.
		is_fade_end = false;
	}

	// ページの最終処理
	private void setting_page_init_buttons()
	{
		// Runs right after current_page changes, and once in Awake. It leaves the buttons
		// unresponsive until Update sees the slide finish and enables them.
		switch(current_page )
		{
		case ResultState.MissionScore:
			button_next.SetNonResponse();
			button_sell_all.SetDeactive();
			break;
		case ResultState.BreakReward:
			button_next.SetNonResponse();
			if (num_break_reward <= 0)
			{
				button_sell_all.SetDeactive();
			}
			else
			{
				button_sell_all.SetNonResponse();
			}
			break;
		case ResultState.RandomReward:
			// This branch needs a_mission_reward_item from CreateResult. With items, each item
			// button is enabled and the state waits in PageFade; with none, StayNonReward lets the
			// next button end the screen.
			if (a_mission_reward_item.Length > 0)
			{
				foreach (var item in a_mission_reward_item)
				{
					item.SetButtonActive(true);
				}
				button_get_all.SetNonResponse();

				// フェードアニメーションを待つ
				mission_reward_state = MissionRewardState.PageFade;
			}
			else
			{
				button_get_all.SetDeactive();
				mission_reward_state = MissionRewardState.StayNonReward;
			}
			button_next.SetNonResponse();
			button_sell_all.SetNonResponse();
			// Hides the sell button group directly on the mission page, without a fade.
			group_sell_all.alpha = 0.0f;

			break;
		}

		// スコアの持ち時間制限をリセット
		current_time_limit = page_time_limit_max;
	}

	// 次へ処理
	private void callback_next()
	{
		// Both buttons go unresponsive first so they cannot fire again during the slide. Order
		// matters: page_animation reads current_page before the increment to pick the message and
		// the sell fade, and setting_page_init_buttons reads it after the increment to set up the
		// new page.
		button_sell_all.SetNonResponse();
		button_next.SetNonResponse();

		page_animation ();

		// Not bounds-checked; callback_next is only wired from the score and break pages, and is
		// called from a cash-out result only off the mission page.
		current_page = current_page + 1;
		setting_page_init_buttons();

        // SE再生
        SoundManager.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
	}

	// 終端処理(ミッションから次へ押しても飛んでくる)
	private void callback_end()
	{
		// 二重処理防止
		if (is_already_call_end) { return; }

		// 終端処理なため、反応もOFF にする
		button_sell_all.SetNonResponse();
		button_next.SetNonResponse();

		// ミッションの遷移
		if (MissionManager.Instance.isMission)
		{
			// ミッションリザルトアウトの通信を行う
			send_mission_reward_request(MissionRewardReq.RequestType.FinishResult);
		}
		else
		{
			// ミッションでないのであれば、ブリーフィングへ遷移する
			SceneManager.Instance.ChangeScene(Scenes.Briefing, SceneManager.ChangeType.Normal);
		}

		// Set on both paths, so any later call from TimeUp, the next button, a cash-out box or a
		// failed grant returns at the guard. On the mission path the FinishResult request goes
		// through send_mission_reward_request, which sends nothing while another request is
		// pending.
		is_already_call_end = true;

        // SE再生
        SoundManager.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
    }
	
	/// <summary>
	/// Shows a yes/no box with a warning for the current page; Yes runs sellall_function and No
	/// re-validates the sell button through restore_button_sellall.
	/// </summary>
	private void callback_sellall()
	{
		string message = string.Empty;
		switch (current_page)
		{
		case ResultState.BreakReward:
			message = Singleton<TextDataManager>.Instance.GetMenuTextData (MenuTextID.BreakRewardSellWarning);
			break;
		case ResultState.RandomReward:
			message = Singleton<TextDataManager>.Instance.GetMenuTextData (MenuTextID.MissionRewardSellWarning);
			break;
		}
		activate_message_box_2selections( message, sellall_function, restore_button_sellall);
	}
	private void sellall_function()
	{
		// The request type follows current_page; on the score page no request is sent.
		switch (current_page)
		{
		case ResultState.BreakReward:
			send_mission_reward_request(MissionRewardReq.RequestType.CashOutBreakReward);
			break;
		case ResultState.RandomReward:
			send_mission_reward_request(MissionRewardReq.RequestType.CashOutRandomReward);
			break;
		}
	}
	private void restore_button_sellall()
	{
		validate_sell_all_button();

        // SE再生
        SoundManager.Instance.PlayOneShotSE(SoundManager.SE_SYS_CANCEL1);
    }

	/// <summary>
	/// Returns without any feedback if the purchase controller is missing or its purchase limit is
	/// reached; otherwise it starts the purchase and continues in the finish or cancel callback.
	/// </summary>
	private void callback_getall()
	{
		if( purchase_controller == null ){ return; }
		if( purchase_controller.isPurchaseLimit ){ return; }
		purchase_controller.Begin( callback_on_finish_getall_purchase, callback_on_cancel_getall_purchase );
	}
	/// <summary>
	/// Runs after a successful purchase and grant. From Idle it opens every item; from StayEnd,
	/// after one pick, it calls ChangeToSelect on each item. Either way the screen moves to
	/// StayEnd, with get-all off and the next button ending the screen.
	/// </summary>
	private void getall_function()
	{
		// SE切り替え再生
		SoundManager.Instance.PlayOneShotSE(SoundManager.SE_SYS_RESULTALL);

		switch (mission_reward_state)
		{
		case MissionRewardState.Idle:
			// 開ける演出を実行
			for (int i = 0; i < a_mission_reward_item.Length; i++)
			{
				a_mission_reward_item[i].SetButtonActive(false);
				a_mission_reward_item[i].StartOpenItem(true);
			}
			break;
		case MissionRewardState.StayEnd:
			// 開ける演出の結果を加算する
			for (int i = 0; i < a_mission_reward_item.Length; i++)
			{
				a_mission_reward_item[i].ChangeToSelect();
			}
			break;
		}

		// 全部開けた
		is_select_all = true;
		button_next.SetResponse(callback_end);
		validate_sell_all_button();
		button_get_all.SetDeactive();

		mission_reward_state = MissionRewardState.StayEnd;
	}
	private void restore_getall_button()
	{
		// SE再生
		SoundManager.Instance.PlayOneShotSE(SoundManager.SE_SYS_CANCEL1);

		validate_get_all_button();
	}

	/// <summary>
	/// Destroying result_ui_root also destroys every page, button and text cached from it, so this
	/// instance's UI references point at destroyed objects afterwards.
	/// </summary>
	public void DestroyAll()
	{
		//　リザルトを親ごと破壊して終了
		Object.Destroy( result_ui_root );
	}

	/// <summary>
	/// Item buttons report their object name, and the matching item index becomes the only
	/// selection. The sound plays before the repeat check. selected_item_index is not reset in this
	/// class, so only the first valid pick sends a request. If several items match, the last one
	/// wins; with no match the index stays -1 and nothing is sent.
	/// </summary>
	private void call_back_from_item_button(string _item_obj_name)
	{
		// 通信待ち（多重発火防止）
		if (isWaitingResponse)
		{
			return;
		}

		// 発音SE
		SoundManager.Instance.PlayOneShotSE(SoundManager.SE_SYS_RESULT);

		// 二重押し防止
		if (selected_item_index != INVALID_ITEM_INDEX)
		{
			return;
		}
		selected_item_index = INVALID_ITEM_INDEX;
		for (int i = 0; i < a_mission_reward_item.Length; ++i)
		{
			if (a_mission_reward_item[i].CheckButtonName(_item_obj_name))
			{
				selected_item_index = i;
			}
		}
		if (selected_item_index < 0)
		{
			return;
		}

		// 選択枠を通知
		select_reward_frame(selected_item_index);
	}

	/***********
	 * 購入関連 *
	 ***********/
	private void validate_get_all_button()
	{
		// Called after a pick finishes and after a cancelled or failed purchase; when enabled, the
		// button calls callback_getall.
		if (button_get_all == null) { return; }
		bool enable = false;
		// Both a loaded product price and the finished-tutorial checkpoint are needed; otherwise
		// the button stays disabled.
		bool has_product_detail = (purchase_controller != null && purchase_controller.hasProductDetail);
		bool disable_all_tutorial = ( Singleton<PlayerPrefsManager>.Instance.GetTutorialCheckPoint () == GameParameter.TutorialCheckPoint.Finish );
		if (has_product_detail && disable_all_tutorial)
		{
			enable = true;
		}
		if(enable)
		{
			button_get_all.SetResponse( callback_getall );
		}
		else
		{
			button_get_all.SetDeactive();
		}
	}

	// 破壊報酬売却ボタンの表示状態を色等で調節
	private void validate_sell_all_button()
	{
		// Enables the button only on the BreakReward page; on every other page, including the
		// mission page, it is deactivated.
		if (button_sell_all == null) { return; }

		bool enable = false;

		// 適用条件
		if( current_page == ResultState.BreakReward )
		{
			enable = true;
		}

		if(enable)
		{
			button_sell_all.SetResponse( callback_sellall );
		}
		else
		{
			button_sell_all.SetDeactive();
		}
	}

	// 商品情報の取得結果から一括取得の価格表示を設定
	private void callback_request_purchase_detail(bool _is_success)
	{
		// On success the menu text is used as a format string, with needPurchaseVirtualMoney as
		// argument {0}; on failure the price label is left blank.
		string path_price = path_reward_root + a_path_rewards[(int)ResultState.RandomReward] + path_button_getall + path_getall_price;
		if (!_is_success)
		{
			set_text(path_price, string.Empty);
			return;
		}
		set_text(path_price, string.Format(Singleton<TextDataManager>.Instance.GetMenuTextData (MenuTextID.MissionRewardRessDiamond), purchase_controller.needPurchaseVirtualMoney));
	}

	// 一括取得の購入終了時
	private void callback_on_finish_getall_purchase(OrbShopErrorCode _orbshop_result, Geo.Common.Packet.Billing.ApplyStoreProductRes.ResultCode _apply_result, Geo.Common.Payment.SystemProductId[] _applied_product_ids)
	{
		// Three outcomes: if the purchase did not complete, the button is offered again; if the
		// purchase succeeded but the grant failed, the result screen ends; if both succeeded, all
		// rewards open.
		if (_orbshop_result != OrbShopErrorCode.PurchaseProductSuccess)
		{
			restore_getall_button();
			return;
		}
		if (_apply_result != Geo.Common.Packet.Billing.ApplyStoreProductRes.ResultCode.Success)
		{
			// 付与に失敗した場合は終端処理へ
			callback_end();
			return;
		}
		getall_function();
	}

	// 一括取得の購入キャンセル時
	private void callback_on_cancel_getall_purchase()
	{
		restore_getall_button();
	}

	/************
	 * 通信関連 *
	 ************/
	/// <summary> 通信応答待ちの状態であるとき、オンになる </summary>
	public bool isWaitingResponse { get { return ( current_warking_coroutine != null); } }

	// 通信応答の受信前初期化動作
	public void InitializeCommData()
	{
		// Public so the wait can be reset from elsewhere. Stopping the coroutine here drops its
		// pending response handling, and the loading indicator it showed is not hidden by this
		// method.
		is_received_response_data = false;
		received_data = null;
		if( current_warking_coroutine != null )
		{
			StopCoroutine( current_warking_coroutine );
		}
		current_warking_coroutine = null;
	}

	// 報酬項目を選択した時のコールバックから呼ばれる処理
	private void select_reward_frame(int _select_number)
	{
		// Only one request coroutine runs at a time: isWaitingResponse is true while
		// current_warking_coroutine is set, and the coroutine clears it when it finishes.
		if (isWaitingResponse)
		{
			// 多重発火防止のため待機時キャンセル
			return;
		}

		InitializeCommData();
		current_warking_coroutine = StartCoroutine(coroutine_send_and_wait(MissionRewardReq.RequestType.SelectRandomReward, _select_number));
	}

	// 一括売却時のコールバックから呼ばれる処理
	private void send_mission_reward_request(MissionRewardReq.RequestType _req_type)
	{
		// Used for the cash-out and finish requests, which pass INVALID_ITEM_INDEX as the slot.
		if (isWaitingResponse)
		{
			// 多重発火防止のため待機時キャンセル
			return;
		}

		InitializeCommData();
		current_warking_coroutine = StartCoroutine(coroutine_send_and_wait(_req_type, INVALID_ITEM_INDEX));
	}

	// シーンの接続状態のチェック
	private bool is_connected () { return Singleton<Geo.Client.Comm.CommunicationBehaviour>.Instance.State != Geo.Client.Comm.ConnectionState.Disconnected; }

	// 非同期の通信処理を開始するコルーチン
	private IEnumerator coroutine_send_and_wait (MissionRewardReq.RequestType _req_type, int _select_number)
	{
		// Item buttons are turned off at the start and are not turned back on here;
		// open_item_details and the later states decide which items stay active.
		foreach(var _item in a_mission_reward_item)
		{
			_item.SetButtonActive(false);
		}

		// 接続状態のチェック
		while (! is_connected()) {
			yield return null;
		}

		// 戻るボタン押された後の処理（タイトル背景に戻すための処理）
		if( _req_type == MissionRewardReq.RequestType.FinishResult ) {
			UILoadingManager.Instance.ShowWithFade ();
		}
		// 通常のローディング
		else {
			UILoadingManager.Instance.Show ();
		}
		// For FinishResult need_waiting_response is false, which only adds one extra frame; the
		// loop below still waits for SetReceivedData, as for every other request.
		bool need_waiting_response = sending_packet(_req_type, _select_number);
		if (!need_waiting_response)
		{
			yield return null;
		}

		// 受信待ち
		while (! is_received_response_data) {
			yield return null;
		}

		UILoadingManager.Instance.Hide ();

		// 受信パケットに応答して処理
		execute_response_task();

		// 中途状態を無効化
		is_received_response_data = false;
		// Clearing the handle ends isWaitingResponse, so new requests are accepted again.
		current_warking_coroutine = null;
	}

	// 送信パケットの作成と送信
	private bool sending_packet(MissionRewardReq.RequestType _req_type, int _select_number)
	{
		// Returns whether a reply is awaited: the select request and the two cash-out types return
		// true, FinishResult returns false, and any other type sends nothing.
		bool need_waiting_response = false;
		switch (_req_type)
		{
		case MissionRewardReq.RequestType.SelectRandomReward:
			MissionCommManager.Instance.SendSelectRewardFrame(_select_number);
			need_waiting_response = true;
			break;
		case MissionRewardReq.RequestType.CashOutBreakReward:
		case MissionRewardReq.RequestType.CashOutRandomReward:
			MissionCommManager.Instance.SendMissionRewardSimpleReq(_req_type);
			need_waiting_response = true;
			break;
		case MissionRewardReq.RequestType.FinishResult:
			MissionCommManager.Instance.SendMissionRewardSimpleReq(_req_type);
			break;
		}

		return need_waiting_response;
	}

	// コールバックから受信パケットを受け取って内部状態を更新するメソッド
	public void SetReceivedData( Geo.Common.Packet.MissionRewardRes _res_packet )
	{
		// The newest packet replaces any earlier one, and the flag lets the waiting coroutine
		// continue on its next frame.
		received_data = _res_packet;
		is_received_response_data = true;
	}

	// 受信データから処理結果を実行
	private void execute_response_task()
	{
		// Dispatches on the response type; any type not listed does nothing.
		switch (received_data.Type)
		{
		// 選択報酬に対する応答
		case MissionRewardRes.ResponseType.RewardDetails:
			// 報酬付与もまとめてこちらで適用も可能
			var rewards = received_data.GetRewardData();
			// Reward i in the response is applied to item i, so the response must carry at least
			// as many rewards as there are items.
			for (int i = 0; i < a_mission_reward_item.Length; i++)
			{
				a_mission_reward_item[i].SetItemDetail(rewards[i].ItemId, rewards[i].Count);
			}

			open_item_details();
			break;
		// 一括売却時の応答
		case MissionRewardRes.ResponseType.CashOutPrice:
			// 報酬に返還金を加算
			int price = received_data.CashOutPrice;
			string message = generate_cash_out_message(price);
			activate_message_box_single( message, callback_message_box_cash_out_result );
			break;
		// 画面終了条件を満たした時の応答
		case MissionRewardRes.ResponseType.FinishResult:
			// タイトルに戻して終了する
			MissionManager.Instance.ResultFinish();
			break;
		// リクエスト失敗
		case MissionRewardRes.ResponseType.InvalidRequest:
			// 炉辺地から強制ログアウトしてタイトルへ戻る
			back_to_title_on_request_failed();
			break;
		}
	}

	// 売却時のメッセージ内容を作成
	private string generate_cash_out_message(int _price)
	{
		string message = string.Empty;
		string reward_name = string.Empty;
		switch (current_page)
		{
		case ResultState.BreakReward:
			reward_name = Singleton<TextDataManager>.Instance.GetMenuTextData (MenuTextID.MissionResultWord_PartBreak);
			break;
		case ResultState.RandomReward:
			reward_name = Singleton<TextDataManager>.Instance.GetMenuTextData (MenuTextID.MissionResultWord_Mission);
			break;
		}

		// The menu text is a format string: {0} receives the price and {1} the reward name for the
		// current page.
		message = string.Format (Singleton<TextDataManager>.Instance.GetMenuTextData (MenuTextID.MissionReward_CashOut)
			, _price.ToString ()
			, reward_name);

		return message;
	}

	// 選ばれた項目のアイテム詳細を公開する
	private void open_item_details()
	{
		// 選択された項目を開く演出
		for (int i = 0; i < a_mission_reward_item.Length; i++)
		{
			// Only the picked item opens now; the others lose their buttons here and are closed by
			// Update after reward_delay.
			if (i == selected_item_index)
			{
				a_mission_reward_item[i].StartOpenItem(true);
			}
			else
			{
				a_mission_reward_item[i].SetButtonActive(false);
			}
		}
		mission_reward_state = MissionRewardState.SelectAnimation;
		// Get-all stays unresponsive during the open animation; Update re-validates it when the
		// delay ends.
		button_get_all.SetNonResponse();
	}

	// メッセージボックスに通信の結果を反映させて次のページへ移る
	private void callback_message_box_cash_out_result()
	{
		// Reads CashOutPrice from the last received packet; for example, 20 FC earned plus a price
		// of 150 shows 170. The break page then moves on through callback_next, and the mission
		// page ends through callback_end.
		reward_fc += received_data.CashOutPrice;
		set_text(path_base_root + path_footer + path_fcmark_base + path_credit_text_num, reward_fc.ToString());

		if (current_page != ResultState.RandomReward)
		{
			// ブレイクページなら次のページに行く
			callback_next();
		}
		else 
		{
			// ミッションのページなら戻るキーを無効化しここで終らせる
			callback_end();
		}
	}

	// リクエスト失敗で通信を初期化して強制的にタイトル画面へ遷移して終了する
	private void back_to_title_on_request_failed()
	{
		// サーバとの接続が切られたかデータ状態が不正
		string title = Singleton<TextDataManager>.Instance.GetErrorText (WordsAndText.ErrorTextID.MissionRewardFailedRequestTitle);
		// Falls back to built-in text when the error text lookup returns an empty string; the
		// description below does the same.
		if (title == string.Empty) {
			// TextData時の仮画面
			title = "リクエスト失敗時処理（仮）";
		}
		string description = Singleton<TextDataManager>.Instance.GetErrorText (WordsAndText.ErrorTextID.MissionRewardFailedRequestMessage);
		if (description == string.Empty) {
			// TextData時の仮画面
			description = "ミッションリザルトに関するリクエストが失敗しました（仮）\nタイトルへ戻します（仮）";
		}

		// The dialog's only button logs out and forces a scene change, so this path does not
		// return to the result screen.
		DialogBoxParameter param = new DialogBoxParameter (title, description);
		DialogBoxButtonParameter confirm_param = new DialogBoxButtonParameter (Singleton<TextDataManager>.Instance.GetChoiceText (WordsAndText.ChoiceTextID.Confirm), () => {
			// ログアウトしてタイトルへ遷移
			SceneManager.Instance.LogoutSceneChange (SceneManager.ChangeType.Force, null);
		}, true);
		param.AddButtonParameter (confirm_param);

		ErrorDialogManager.Instance.CreateDialogBox (param);
	}

	void activate_message_box_2selections( string _message, GeneralWindowButtonManager.OnGeneralWindowButton _callback_yes, GeneralWindowButtonManager.OnGeneralWindowButton _callback_no )
	{
		ParamMessageBox param_temp = new ParamMessageBox();
		// No is added before Yes; each choice runs its own callback, and only No gets the extra
		// trailing argument.
		param_temp.AddButtonParamater( Singleton<TextDataManager>.Instance.GetChoiceText (ChoiceTextID.No), true, _callback_no, true);
		param_temp.AddButtonParamater( Singleton<TextDataManager>.Instance.GetChoiceText (ChoiceTextID.Yes), true, _callback_yes);
		param_temp.SetParameters( MessageBoxType.Selections2, _message, true, ParamMessageBox.AlphaStrength.DARK, TextAnchor.UpperLeft  );
		MessageBoxManager.Instance.CreateMessageBox(param_temp);

		//MessageWindow
		SoundManager.Instance.PlayOneShotSE( SoundManager.SE_SYS_WINDOW1 );
		SoundManager.Instance.PlayOneShotSE( SoundManager.SE_BTL_SELECT);

	}

	void activate_message_box_single( string _message, GeneralWindowButtonManager.OnGeneralWindowButton _callback )
	{
		ParamMessageBox param_temp = new ParamMessageBox();
		param_temp.AddButtonParamater( Singleton<TextDataManager>.Instance.GetChoiceText (ChoiceTextID.Close), true, _callback, true );
		param_temp.SetParameters( MessageBoxType.Selections1, _message, true, ParamMessageBox.AlphaStrength.DARK, TextAnchor.UpperLeft  );
		// Overwrite is enabled for this single-button box only.
		param_temp.SetOverwrite( ParamMessageBox.OverwriteMode.Enable );
		MessageBoxManager.Instance.CreateMessageBox(param_temp);

		//MessageWindow
		SoundManager.Instance.PlayOneShotSE( SoundManager.SE_SYS_WINDOW1 );
		SoundManager.Instance.PlayOneShotSE( SoundManager.SE_BTL_SELECT);
	}

	// ページ構造クラス
	private class ResultPageData
	{
		/// <summary>
		/// Places the page at (_start_x, 0) at once and stores that as the starting point of the
		/// next slide; the animation controller is fetched from, or added to, the page object.
		/// </summary>
		public ResultPageData(GameObject _page_object, float _start_x, float _animation_time)
		{
			// UI管理セット
			this.ui_anim_ctrl = _page_object.GetComponentWithAdd<UIAnimationController>();
			position = new Vector2(_start_x, 0);
			_page_object.GetComponent<RectTransform>().anchoredPosition = position;
			this.animation_time = _animation_time;
		}

		/// <summary>
		/// Reports not finished when there is no controller, which keeps Update's all-done test
		/// false.
		/// </summary>
		public bool isAnimationEnd
		{
			get
			{
				if (null != ui_anim_ctrl)
				{
					return ui_anim_ctrl.is_end;
				}
				return false;
			}
		}

		/// <summary>
		/// Slides from the stored position to 1920 units further left over animation_time with
		/// EaseOutSine, then stores the target. A second call therefore starts from where the first
		/// one ends, even if that slide is still running.
		/// </summary>
		public void PageNext()
		{
			// 次画面へ表示移行の設定
			ParamUIAnimation param_animation = new ParamUIAnimation();
			Vector2 cross_fade_target = position;
			cross_fade_target.x -= 1920.0f;
			param_animation.SetTranslateAnimation(position, cross_fade_target, InterpolationType.EaseOutSine);
			param_animation.SetAnimationTime(animation_time);
			ui_anim_ctrl.RunAnimation(param_animation);
			position = cross_fade_target;
		}

		// メンバ変数
		private UIAnimationController ui_anim_ctrl;	// アニメーション管理
		private Vector2 position;					// Ui管理座標(アニメーション後の位置)
		private float animation_time;				// アニメーションの時間(秒)
	}

	// 文字列クロスフェードクラス
	private class FadeInterpolation
	{
		/// <summary>
		/// The private default constructor leaves only the Text and CanvasGroup constructors; each
		/// sets one target and starts in the finished state, so Update does nothing until
		/// PlayAnimation.
		/// </summary>
		private FadeInterpolation() { }
		public FadeInterpolation (Text _text)
		{
			text_component = _text;
			isAnimationEnd = true;
		}
		public FadeInterpolation (CanvasGroup _group)
		{
			canvas_group = _group;
			isAnimationEnd = true;
		}

		public bool isAnimationEnd { get; private set; }

		/// <summary>
		/// DelayOut waits while the target is already transparent, Out fades down and swaps the
		/// text, and In fades up to alpha_max.
		/// </summary>
		private enum State
		{
			DelayOut,
			Out,
			In,
		}

		/// <summary>
		/// Phase changes use the outer class constant animation_time (0.3 s), while the alpha
		/// curves use animation_time_out and animation_time_in from PlayAnimation; with the values
		/// page_animation passes, that is a 0.2 s or 0.1 s curve inside a 0.3 s phase.
		/// </summary>
		public void Update()
		{
			if( isAnimationEnd ){ return; }

			switch (state)
			{
			case State.DelayOut:
				// 待機状態なら、時間を測り1フレームだけ飛んで処理
				current_time += Time.deltaTime;
				// 待機時間分経ったら切り替え
				if (current_time >= animation_time)
				{
					state = State.In;
					current_time = 0.0f;
				}
				break;
			case State.Out:
				if(null != text_component)
				{
					// 指定事項転換に前の文字が消える
					Color color = text_component.color;
					// alpha_max and alpha_min here are this class's own fields (1 and 0), not the
					// outer 0.5 and 0 constants.
					color.a = Interpolator.Interpolation(alpha_max, alpha_min, current_time, animation_time_out, InterpolationType.EaseOutSine);
					text_component.color = color;
				}
				if(null != canvas_group)
				{
					// テキスト以外に適用
					canvas_group.alpha = Interpolator.Interpolation(alpha_max, alpha_min, current_time, animation_time_out, InterpolationType.EaseOutSine);
				}

				// 時間経過
				current_time += Time.deltaTime;
				if (current_time >= animation_time)
				{
					if(null != text_component)
					{
						// 変更内容に変更して、アニメーション終了
						Color color = text_component.color;
						color.a = alpha_min;
						text_component.color = color;
						// The new message is applied only at the end of Out, while the text is
						// fully transparent.
						text_component.text = change_message;
					}

					if(null != canvas_group)
					{
						// テキスト以外に適用
						canvas_group.alpha = alpha_min;
					}
					state = State.In;
					current_time = 0.0f;
				}
				break;
			case State.In:
				if(null != text_component)
				{
					// 疑似マテリアルのアルファ値で制御する
					Color color = text_component.color;
					color.a = Interpolator.Interpolation(alpha_min, alpha_max, current_time, animation_time_in, InterpolationType.EaseOutSine);
					text_component.color = color;
				}

				if(null != canvas_group)
				{
					// テキスト以外に適用
					canvas_group.alpha = Interpolator.Interpolation(alpha_min, alpha_max, current_time, animation_time_in, InterpolationType.EaseOutSine);
				}

				// 時間経過
				current_time += Time.deltaTime;
				if (current_time >= animation_time) 
				{
					// 最大値で終端処理
					if(null != text_component)
					{
						Color color = text_component.color;
						color.a = alpha_max;
						text_component.color = color;
					}
					if(null != canvas_group)
					{
						// テキスト以外に適用
						canvas_group.alpha = alpha_max;
					}
					isAnimationEnd = true;
				}
				break;
			}
		}

		/// <summary>
		/// Restarting mid-fade resets the timer and picks the phase from the current alpha: a group
		/// or text already at alpha 0 goes to DelayOut, otherwise to Out. With the sell button
		/// group at alpha 0, that gives a 0.3 s wait and then a fade up to 1.
		/// </summary>
		public void PlayAnimation(float _time_out, float _time_in, string _message)
		{
			animation_time_out = _time_out;
			animation_time_in = _time_in;
			change_message = _message;
			current_time = 0.0f;
			isAnimationEnd = false;

			bool is_delay = false;
			if( null != canvas_group && canvas_group.alpha == 0.0f )
			{
				is_delay = true;
			}
			if( null != text_component )
			{
				if( text_component.color.a == 0.0f )
				{
					is_delay = true;
				}
			}

			if(is_delay)
			{
				// 既に透明な場合は、フェードイン前にタイマーをセット
				state = State.DelayOut;
				return;
			}

			// 通常再生
			state = State.Out;
		}

		// 管理コンポーネント
		private Text text_component;
		private CanvasGroup canvas_group;
		/// <summary>
		/// Starts in Out, but PlayAnimation always sets the phase before Update does any work.
		/// </summary>
		private State state = State.Out;
		private float current_time;
		private float alpha_max = 1.0f;
		private float alpha_min;
		private float animation_time_out;
		private float animation_time_in;
		private string change_message = string.Empty;
	}
}
