/*
 * Drives the battle skill-button panel: it caches each button's child UI objects, redraws icons
 * when a caller switches a button between action, emote, talk, link-aid, gather and bullet
 * displays, and manages transparency, visibility, charge effects and page-change animation. Awake
 * creates per-button info slots and default gun parameters. Start finds the button objects under
 * the panel path, registers them and caches their icon, gun, frame, count and size children.
 * LoadInitialDataCoroutine loads two icon materials asynchronously, and Update calls
 * GameManager.InitButtonConfig once, after both have arrived. Each Set*Icon method copies a
 * button's SkillButtonInfo out, changes sprite, material, colours and child visibility, then
 * writes back only the state fields.
 */
using Geo;
using System.Collections;
using System.Collections.Generic;
using Geo.Common;
using UnityEngine;
using UnityEngine.UI;
using WordsAndText;


/// <summary>
/// スキルパネルの制御
/// </summary>
class UIBtlSkillPanels : SingletonMonoBehaviour<UIBtlSkillPanels>, IVisibleHandler
{
    // スキルボタン数(ボタンの描画数ではない)
    public const int NUM_OF_SKILL_BUTTONS = 8;
    // アニメーションノードのパス
    private const string PATH_TWEEN_NODE = "animation_canvas/tween_node";
    // カメラ抑制オブジェクトへのパス
    private const string PATH_CAMERA_SUPPRESSION = "CameraSuppression";
    // カメラ抑制オブジェクトプレフィクスへのパス
    private const string PATH_CAMERA_SUPPRESSION_OBJECT = "camera_suppression_object_";
    // カメラ抑制オブジェクトの数
    private const int MAX_CAMERA_SUPPRESSION_OBJECT = 3;

    /// <summary>
    /// Root path passed to UIManager.FindChildObject for own_panel, and also the prefix for every
    /// button path once "/" and the skill object name are appended.
    /// </summary>
    private const string str_path_panel = "BattleUI/SkillPanels";   // スキルパネルのパス

    // 表示する残数の上限
    public const int MAX_SHOW_ITEM_NUM = 99;
    // 残数テキストのフォントサイズ(通常)
    public const int TEXT_NUM_SIZE_NORMAL = 40;
    // 残数テキストのフォントサイズ(上限超え)
    public const int TEXT_NUM_SIZE_SMALL = 34;
    // チェンジパネルエフェクトのロケータのパス
    private const string PATH_CHANGE_PANEL_EFFECT_LOCATOR = "effect_locator";

    // キックバックID
    private const int KICK_BACK_ID_LOAD_COLOR_MATERIAL_DEFAULT = 1;
    /// <summary>
    /// Kick-back IDs travel with each async material load and come back in on_load_callback, which
    /// uses them to tell which material arrived.
    /// </summary>
    private const int KICK_BACK_ID_LOAD_COLOR_MATERIAL_SETTING = 2;

    /// <summary>
    /// Indexed by the Skill enum cast to int and filled in Start; a slot stays null when its child
    /// object is not found under the panel.
    /// </summary>
    private GameObject[] a_buttons = new GameObject[NUM_OF_SKILL_BUTTONS]; // ボタン

    /// <summary>
    /// The panel root found in Awake. Start positions it, init_camera_suppression searches under
    /// it, and AttachVisibleHandler returns it.
    /// </summary>
    private GameObject own_panel;
    /// <summary>
    /// Taken from own_panel in Awake. The spritePageType setter and CancelChangePanelAnimation
    /// force its page, and PlayChangePanelAnimation plays its transition.
    /// </summary>
    private UIArmsFormChangeAnimation animation_controller = null;
    /// <summary>
    /// Filled by init_camera_suppression with at most MAX_CAMERA_SUPPRESSION_OBJECT entries;
    /// missing objects or objects without a RectTransform are skipped, so the list can be shorter.
    /// </summary>
    private List<RectTransform> camera_suppression_transforms = new List<RectTransform>();//!< ボタン間を走後部抑制領域の座標リスト

    /// <summary>
    /// Both flags are reset by LoadInitialDataCoroutine and set by on_load_callback; the coroutine
    /// and Update each wait until both are true.
    /// </summary>
    private bool is_finished_load_color_material_default; //!< materilaのロードが終わったかの判定
    private bool is_finished_load_color_material_setting; //!< materilaのロードが終わったかの判定

    /// <summary>
    /// Changed only through spritePageType; SetGunIconWithCheckCurrentPage redraws a button only
    /// while this is GUN.
    /// </summary>
    private UIBtlSpritesManager.PageType page_type = UIBtlSpritesManager.PageType.DEFAULT;  // アイコンのページ
    /// <summary>
    /// Makes init_skill_buttons_info a one-shot, so cached component references are never looked up
    /// twice.
    /// </summary>
    private bool b_init_skill_buttons_info = false;          // スキルボタン情報を初期化した
    /// <summary>
    /// Set in Update right after the first InitButtonConfig call, so that call happens at most
    /// once.
    /// </summary>
    private bool is_init_button_config = false;              // ボタン設定初期化済みか？
    /// <summary>
    /// Allocated with NUM_SKILL_BUTTON slots in Awake. Each slot holds both the last drawn state,
    /// used to skip redundant redraws, and component references cached in init_skill_buttons_info.
    /// </summary>
    private SkillButtonInfo[] a_skill_buttons = null;        // スキルボタン情報
    /// <summary>
    /// Filled in Start only for buttons whose tween node carries a UIButtonTweenScale, and keyed
    /// with the ActionButtons.DicSkillCompare comparer; OnButtonEvent ignores skills that are not
    /// present.
    /// </summary>
    private Dictionary<UIBtlSpritesManager.Skill, UIButtonTweenScale> tween_scale_buttons = new Dictionary<UIBtlSpritesManager.Skill, UIButtonTweenScale>(new ActionButtons.DicSkillCompare());
    /// <summary>
    /// One GunParam per button. init_gun_param fills defaults, InitGunParam and
    /// SetGunIconWithCheckCurrentPage replace entries, and GetGunParam reads them.
    /// </summary>
    private GunParam[] a_gun_param = new GunParam[UIBtlSpritesManager.NUM_SKILL_BUTTON];
    /// <summary>
    /// Both materials stay null until on_load_callback assigns them, so an icon drawn before
    /// loading finishes gets a null material.
    /// </summary>
    private UnityEngine.Material default_color_material;     // アイコンマテリアル(色味なし)
    private UnityEngine.Material setting_color_material;     // アイコンマテリアル(カラーレイヤー用)

