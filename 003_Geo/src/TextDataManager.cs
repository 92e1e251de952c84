/*
 * Resolves display strings for the UI by turning enum or numeric IDs into a text category and ID
 * and reading them from WordsAndTextDataManager, with separate lookups for NPC texts and
 * navigation messages. The constructor creates the three data managers and registers them in one
 * MasterDataLoaderHolder. Every IMasterDataLoader member and readiness property forwards to that
 * holder, so load requests and completion checks cover all three managers together. Most getters
 * end in GetCategorizeTextData, and the switch-based ones return an empty string for enum values
 * they do not list. Several texts are format patterns filled with string.Format, so their text
 * must contain matching placeholders.
 */
using Geo.Common.GameParameter;
using Geo.MasterData;

/// <summary>
/// テキストデータ管理
/// </summary>
public class TextDataManager : Singleton<TextDataManager>, IMasterDataLoader, IReadyCheckable {
	/// <summary>現在表示する言語種類</summary>
	private LanguageType language_type;

	/// <summary>文言、テキストデータ管理クラス</summary>
	private WordsAndTextDataManager text_data;
	/// <summary>NPCの文言、テキストデータ管理クラス</summary>
	private NpcTextDataManager npc_text_data;
	/// <summary>
	/// Supplies navigation texts, looked up either by group alone or by group and state.
	/// </summary>
	private NavigationMessageDataManager navigation_message_data_manager;

	/// <summary>
	/// Collects the three sub-managers so that startup and game-start loading can be requested and
	/// checked through single calls.
	/// </summary>
	private MasterDataLoaderHolder master_data_loader_holder = new MasterDataLoaderHolder();

	/// <summary>
	/// The words-and-text manager receives language_type as that field stands at construction.
	/// Registering all three managers in the holder here is what includes them in every later load
	/// request and readiness check.
	/// </summary>
	public TextDataManager() {
		this.text_data = new WordsAndTextDataManager(this.language_type);
		this.npc_text_data = new NpcTextDataManager();
		this.navigation_message_data_manager = new NavigationMessageDataManager();

		this.master_data_loader_holder.Add(this.text_data);
		this.master_data_loader_holder.Add(this.npc_text_data);
		this.master_data_loader_holder.Add(this.navigation_message_data_manager);
	}

	/// <summary>プロパティ：システムの再生準備完了を返す</summary>
	public bool isSystemReady {
		get {
			// Checks only the startup-phase load, so texts loaded at game start may still be
			// missing while this is true.
			return this.master_data_loader_holder.IsLoadEndOnStartup;
		}
	}

	/// <summary>プロパティ：全データ再生準備完了を返す</summary>
	public bool isReady {
		get {
			// Requires both the startup phase and the game-start phase to be finished.
			return this.master_data_loader_holder.IsLoadEndOnStartup && this.master_data_loader_holder.IsLoadEndOnGameStart;
		}
	}

	/// <summary>
	/// "NN鯖"
	/// </summary>
	/// <param name="_server_id"></param>
	/// <returns></returns>
	public string GetServerName(int _server_id) {
		// The ServerName menu text is a format pattern, and the server number fills its {0}
		// placeholder. For example, 12 with a pattern "{0} server" gives "12 server".
		var format = this.GetMenuTextData(WordsAndText.MenuTextID.ServerName);
		return string.Format(format, _server_id);
	}

	/// <summary>
	/// 鯖混雑状況表示
	/// 余裕、混雑、満員、停止
	/// </summary>
	/// <param name="_id">状態ID</param>
	/// <returns></returns>
	public string GetServerStateText(ServerViewManager.ServerState _id) {
		// Busy maps to the MainServerCondition_Crush text. Any state not listed returns an empty
		// string.
		switch(_id) {
		case ServerViewManager.ServerState.Comfortable:
			return this.GetMenuTextData(WordsAndText.MenuTextID.MainServerCondition_Comfortable);
		case ServerViewManager.ServerState.Busy:
			return this.GetMenuTextData(WordsAndText.MenuTextID.MainServerCondition_Crush);
		case ServerViewManager.ServerState.Full:
			return this.GetMenuTextData(WordsAndText.MenuTextID.MainServerCondition_Full);
		case ServerViewManager.ServerState.Stop:
			return this.GetMenuTextData(WordsAndText.MenuTextID.MainServerCondition_Stop);
		}
		return string.Empty;
	}

