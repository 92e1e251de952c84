/*
 * Displays the burst level and burst gauge at the bottom centre of the battle UI. Awake looks up
 * the level number, level text, gauge bar, gauge base and three arrows, then hides the whole
 * gauge. Setting burstLevel shows the gauge for any level but Level0, fills it and recolours it by
 * level. maxGaugeValue scales the full bar and base widths for a maximum between 1000 and 1500.
 * Gauge sets the bar length as a share of that width.
 */
using UnityEngine;
using UnityEngine.UI;
using Geo.Common;

class UIBtlBurstGauge : SingletonMonoBehaviour<UIBtlBurstGauge>, IVisibleHandler {

    private const int MAX_BURST_LEVELS               = 3;       // バーストレベル
    private const float GAUGE_BASE_WIDTH_DEFAULT     = 420.0f;  // (マスク済み)ゲージ全体の規定幅
    private const float GAUGE_WIDTH_DEFAULT          = 410.0f;  // ゲージの規定幅
    public  const int   MAX_GAUGE_VALUE_DEFAULT      = 1000;    // ゲージの規定量
    private const int   MAX_GAUGE_VALUE_MAX          = 1500;    // ゲージ量の最高値

    // ゲームオブジェクト
    private GameObject gobj_root;
    private Image img_level;                /// <summary>レベル数字</summary>
    private Image img_gauge;                /// <summary>ゲージの長さ</summary>
    private Text text_level;                /// <summary>字上のレベル</summary>
    private RectTransform transform_gauge_base; /// <summary>(マスク済み)ゲージの幅</summary>
    // 状態
    private GameParameter.BurstLevel gauge_status = GameParameter.BurstLevel.Level0;  /// <summary>バーストレベル状態</summary>
    // 値
    private float gauge_width; // ゲージの幅
    /// <summary>
    /// Holds 1 / max_gauge so the bar length needs only a multiply; it stays 0 until maxGaugeValue
    /// is first set.
    /// </summary>
    private float max_gauge_value_inv;
    private int   max_gauge; // ゲージの最大値
    private float f_gauge;

    // 矢印
    private Image[] a_img_arrows = new Image[MAX_BURST_LEVELS];  // 矢印

    // パラメータ
    private string path_root = "BattleUI/BurstGauge";
    private string path_arrow_base = "/gauge_base/arrow_base/";
    private string path_gauge = "/gauge_base/gauge";
    private string path_gauge_base = "/gauge_base";
    private int   gauge = 50;  // ゲージの量
    private Vector3 pos_gauge_root = new Vector3(-128.0f, 208.0f, 0.0f);

    // テーブル
    private Color[]  a_colors = new Color[MAX_BURST_LEVELS] // レベル色
    {
        new Color(245.0f / 255.0f, 1f, 0.0f),
        new Color(1f, 140.0f / 255.0f, 0.0f),
        new Color(1f, 35.0f / 255.0f, 0.0f),
    };