    /// <summary>
    /// Root of the suppression areas; null when the panel has no CameraSuppression child, in which
    /// case SetActiveCameraSuppression does nothing.
    /// </summary>
    private GameObject camera_suppression; //!< カメラ抑制オブジェクト
    /// <summary>
    /// Found under the BTN_PAGE button in Start; TryGetButtonWorldPosition reports this object's
    /// position for that one skill instead of the button's.
    /// </summary>
    private GameObject change_panel_locator = null; //!< チェンジパネルエフェクトのロケータ

    /// <summary>
    /// Zero means no charge effect is live. There is a single ID for all buttons, so enabling the
    /// effect on one button removes any effect started for another.
    /// </summary>
    private int charge_2d_effect_id; //!< チャージエフェクトのID

    // アイテムアイコンの位置
    public class ItemIconTransformParam
    {
        // メインスキルの、デフォルト位置と大きさ
        public Vector2 iconPosMainDefault { get; private set; }
        /// <summary>
        /// Both values are set only through the constructor and are read-only from outside.
        /// </summary>
        public Vector2 iconSizeMain { get; private set; }

        public ItemIconTransformParam(Vector2 _pos_main_default, Vector2 _size_main)
        {
            iconPosMainDefault = _pos_main_default;
            iconSizeMain = _size_main;
        }
    }

    /// <summary>
    /// スキルボタンごとの情報
    /// </summary>
    private struct SkillButtonInfo
    {
        /// <summary>
        /// The type and ID fields hold the last drawn state and are written back by CopyToMe; the
        /// Image, Text and GameObject fields are cached once in init_skill_buttons_info.
        /// </summary>
        public UIBtlSpritesManager.IconType icon_type;       // アイコンタイプ
        public UIBtlSpritesManager.ActionType act_type;      // アクションタイプ
        public UIBtlSpritesManager.BulletType bullet_type;   // 弾タイプ
        public UIBtlSpritesManager.ElementType element_type; // 属性タイプ
        public int emotion_id;                               // エモートID
        public UIBtlSpritesManager.TalkType talk_type;       // 会話タイプ
        public bool link_aid_type;                           // リンクエイド
        public UIBtlSpritesManager.FrameType frame_type;     // フレームタイプ
        /// <summary>
        /// References to the button's child components. CopyTo hands them out, but CopyToMe never
        /// writes them back, so a caller's copy cannot replace the cached ones.
        /// </summary>
        public Image image_icon;
        public Image image_icon_base;
        public Image image_icon_gun;
        public Image image_icon_frame;
        public Text text_num;
        public Text text_num_sub;
        public int num;
        public Text text_size;
        public GameObject gobj_icon;
        public GameObject gobj_gun;
        public GameObject gobj_num;
        public GameObject gobj_text_size;

        /// <summary>
        /// Resets only some fields; the rest keep the zero defaults from array allocation. Awake
        /// calls this before Start caches any references.
        /// </summary>
        public void Init()
        {
            icon_type = UIBtlSpritesManager.IconType.ACTION;
            act_type = UIBtlSpritesManager.ActionType.DEFAULT;
            bullet_type = UIBtlSpritesManager.BulletType.BULLET;
            image_icon = null;
            image_icon_base = null;
            num = 0;
            gobj_icon = null;
            gobj_gun = null;
            gobj_num = null;
            gobj_text_size = null;
        }

        /// <summary>
        /// Because _dst is an out struct, every field must be assigned before returning; a new
        /// field added to the struct must also be copied here or the code will not compile.
        /// </summary>
        public void CopyTo(out SkillButtonInfo _dst)
        {
            _dst.icon_type = icon_type;
            _dst.act_type = act_type;
            _dst.bullet_type = bullet_type;
            _dst.element_type = element_type;
            _dst.emotion_id = emotion_id;
            _dst.talk_type = talk_type;
            _dst.frame_type = frame_type;
            _dst.link_aid_type = link_aid_type;
            _dst.image_icon = image_icon;
            _dst.image_icon_base = image_icon_base;
            _dst.image_icon_gun = image_icon_gun;
            _dst.image_icon_frame = image_icon_frame;
            _dst.gobj_icon = gobj_icon;
            _dst.gobj_gun = gobj_gun;
            _dst.gobj_num = gobj_num;
            _dst.gobj_text_size = gobj_text_size;
            _dst.text_num = text_num;
            _dst.text_num_sub = text_num_sub;
            _dst.num = num;
            _dst.text_size = text_size;
        }

        // 状態のみ書き戻す
        public void CopyToMe(ref SkillButtonInfo _src)
        {
            // Writes back only the eight state fields, leaving cached references, texts and num as
            // they were in the array slot.
            icon_type = _src.icon_type;
            act_type = _src.act_type;
            bullet_type = _src.bullet_type;
            element_type = _src.element_type;
            emotion_id = _src.emotion_id;
            talk_type = _src.talk_type;
            link_aid_type = _src.link_aid_type;
            frame_type = _src.frame_type;
        }
    }

    /// <summary>
    /// Selects which of the two loaded materials SetIconMaterial puts on a Graphic.
    /// </summary>
    public enum MaterialType
    {
        Default,    // 色味なし
        ColorLayer, // カラーレイヤー用
    }

    /// <summary>
    /// When true, SetActiveSkillPanels ignores every call until UnLockActiveSkillPanels clears it.
    /// </summary>
    private bool lock_active_skill_panels; // ActiveSkillPanelsのロックをする

    public UIBtlSkillPanels()
    {
    }

    // 通常時テキストの位置
    static readonly Vector2 text_num_pos_normal = new Vector2(-1.0f, 3.0f);
    // 99の表示
    static readonly Vector2 text_num_pos_small = new Vector2(-8.7f, 3.0f);

    //リンクエイド時.
    static readonly Color32 COLOR_LINK_AID = new Color32(160, 235, 110, 255);
    //集気法時.
    static readonly Color32 COLOR_GATHER = new Color32(255, 240, 135, 255);

    #region properties

    // 現在の武器モード
    GameParameter.ArmsModeType current_arms_mode_type
    {
        // Read through GameManager on each access, so it always reflects the player's current arms
        // mode.
        get { return GameManager.Instance.playerController.armsMode; }
    }

    /// <summary>
    /// Anchored position set_num_text uses for counts of 99 or less; textNumPosSmall is used for
    /// counts above 99.
    /// </summary>
    public static Vector2 textNumPosNormal
    {
        get { return text_num_pos_normal; }
    }

    public static Vector2 textNumPosSmall
    {
        get { return text_num_pos_small; }
    }

    #endregion