	/// <summary>
	/// メインメニューパネルタイトル取得
	/// </summary>
	/// <param name="_panel_id"></param>
	/// <returns></returns>
	public string GetPanelText(MenuPanelManager.MainMenuPanel _panel_id) {
		// Only Mission, Info and PremiumShop have titles, and Info reuses the general Information
		// text. Every other panel gets an empty string.
		switch(_panel_id) {
		case MenuPanelManager.MainMenuPanel.Mission:
			return this.GetMenuTextData(WordsAndText.MenuTextID.MainPanel_Mission);
		case MenuPanelManager.MainMenuPanel.Info:
			return this.GetMenuTextData(WordsAndText.MenuTextID.Information);
		case MenuPanelManager.MainMenuPanel.PremiumShop:
			return this.GetMenuTextData(WordsAndText.MenuTextID.MainPanel_PremiumShop);
		}
		return string.Empty;
	}

	/// <summary>
	/// サブメニューアイコンテキスト取得
	/// </summary>
	/// <param name="_id"></param>
	/// <returns></returns>
	public string GetSubMenuIconText(SubMenuManager.SubMenu _id) {
		// Each sub menu maps to one menu text ID, and Item, Status and Option reuse general texts
		// (BagTitle, Status, Option). Any sub menu not listed returns an empty string.
		switch(_id) {
		// バッグ
		case SubMenuManager.SubMenu.Item:
			return this.GetMenuTextData(WordsAndText.MenuTextID.BagTitle);
		// 装備
		case SubMenuManager.SubMenu.Equipment:
			return this.GetMenuTextData(WordsAndText.MenuTextID.SubIconName_Equip);
		// ステータス
		case SubMenuManager.SubMenu.Status:
			return this.GetMenuTextData(WordsAndText.MenuTextID.Status);
		// 骸因子
		case SubMenuManager.SubMenu.Factor:
			return this.GetMenuTextData(WordsAndText.MenuTextID.SubIconName_Factor);
		// スロット
		case SubMenuManager.SubMenu.Slot:
			return this.GetMenuTextData(WordsAndText.MenuTextID.SubIconName_Slot);
		// オーダー
		case SubMenuManager.SubMenu.Order:
			return this.GetMenuTextData(WordsAndText.MenuTextID.SubIconName_Order);
		// フレンド
		case SubMenuManager.SubMenu.Community:
			return this.GetMenuTextData(WordsAndText.MenuTextID.SubIconName_Friend);
		// パーティー
		case SubMenuManager.SubMenu.Party:
			return this.GetMenuTextData(WordsAndText.MenuTextID.SubIconName_Party);
		// ギルド
		case SubMenuManager.SubMenu.Guild:
			return this.GetMenuTextData(WordsAndText.MenuTextID.SubIconName_Guild);
		// オプション
		case SubMenuManager.SubMenu.Option:
			return this.GetMenuTextData(WordsAndText.MenuTextID.Option);
		// メインに戻る
		case SubMenuManager.SubMenu.MainMenu:
			return this.GetMenuTextData(WordsAndText.MenuTextID.SubIconName_ToMainMenu);
		// ログアウト
		case SubMenuManager.SubMenu.LogOut:
			return this.GetMenuTextData(WordsAndText.MenuTextID.SubIconName_Logout);
		}
		return string.Empty;
	}

