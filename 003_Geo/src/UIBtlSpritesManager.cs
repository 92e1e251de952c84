/*
 * Loads the sprites of two UI atlases into one dictionary keyed by sprite name, and turns game
 * enums and values into sprite names to look up in it. Init must run before any instance getter is
 * used, because each getter that finds a name passes it to SpritebyName, which reads that
 * dictionary. Each getter builds a name from a fixed prefix plus a table entry, enum value or
 * digit. It returns null either when the input has no mapping or when the dictionary lacks that
 * name. The class also declares the enums for battle buttons, bullets, elements, skills and other
 * icon kinds, plus two static conversions into them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using Geo.Common;
/// <summary>
/// BtlUI用のスプライト管理
/// </summary>
public class UIBtlSpritesManager {
	/// <summary>
	/// スキルボタンの数
	/// </summary>
	/// <value>The nu m_ skill_ button.</value>
	public static int NUM_SKILL_BUTTON		{ get { return (int)Skill.SKILL_BUTTON_MAX + 1; } }

	/// <summary>
	/// intをSkillに変換
	/// </summary>
	/// <returns>The to skill.</returns>
	/// <param name="_val">Value.</param>
	public static Skill InttoSkill( int _val ){
		// Values 0 to 7 cast straight through, e.g. 5 gives BTN_LARGE; -1, 8 (MAX) and anything
		// beyond give INVALID.
		return (_val < 0 || (int)Skill.MAX <= _val) ? Skill.INVALID : (Skill)_val;
	}

	/// <summary>
	/// ActionButtons.ACTION_BUTTONSからActionTypeに変換する
	/// </summary>
	/// <returns>The button s2 A ction type.</returns>
	public static ActionType ACTION_BUTTONS2ActionType( ActionButtons.ACTION_BUTTONS _actionButtons ){
		// Starting at DEFAULT means unlisted buttons, and the shot, aim and gun buttons listed
		// explicitly below, all come out as DEFAULT; no button maps to EATING.
		ActionType action_type = ActionType.DEFAULT;
		switch( _actionButtons ){
		case ActionButtons.ACTION_BUTTONS.SlashVEat: action_type = ActionType.SLASH_VERTICAL; break;
		case ActionButtons.ACTION_BUTTONS.SlashHCharge: action_type = ActionType.SLASH_HORIZONTAL; break;
		case ActionButtons.ACTION_BUTTONS.BladeUnique: action_type = ActionType.SPECIAL; break;
		case ActionButtons.ACTION_BUTTONS.Guard: action_type = ActionType.GUARD; break;
		case ActionButtons.ACTION_BUTTONS.ShotNormalMain: action_type = ActionType.DEFAULT; break;
		case ActionButtons.ACTION_BUTTONS.ShotNormalSub: action_type = ActionType.DEFAULT; break;
		case ActionButtons.ACTION_BUTTONS.ShotAragami: action_type = ActionType.DEFAULT; break;
		case ActionButtons.ACTION_BUTTONS.GunUnique: action_type = ActionType.DEFAULT; break;
		case ActionButtons.ACTION_BUTTONS.Aim: action_type = ActionType.DEFAULT; break;
		case ActionButtons.ACTION_BUTTONS.Jump: action_type = ActionType.JUMP; break;
		case ActionButtons.ACTION_BUTTONS.Dodge: action_type = ActionType.DASH; break;
		default: break;
		}
		return action_type;
	}

	/// <summary>
	/// 取得するアトラスの名前
	/// </summary>
	private const string path_btlui_atlas		= "UI/btl/UIBtlPanels_TP";
	private const string path_emotion_atlas		= "UI/btl/UIBtlPanelsEmotion_TP";
	private const string ICON_BASE_BLADES		= "ic_item_bl_";
	private const string ICON_BASE_GUNS			= "ic_item_gu_";
	private const string ICON_BASE_SHIELDS		= "ic_item_sh_";
	/// <summary>
	/// Null until Init runs; keyed by each sprite's name and holding sprites from both atlases.
	/// </summary>
	private Dictionary< string, Sprite > ui_sprites;
	
	/// <summary>
	/// 地っぷす使用のボタンのタイプ
	/// </summary>
	public enum ActionType {
		/// <summary>
		/// Each value becomes the last digit of the sprite name in ActionButton, e.g. GUARD (3)
		/// looks up skill_icon_sword_03.
		/// </summary>
		SLASH_VERTICAL	= 0,///< 縦ボタン
		SLASH_HORIZONTAL= 1,///< 横ボタン
		EATING			= 2,///< 食う（ブレード用）
		GUARD			= 3,///< 防御（ブレード用）
		DASH			= 4,///< 回避
		JUMP			= 5,///< ジャンプ
		SPECIAL			= 6,///< 必殺ボタン
		MAX,
		DEFAULT			= -1,
	}
	/// <summary>
	/// 地っぷす使用の弾のタイプ
	/// </summary>
	public enum BulletType {
		/// <summary>
		/// Values 0 to 9 pick gun icons directly in BulletButton; ARGM_S to ARGM_PASS (10 to 14)
		/// index argm_bullet_type_first_name after 10 is subtracted.
		/// </summary>
		LASER			= 0,//レーザー
		BULLET			= 1,//弾
		SHOT_GUN		= 2,//ショットガン
		SNIPER			= 3,//スナイパー
		RAPID_FIRE		= 4,//連射（ハンドガン）
		BALL			= 5,//球 BALL
		CONTROL			= 6,//制御 Control
		EMMITER			= 7,//放射 emitter
		EXPLOSION		= 8,//爆発 explosion
		AIM			= 9,//照準

		ARGM_S			= 10,//ARGM用 小弾
		ARGM_M			= 11,//ARGM用 中弾
		ARGM_L			= 12,//ARGM用 大弾
		ARGM_LL			= 13,//ARGM用 極大弾
		ARGM_PASS		= 14,// ARGM
		NONE			= 15,// 無し

		MAX			= 16,
	}
	/// <summary>
	/// 地っぷす使用の属性のタイプ
	/// </summary>
	public enum ElementType {
		/// <summary>
		/// Each value indexes element_first_name in ElementButton, so the order here must match
		/// that array.
		/// </summary>
		FIRE				= 0,//属性（炎）
		ICE					= 1,//属性（冷気）
		LIGHTNING			= 2,//属性（雷）
		GOD					= 3,//属性（神）
		HEAL				= 4,//回復
		POISON				= 5,//属性（毒）
		NONE				= 6,

		MAX					= 7,
	}
	/// <summary>
	/// トークボタンのタイプ
	/// </summary>
	public enum TalkType {
		/// <summary>
		/// The value is the suffix in TalkButton: TALK_ON (0) looks up skill_icon_city_00.
		/// </summary>
		TALK_ON  = 0,///< しゃべっていない
		TALK_OFF = 1,///< しゃべっている
		MAX,
	}
	/// <summary>
	/// 地っぷす使用のボタンのタイプ
	/// </summary>
	public enum IconType {
		ACTION = 0,///< ブレード
		BULLETES,///< ガン
		EMOTION,///< エモーション

		TALK,///< トーク
		LINKAID,///< リンク
		GATHER,///< 収穫

		MAX,
	}


	/// <summary>
	/// フレームのタイプ
	/// </summary>
	public enum FrameType {
		Normal,///< 通常
	}

	/// <summary>
	/// ページ遷移用のアイコンタイプ
	/// </summary>
	public enum PageType{
		BLADE,
		GUN,
		CITY,
		MAX,
		/// <summary>
		/// DEFAULT shares BLADE's value 0, so SlotConfigSprite treats them the same.
		/// </summary>
		DEFAULT = BLADE,
	}

	/// <summary>
	/// 汎用アイコンタイプ
	/// </summary>
	public enum IconButtonType{
		CLOSE,
		BACK,
		HELP,
	}

	/// <summary>
	/// 各スキルタイプ
	/// </summary>
	public enum Skill{
		INVALID = -1,
		BTN_SMALL1,
		BTN_SMALL2,
		BTN_SMALL3,
		BTN_SMALL4,
		BTN_SMALL5,
		BTN_LARGE,
		BTN_PAGE,
		BTN_ITEM,
	    /// <summary>
	    /// MAX is 8, the bound InttoSkill checks; SKILL_BUTTON_MAX is declared after it but aliases
	    /// BTN_LARGE, so it does not shift MAX.
	    /// </summary>
	    MAX,
	    SKILL_BUTTON_MAX = BTN_LARGE,
	}

	/// <summary>
	/// 装備スロット系タイプが選択されているスプライト
	/// </summary>
	/// <param name="_page_type">Page type.</param>
	public Sprite SlotConfigSprite(PageType _page_type)
	{
		string sprite_id = string.Empty;
		switch (_page_type) {
			case PageType.BLADE: sprite_id = "ic_item_bl_01"; break;
			case PageType.GUN: sprite_id = "ic_item_gu_00"; break;
			case PageType.CITY: sprite_id = "ic_item_fen_00"; break;
			// Only the three real pages have a sprite; MAX and other values return null before any
			// lookup.
			default: return null;
		}
		return SpritebyName(sprite_id);
	}

	/// <summary>
	/// ストーリー用パーツ
	/// </summary>
	public enum StoryPartSprite{
		/// <summary>
		/// メッセージ背景
		/// </summary>
		MessageBack,
		/// <summary>
		/// 名前背景
		/// </summary>
		NameBack,
		/// <summary>
		/// ネクストシンボル
		/// </summary>
		NextSymbol,	
		/// <summary>
		/// SKIPボタン
		/// </summary>
		SkipButton,
	}
	/// <summary>
	/// Maps each story UI part to a fixed sprite name; unknown values return null without touching
	/// the dictionary.
	/// </summary>
	public Sprite GetStoryPartSprite(StoryPartSprite _sprite_id)
	{
		string sprite_id = string.Empty;
		switch (_sprite_id) {
		case StoryPartSprite.MessageBack: sprite_id = "talk_message"; break;
		case StoryPartSprite.NameBack: sprite_id = "talk_name"; break;
		case StoryPartSprite.NextSymbol: sprite_id = "talk_ic_next"; break;
		case StoryPartSprite.SkipButton: sprite_id = "btn_skip_00"; break;
		default: return null;
		}
		return SpritebyName(sprite_id);
	}

	/// <summary>
	/// Sized NONE minus ARGM_S = 5, one short name for each of ARGM_S through ARGM_PASS, in enum
	/// order.
	/// </summary>
	private string[] argm_bullet_type_first_name = new string[(int)UIBtlSpritesManager.BulletType.NONE - (int)UIBtlSpritesManager.BulletType.ARGM_S]{
		"s",
		"m",
		"l",
		"ll",
		"r",
	};
	/// <summary>
	/// One letter per ElementType value including NONE, so the array length equals MAX (7).
	/// </summary>
	private string[] element_first_name = new string[(int)UIBtlSpritesManager.ElementType.MAX]{
		"f",
		"i",
		"l",
		"g",
		"h",
		"p",
		"f",//NONE not have ( but set "fur hide" )
	};
	private const int MAX_ARGM_BULLET_TYPE	= 5;
	
	/// <summary>
	/// チャット矢印のタイプ
	/// </summary>
	public enum ArrorType{
		Up,
		Down
	}
	/// <summary>
	/// アビスギアアイコンのタイプ
	/// </summary>
	public enum IconAbyssGearType{
		Offense,
		Defense,
		Assist
	}
	/// <summary>
	/// There is no range check: DEFAULT (-1) yields skill_icon_sword_0-1, which resolves to null
	/// unless the atlas holds that name.
	/// </summary>
	public Sprite ActionButton( ActionType _type ){
		return SpritebyName( "skill_icon_sword_0"+((int)_type).ToString() );
	}
	public Sprite TalkButton( TalkType _type ){
		return SpritebyName( "skill_icon_city_0"+((int)_type).ToString() );
	}
	public Sprite LinkAidButton( bool _type ){
		return SpritebyName("skill_icon_linkaid");
	}
	public Sprite GatherButton(  ){
		return SpritebyName("skill_icon_get");
	}
	public Sprite BulletButton( BulletType _type ){
		// Gun icons use the enum value as a single digit: SNIPER (3) looks up skill_icon_gun_03.
		if( _type < BulletType.ARGM_S ){
			return SpritebyName( "skill_icon_gun_0"+((int)_type).ToString() );
		}else if( _type == BulletType.NONE ){
			return null;
		}else {
			// Shifts the ARGM range to start at 0, e.g. ARGM_L (12) becomes index 2 and looks up
			// skill_icon_argm_l.
			return SpritebyName("skill_icon_argm_" +argm_bullet_type_first_name[(int)_type - ((int)BulletType.ARGM_S)] );
		}
	}
	public Sprite ElementButton( ElementType _type ){
		// The element letter picks a gun base sprite, e.g. ICE (1) gives skill_base_gun_i.
		return SpritebyName("skill_base_gun_"+element_first_name[(int)_type] );
	}

	/// <summary>
	/// チャットの矢印アイコンのスプライト取得
	/// </summary>
	/// <returns>The chat arrow sprite.</returns>
	/// <param name="_type">Type.</param>
	public Sprite GetChatArrowSprite(ArrorType _type){
		// Up is 0 and Down is 1, giving ic_mw_arrow_00 and ic_mw_arrow_01.
		return SpritebyName("ic_mw_arrow_0"+(int)_type);
	}
	/// <summary>
	/// 汎用ボタン用スプライト取得
	/// </summary>
	/// <returns>The icon button sprite.</returns>
	/// <param name="_type">Type.</param>
	public Sprite GetIconButtonSprite(IconButtonType _type){
		string sprite_id = string.Empty;
		switch(_type){
		case IconButtonType.CLOSE:sprite_id = "x";break;
		case IconButtonType.BACK:sprite_id = "b";break;
		case IconButtonType.HELP:sprite_id = "q";break;
		default:return null;
		}
		// Single-letter suffixes: CLOSE looks up ic_x, BACK ic_b and HELP ic_q.
		Sprite sprite = SpritebyName("ic_"+sprite_id);
		return sprite;
	}
	/// <summary>
	/// 武器アイコン用スプライト取得（Blade,Gun,Shield特化）
	/// </summary>
	/// <returns>The icon bullet.</returns>
	/// <param name="_category">Category.</param>
	public Sprite IconArms(Geo.Common.GameParameter.ArmsFormCategory _category){
		string sprite_id = string.Empty;
		// Each form's position within its weapon family becomes a two-digit suffix on that
		// family's prefix; forms not listed return null.
		switch(_category){
		case Geo.Common.GameParameter.ArmsFormCategory.BL_KATANA        :     sprite_id = "ic_item_bl_00"; break;
		case Geo.Common.GameParameter.ArmsFormCategory.BL_BRADE         :     sprite_id = "ic_item_bl_01"; break;
		case Geo.Common.GameParameter.ArmsFormCategory.BL_CLAYMORE      :     sprite_id = "ic_item_bl_02"; break;
		case Geo.Common.GameParameter.ArmsFormCategory.BL_TONFA         :     sprite_id = "ic_item_bl_03"; break;
		case Geo.Common.GameParameter.ArmsFormCategory.BL_HAMMER        :     sprite_id = "ic_item_bl_04"; break;
		case Geo.Common.GameParameter.ArmsFormCategory.BL_SCYTHE        :     sprite_id = "ic_item_bl_05"; break;
		case Geo.Common.GameParameter.ArmsFormCategory.GU_PISTOL        :     sprite_id = "ic_item_gu_00"; break;
		case Geo.Common.GameParameter.ArmsFormCategory.GU_RIFLE         :     sprite_id = "ic_item_gu_01"; break;
		case Geo.Common.GameParameter.ArmsFormCategory.GU_SHOTGUN       :     sprite_id = "ic_item_gu_02"; break;
		case Geo.Common.GameParameter.ArmsFormCategory.GU_CANNON        :     sprite_id = "ic_item_gu_03"; break;
		case Geo.Common.GameParameter.ArmsFormCategory.SH_ROUNDSHIELD   :     sprite_id = "ic_item_sh_00"; break;
		case Geo.Common.GameParameter.ArmsFormCategory.SH_HEAVYSHIELD   :     sprite_id = "ic_item_sh_01"; break;
		case Geo.Common.GameParameter.ArmsFormCategory.SH_TOWERSHIELD   :     sprite_id = "ic_item_sh_02"; break;
		default:return null;
		}
		Sprite sprite = SpritebyName(sprite_id);
		return sprite;
	}
	/// <summary>
	/// 武器アイコン用スプライト取得（CategoryのみでBlade,Gun,Shield特化）
	/// </summary>
	/// <returns>The icon bullet.</returns>
	/// <param name="_category">Category.</param>
	public Sprite IconArms(Geo.Common.GameParameter.ArmsCategory _category){
		string sprite_id = string.Empty;
		// Broad categories reuse one representative icon: BLADE shares ic_item_bl_01 with the
		// BL_BRADE form, and SHIELD shares ic_item_sh_01 with SH_HEAVYSHIELD.
		switch(_category){
			case GameParameter.ArmsCategory.BLADE:	sprite_id = "ic_item_bl_01";	break;
			case GameParameter.ArmsCategory.GUN:	sprite_id = "ic_item_gu_00";	break;
			case GameParameter.ArmsCategory.SHIELD:	sprite_id = "ic_item_sh_01";	break;
			case GameParameter.ArmsCategory.JAKET:	sprite_id = "ic_item_bu_00";	break;
			case GameParameter.ArmsCategory.PANTS:	sprite_id = "ic_item_pa_00";	break;
			case GameParameter.ArmsCategory.GLOVE:	sprite_id = "ic_item_un_00";	break;
			default:return null;
		}
		Sprite sprite = SpritebyName(sprite_id);
		return sprite;
	}
	/// <summary>
	/// アバター用スプライト
	/// </summary>
	/// <returns>The icon bullet.</returns>
	/// <param name="_avatar_type">Avatar type.</param>
	public Sprite IconAvatar(Geo.Common.GameParameter.AvatarType _avatar_type){
		string sprite_id = string.Empty;
		switch(_avatar_type){
		case GameParameter.AvatarType.COLOR_01:	sprite_id = "cs_01";	break;
		case GameParameter.AvatarType.COLOR_02:	sprite_id = "cs_02";	break;
		case GameParameter.AvatarType.COLOR_03:	sprite_id = "cs_03";	break;
		case GameParameter.AvatarType.AVATAR_01:	sprite_id = "ac_01";	break;
		case GameParameter.AvatarType.AVATAR_02:	sprite_id = "ac_02";	break;
		case GameParameter.AvatarType.AVATAR_03:	sprite_id = "ac_03";	break;
		case GameParameter.AvatarType.AVATAR_04:	sprite_id = "ac_04";	break;
		// Unlike the other lookups, an unlisted avatar type does not return early; it still
		// queries the dictionary with nothing appended to the ic_item_ prefix.
		default:break;
		}
		Sprite sprite = SpritebyName("ic_item_"+sprite_id);
		return sprite;
	}
	/// <summary>
	/// アイコンステース用の背景
	/// </summary>
	/// <returns>The status base.</returns>
	/// <param name="_category">Category.</param>
	public Sprite IconStatusBase(GameParameter.ArmsCategory _category){
		string sprite_name = string.Empty;
		switch(_category){
		case GameParameter.ArmsCategory.BLADE:	sprite_name = "attack";		break;
		case GameParameter.ArmsCategory.GUN:	sprite_name = "attack";		break;
		case GameParameter.ArmsCategory.SHIELD:	sprite_name = "guard";		break;
		// Every other category shares the attack background.
		default:
				sprite_name = "attack";		break;
		}
		Sprite sprite = SpritebyName("ic_stabase_"+sprite_name);
		return sprite;
	}
	/// <summary>
	/// 属性用スプライト
	/// </summary>
	/// <returns>The icon attribute.</returns>
	/// <param name="_type">Type.</param>
	public Sprite IconAttribute(AttributeType _type){
		string sprite_name = string.Empty;
		switch(_type){
		case AttributeType.Fire:	sprite_name = "fire";		break;
		case AttributeType.Ice:		sprite_name = "ice";		break;
		case AttributeType.Thunder:	sprite_name = "thunder";		break;
		case AttributeType.God:		sprite_name = "god";		break;
		// Only these four attribute types have a status icon; any other value returns null.
		default:return null;
		}
		Sprite sprite = SpritebyName("ic_sta_"+sprite_name);
		return sprite;
	}
	/// <summary>
	/// ステータス異常使用スプライト取得
	/// </summary>
	/// <returns>The icon status effect.</returns>
	/// <param name="_type">Type.</param>
	public Sprite IconStatusEffect(StatusEffectType _type){
		string sprite_name = string.Empty;
		// Enum names and sprite names differ: Venom maps to poison, Bind to seal and Stan to stun;
		// all share the ic_sta_ prefix with IconAttribute and IconStatusArms.
		switch(_type){
		case StatusEffectType.Venom:	sprite_name = "poison";		break;
		case StatusEffectType.Hold:		sprite_name = "hold";		break;
		case StatusEffectType.Bind:		sprite_name = "seal";		break;
		case StatusEffectType.Heal:		sprite_name = "heal";		break;
		case StatusEffectType.Stan:		sprite_name = "stun";		break;
		case StatusEffectType.Leak:		sprite_name = "leak";		break;
		case StatusEffectType.Jamming:	sprite_name = "jamming"; break;
		default:return null;
		}
		Sprite sprite = SpritebyName("ic_sta_"+sprite_name);
		return sprite;
	}
	/// <summary>
	/// 武器用アイコンのステータス
	/// </summary>
	/// <returns>The category.</returns>
	/// <param name="_type">Type.</param>
	public Sprite IconStatusArms( GameParameter.ArmsCategory _type){
		string sprite_name = string.Empty;
		switch(_type){
		case GameParameter.ArmsCategory.BLADE:		sprite_name = "blade";		break;
		case GameParameter.ArmsCategory.GUN:		sprite_name = "gun";		break;
		case GameParameter.ArmsCategory.SHIELD:		sprite_name = "guard";		break;
        // BULLET shares the gun status icon; other categories, such as JAKET, PANTS and GLOVE,
        // return null.
        case GameParameter.ArmsCategory.BULLET:		sprite_name = "gun";		break;
		default:return null;
		}
		Sprite sprite = SpritebyName("ic_sta_"+sprite_name);
		return sprite;
	}
	/// <summary>
	/// アビスギア用アイコン
	/// </summary>
	/// <returns>The icon abyss gear.</returns>
	/// <param name="_type">Type.</param>
	public Sprite IconAbyssGear( IconAbyssGearType _type){
		string sprite_name = string.Empty;
		switch(_type){
		case IconAbyssGearType.Offense:		sprite_name = "01";		break;
		case IconAbyssGearType.Defense:		sprite_name = "02";		break;
		case IconAbyssGearType.Assist:		sprite_name = "03";		break;
		default:return null;
		}
		// Offense, Defense and Assist look up ic_af_01, ic_af_02 and ic_af_03.
		Sprite sprite = SpritebyName("ic_af_"+sprite_name);
		return sprite;
	}

	public Sprite Numbers( int _number ){
		// Out-of-range values are clamped rather than rejected, so 12 shows 9 and -3 shows 0.
		_number = Mathf.Clamp( _number, 0, 9 );
		return SpritebyName( "common_num_s_" + _number.ToString() );
	}
	public void SetDecimalNumbers( int _number , Image[] _aImages ){
		if( _aImages == null ){
			return;
		}
		if( _number < 0 ){
			// Only the magnitude is shown; e.g. -42 displays as 42.
			_number = -_number;
		}
		// Index 0 gets the ones digit, index 1 the tens, and so on; digits beyond the array length
		// are dropped, and surplus images show 0.
		int digit = _number % 10;
		int pow = 1;
		for( int i=0; i<_aImages.Length; i++ ){
			_aImages[i].sprite = SpritebyName( "common_num_s_" + digit.ToString() );
			pow *= 10;
			// pow is 10 to the power i+1 here, so this picks the next digit: for 305, i=0 sets pow
			// to 10 and digit to (305%100)/10 = 0, then pow 100 gives (305%1000)/100 = 3.
			digit =  (_number % ( pow * 10 )) / pow;
		}
	}
	/// <summary>
	/// スロット編成画面ボタン表示用背景
	/// </summary>
	/// <value>The sprite_type.</value>
	public enum ItemListButtonSpriteType
	{
		BGNormal = 0,//!< 通常グレー
		BGConfirm,		//!< 確認用水色
	}
	/// <summary>
	/// スロット編成画面ボタン表示用背景を取得する。
	/// </summary>
	/// <returns>The list button sprite.</returns>
	/// <param name="_sprite_type">Sprite type.</param>
	public Sprite ItemListButtonSprite(ItemListButtonSpriteType _sprite_type)
	{
		string sprite_id = string.Empty;
		switch (_sprite_type) {
		case ItemListButtonSpriteType.BGNormal:		sprite_id = "btn_kdmr_00"; break;
		// The confirm background comes from a win_ sprite rather than a btn_ one.
		case ItemListButtonSpriteType.BGConfirm:	sprite_id = "win_kdmr_01"; break;
		default: return null;
		}
		return SpritebyName(sprite_id);
	}

	/// <summary>
	/// メール表示用スプライト
	/// </summary>
	/// <returns>The icon status effect.</returns>
	/// <param name="_mail_status">Mail status.</param>
	/// <param name="_can_get_item">If set to <c>true</c> can get item.</param>
	public Sprite MailIconSprite(Geo.Common.GameParameter.MailStatus _mail_status, bool _can_get_item)
	{
		string sprite_name = string.Empty;
		switch (_mail_status) {
		case Geo.Common.GameParameter.MailStatus.ALREADY:    sprite_name = "ic_mail_01"; break;
		// An unread mail shows ic_mail_04 when _can_get_item is true, and ic_mail_02 otherwise.
		case Geo.Common.GameParameter.MailStatus.UNREAD:	sprite_name = _can_get_item ? "ic_mail_04" : "ic_mail_02"; break;
		case Geo.Common.GameParameter.MailStatus.HASARISEN:		sprite_name = "ic_mail_03"; break;
		default:return null;
		}
		return SpritebyName(sprite_name);
	}

	/// <summary>
	/// フレンド状態に応じた表示を行うスプライトの取得
	/// </summary>
	/// <returns>The status sprite.</returns>
	/// <param name="_friend_status">Friend status.</param>
	public Sprite FriendStatusSprite(Geo.Common.GameParameter.LoginCondition _friend_status)
	{
		string sprite_name = string.Empty;
		switch (_friend_status) {
		case Geo.Common.GameParameter.LoginCondition.BATTLE:    sprite_name = "ic_commu_01"; break;
		case Geo.Common.GameParameter.LoginCondition.ALONE:	sprite_name = "ic_commu_02"; break;
		case Geo.Common.GameParameter.LoginCondition.OFFLINE:		sprite_name = "ic_commu_03"; break;
		case Geo.Common.GameParameter.LoginCondition.CASUAL:		sprite_name = "ic_commu_04"; break;
		// Login conditions other than these four get no icon and return null.
		default:return null;
		}
		return SpritebyName(sprite_name);
	}


	public UIBtlSpritesManager(){
	}

	/// <summary>
	/// スプライトの取得が完了したかどうか
	/// true：OK
	/// </summary>
	/// <value><c>true</c> if this instance is sprite ready; otherwise, <c>false</c>.</value>
	public bool isSpriteReady		{ get { return ( null != ui_sprites ); } }
	public void Init(){
		// The null check makes repeat calls a no-op, so the atlases are read only once per
		// instance; isSpriteReady uses the same check.
		if( ui_sprites == null ){
			ui_sprites = new Dictionary< string, Sprite >();
			Sprite[] ui_panel = ResourceManager.LoadAll< Sprite >( path_btlui_atlas );
			for( int i=0 ; i< ui_panel.Length ; i++ ){
				add_sprite_dictionary( ui_panel[ i ] );
			}
			//エモーション用アトラスから追加して登録
			Sprite[] emotion_panel = ResourceManager.LoadAll< Sprite >( path_emotion_atlas );
			for( int i=0 ; i< emotion_panel.Length ; i++ ){
				add_sprite_dictionary( emotion_panel[ i ] );
			}
		}
    }

	/// <summary>
	/// スプライトを辞書に追加する
	/// </summary>
	/// <param name="_sprite">Sprite.</param>
	private void add_sprite_dictionary( Sprite _sprite ){
		// Null entries in a loaded array are skipped rather than stored.
		if( null == _sprite ){
			return;
		}
		// Indexer assignment rather than Add lets a duplicate name overwrite instead of throw, so
		// a sprite from the emotion atlas, loaded second, wins over a battle sprite of the same
		// name.
		ui_sprites[ _sprite.name ] = _sprite;
	}

	/// <summary>
	/// 辞書が入っているスプライトの名前で取得する
	/// </summary>
	/// <returns>The by name.</returns>
	/// <param name="_name">Name.</param>
	public Sprite SpritebyName( string _name ){
		Sprite result = null;
		// TryGetValue leaves result null for a missing name, so a miss returns null; the
		// dictionary is still null before Init, so this lookup needs Init to have run.
		bool ret = ui_sprites.TryGetValue( _name , out result );
		return result;
	}
}