    // アクションアイコンの主色
    UnityEngine.Color action_base_color = new Color(150.0f/255.0f, 125.0f/255.0f, 130.0f/255.0f, 1);
    // アクションアイコン、属性アイコンの色
    UnityEngine.Color[] a_element_color = new Color[]{
        new Color(240.0f/255.0f,  80.0f/255.0f,  80.0f/255.0f, 1),
        new Color( 80.0f/255.0f, 180.0f/255.0f, 230.0f/255.0f, 1),
        new Color(255.0f/255.0f, 240.0f/255.0f, 135.0f/255.0f, 1),
        new Color(120.0f/255.0f, 110.0f/255.0f, 235.0f/255.0f, 1),
        new Color(160.0f/255.0f, 235.0f/255.0f, 110.0f/255.0f, 1),
        new Color(200.0f/255.0f, 110.0f/255.0f, 235.0f/255.0f, 1),
        new Color( 50.0f/255.0f,  50.0f/255.0f,  85.0f/255.0f, 1),
    };

    // 弾アイコンの主色
    UnityEngine.Color[] a_bullet_base_color = new Color[]{
        new Color(255.0f/255.0f, 125.0f/255.0f, 70.0f/255.0f, 1),
        new Color(110.0f/255.0f, 175.0f/255.0f, 255.0f/255.0f, 1),
        new Color(195.0f/255.0f, 150.0f/255.0f,  30.0f/255.0f, 1),
        new Color(105.0f/255.0f,  70.0f/255.0f, 220.0f/255.0f, 1),
        new Color( 80.0f/255.0f, 160.0f/255.0f,  55.0f/255.0f, 1),
        new Color(180.0f/255.0f, 110.0f/255.0f, 190.0f/255.0f, 1),
        new Color(255.0f/255.0f, 255.0f/255.0f, 255.0f/255.0f, 1),
    };

    #region MonoBehaviour

    /// <summary>
    /// SetParent runs first. The info slots and gun params are created here so they exist before
    /// Start and any external Set* call uses them.
    /// </summary>
    void Awake()
    {
        SetParent("UIBtlManager");

        // アイコン情報初期化
        a_skill_buttons = new SkillButtonInfo[UIBtlSpritesManager.NUM_SKILL_BUTTON];
        for(int i = 0; i < a_skill_buttons.Length; i++)
        {
            a_skill_buttons[i].Init();
        }

        // Start, AttachVisibleHandler and init_camera_suppression all rely on this lookup; the
        // GetComponent call on the next line requires it to succeed.
        own_panel = UIManager.FindChildObject(str_path_panel);
        animation_controller = own_panel.GetComponent<UIArmsFormChangeAnimation>();

        //ボタンの情報を初期化
        init_gun_param();
    }

    /// <summary>
    /// 起動時に行う初期化
    /// </summary>
    public IEnumerator LoadInitialDataCoroutine()
    {
        // Reset so that each run of the coroutine waits for these two loads rather than for an
        // earlier completion.
        is_finished_load_color_material_default = false;
        is_finished_load_color_material_setting = false;

        // Both loads share on_load_callback; the kick-back ID is the only thing that routes each
        // result to the right field.
        ResourceManager.Instance.LoadResourceFromResourcesAsync<UnityEngine.Material>("UI/common/DefaultUGUI", KICK_BACK_ID_LOAD_COLOR_MATERIAL_DEFAULT, on_load_callback);
        ResourceManager.Instance.LoadResourceFromResourcesAsync<UnityEngine.Material>("UI/common/ColorLayer", KICK_BACK_ID_LOAD_COLOR_MATERIAL_SETTING, on_load_callback);

        // Yields once per frame until both materials are in. A load that yields no Material leaves
        // its flag false, so the loop keeps yielding.
        while (!(is_finished_load_color_material_default && is_finished_load_color_material_setting))
        {
            yield return null;
        }
    }