	/// <summary>
	/// 武装形態カテゴリ名
	/// </summary>
	/// <param name="_category"></param>
	/// <returns></returns>
	public string GetArmsFormCategoryText(ArmsFormCategory _category) {
		// INVALID is not treated as an error: it maps to the text for all arms form categories.
		// Only values outside the listed cases fall to the default and return an empty string.
		WordsAndText.MenuTextID id;
		switch(_category) {
		case ArmsFormCategory.SHORT_BLADE:
			id = WordsAndText.MenuTextID.ShortBlade;
			break;
		case ArmsFormCategory.LONG_BLADE:
			id = WordsAndText.MenuTextID.LongBlade;
			break;
		case ArmsFormCategory.BUSTER_BLADE:
			id = WordsAndText.MenuTextID.BusterBlade;
			break;
		case ArmsFormCategory.BOOST_HAMMER:
			id = WordsAndText.MenuTextID.BoostHammer;
			break;
		case ArmsFormCategory.CHARGE_SPEAR:
			id = WordsAndText.MenuTextID.ChargeSpear;
			break;
		case ArmsFormCategory.VARIANT_SCYTHE:
			id = WordsAndText.MenuTextID.VariantScythe;
			break;
		case ArmsFormCategory.SNIPER:
			id = WordsAndText.MenuTextID.Sniper;
			break;
		case ArmsFormCategory.ASSAULT:
			id = WordsAndText.MenuTextID.Assault;
			break;
		case ArmsFormCategory.BLAST:
			id = WordsAndText.MenuTextID.Blast;
			break;
		case ArmsFormCategory.SHOTGUN:
			id = WordsAndText.MenuTextID.Shotgun;
			break;
		case ArmsFormCategory.BUCLER_SHIELD:
			id = WordsAndText.MenuTextID.BucklerShield;
			break;
		case ArmsFormCategory.SHIELD:
			id = WordsAndText.MenuTextID.Shield;
			break;
		case ArmsFormCategory.TOWER_SHIELD:
			id = WordsAndText.MenuTextID.TowerShield;
			break;
		case ArmsFormCategory.INVALID:
			id = WordsAndText.MenuTextID.AllArmsFormCategory;
			break;
		default:
			return string.Empty;
		}
		return Singleton<TextDataManager>.Instance.GetMenuTextData(id);
	}

	/// <summary>
	///   装備パーツ毎のテキスト表示タイプ取得
	/// </summary>
	/// <param name="_parts_type"></param>
	/// <returns></returns>
	public string GetEquipPartsText(EquipPartsType _parts_type) {
		// Both smart unit slots share the Upgrades text. The accessory slots do not follow their
		// numbering: ACCESSORY1 is hips, ACCESSORY2 is face and ACCESSORY3 is back. Part types not
		// listed return an empty string.
		WordsAndText.MenuTextID id;
		switch(_parts_type) {
		case EquipPartsType.WEAPON1:
			id = WordsAndText.MenuTextID.Blades;
			break;
		case EquipPartsType.WEAPON2:
			id = WordsAndText.MenuTextID.Guns;
			break;
		case EquipPartsType.WEAPON3:
			id = WordsAndText.MenuTextID.Shields;
			break;
		case EquipPartsType.PREDATOR1:
			id = WordsAndText.MenuTextID.MainBullet;
			break;
		case EquipPartsType.PREDATOR2:
			id = WordsAndText.MenuTextID.SubBullet;
			break;
		case EquipPartsType.SMART_UNIT1:
		case EquipPartsType.SMART_UNIT2:
			id = WordsAndText.MenuTextID.Upgrades;
			break;
		case EquipPartsType.AVATAR1:
			id = WordsAndText.MenuTextID.Cap;
			break;
		case EquipPartsType.AVATAR2:
			id = WordsAndText.MenuTextID.Tops;
			break;
		case EquipPartsType.AVATAR3:
			id = WordsAndText.MenuTextID.Bottoms;
			break;
		case EquipPartsType.ACCESSORY2:
			id = WordsAndText.MenuTextID.AccessoryFace;
			break;
		case EquipPartsType.ACCESSORY3:
			id = WordsAndText.MenuTextID.AccessoryBack;
			break;
		case EquipPartsType.ACCESSORY1:
			id = WordsAndText.MenuTextID.AccessoryHips;
			break;
		case EquipPartsType.PREDATOR_UNIT1:
			id = WordsAndText.MenuTextID.MainPredatorUnits;
			break;
		case EquipPartsType.PREDATOR_UNIT2:
			id = WordsAndText.MenuTextID.SubPredatorUnits1;
			break;
		case EquipPartsType.PREDATOR_UNIT3:
			id = WordsAndText.MenuTextID.SubPredatorUnits2;
			break;
		default:
			return string.Empty;
		}
		return Singleton<TextDataManager>.Instance.GetMenuTextData(id);
	}