    /// <summary>
    /// バースト
    /// </summary>
    public GameParameter.BurstLevel burstLevel {
        set {
            // Visibility follows the level on every set, even when the level is unchanged.
            if (null != gobj_root) { gobj_root.SetActive(GameParameter.BurstLevel.Level0 != value); }
            if (gauge_status == value) { return; }  // ステータスは同じ？
            gauge_status = value;  // ステータスを更新
            if (GameParameter.BurstLevel.Level0 == gauge_status) { return; }

            // The gauge is filled to the current maximum each time a new level other than Level0
            // is set.
            Gauge = maxGaugeValue; // 最大値を入れておく

            // 数字
            img_level.sprite = SingletonMonoBehaviour<UIManager>.Instance.BtlSpriteManager.Numbers((int) gauge_status);
            // 矢印表示
            int index = 0;
            // For a level whose value is n, the first n arrows are shown, all in a_colors[n - 1].
            // For n = 2, arrows 1 and 2 take a_colors[1] and arrow 3 is hidden.
            foreach (Image arrow in a_img_arrows) {
                bool is_active = (index < (int)gauge_status);
                arrow.gameObject.SetActive(is_active);  // 矢印表示有無
                if (is_active) { arrow.color = a_colors[(int) gauge_status -1]; }  // 色を変える
                index++;
            }
            // レベル表示
            text_level.color = a_colors[(int)gauge_status - 1];  // 色を変える
            // 数値
            img_level.color = a_colors[(int)gauge_status - 1];  // 色を変える
            // ゲージ 
            img_gauge.color = a_colors[(int)gauge_status - 1];  // 色を変える

        }
    }
    /// <summary>
    /// バーストが可能かどうか
    /// </summary>
    public bool isEnableBurst {
        get { return (GameParameter.BurstLevel.Level0 != gauge_status); }
    }
    /// <summary>
    /// ゲージの量の取得・設定
    /// </summary>
    public int Gauge
    {
        get { return gauge; }
        set {
            // The early return compares the unclamped value, which is then clamped to 0 through
            // maxGaugeValue. Before maxGaugeValue is set, that range is 0 to 0.
            if (value == gauge) { return; }
            gauge = Mathf.Clamp(value, 0, maxGaugeValue);
            // With a maximum of 1200 the full width is 492, so a gauge of 600 draws 492 × 600 /
            // 1200 = 246.
            img_gauge.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, gauge_width * gauge * max_gauge_value_inv);
            if (0 < gauge)
            {
                // Drops the whole part of f_gauge, keeps its fraction and adds the new gauge. A
                // gauge clamped to 0 leaves f_gauge unchanged.
                f_gauge -= (int)f_gauge;
                f_gauge += gauge;
            }
        }
    }
    /// <summary>
    /// ゲージの最大値の取得・設定
    /// </summary>
    public int maxGaugeValue {
        set {
            if (value == maxGaugeValue) { return; }
            // Values outside 1000 to 1500 are clamped, so 800 becomes 1000 and 2000 becomes 1500.
            max_gauge = Mathf.Clamp(value, MAX_GAUGE_VALUE_DEFAULT, MAX_GAUGE_VALUE_MAX);
            max_gauge_value_inv = 1f / maxGaugeValue;
            // Both widths scale with the maximum: 1200 gives 1.2 × 410 = 492 for the bar and 1.2 ×
            // 420 = 504 for the base. The current bar length is not recomputed here; it changes on
            // the next Gauge set.
            gauge_width = ((float)maxGaugeValue / MAX_GAUGE_VALUE_DEFAULT) * GAUGE_WIDTH_DEFAULT;
            float gauge_base_width = (maxGaugeValue / (float)MAX_GAUGE_VALUE_DEFAULT) * GAUGE_BASE_WIDTH_DEFAULT;
            transform_gauge_base.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, gauge_base_width);
        }
        get { return max_gauge; }
    }
    public bool isShow { get { return gobj_root.activeSelf; } }

    void Awake()
    {
        this.SetParent("UIBtlManager");

        gobj_root = UIManager.FindChildObject(path_root);

        // 矢印設定(Awake着火後でないとFindChildObjectがnullになる)
        for (int i = 0; i < MAX_BURST_LEVELS; i++)
        {
            a_img_arrows[i] = UIManager.FindChildObject(path_root + path_arrow_base + "arrow_" + (1 + i).ToString()).GetComponent<Image>();
        }

        // レベル表示
        img_level = UIManager.FindChildObject(path_root + path_arrow_base + "lv_num").GetComponent<Image>();

        // ゲージ
        img_gauge = UIManager.FindChildObject(path_root + path_gauge).GetComponent<Image>();

        // レベル数字表示(文字)
        text_level = UIManager.FindChildObject(path_root + path_arrow_base + "lv_num/lv_text").GetComponent<Text>();

        // ゲージ
        transform_gauge_base = UIManager.FindChildObject(path_root + path_gauge_base).GetComponent<RectTransform>();

        // gauge_status already starts at Level0, so this call only hides the root through the
        // setter's first line.
        burstLevel = GameParameter.BurstLevel.Level0;
        gobj_root.SetActive(false);
    }

    public GameObject AttachVisibleHandler(VisibleHandler _visible_handler, UI_VIEW_TYPES _type) {
        return gobj_root;
    }

    void Start() {
        UIManager.Instance.UpdateRootUIScale();
        if (null != gobj_root) { gobj_root.transform.localPosition = UIManager.AnchorPosition(AnchorHoriz.Center, AnchorVert.Bottom) + pos_gauge_root; }
    }
}