    private void on_load_callback(ResourceHolder _load_object, int _kickback_id)
    {
        // A missing or non-Material resource returns early without setting any flag.
        Material load_object = ResourceHolder.GetResource<Material>(_load_object);
        if (null == load_object)
        {
            return;
        }

        // Kick-back IDs other than the two constants are ignored.
        switch (_kickback_id)
        {
            case KICK_BACK_ID_LOAD_COLOR_MATERIAL_DEFAULT:
                {
                    // materialセット
                    default_color_material = load_object;
                    is_finished_load_color_material_default = true;
                }
                break;
            case KICK_BACK_ID_LOAD_COLOR_MATERIAL_SETTING:
                {
                    // materialセット
                    setting_color_material = load_object;
                    is_finished_load_color_material_setting = true;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 全ボタンの表示内容をセット
    /// </summary>
    void init_gun_param()
    {
        // Gives every slot a fresh GunParam. Only BTN_LARGE, BTN_SMALL3 and BTN_SMALL4 get
        // non-default fields; the others keep whatever defaults GunParam has.
        for(int i = 0; i < UIBtlSpritesManager.NUM_SKILL_BUTTON; i++)
        {
            GunParam p = a_gun_param[i] = new GunParam();
            // The loop index is cast to Skill, so these cases match only when the enum values
            // equal the slot indices.
            switch((UIBtlSpritesManager.Skill)i)
            {
                case UIBtlSpritesManager.Skill.BTN_LARGE:
                    p.Bullet = UIBtlSpritesManager.BulletType.BULLET;
                    p.Element = UIBtlSpritesManager.ElementType.ICE;
                    p.Size = BulletSize.M;
                    break;

                case UIBtlSpritesManager.Skill.BTN_SMALL3:
                    p.Bullet = UIBtlSpritesManager.BulletType.ARGM_S;
                    p.Element = UIBtlSpritesManager.ElementType.FIRE;
                    p.Num = 0;
                    break;

                case UIBtlSpritesManager.Skill.BTN_SMALL4:
                    p.Bullet = UIBtlSpritesManager.BulletType.AIM;
                    break;
            }
        }
    }

    /// <summary>
    /// スキルボタンの表示と効果の情報
    /// HACK:銃形態に付与されるアクションスキルを、ステップボタンからショートボタンへ移動したので、
    ///       全てのスキルボタンで、処理に特別な分岐が不要になった
    /// </summary>
    public void InitGunParam(UIBtlSpritesManager.Skill _skill, ActionButtons.ACTION_BUTTONS _action)
    {
        GunParam param = null;
        // Chooses the parameter by action. ShotNormalMain and ShotNormalSub ask GameManager for
        // the equipped bullet with true or false. Any other action returns and leaves the existing
        // entry untouched.
        switch (_action)
        {
            case ActionButtons.ACTION_BUTTONS.Aim:
                param = new GunParam();
                param.Bullet = UIBtlSpritesManager.BulletType.AIM;
                break;
            case ActionButtons.ACTION_BUTTONS.ShotAragami:
                param = new GunParam();
                param.Bullet = UIBtlSpritesManager.BulletType.ARGM_S;
                param.Element = UIBtlSpritesManager.ElementType.FIRE;
                param.Num = 1;
                break;
            case ActionButtons.ACTION_BUTTONS.ShotNormalMain:
                param = GameManager.Instance.GetCurrentEquipBulletUIParam(true);
                break;
            case ActionButtons.ACTION_BUTTONS.ShotNormalSub:
                param = GameManager.Instance.GetCurrentEquipBulletUIParam(false);
                break;

            default:
                return;
        }

        // Only the five small buttons and the large button store the result; other skills, such as
        // BTN_PAGE, are ignored.
        switch (_skill)
        {
            case UIBtlSpritesManager.Skill.BTN_SMALL1:
            case UIBtlSpritesManager.Skill.BTN_SMALL2:
            case UIBtlSpritesManager.Skill.BTN_SMALL3:
            case UIBtlSpritesManager.Skill.BTN_SMALL4:
            case UIBtlSpritesManager.Skill.BTN_SMALL5:
            case UIBtlSpritesManager.Skill.BTN_LARGE:
                a_gun_param[(int)_skill] = param;
                break;

            default:
                return;
        }
    }

    /// <summary>
    /// Returns the whole panel whatever the handler and view type are, so visibility control acts
    /// on all buttons together.
    /// </summary>
    public GameObject AttachVisibleHandler(VisibleHandler _visible_handler, UI_VIEW_TYPES _type)
    {
        return own_panel;
    }

    void Start()
    {
        // Runs before the panel is anchored further down in this method.
        UIManager.Instance.UpdateRootUIScale();

        // オブジェクト取得
        for (int i = 0; i < NUM_OF_SKILL_BUTTONS; i++)
        {
            UIBtlSpritesManager.Skill skill_type = (UIBtlSpritesManager.Skill)i;
            // Example: with a skill object name of N, the lookup path becomes
            // "BattleUI/SkillPanels/N".
            string obj_name = "/" + UIManager.Instance.SkillGameObjName(skill_type);
            a_buttons[i] = UIManager.FindChildObject(str_path_panel + obj_name);

            // A missing button only logs, and even that is skipped in the motion viewer; the slot
            // stays null and the loop moves on.
            if ( null == a_buttons[i] )
            {
                // スキルパネルに対象の名前がないとエラーで実行してはいけない状態になるので、ここでエラー止めでいいと思う
                if (!SysManager.isMotionViewer)
                {
                    Debug.LogError("SkillPanels not found! : BattleUI/SkillPanels" + (i+1));
                }
            }
            else
            {
                //ボタンの登録
                UIManager.Instance.AddButtonwithID(a_buttons[i] , ButtonListIdDefine.ConvertSkillButtonToId(skill_type) );

                //ボタンのアニメーション制御
                Transform animation_node = a_buttons[i].transform.Find(PATH_TWEEN_NODE);
                if (null != animation_node)
                {
                    UIButtonTweenScale tween = animation_node.GetComponent<UIButtonTweenScale>();
                    if (null != tween)
                    {
                        // Dictionary.Add throws on a duplicate key; each loop index is a distinct
                        // skill, so one Start adds each key at most once.
                        tween_scale_buttons.Add((UIBtlSpritesManager.Skill)i, tween);
                    }
                }

                //チェンジパネルエフェクトのロケータを取得
                if(skill_type == UIBtlSpritesManager.Skill.BTN_PAGE)
                {
                    // Requires an effect_locator child under the BTN_PAGE button, because
                    // .gameObject is read from the lookup result directly.
                    change_panel_locator = a_buttons[i].transform.FindChild(PATH_CHANGE_PANEL_EFFECT_LOCATOR).gameObject;
                }
            }

        }

        if ( null != own_panel )
        {
            // Anchors the panel at the right-bottom position that UIManager computes.
            own_panel.transform.localPosition = UIManager.AnchorPosition(AnchorHoriz.Right, AnchorVert.Bottom);
        }

        // スキルボタン情報を初期化
        init_skill_buttons_info();

        init_camera_suppression();

        // The "+" suffix text depends on TextDataManager, so it is filled in once that manager is
        // ready.
        StartCoroutine(wait_text_load_end_coroutine());
    }

    private void Update()
    {
        // Checked every frame; once is_init_button_config is true, the body never runs again.
        if (is_finished_load_color_material_default && is_finished_load_color_material_setting && !is_init_button_config)
        {
            // ボタンの見た目初期化
            GameManager.Instance.InitButtonConfig();
            is_init_button_config = true;
        }
    }
    /// <summary>
    /// スキルボタン情報を初期化
    /// </summary>
    void init_skill_buttons_info()
    {
        if( b_init_skill_buttons_info )
        {
            return;
        }

        // Every button's tween node must contain icon, gun, frame, num (with Text and Text_sub)
        // and text_size children, because each lookup result is used without a null check.
        for (int i = 0; i < UIBtlSpritesManager.NUM_SKILL_BUTTON; i++)
        {
            Transform tween_node = a_buttons[i].transform.Find(PATH_TWEEN_NODE);

            // アイコン情報
            GameObject icon = tween_node.Find("icon").gameObject;
            a_skill_buttons[i].gobj_icon = icon;
            Image image = icon.GetComponent<Image>();
            a_skill_buttons[i].image_icon = image;
            // Starts each button as a plain white action icon with gun, count and size hidden,
            // which matches the ACTION type that Init sets.
            image.color = Color.white;

            // 銃情報
            GameObject gun = tween_node.Find("gun").gameObject;
            a_skill_buttons[i].gobj_gun = gun;
            Image image_gun = gun.GetComponent<Image>();
            a_skill_buttons[i].image_icon_gun = image_gun;
            gun.SetActive(false);

            // フレーム情報
            Transform frame = tween_node.Find("frame");
            Image image_frame = frame.GetComponent<Image>();
            a_skill_buttons[i].image_icon_frame = image_frame;

            // 残弾表示
            GameObject num_object = tween_node.Find("num").gameObject;
            a_skill_buttons[i].gobj_num = num_object;
            GameObject text_object = num_object.transform.Find("Text").gameObject;
            Text text = text_object.GetComponent<Text>();
            a_skill_buttons[i].text_num = text;
            // Count and size texts begin as "0" and their containers stay hidden until
            // check_bullet_icon shows one of them.
            a_skill_buttons[i].text_num.text = "0";
            
            text_object = num_object.transform.Find("Text_sub").gameObject;
            text = text_object.GetComponent<Text>();
            a_skill_buttons[i].text_num_sub = text;

            num_object.SetActive(false);

            GameObject text_size = tween_node.Find("text_size").gameObject;
            a_skill_buttons[i].gobj_text_size = text_size;
            Text text_siz = text_size.GetComponent<Text>();
            a_skill_buttons[i].text_size = text_siz;
            a_skill_buttons[i].text_size.text = "0";
            text_size.SetActive(false);

            // アイコンバック
            Image image_base = tween_node.GetComponent<Image>();
            image_base.color = action_base_color;
            a_skill_buttons[i].image_icon_base = image_base;
        }
        b_init_skill_buttons_info = true;
    }

    /// <summary>
    /// テキスト情報が揃うのを待機
    /// </summary>
    IEnumerator wait_text_load_end_coroutine()
    {
        // Polls once per frame. The plus symbol is later shown by set_num_text only when a count
        // exceeds MAX_SHOW_ITEM_NUM.
        while(!TextDataManager.Instance.isReady)
        {
            yield return null;
        }

        for(int i = 0; i < UIBtlSpritesManager.NUM_SKILL_BUTTON; i++)
        {
            a_skill_buttons[i].text_num_sub.text = TextDataManager.Instance.GetSymbolText(SymbolTextID.Plus);
        }
    }

    /// <summary>
    /// カメラ抑制オブジェクトの取得
    /// </summary>
    void init_camera_suppression()
    {
        // Cleared first, so calling this again does not duplicate entries.
        camera_suppression_transforms.Clear();

        Transform suppression_root = own_panel.transform.Find(PATH_CAMERA_SUPPRESSION);
        camera_suppression = (null != suppression_root) ? suppression_root.gameObject : null;

        // 領域指定オブジェクトを取得しリストに含める
        for(int index = 0; index < MAX_CAMERA_SUPPRESSION_OBJECT; ++index)
        {
            // Example: index 0 gives "CameraSuppression/camera_suppression_object_0"; indices 0
            // through 2 are tried.
            var obj = own_panel.transform.Find(PATH_CAMERA_SUPPRESSION + "/" + PATH_CAMERA_SUPPRESSION_OBJECT + index);
            if(null == obj)
            {
                continue;
            }

            var rect_transform = obj.GetComponent<RectTransform>();
            if(null == rect_transform)
            {
                continue;
            }

            camera_suppression_transforms.Add(rect_transform);
        }
    }

    #endregion

    public UIBtlSpritesManager.PageType spritePageType
    {
        get { return page_type; }
        // Setting the same page again returns early, so the animation controller is forced only on
        // a real change.
        set
        {
            if( value == page_type )
            {
                return;
            }

            page_type = value;
            animation_controller.ForceSetPageType(page_type);
        }
    }

    // 肥大化する操作ボタンを整理するために各ボタンごとのスキル情報は配列にした
    #region ボタンごとの情報配列
    private void set_skill_info(int _index, ref SkillButtonInfo _info)
    {
        // Writes only state fields back into the array slot; component references in _info are
        // discarded.
        a_skill_buttons[_index].CopyToMe(ref _info);
    }

    /// <summary>
    /// Hands out a full copy, including references, so a caller can change the UI objects through
    /// it.
    /// </summary>
    private void skill_info(int _index, out SkillButtonInfo _info)
    {
        a_skill_buttons[_index].CopyTo(out _info);
    }

    #endregion

    /// <summary>
    /// アクションアイコンをセット
    /// </summary>
    public void SetActionIcon(UIBtlSpritesManager.Skill _button, UIBtlSpritesManager.ActionType _action, UIBtlSpritesManager.FrameType _frame_type)
    {
        // Rejects negative button indices and indices above NUM_OF_SKILL_BUTTONS.
        if ((int)_button < 0 || NUM_OF_SKILL_BUTTONS < (int)_button)
        {
            return;
        }
        SkillButtonInfo info;
        skill_info((int)_button, out info);


        // When the button was showing another icon type, this restores the action background and
        // hides the gun, count and size children before drawing.
        if (info.icon_type != UIBtlSpritesManager.IconType.ACTION)
        {
            // アイコンタイプをアクションに任意
            info.image_icon_base.color = action_base_color;
            info.icon_type = UIBtlSpritesManager.IconType.ACTION;
            // スキルカテゴリー
            info.gobj_gun.SetActive(false);
            info.gobj_num.SetActive(false);
            info.gobj_text_size.SetActive(false);
        }
        else if (info.act_type == _action && info.frame_type == _frame_type)
        {
            // 変わってないなら処理終了
            return;
        }

        // The sprite comes from BtlSpriteManager; action icons use the plain material and are
        // drawn untinted. frame_type is only recorded here.
        info.image_icon.sprite = SingletonMonoBehaviour<UIManager>.Instance.BtlSpriteManager.ActionButton(_action);
        info.image_icon.material = default_color_material;
        info.image_icon.color = Color.white;
        info.frame_type = _frame_type;

        info.act_type = _action;
        set_skill_info((int)_button, ref info);
    }

    /// <summary>
    /// Returns white for every action type; the argument is not used.
    /// </summary>
    public UnityEngine.Color ActionColor(UIBtlSpritesManager.ActionType _type)
    {
        return Color.white; // HACK:アイコン色を変えたので、分岐も完全になくせる
    }

    public UnityEngine.Color actionBaseColor
    {
        get { return action_base_color; }
    }

    /// <summary>
    /// Looks up the colour by the element's integer value. Example: value 1 gives RGB 80, 180, 230
    /// over 255. Out-of-range values give white.
    /// </summary>
    public UnityEngine.Color ElementColor(UIBtlSpritesManager.ElementType _type)
    {
        int type = (int)_type;
        if (type < 0 || type >= a_element_color.Length)
        {
            return Color.white;
        }

        return a_element_color[type];
    }

    /// <summary>
    /// Same lookup against a_bullet_base_color, with white for out-of-range values.
    /// </summary>
    public UnityEngine.Color ElementBaseColor(UIBtlSpritesManager.ElementType _type)
    {
        int type = (int)_type;
        if (type < 0 || type >= a_bullet_base_color.Length)
        {
            return Color.white;
        }

        return a_bullet_base_color[type];
    }

    // ---------- アイコンセット ----------

    // エモートアイコンをセット
    public void SetEmotionIcon(UIBtlSpritesManager.Skill _button, int _emotion_id)
    {
        if ((int)_button < 0 || NUM_OF_SKILL_BUTTONS < (int)_button)
        {
            return;
        }
        SkillButtonInfo info;
        skill_info((int)_button, out info);

        // エモートを実行できないボタンなら、体力ゲージは描画しない
        SetTransparentSkillPanels(_button, false);

        // ボタンでタイプが変わった時
        if (info.icon_type != UIBtlSpritesManager.IconType.EMOTION)
        {
            // 切り替える時
            info.icon_type = UIBtlSpritesManager.IconType.EMOTION;
            // スキルカテゴリー
            info.gobj_gun.SetActive(false);
            info.gobj_num.SetActive(false);
            info.gobj_text_size.SetActive(false);
        }
        else if (info.emotion_id == _emotion_id)
        {
            // 変わってないなら処理終了
            return;
        }

        info.emotion_id = _emotion_id;

        // Converts the emote ID to a sprite name, then resolves the sprite by that name.
        string spr_name = Singleton<EmotionDataManager>.Instance.GetIconSpriteName(_emotion_id);
        info.image_icon.sprite = SingletonMonoBehaviour<UIManager>.Instance.BtlSpriteManager.SpritebyName(spr_name);
        info.image_icon.material = default_color_material;
        info.image_icon.color = Color.white;

        info.image_icon_base.color = action_base_color;

        set_skill_info((int)_button, ref info);
    }

    //会話アイコンをセット
    public void SetTalkIcon(UIBtlSpritesManager.Skill _button, UIBtlSpritesManager.TalkType _talk_type)
    {
        if ((int)_button < 0 || NUM_OF_SKILL_BUTTONS < (int)_button)
        {
            return;
        }

        // 会話不可能の場合はスキルパネルを半透明にする
        SetTransparentSkillPanels(_button, _talk_type == UIBtlSpritesManager.TalkType.TALK_OFF);

        SkillButtonInfo info;
        skill_info((int)_button, out info);

        // ボタンでタイプが変わった時
        if (info.icon_type != UIBtlSpritesManager.IconType.TALK)
        {
            // 切り替える時
            info.icon_type = UIBtlSpritesManager.IconType.TALK;
            // スキルカテゴリー
            info.gobj_gun.SetActive(false);
            info.gobj_num.SetActive(false);
            info.gobj_text_size.SetActive(false);
        }
        else if (info.talk_type == _talk_type)
        {
            // 変わってないなら処理終了
            return;
        }

        info.talk_type = _talk_type;

        info.image_icon.sprite = SingletonMonoBehaviour<UIManager>.Instance.BtlSpriteManager.TalkButton(_talk_type);
        info.image_icon.material = default_color_material;
        info.image_icon.color = Color.white;

        info.image_icon_base.color = action_base_color;

        set_skill_info((int)_button, ref info);
    }

    //リンクエイドアイコンをセット
    public void SetLinkAidIcon(UIBtlSpritesManager.Skill _button, bool _link_aid_type)
    {
        if ((int)_button < 0 || NUM_OF_SKILL_BUTTONS < (int)_button)
        {
            return;
        }
        SkillButtonInfo info;
        skill_info((int)_button, out info);

        // キャラ変更ボタンなら、HPゲージは非表示にする
        SetTransparentSkillPanels(_button, false);

        // ボタンでタイプが変わった時
        if (info.icon_type != UIBtlSpritesManager.IconType.LINKAID)
        {
            // 切り替える時
            info.icon_type = UIBtlSpritesManager.IconType.LINKAID;
            // スキルカテゴリー
            info.gobj_gun.SetActive(false);
            info.gobj_num.SetActive(false);
            info.gobj_text_size.SetActive(false);
        }
        else if (info.link_aid_type == _link_aid_type)
        {
            // 変わってないなら処理終了
            return;
        }
        info.link_aid_type = _link_aid_type;

        // Unlike action, emote and talk icons, link-aid uses the colour-layer material tinted with
        // COLOR_LINK_AID and sets a white background.
        info.image_icon.sprite = SingletonMonoBehaviour<UIManager>.Instance.BtlSpriteManager.LinkAidButton(_link_aid_type);
        info.image_icon.material = setting_color_material;
        info.image_icon.color = COLOR_LINK_AID;
        info.image_icon_base.color = Color.white;

        set_skill_info((int)_button, ref info);
    }

    //弾情報をセット
    public void SetGunIcon(UIBtlSpritesManager.Skill _button, GunParam _param, UIBtlSpritesManager.FrameType _frame_type)
    {
        // The icon is set first because set_bullet_text reads the bullet_type that set_bullet_icon
        // writes back.
        if (_param == null) { return; }

        set_bullet_icon(_button, _param.Bullet, _param.Element, _frame_type);
        set_bullet_text(_button, _param.Num, _param.Size);
    }

    // 弾アイコンをセット
    private void set_bullet_icon(UIBtlSpritesManager.Skill _button, UIBtlSpritesManager.BulletType _bullet, UIBtlSpritesManager.ElementType _elemtnt, UIBtlSpritesManager.FrameType _frame_type)
    {
        if ((int)_button < 0 || NUM_OF_SKILL_BUTTONS < (int)_button)
        {
            return;
        }
        SkillButtonInfo info;
        skill_info((int)_button, out info);

        // Switching into bullet mode does not hide children here; check_bullet_icon decides what
        // is visible.
        if (info.icon_type != UIBtlSpritesManager.IconType.BULLETES)
        {
            // 弾アイコン描画タイプをセット
            info.icon_type = UIBtlSpritesManager.IconType.BULLETES;
        }
        else if (info.bullet_type == _bullet &&
            info.element_type == _elemtnt &&
            info.frame_type == _frame_type)
        {
            return;
        }

        info.image_icon.sprite = SingletonMonoBehaviour<UIManager>.Instance.BtlSpriteManager.BulletButton(_bullet);
        info.image_icon.material = setting_color_material;
        info.frame_type = _frame_type;
        
        // Sets colours, element, child visibility and bullet_type on the local copy before it is
        // written back.
        check_bullet_icon(ref info, _bullet, _elemtnt);

        set_skill_info((int)_button, ref info);
    }

    // 属性アイコンをセット
    private void set_element_icon(UIBtlSpritesManager.Skill _button, UIBtlSpritesManager.ElementType _element)
    {
        if ((int)_button < 0 || NUM_OF_SKILL_BUTTONS < (int)_button)
        {
            return;
        }

        SkillButtonInfo info;
        skill_info((int)_button, out info);

        // 弾以外の描画をしている場合は属性を出さない
        if (info.icon_type != UIBtlSpritesManager.IconType.BULLETES)
        {
            return;
        }

        info.image_icon.material = setting_color_material;
        check_bullet_icon(ref info, info.bullet_type, _element);

        set_skill_info((int)_button, ref info);
    }

    /// <summary>
    /// バレットアイコン処理
    /// </summary>
    /// <param name="_info"></param>
    private void check_bullet_icon(ref SkillButtonInfo _info, UIBtlSpritesManager.BulletType _bullet, UIBtlSpritesManager.ElementType _element)
    {
        // 弾アイコン、属性アイコンが特殊な場合の処理
        if (_bullet == UIBtlSpritesManager.BulletType.AIM)
        {
            _info.image_icon_base.color = action_base_color;
            _info.image_icon.color = Color.white;
        }
        else if (_bullet == UIBtlSpritesManager.BulletType.NONE)
        {
            _info.image_icon_base.color = action_base_color;
            _info.image_icon.color = Color.clear;
        }
        else if (_bullet == UIBtlSpritesManager.BulletType.ARGM_PASS)
        {
            _info.image_icon_base.color = action_base_color;
            _info.image_icon.color = a_element_color[(int)UIBtlSpritesManager.ElementType.LIGHTNING];
            _element = UIBtlSpritesManager.ElementType.NONE;
        }
        else
        {
            _info.image_icon_base.color = a_bullet_base_color[(int)_element];
            _info.image_icon.color = a_element_color[(int)_element];
        }

        // Stores the element after any ARGM_PASS override, so later comparisons see NONE for that
        // bullet.
        _info.element_type = _element;

        // AIM and NONE hide count, size and element badge, then return before the element step.
        // ARGM bullets show the count container; other bullets show the size label.
        switch (_bullet)
        {
            case UIBtlSpritesManager.BulletType.AIM:
                _info.gobj_num.SetActive(false);
                _info.gobj_gun.SetActive(false);
                _info.gobj_text_size.SetActive(false);
                _info.bullet_type = _bullet;
                return;
            case UIBtlSpritesManager.BulletType.NONE:
                _info.gobj_num.SetActive(false);
                _info.gobj_gun.SetActive(false);
                _info.gobj_text_size.SetActive(false);
                _info.bullet_type = UIBtlSpritesManager.BulletType.NONE;
                return;
            case UIBtlSpritesManager.BulletType.ARGM_S:
            case UIBtlSpritesManager.BulletType.ARGM_M:
            case UIBtlSpritesManager.BulletType.ARGM_L:
            case UIBtlSpritesManager.BulletType.ARGM_LL:
            case UIBtlSpritesManager.BulletType.ARGM_PASS:
                // アラガミバレットなら数で
                _info.gobj_num.SetActive(true);
                _info.gobj_text_size.SetActive(false);
                break;
            default:
                // 通常バレットならサイズで表示
                _info.gobj_num.SetActive(false);
                _info.gobj_text_size.SetActive(true);
                break;
        }

        // 属性アイコン表示
        switch (_element)
        {
            // NONE hides the element badge; any other element shows its sprite with the plain
            // material, untinted.
            case UIBtlSpritesManager.ElementType.NONE:
                _info.gobj_gun.SetActive(false);
                break;
            default:
                _info.image_icon_gun.sprite = SingletonMonoBehaviour<UIManager>.Instance.BtlSpriteManager.ElementButton(_element);
                _info.image_icon_gun.material = default_color_material;
                _info.image_icon_gun.color = Color.white;
                _info.gobj_gun.SetActive(true);
                break;
        }

        // Recorded last, so set_bullet_text and the next redraw comparison see the new type.
        _info.bullet_type = _bullet;
    }

    /// <summary>
    /// 弾テキストセット
    /// </summary>
    private void set_bullet_text(UIBtlSpritesManager.Skill _button, int _num_bullet, BulletSize _size)
    {
        // Takes no bounds check of its own and relies on the bullet_type already stored for the
        // button.
        SkillButtonInfo info;
        skill_info((int)_button, out info);

        // >= 10:弾数バレットの表示
        if ((int)info.bullet_type >= 10)
        {
            // バレット
            set_num_text(info, _num_bullet);
        }
        else
        {
            // 通常バレット
            set_size_text(info, _size);
        }

        // The texts were changed through references, so this write-back only re-stores unchanged
        // state fields.
        set_skill_info((int)_button, ref info);
    }

    // 残弾数を数値で
    private void set_num_text(SkillButtonInfo _info, int _num)
    {
        //スキルは99回数まで
        if( _num > MAX_SHOW_ITEM_NUM )
        {
            _num = MAX_SHOW_ITEM_NUM;
            _info.text_num_sub.gameObject.SetActive(true);
            _info.text_num.fontSize = TEXT_NUM_SIZE_SMALL;
            _info.text_num.rectTransform.anchoredPosition = text_num_pos_small;
        }
        else
        {
            _info.text_num_sub.gameObject.SetActive(false);
            _info.text_num.fontSize = TEXT_NUM_SIZE_NORMAL;
            _info.text_num.rectTransform.anchoredPosition = text_num_pos_normal;
        }

        _info.text_num.text = _num.ToString();

    }

    // 残弾数をサイズ名で
    private void set_size_text(SkillButtonInfo _info, BulletSize _size)
    {
        // NONE clears the label; any other size shows its enum name, so BulletSize.M shows "M".
        _info.text_size.text = _size == BulletSize.NONE ? string.Empty : _size.ToString();
    }

    public GunParam GetGunParam(UIBtlSpritesManager.Skill _button)
    {
        // Bounded by NUM_SKILL_BUTTON, the gun-param array length, and returns null outside that
        // range.
        if ((int)_button < 0 || UIBtlSpritesManager.NUM_SKILL_BUTTON <= (int)_button)
        {
            return null;
        }
        return a_gun_param[(int)_button];
    }
    // ---------- ---------- ---------- ----------
    // スキルボタンの表示
    public void SetActiveSkillPanels(UIBtlSpritesManager.Skill _button, bool _is_active)
    {
        // The lock is tested before the index, so while locked no button's visibility changes.
        if (lock_active_skill_panels)
        {
            // 制御をロック
            return;
        }
        if ((int)_button < 0 || NUM_OF_SKILL_BUTTONS < (int)_button)
        {
            return;
        }
        a_buttons[(int)_button].SetActive(_is_active);
    }

    public void SetActiveCameraSuppression(bool _is_active)
    {
        if (camera_suppression == null)
        {
            return;
        }

        // Skips SetActive when the object is already in the requested state.
        if (camera_suppression.activeSelf == _is_active)
        {
            return;
        }

        camera_suppression.SetActive(_is_active);
        return;
    }

    public void LockActiveSkillPanels()
    {
        lock_active_skill_panels = true;
    }

    public void UnLockActiveSkillPanels()
    {
        lock_active_skill_panels = false;
    }

    public void SetTransparentSkillPanels(UIBtlSpritesManager.Skill _button, bool _is_transparent)
    {
        if ((int)_button < 0 || NUM_OF_SKILL_BUTTONS < (int)_button)
        {
            return;
        }
        // Transparent means alpha 0.2, applied through the button's CanvasGroup, which is obtained
        // with GetComponentWithAdd.
        float alpha = _is_transparent ? 0.2f : 1.0f;
        a_buttons[(int)_button].GetComponentWithAdd<CanvasGroup>().alpha = alpha;
    }

    public void SetTransparentInit()
    {
        // Resets every cached button to full alpha, which undoes any earlier
        // SetTransparentSkillPanels call.
        foreach(var obj in a_buttons)
        {
            obj.GetComponentWithAdd<CanvasGroup>().alpha = 1;
        }
    }

    /// <summary>
    /// 今のページによって異なるアイコンUI処理のためにチェック.
    /// </summary>
    public void SetGunIconWithCheckCurrentPage(UIBtlSpritesManager.Skill _button, GunParam _param)
    {
        if (_param == null) { return; }

        // The parameter is stored even when the gun page is not shown, so it is already in place
        // when that page is drawn.
        a_gun_param[(int)_button] = _param;

        if (page_type != UIBtlSpritesManager.PageType.GUN) { return; }

        SkillButtonInfo info;
        skill_info((int)_button, out info);

        // Redraws using the frame type the button already records.
        SetGunIcon(_button, _param, info.frame_type);
    }

    /// <summary>
    /// アイコンのマテリアルを切り替える.
    /// </summary>
    public void SetIconMaterial(Graphic _graphic, MaterialType _type)
    {
        // Either material is null until its load completes.
        switch (_type)
        {
            case MaterialType.Default:
                {
                    _graphic.material = default_color_material;
                    break;
                }
            case MaterialType.ColorLayer:
                {
                    _graphic.material = setting_color_material;
                    break;
                }
            default:
                return;
        }
    }

    public void SetGatherIcon(UIBtlSpritesManager.Skill _button)
    {
        // エモートを実行できないボタンなら、体力ゲージは描画しない
        SetTransparentSkillPanels(_button, false);

        SkillButtonInfo info;
        skill_info((int)_button, out info);

        // ボタンでタイプが変わった時
        if (info.icon_type != UIBtlSpritesManager.IconType.GATHER)
        {
            // 切り替える時
            info.icon_type = UIBtlSpritesManager.IconType.GATHER;
            // スキルカテゴリー
            info.gobj_gun.SetActive(false);
            info.gobj_num.SetActive(false);
            info.gobj_text_size.SetActive(false);
        }

        info.image_icon.sprite = SingletonMonoBehaviour<UIManager>.Instance.BtlSpriteManager.GatherButton();
        info.image_icon.material = setting_color_material;
        info.image_icon.color = COLOR_GATHER;

        info.image_icon_base.color = action_base_color;

        set_skill_info((int)_button, ref info);
    }

    public void SetChargeEffect(UIBtlSpritesManager.Skill _button, bool _is_enable)
    {
        // ボタンに応じてエフェクトのスケールを調整とりあえず一部のみ
        float scale;
        // Effect scale per button: 0.65 for the first four small buttons, 0.8 for BTN_SMALL5, 1.0
        // for BTN_LARGE. Any other skill returns without touching the effect, even on disable.
        switch (_button)
        {
            case UIBtlSpritesManager.Skill.BTN_SMALL1:
            case UIBtlSpritesManager.Skill.BTN_SMALL2:
            case UIBtlSpritesManager.Skill.BTN_SMALL3:
            case UIBtlSpritesManager.Skill.BTN_SMALL4:
                scale = 0.65f;
                break;
            case UIBtlSpritesManager.Skill.BTN_SMALL5:
                scale = 0.8f;
                break;
            case UIBtlSpritesManager.Skill.BTN_LARGE:
                scale = 1.0f;
                break;
            default:
                return;
        }


        if (_is_enable)
        {
            // A live effect is removed before a new one is generated, so at most one charge effect
            // exists across all buttons.
            if (charge_2d_effect_id != 0)
            {
                Singleton<Effect2DManager>.Instance.Remove(charge_2d_effect_id);
            }
            SkillButtonInfo info;
            skill_info((int)_button, out info);

            var scale_vec = new Vector2(scale, scale);
            // The effect is parented to the button's frame image at zero offset, and its ID is
            // kept for later removal.
            charge_2d_effect_id = Singleton<Effect2DManager>.Instance.Generate("Emo_103", Vector2.zero, info.image_icon_frame.transform, scale_vec);
            Singleton<Effect2DManager>.Instance.Play(charge_2d_effect_id);

        }
        else
        {
            // Disabling removes whatever effect the stored ID points to and resets the ID to zero.
            Singleton<Effect2DManager>.Instance.Remove(charge_2d_effect_id);
            charge_2d_effect_id = 0;
        }
    }

    // ボタンアニメーション処理.
    public void OnButtonEvent(UIBtlSpritesManager.Skill _skill, ButtonEventState _state)
    {
        // Buttons without a UIButtonTweenScale are ignored.
        if (!tween_scale_buttons.ContainsKey(_skill)) { return; }

        tween_scale_buttons[_skill].OnChangeButtonState(_state);
    }

    // パネルチェンジのアニメーションを再生
    public void PlayChangePanelAnimation(UIBtlSpritesManager.PageType _target_type)
    {
        if (null == animation_controller)
        {
            // Asserts in development and returns, so a missing controller never plays or snaps an
            // animation.
            Debug.Assert(false, "UIArmsFormChangeAnimation is null");
            return;
        }
        animation_controller.PlayAnimation(_target_type);
    }

    // パネルチェンジのアニメーションを中止
    public void CancelChangePanelAnimation()
    {
        if (null == animation_controller)
        {
            Debug.Assert(false, "UIArmsFormChangeAnimation is null");
            return;
        }
        // Snaps the animation back to the stored page_type instead of the target of the cancelled
        // transition.
        animation_controller.ForceSetPageType(page_type);
    }

    // ボタンのワールド座標を取得(取得できなければfalse)
    public bool TryGetButtonWorldPosition(UIBtlSpritesManager.Skill _skill, out Vector2 _world_position)
    {
        int idx = (int)_skill;
        // Checks against the a_buttons length. The failure value is Vector3.zero, converted to a
        // Vector2.
        if (idx < 0 || idx >= a_buttons.Length)
        {
            _world_position = Vector3.zero;
            return false;
        }

        // The page button reports its effect locator's world position; every other button reports
        // its own transform position.
        if( _skill == UIBtlSpritesManager.Skill.BTN_PAGE )
        {
            _world_position = change_panel_locator.transform.position;
        }
        else
        {
            _world_position = a_buttons[idx].transform.position;
        }
        return true;
    }
}