	/// <summary>
	/// カテゴリ、テキストID→文字列取得
	/// </summary>
	/// <param name="_category">カテゴリ</param>
	/// <param name="_text_id">テキストID</param>
	/// <returns>文字列</returns>
	public string GetCategorizeTextData(WordsAndTextCategory _category, int _text_id) {
		// Every category-specific getter in this class ends in this call, so a change to how the
		// lookup behaves affects all of them.
		return this.text_data.GetTextData(_category, _text_id);
	}

	/// <summary>
	/// カテゴリ、テキストグループID → 複数の文言配列を返す
	/// </summary>
	/// <param name="_category_id"></param>
	/// <param name="_text_group_id"></param>
	/// <returns></returns>
	public NpcText[] GetNpcTexts(NpcTextCategory _category_id, int _text_group_id) {
		// Group lookups go straight to the NPC text manager, which decides the result for an
		// unknown group.
		return this.npc_text_data.GetTexts(_category_id, _text_group_id);
	}

	/// <summary>
	/// カテゴリ、テキストグループID → 該当IDのテキストを一つ返す
	/// </summary>
	/// <param name="_category_id">カテゴリ</param>
	/// <param name="_text_group_id">テキストグループID</param>
	/// <returns>テキスト構造体</returns>
	public NpcText GetNpcText(NpcTextCategory _category_id, int _text_group_id) {
		return this.npc_text_data.GetText(_category_id, _text_group_id);
	}

	/// <summary>
	/// マスターデータ読み込み完了かを返す
	/// </summary>
	/// <returns></returns>
	public bool IsFinishedLoadNpcText() {
		// Reports only the NPC text manager's own load state, separately from isReady.
		return this.npc_text_data.IsFinishedLoad;
	}

	/// <summary>
	/// フィールド名
	/// 現在のフィールド名を取得させる
	/// </summary>
	/// <param name="_field_id"></param>
	/// <returns>フィールド名</returns>
	public string GetFieldNameText(FieldModelId _field_id) {
		// The numeric value of the field model ID is used directly as the text ID in the Field
		// category.
		return this.GetCategorizeTextData(WordsAndTextCategory.Field, (int)_field_id);
	}

	/// <summary>
	/// トーストテキスト
	/// ID → トーストテキストへそのまま変換して渡す
	/// </summary>
	/// <param name="_id"></param>
	/// <returns></returns>
	public string GetToastMessage(WordsAndText.ToastMessageID _id) {
		// The toast enum is cast to int and used as the text ID, so enum values have to match the
		// IDs in the ToastMessage category.
		return this.GetCategorizeTextData(WordsAndTextCategory.ToastMessage, (int)_id);
	}

	/// <summary>
	/// メニュー表示用テキスト取得
	/// </summary>
	/// <param name="_id">メニューテキストID</param>
	/// <returns>文字列</returns>
	public string GetMenuTextData(WordsAndText.MenuTextID _id) {
		// Most menu lookups in this class end here, with the MenuTextID value used as the text ID
		// in the MenuText category.
		return this.GetCategorizeTextData(WordsAndTextCategory.MenuText, (int)_id);
	}

	/// <summary>
	/// 選択肢文言取得
	/// </summary>
	/// <param name="_id">選択肢テキストID</param>
	/// <returns></returns>
	public string GetChoiceText(WordsAndText.ChoiceTextID _id) {
		// Choice IDs are cast the same way and read from the Choice category.
		return this.GetCategorizeTextData(WordsAndTextCategory.Choice, (int)_id);
	}

	/// <summary>
	/// 記号文字取得
	/// </summary>
	/// <param name="_id">記号テキストID</param>
	/// <returns></returns>
	public string GetSymbolText(WordsAndText.SymbolTextID _id) {
		return this.GetCategorizeTextData(WordsAndTextCategory.Symbol, (int)_id);
	}

	/// <summary>
	/// エラー文字取得
	/// </summary>
	/// <param name="_id">エラーテキストID</param>
	/// <returns></returns>
	public string GetErrorText(WordsAndText.ErrorTextID _id) {
		// Error texts have their own category, so an ErrorTextID number refers only to entries
		// there.
		return this.GetCategorizeTextData(WordsAndTextCategory.Error, (int)_id);
	}

	/// <summary>
	/// ナビゲーション文言取得
	/// </summary>
	/// <param name="_group_id">文言グループ番号</param>
	/// <param name="_state_id">状態ＩＤ</param>
	/// <returns>文言リスト</returns>
	public NavigationText[] GetNavigationTexts(int _group_id, int _state_id) {
		// This overload turns a failed lookup into null, so callers check the returned array for
		// null rather than a bool.
		NavigationText[] result;
		if(!this.navigation_message_data_manager.GetNavigationTexts(_group_id, _state_id, out result)) {
			return null;
		}
		return result;
	}

	/// <summary>
	/// ナビゲーション文言取得
	/// </summary>
	/// <param name="_group_id">文言グループ番号</param>
	/// <returns>文言リスト</returns>
	public NavigationText[] GetNavigationTexts(int _group_id) {
		// The group-only overload returns whatever the navigation manager returns, without
		// converting failure to null.
		return this.navigation_message_data_manager.GetNavigationTexts(_group_id);
	}

	/// <summary>
	/// スキルツリー名を返す
	/// </summary>
	/// <param name="_tree_text_id"></param>
	/// <returns></returns>
	public string GetSkillTreeText(int _tree_text_id) {
		// Tree text IDs are raw ints from the caller, read from the SkillTree category.
		return this.GetCategorizeTextData(WordsAndTextCategory.SkillTree, _tree_text_id);
	}

	/// <summary>
	/// ヒントテキスト取得
	/// </summary>
	/// <param name="_id"></param>
	/// <returns></returns>
	public string GetTipsText(int _id) {
		// Tip IDs are raw ints read from the Tips category.
		return this.GetCategorizeTextData(WordsAndTextCategory.Tips, _id);
	}

	/// <summary>
	/// 説明文取得
	/// </summary>
	/// <param name="_id">説明文ID</param>
	/// <returns></returns>
	public string GetInstructionText(WordsAndText.InstructionID _id) {
		return this.GetCategorizeTextData(WordsAndTextCategory.Instruction, (int)_id);
	}

	/// <summary>
	/// アクション名文言取得
	/// </summary>
	/// <param name="_action_text_id"></param>
	/// <returns></returns>
	public string GetActionNameText(WordsAndText.ActionNameTextID _action_text_id) {
		return this.GetCategorizeTextData(WordsAndTextCategory.ActionName, (int)_action_text_id);
	}

	/// <summary>
	/// エモーション名文言取得
	/// </summary>
	/// <param name="_emotion_text_id"></param>
	/// <returns></returns>
	public string GetEmotionNameText(int _emotion_text_id) {
		// Emotion names are read with a raw int ID from the ActionName category, the same category
		// the action name getters use.
		return this.GetCategorizeTextData(WordsAndTextCategory.ActionName, _emotion_text_id);
	}

	/// <summary>
	/// アクション名文言取得
	/// </summary>
	/// <param name="_buttons"></param>
	/// <returns></returns>
	public string GetActionNameText(ActionButtons.ACTION_BUTTONS _buttons) {
		// Some buttons share a text: BladeUnique and GunUnique both show Special, and TalkOff and
		// TalkOn both show Talk. Buttons not listed return an empty string. The rest resolve
		// through the ActionNameTextID overload.
		WordsAndText.ActionNameTextID text_id;
		switch(_buttons) {
		case ActionButtons.ACTION_BUTTONS.SlashHCharge:   text_id = WordsAndText.ActionNameTextID.Attack;		break;
		case ActionButtons.ACTION_BUTTONS.SlashVEat:      text_id = WordsAndText.ActionNameTextID.HeavyAttack; break;
		case ActionButtons.ACTION_BUTTONS.Guard:          text_id = WordsAndText.ActionNameTextID.Guard;		break;
		case ActionButtons.ACTION_BUTTONS.Dodge:          text_id = WordsAndText.ActionNameTextID.Dash;		break;
		case ActionButtons.ACTION_BUTTONS.Jump:           text_id = WordsAndText.ActionNameTextID.Jump;		break;
		case ActionButtons.ACTION_BUTTONS.Aim:            text_id = WordsAndText.ActionNameTextID.Aim;		break;
		case ActionButtons.ACTION_BUTTONS.BladeUnique: 
		case ActionButtons.ACTION_BUTTONS.GunUnique:      text_id = WordsAndText.ActionNameTextID.Special;		break;
		case ActionButtons.ACTION_BUTTONS.ShotNormalMain: text_id = WordsAndText.ActionNameTextID.MainBullet; break;
		case ActionButtons.ACTION_BUTTONS.ShotNormalSub:  text_id = WordsAndText.ActionNameTextID.SubBullet;	 break;
		case ActionButtons.ACTION_BUTTONS.TalkOff:
		case ActionButtons.ACTION_BUTTONS.TalkOn:         text_id = WordsAndText.ActionNameTextID.Talk;		break;
		default: return string.Empty;
		}
		return this.GetActionNameText(text_id);
	}

	/// <summary>
	/// アイテム名取得
	/// </summary>
	/// <param name="_master_data">取得するマスターデータ</param>
	/// <returns>名前テキストを返す</returns>
	public string GetItemNameText(ItemMasterData _master_data) {
		// Null master data, or a type with no text category, gives an empty string. Otherwise
		// NameID is read from the category chosen by get_text_category.
		if(_master_data == null) {
			return string.Empty;
		}
		var target_category = this.get_text_category(_master_data);
		if(target_category == WordsAndTextCategory.Invalid) {
			return string.Empty;
		}
		return Singleton<TextDataManager>.Instance.GetCategorizeTextData(target_category, _master_data.NameID);
	}
	/// <summary>
	/// Any item whose rough type is Item uses ItemData before ItemType is checked. Weapons are
	/// split by ArmsCategory, with HOVER_ENGINE read from PredatorUnits. A weapon of any other arms
	/// category breaks out of the switch and ends as Invalid, as do all item types other than
	/// WEAPON and AVATAR.
	/// </summary>
	private WordsAndTextCategory get_text_category(ItemMasterData _master_data) {
		if(_master_data == null) {
			return WordsAndTextCategory.Invalid;
		}
		RoughItemType rough_type = ItemMasterDataManager.ConvertRoughItemType(_master_data.ItemType);
		if(rough_type == global::RoughItemType.Item) {
			return WordsAndTextCategory.ItemData;
		}
		switch(_master_data.ItemType) {
		case ItemType.WEAPON: {
			switch(_master_data.ArmsCategory) {
			case ArmsCategory.BLADES:		return WordsAndTextCategory.Blades;
			case ArmsCategory.GUNS:			return WordsAndTextCategory.Guns;
			case ArmsCategory.SHIELDS:		return WordsAndTextCategory.Shields;
			case ArmsCategory.BULLET:		return WordsAndTextCategory.Bullet;
			case ArmsCategory.UPGRADES:		return WordsAndTextCategory.Upgrades;
			case ArmsCategory.HOVER_ENGINE:	return WordsAndTextCategory.PredatorUnits;
			}
		}
		break;
		case ItemType.AVATAR:		return WordsAndTextCategory.Avatar;
		// テキストID無しのタイプは処理しない
		default: break;
		}
		return WordsAndTextCategory.Invalid;
	}

	/// <summary>
	/// The PlayerNameBoard menu text is a format pattern: the name fills argument {0} and the level
	/// fills argument {1}. For example, a name and level 20 fill the pattern's two slots in that
	/// order.
	/// </summary>
	public string CreatePlayerNameBoardText(string _player_name, int _level){
		string view_text = string.Format(
			GetMenuTextData(WordsAndText.MenuTextID.PlayerNameBoard),
			_player_name,
			_level);
		return view_text;
	}

	/// <summary>
	/// オーダー名文言
	/// </summary>
	/// <param name="_id">オーダー名テキストID</param>
	/// <returns></returns>
	public string GetOrderNameTextData(int _id) {
		// Order name IDs are raw ints from the caller, read from the OrderName category.
		return this.GetCategorizeTextData(WordsAndTextCategory.OrderName, _id);
	}

	/// <summary>
	/// オーダー表示用文言
	/// </summary>
	/// <param name="_id">オーダー表示用テキストID</param>
	/// <returns></returns>
	public string GetOrderMenuTextData(WordsAndText.OrderMenuID _id){
		return this.GetCategorizeTextData(WordsAndTextCategory.OrderMenu, (int)_id);
	}

	/// <summary>
	/// The PartyMenuID value is used as the text ID in the PartyMenu category.
	/// </summary>
	public string GetPartyMenuTextData(WordsAndText.PartyMenuID _id){
		return this.GetCategorizeTextData(WordsAndTextCategory.PartyMenu, (int)_id);
	}

	/// <summary>起動時にロードを完了しているかを返す</summary>
	public bool IsLoadEndOnStartup {
		get {
			// Reports the holder's startup state for all three registered managers together.
			return this.master_data_loader_holder.IsLoadEndOnStartup;
		}
	}
	/// <summary>ゲーム開始時にのみロードを完了しているかを返す</summary>
	public bool IsLoadEndOnGameStart {
		get {
			// Reports the holder's game-start state for all three managers, which isReady also
			// requires.
			return this.master_data_loader_holder.IsLoadEndOnGameStart;
		}
	}

	/// <summary>
	/// 起動時のみのロードを開始
	/// </summary>
	public void RequestLoadOnStartup() {
		// Starts the startup phase for the registered managers through the holder.
		this.master_data_loader_holder.RequestLoadOnStartup();
	}

	/// <summary>
	/// ゲーム開始時に呼ばれるロード処理
	/// </summary>
	public void RequestLoadOnGameStart() {
		// Starts the game-start phase for the registered managers through the holder.
		this.master_data_loader_holder.RequestLoadOnGameStart();
	}

	/// <summary>
	/// クラスを作りロード要求
	/// </summary>
	public void AttachOnStartup() {
		// Startup attachment goes to the holder, which handles it for the registered managers.
		this.master_data_loader_holder.AttachOnStartup();
	}

	/// <summary>
	/// プレイヤーデータ取得後const使っているクラスをインスタンス
	/// </summary>
	public void AttachOnGameStart() {
		// Game-start attachment goes to the holder in the same way.
		this.master_data_loader_holder.AttachOnGameStart();
	}
}
