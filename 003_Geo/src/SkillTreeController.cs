/*
 * Drives a scrollable skill-tree screen. refresh_tree loads a tree's layout from master data,
 * places pooled panel and connector objects on a grid, colours them by each skill's learn state
 * and sets the scroll bounds. UpdateSkillTree is called each frame: it moves the content by the
 * touch delta, or by decaying inertia after release, and clamps it to those bounds. Initialize has
 * to run first because it creates the flick handler that UpdateSkillTree reads. SettingBySideMenu,
 * ChangeSkillCategory, ChangeGroup and RefleshTree all end in refresh_tree when they act, and it
 * stores the shown tree in place_master for the category buttons. SkillTreeID splits a packed tree
 * number into its parts, and the helper classes map a category to its icon and display name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class SkillTreeController
{
    #region "コンストラクタと初期化"
    public void Initialize()
    {
        // The flick handler is created only here and UpdateSkillTree calls it every frame, so
        // Initialize must run before the first update.
        flick = new UIFlick();
        flick.AddCasterObject( flick_caster );
        // Zero is the top-left scroll position and one end of both clamp ranges in
        // UpdateSkillTree.
        move_rect.anchoredPosition = Vector2.zero;

        // ボタンのコールバックを設定
        wp_weapon_button.SetResponse( this.on_button_wp_weapon );
        wp_action_button.SetResponse( this.on_button_wp_skill );

        // 固定テキスト
        label_weapon_category.text = Singleton< TextDataManager >.Instance.GetMenuTextData( WordsAndText.MenuTextID.WeaponCategory );
        label_action_category.text = Singleton< TextDataManager >.Instance.GetMenuTextData( WordsAndText.MenuTextID.TreeCategory );
    }
    #endregion

    #region "暫定実装(共通化コンポーネントが用意できたら移行)"
    [SerializeField]
    private GameObject			prefab_panel;

    [SerializeField]
    private GameObject			prefab_connecter;

    [SerializeField]
    private GameObject			skill_tree_root;

    [SerializeField]
    private GameObject			flick_caster;

    [SerializeField]
    private RectTransform		move_rect;

    [SerializeField]
    private SkillTreeArrowIcon  arrow_icon = new SkillTreeArrowIcon();

    // ライン関連
    private UIFlick				flick;
    /// <summary>
    /// Touch state from the previous UpdateSkillTree call; comparing it with the current state
    /// finds the frame on which the finger lifts.
    /// </summary>
    private bool				is_old_touch;
    /// <summary>
    /// Drag delta saved at the end of the previous update; on release it supplies the direction and
    /// amount of the inertia glide.
    /// </summary>
    private Vector2				old_flick_move = Vector2.zero;

    /// <summary>
    ///  慣性で動かすためのメンバ。
    ///  ラベルをドラッグし終わったとき、このあとlast_flick_move_pow * 0.5[秒]くらい
    ///  リストをlast_flick_move_pow量移動する様な速さで動かし、徐々に速度を落として
    ///  inertia_timeで停止する。
    /// </summary>
    private const float inertia_time = 0.25f;
    /// <summary>
    /// Per-update move amount at release, decayed linearly by move_with_inertia. Zero means no
    /// glide, which refresh_tree relies on to stop a glide when the tree changes.
    /// </summary>
    private float last_flick_move_pow = 0;
    /// <summary>
    /// Time since release; the glide stops once this reaches inertia_time.
    /// </summary>
    private float elapsed_inertia_time = 0;
    private Vector2 last_flick_move_dir = Vector2.zero;

    // 矢印関連 
    private const float arrow_clearance = 2f;

    // スキルパネル関連のパラメータ
    private int panel_max_width_num;
    private int panel_max_height_num;

    /// <summary>
    /// Number of grid cells per axis that fit without scrolling. panel_max_width_num and
    /// panel_max_height_num hold the largest grid X and Y of the loaded tree, and how far they
    /// exceed these defaults sets how far the content can scroll.
    /// </summary>
    private const int default_num_width = 2;
    private const int default_num_height = 2;

    // 上部テキストとアイコンパラメータ
    [SerializeField]
    private Text category_explain;

    [SerializeField]
    private Image image_wp_icon;

    [SerializeField]
    private CommonButton wp_weapon_button;

    [SerializeField]
    private Text wp_weapon_category_text;

    [SerializeField]
    private Text label_weapon_category;

    [SerializeField]
    private CommonButton wp_action_button;

    [SerializeField]
    private Text wp_action_category_text;

    [SerializeField]
    private Text label_action_category;


    /// <summary>
    /// 初期化時はTopLeftに設定すること！
    /// </summary>
    Vector2 max_rect_pos
    {
        // Returns the far scroll limit; the near limit is always zero. Each axis gets one grid
        // step for every index beyond the default count, with the sign flipped so the X limit is
        // negative and the Y limit positive. Example: largest X 4 gives (4-2)*420*-1 = -840, and
        // largest Y 5 gives (5-2)*-210*-1 = 630. At or below the default count an axis stays 0 and
        // cannot scroll.
        get
        {

            Vector2 ret_max_pos = new Vector2( 0, 0 );

            int x_prefab_num_move_to_max_point = ( panel_max_width_num - default_num_width );
            if (x_prefab_num_move_to_max_point > 0)
            {
                ret_max_pos.x += ( x_prefab_num_move_to_max_point * prefabs_duration_pos.x * -1 );
            }

            int y_prefab_num_move_to_max_point = ( panel_max_height_num - default_num_height );
            if (y_prefab_num_move_to_max_point > 0)
            {
                ret_max_pos.y += ( y_prefab_num_move_to_max_point * prefabs_duration_pos.y * -1 );
            }

            return ret_max_pos;
        }
    }


    /// <summary>
    /// Pooled wrappers. refresh_tree only adds to these lists and hides the surplus, so their
    /// counts equal the largest counts any loaded tree has needed.
    /// </summary>
    private List< SkillTreeConnecter >  list_connecter = new List< SkillTreeConnecter >();
    private List< SkillTreePanel >      list_panel = new List< SkillTreePanel >();

    [SerializeField]
    private Transform panel_parent;

    [SerializeField]
    private Transform connecter_parent;

    /// <summary>
    /// Grid spacing in anchored units: 420 to the right per column and 210 down per row. The same
    /// value places panels and computes the scroll limit, so changing it moves both together.
    /// </summary>
    private Vector2 prefabs_duration_pos = new Vector2( 420, -210 );
    /// <summary>
    /// Anchored position of grid cell (0, 0).
    /// </summary>
    private Vector2 prefabs_start_pos = new Vector2( -420, +190 );

    /// <summary>
    /// Tree currently shown. It stays null until the first refresh_tree that gets past its checks,
    /// and the category buttons, ChangeSkillCategory and RefleshTree read it.
    /// </summary>
    private FactorTreePlaceMaster place_master = null;

    /// <summary>
    /// Line colours: black for connectors of a panel whose skill is Impossible, the light colour
    /// for every other state.
    /// </summary>
    private Color32 connector_color_black = new Color32( 0, 0, 0, 255 );
    private Color32 connector_color_white = new Color32( 255, 255, 215, 255 );

    #endregion

    #region "暫定実装ここから"

    /// <summary>
    /// スキル表示を更新
    /// </summary>
    public void UpdateSkillTree()
    {
        // While the root is hidden nothing runs, including the inertia timer, so an unfinished
        // glide continues once the root is shown again.
        if( false == skill_tree_root.activeInHierarchy ){ return; }

        this.arrow_icon.Update();

        bool is_touch = flick.IsTouch();
        // A release is an update where touch is false but was true in the previous update. The
        // delta saved then becomes the glide's direction and per-update amount, and the glide
        // timer restarts.
        if (false == is_touch && is_touch != is_old_touch)
        {
            last_flick_move_dir = old_flick_move.normalized;
            last_flick_move_pow = old_flick_move.magnitude;
            elapsed_inertia_time = 0;
        }

        Vector2 move = Vector2.zero;
        if (is_touch)
        {
            // While touching, the content follows the finger's delta directly with no smoothing.
            move = flick.GetDeltaPos();
        }
        else
        {
            move = this.move_with_inertia();
        }

        // X is clamped to [limit, 0] and Y to [0, limit] because the limit is negative on X and
        // positive on Y. A glide that reaches an edge stops there while its timer keeps running.
        Vector2 rect_clamp_point  = this.max_rect_pos;
        Vector2 move_rect_pos = move_rect.anchoredPosition + move;
        move_rect_pos.x = Mathf.Clamp( move_rect_pos.x, rect_clamp_point.x, 0 );
        move_rect_pos.y = Mathf.Clamp( move_rect_pos.y, 0, rect_clamp_point.y );

        // Each arrow below is shown only when more content lies in its direction, with
        // arrow_clearance (2 units) of slack. Left hides once X is within 2 of 0, and right hides
        // once X is within 2 of the far limit.
        move_rect.anchoredPosition = move_rect_pos;

        // 矢印アイコンの調整
        if( move_rect_pos.x >= - arrow_clearance ){
            arrow_icon.SetArrowActive( SkillTreeArrowIcon.Arrows.Left, false );
        }else{
            arrow_icon.SetArrowActive( SkillTreeArrowIcon.Arrows.Left, true );
        }

        if( move_rect_pos.x <= rect_clamp_point.x + arrow_clearance ){
            arrow_icon.SetArrowActive( SkillTreeArrowIcon.Arrows.Right, false );
        }else{
            arrow_icon.SetArrowActive( SkillTreeArrowIcon.Arrows.Right, true );
        }

        // Top and bottom use the Y range the same way: top hides within 2 of 0, and bottom hides
        // within 2 of the positive limit.
        if( move_rect_pos.y <= arrow_clearance ){
            arrow_icon.SetArrowActive( SkillTreeArrowIcon.Arrows.Top, false );
        }else{
            arrow_icon.SetArrowActive( SkillTreeArrowIcon.Arrows.Top, true );
        }

        if( move_rect_pos.y >= rect_clamp_point.y - arrow_clearance ){
            arrow_icon.SetArrowActive( SkillTreeArrowIcon.Arrows.Bottom, false );
        }else{
            arrow_icon.SetArrowActive( SkillTreeArrowIcon.Arrows.Bottom, true );
        }

        // Saved last so that the next update's release check and glide see this update's values.
        is_old_touch = is_touch;
        old_flick_move = flick.GetDeltaPos();
    }

    /// <summary>
    ///  慣性動作によるスクロール
    /// </summary>
    Vector2 move_with_inertia()
    {
        // The amount falls linearly from the release amount to zero over inertia_time. With a
        // release amount of 30: elapsed 0 gives 30, elapsed 0.125 gives 15, and elapsed 0.25 or
        // more gives 0. The timer advances after the amount is computed, so the first glide step
        // uses the full amount, and the amount is per update rather than scaled by frame time.
        if (elapsed_inertia_time >= inertia_time)
        {
            return Vector2.zero;
        }
        float time_rate = elapsed_inertia_time / inertia_time;  // 終了時の比率       
        float move_pow = last_flick_move_pow * (1.0f - time_rate);
        elapsed_inertia_time += Time.deltaTime;
        return ( last_flick_move_dir * move_pow);
             
    }

    private void on_button_wp_weapon()
    {
        // 透明ボタンを抜けた
        wp_weapon_button.SetResponse( this.on_button_wp_weapon );
        // SEを出力
        SingletonMonoBehaviour< SoundManager >.Instance.PlayOneShotSE( SoundManager.SE_SYS_SELECT1 );

        // スキルメニュー側のカテゴリ変更を呼び出す
        SkillMenuManager menu = SingletonMonoBehaviour< SkillMenuManager >.Instance;
        // place_master is read with no null check, so this button must only be usable after
        // refresh_tree has loaded a tree.
        menu.OpenCategorySelector( place_master.FactorTreeId, SkillTreeCategorySelecter.CategoryType.Weapon );
    }

    private void on_button_wp_skill()
    {
        // 透明ボタンを抜けた
        wp_action_button.SetResponse( this.on_button_wp_skill );
        // SEを出力
        SingletonMonoBehaviour< SoundManager >.Instance.PlayOneShotSE( SoundManager.SE_SYS_SELECT1 );

        // スキルメニュー側のカテゴリ変更を呼び出す
        SkillMenuManager menu = SingletonMonoBehaviour< SkillMenuManager >.Instance;
        // Works like the weapon button, but requests the Skill category type for the current tree.
        menu.OpenCategorySelector( place_master.FactorTreeId, SkillTreeCategorySelecter.CategoryType.Skill );

    }

    public void SetActive( bool _is_active )
    {
        // A missing root is ignored, and SetActive is skipped when the state already matches.
        if( null == skill_tree_root ){ return; }
        if( skill_tree_root.activeSelf == _is_active ){ return; }
        skill_tree_root.SetActive( _is_active );
    }
   
    /// <summary>
    /// サイドメニューの状態から大カテゴリの状態を更新する
    /// </summary>
    public void SettingBySideMenu( SideMenu _menu )
    {
        // A side-menu entry maps to a base category and then to that category's default tree. The
        // tree is rebuilt only when none is loaded yet or the default tree's ID differs from the
        // current one, so returning to the same side menu keeps the scroll position.
        SkillBaseCategoryID skill_base_category_id = SkillMenuEnumDefineList.GetCategorySetID( _menu );
        var factor_tree_master = MasterDataManager.factorTreeData.GetDefaultBaseCategoryTree( skill_base_category_id );
        if( null == this.place_master ||
            factor_tree_master.FactorTreeId.skillTreeID != this.place_master.FactorTreeId.skillTreeID )
        {
            this.refresh_tree( factor_tree_master );
        }
    }

    /// <summary>
    /// 表示中のウェポンの種類が存在しないとき、表示する既定の値を設定する
    /// </summary>
    public void ChangeSkillCategory( SkillCategoryID _categoty_id )
    {
        // Needs a loaded tree. Choosing the category already shown does nothing, and a category
        // with no default tree leaves the current tree in place.
        if( this.place_master.FactorTreeId.skillCategoryID == _categoty_id ){ return; }

        FactorTreePlaceMaster factor_tree_master = MasterDataManager.factorTreeData.GetDefaultCategoryTree( _categoty_id );
        if( null != factor_tree_master )
        {
            this.refresh_tree( factor_tree_master );
        }
    }

    public void ChangeGroup( FactorTreePlaceMaster _place_data )
    {
        // Unlike the other entry points there is no same-tree check, so choosing the current group
        // rebuilds it and resets scrolling.
        this.refresh_tree( _place_data );
    }

    private void refresh_tree( FactorTreePlaceMaster _tree_data )
    {
        // Rebuilds the whole view for one tree. A null tree or a tree ID of 0 is ignored and the
        // current view stays as it was.
        if( null == _tree_data )            { return; }
        if( 0 == _tree_data.FactorTreeId.skillTreeID ){ return; }

        // place_master is updated before the layout lookup below. If that lookup finds no data,
        // the stored tree changes while the panels still show the previous one.
        this.place_master = _tree_data;
        // フリック関連の初期化
        last_flick_move_dir = Vector2.zero;
        // Zeroing the glide amount ends any glide in progress. Returning to the origin keeps the
        // position inside the new tree's range, which may be smaller.
        last_flick_move_pow = 0;
        move_rect.anchoredPosition = Vector2.zero;

        // 最大幅を調べるための初期化
        panel_max_width_num = 0;
        // Reset so that the panel loop can take the largest grid X and Y over the new tree only.
        panel_max_height_num = 0;

        // 下類型表示を更新
        Sprite category_sprite = SkillTreeSprite.GetSkillCategoryIcon( this.place_master.FactorTreeId.skillCategoryID );

        // The layout, meaning panels and connectors with their grid positions, comes from master
        // data keyed by tree ID.
        SkillTreeData tree_data = MasterDataManager.factorTreeData.GetTreeData( this.place_master.FactorTreeId.skillTreeID );
        // マスターにデータが存在しないとき終了
        if( null == tree_data ){ return; }

        // Line分生成
        if( tree_data.listConnecter.Count > this.list_connecter.Count )
        {
            // Only the shortfall is instantiated. SetParent keeps the world transform by default,
            // which can leave a local scale other than one, so the scale is reset afterwards.
            int new_connecter_instance_num = tree_data.listConnecter.Count - this.list_connecter.Count;
            for( int i = 0; i < new_connecter_instance_num; ++i )
            {
                GameObject new_connecter_obj = GameObject.Instantiate( prefab_connecter ) as GameObject;
                new_connecter_obj.transform.SetParent( connecter_parent );
                new_connecter_obj.transform.localScale = Vector3.one;

                this.list_connecter.Add( new SkillTreeConnecter( new_connecter_obj ) );
            }
        }

        // Line情報の更新
        for( int i = 0; i < this.list_connecter.Count; i++ )
        {
            // The first N pooled connectors show this tree's lines, and the rest are hidden rather
            // than destroyed so a later, larger tree can reuse them.
            if( i < tree_data.listConnecter.Count )
            {
                this.list_connecter[ i ].SetActive( true );
                Vector2 set_pos = this.calc_anchored_pos(
                    tree_data.listConnecter[ i ].posX,
                    tree_data.listConnecter[ i ].posY );
                this.list_connecter[ i ].SetParam(
                    tree_data.listConnecter[ i ].isHorizontal,
                    set_pos );
            }
            else
            {
                this.list_connecter[ i ].SetActive( false );
            }
        }


        // スキルパネル分生成
        if( tree_data.listPanel.Count > this.list_panel.Count )
        {
            // Panels are pooled the same way as connectors.
            int new_panel_instance_num = tree_data.listPanel.Count - this.list_panel.Count;
            for( int i = 0; i < new_panel_instance_num; ++i )
            {
                GameObject new_panel_obj = GameObject.Instantiate( prefab_panel ) as GameObject;
                new_panel_obj.transform.SetParent( panel_parent );
                new_panel_obj.transform.localScale = Vector3.one;

                this.list_panel.Add( new SkillTreePanel( new_panel_obj ) );
            }
        }

        // スキルパネル情報の更新
        for( int i = 0; i < this.list_panel.Count; i++ )
        {

            if( i < tree_data.listPanel.Count )
            {
                this.list_panel[ i ].SetActive( true );
                // Every panel in a tree shows the same category icon, taken from the tree's
                // category.
                this.list_panel[ i ].SetIconImage( category_sprite );

               Vector2 set_pos =  this.calc_anchored_pos(
                    tree_data.listPanel[i].posX,
                    tree_data.listPanel[i].posY );

                // After the panel is set, its grid X and Y update the running maxima that
                // max_rect_pos uses. Example: panels at X 0 to 3 give a width of 3, one more than
                // default_num_width, so the content scrolls one column (420 units).
                int skill_id = tree_data.listPanel[ i ].skillID;
                this.list_panel[ i ].SetParam( 
                    skill_id,
                    set_pos );

                // 今までの記録した最大位置
                if( panel_max_width_num < tree_data.listPanel[ i ].posX )
                {
                    panel_max_width_num = tree_data.listPanel[ i ].posX;
                }
                if( panel_max_height_num < tree_data.listPanel[ i ].posY )
                {
                    panel_max_height_num = tree_data.listPanel[ i ].posY;
                }
                // The learn state comes from the learn-parameter manager and drives both the
                // panel's look and the colour of its connectors.
                SkillLearnState panel_state
                    = SingletonMonoBehaviour< FactorLearnParameterManager >.Instance.CalcFactorLearnState( skill_id );

                this.list_panel[ i ].SetPanelState( panel_state  );

                Color32 set_connector_color
                    = panel_state == SkillLearnState.Impossible
                    ? connector_color_black
                    : connector_color_white;

                // Each connector ID indexes list_connecter, which is why connectors are built
                // before panels, and IDs must be below this tree's connector count. A connector
                // listed by several panels keeps the colour of the last of them in panel order.
                foreach( int connector_id in tree_data.listPanel[ i ].arrayConnecterID )
                {
                    this.list_connecter[ connector_id ].SetColor( set_connector_color );
                }
            }
            else
            {
                // Surplus pooled panels are hidden, not destroyed.
                this.list_panel[ i ].SetActive( false );
            }
        }
        // 説明テキストを表示
        wp_weapon_category_text.text = SkillTreeTextHelper.CategoryName( this.place_master.FactorTreeId.skillCategoryID );
        // Header texts come from the stored tree. The category name is empty for any category that
        // SkillTreeTextHelper does not list.
        category_explain.text = place_master.explainText;
        wp_action_category_text.text = place_master.NameText;
        // 下類型アイコン表示
        image_wp_icon.sprite = category_sprite;
    }


    private Vector2 calc_anchored_pos( int _x, int _y )
    {
        // Grid to anchored position. Cell (1, 2) gives (1*420 - 420, 2*-210 + 190) = (0, -230).
        Vector2 set_pos = new Vector2( _x * prefabs_duration_pos.x, _y * prefabs_duration_pos.y );
        set_pos += prefabs_start_pos;

        return set_pos;
    }

    public void RefleshTree()
    {
        // Rebuilds the current tree, so panel states, levels and connector colours are read again.
        // It does nothing when no tree is loaded, because refresh_tree ignores null.
        this.refresh_tree( this.place_master );
    }

    #endregion
}


public class SkillTreeID
{
    public SkillTreeID( int _skill_tree_id )
    {
        this.skillTreeID = _skill_tree_id;
        
        // The ID packs three decimal parts: base category above 10000, category in the hundreds,
        // and group in the last two digits. Example 20305: base 20305/10000 = 2, category (20305 %
        // 10000)/100 = 3, group 20305 % 100 = 5. The casts do not check the values against the
        // enums.
        int skill_base_category_num = _skill_tree_id / digit_base_category;
        this.skillBaseCategoryID = (SkillBaseCategoryID)skill_base_category_num;

        int skill_category_num_mod = _skill_tree_id % digit_base_category;
        this.skillCategoryID = (SkillCategoryID) ( skill_category_num_mod / digit_category );

        int group_num = _skill_tree_id % digit_category;
        this.groupNumber = group_num;
    }
    public int skillTreeID { get; private set; }
    public SkillBaseCategoryID skillBaseCategoryID { get; private set; }
    public SkillCategoryID skillCategoryID { get; private set; }
    public int groupNumber { get; private set; }

    private const int digit_base_category = 10000;
    private const int digit_category = 100;


}

#region "共通コンポーネント化するまで"

/// <summary>
/// リストに並べるスキルのパネル
/// </summary>
public class SkillTreePanel
{
    /// <summary>
    /// Child paths under the panel prefab, looked up once in the constructor.
    /// </summary>
    private const string path_image_panel           = "PanelImage";
    private const string path_disable_filter        = "PanelImage/DisableFilter";
    private const string path_icon                  = "CategoryIcon";
    private const string path_text_label            = "SkillName/Text";
    private const string path_image_effect          = "Effect";
    private const string path_set_label             = "SetIconLabel";
    private const string path_lv_label              = "Level/LevelIcon";
    private const string path_level_text            = "Level/Text";

    GameObject          panel_root;
    RectTransform       rect_root;
    CommonButton        common_button;
    Image               image_button;
    Image               image_disable_filter;
    Image               image_icon;
    Text                text_name;
    PanelEffectAnimation image_effect;
    Text                text_set_label;
    Text                level_text;

    /// <summary>
    /// Skill shown on this panel; a tap sends it together with learn_state.
    /// </summary>
    int                 current_skill = 0;

    /// <summary>
    /// Button tint per learn state, and level text colours for below the limit (white) and at the
    /// limit (red).
    /// </summary>
    Color32 color_learned = new Color32( 7, 13, 5, 255 );
    Color32 color_learnable = new Color32( 155, 155, 155, 255 );
    Color32 color_impossible = new Color32( 0, 0, 0, 255 );
    Color32 color_equipped = new Color32( 62, 62, 20, 255 );
    Color32 color_white = new Color32( 255, 255, 255, 255 );
    Color32 color_red = new Color32( 255, 0, 0, 255 );

    SkillLearnState     learn_state = SkillLearnState.Impossible;

    public SkillTreePanel( GameObject _panel_root )
    {
        if( null == _panel_root )
        {
            return;
        }

        panel_root = _panel_root;

        rect_root = _panel_root.GetComponent<RectTransform>();
        common_button = panel_root.GetComponent< CommonButton >();


        // Children are looked up in order, and the constructor stops at the first missing one,
        // leaving that field and every later one null. The other methods use these fields without
        // checks, so the prefab must contain every path.
        GameObject child_obj = get_panel_child( path_image_panel );
        if( null == child_obj )
        {
            return;
        }

        image_button = child_obj.GetComponent< Image >();

        child_obj = get_panel_child( path_disable_filter );
        if( null == child_obj )
        {
            return;
        }

        image_disable_filter = child_obj.GetComponent< Image >();

        child_obj = get_panel_child( path_icon );
        if( null == child_obj )
        {
            return;
        }

        image_icon = child_obj.GetComponent< Image >();


        child_obj = get_panel_child( path_text_label );
        if( null == child_obj )
        {
            return;
        }

        text_name = child_obj.GetComponent< Text >();


        child_obj = get_panel_child( path_image_effect );
        if( null == child_obj )
        {
            return;
        }

        image_effect = child_obj.GetComponentWithAdd< PanelEffectAnimation >();

        child_obj = get_panel_child( path_set_label );
        if( null == child_obj )
        {
            return;
        }
        text_set_label = child_obj.GetComponent< Text >();
        // The label text is set once here; SetPanelState shows the label only in the Equipped
        // state.
        text_set_label.text = Singleton< TextDataManager >.Instance.GetMenuTextData( WordsAndText.MenuTextID.Set );

        child_obj = get_panel_child( path_level_text );
        if( null == child_obj )
        {
            return;
        }

        level_text = child_obj.GetComponent<Text>();

        child_obj = get_panel_child( path_lv_label );
        if( null == child_obj )
        {
            return;
        }

        Text level_label = child_obj.GetComponent<Text>();
        // The level caption is optional; a missing Text component only skips its text.
        if( null != level_label )
        {
            level_label.text = Singleton< TextDataManager >.Instance.GetMenuTextData( WordsAndText.MenuTextID.StatusLV );
        }
    }

    private GameObject get_panel_child( string _path )
    {
        // FindChild takes a slash-separated path relative to the panel root and returns null when
        // nothing matches.
        Transform target_transform = panel_root.transform.FindChild( _path );
        if( null == target_transform )
        {
            return null;
        }

        return target_transform.gameObject;
    }

    public void SetActive( bool _is_show )
    {
        panel_root.SetActive( _is_show );
    }

    public void SetPanelState( SkillLearnState _state )
    {
        // A state that no case lists keeps the learned tint and leaves the effect, filter and
        // label as they were.
        Color32 draw_color = color_learned;

        switch( _state )
        {
            case SkillLearnState.Learned:
                draw_color = color_learned;

                image_effect.SetActive( false );
                image_disable_filter.gameObject.SetActive( false );
                text_set_label.gameObject.SetActive( false );
                break;
            case SkillLearnState.Learnable:
                draw_color = color_learnable;

                image_effect.SetActive( false );
                image_disable_filter.gameObject.SetActive( false );
                text_set_label.gameObject.SetActive( false );
                break;
            case SkillLearnState.Impossible:
                draw_color = color_impossible;

                image_effect.SetActive( false );
                image_disable_filter.gameObject.SetActive( true ); 
                text_set_label.gameObject.SetActive( false );
                break;
            case SkillLearnState.Equipped:
                draw_color = color_equipped;

                image_effect.SetActive( true );
                image_disable_filter.gameObject.SetActive( false );
                text_set_label.gameObject.SetActive( true );
                break;
        }

        // The tap handler is registered again on every state change, and learn_state is stored so
        // that a tap reports the state set last.
        image_button.color = draw_color;
        
        // タッチイベントのコールバック設定
        common_button.SetResponse( this.on_event_button );
        // 学習状態を更新
        learn_state = _state;
    }

    public void SetParam( int _skill_id, Vector2 _pos )
    {
        current_skill = _skill_id;
        text_name.text  = Singleton< SkillDataManager >.Instance.GetFactorName( _skill_id );
        rect_root.anchoredPosition = _pos;

        // レベルを更新
        int skill_level = SingletonMonoBehaviour<FactorLearnParameterManager>.Instance.GetFactorLevel( _skill_id );
        level_text.text = skill_level.ToString();
        int skill_level_limit = Singleton<SkillDataManager>.Instance.GetLimitLevel( _skill_id );
        // The level turns red at or above the skill's limit: level 5 with limit 5 is red, and
        // level 4 is white.
        level_text.color = ( skill_level >= skill_level_limit ) ? color_red : color_white;
    }

    public void SetIconImage( Sprite _sprite )
    {
        image_icon.sprite = _sprite;
    }

    private void on_event_button()
    {
        common_button.SetResponse( this.on_event_button );
        // SEを出力
        SingletonMonoBehaviour< SoundManager >.Instance.PlayOneShotSE( SoundManager.SE_SYS_SELECT1 );

        // Passes this panel's skill and stored learn state to the menu manager.
        SingletonMonoBehaviour< SkillMenuManager >.Instance.ChangeExplain( current_skill, learn_state );
    }
}


public class SkillTreeSprite
{
    public static Sprite GetSkillCategoryIcon( SkillCategoryID _category_id )
    {
        // Weapon categories use the arms icon set, and Offense, Defense and Assist use the other
        // set. Any other category returns null.
        Sprite category_sprite = null;

        switch( _category_id )
        {
            case SkillCategoryID.ShortBlade:
                category_sprite = SingletonMonoBehaviour< UIManager >.Instance.BtlSpriteManager.IconArms( Geo.Common.GameParameter.ArmsFormCategory.ShortBlade );
                break;
            case SkillCategoryID.LongBlade:
                category_sprite = SingletonMonoBehaviour< UIManager >.Instance.BtlSpriteManager.IconArms( Geo.Common.GameParameter.ArmsFormCategory.LongBlade );
                break;
            case SkillCategoryID.BusterBlade:
                category_sprite = SingletonMonoBehaviour< UIManager >.Instance.BtlSpriteManager.IconArms( Geo.Common.GameParameter.ArmsFormCategory.BusterBlade );
                break;
            case SkillCategoryID.BoostHammar:
                category_sprite = SingletonMonoBehaviour< UIManager >.Instance.BtlSpriteManager.IconArms( Geo.Common.GameParameter.ArmsFormCategory.BoostHammer );
                break;

            case SkillCategoryID.Offense:
                category_sprite = SingletonMonoBehaviour< UIManager >.Instance.BtlSpriteManager.IconAbyssGear( UIBtlSpritesManager.IconAbyssGearType.Offense );
                break;
            case SkillCategoryID.Defense:
                category_sprite = SingletonMonoBehaviour< UIManager >.Instance.BtlSpriteManager.IconAbyssGear( UIBtlSpritesManager.IconAbyssGearType.Defense );
                break;
            case SkillCategoryID.Assist:
                category_sprite = SingletonMonoBehaviour< UIManager >.Instance.BtlSpriteManager.IconAbyssGear( UIBtlSpritesManager.IconAbyssGearType.Assist );
                break;
            default:
                break;
        }

        return category_sprite;

    }
}

public static class SkillTreeTextHelper
{
    public static string CategoryName( SkillCategoryID _category )
    {
        switch( _category )
        {
            case SkillCategoryID.ShortBlade:    return Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.ShortBlade );
            case SkillCategoryID.LongBlade:     return Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.LongBlade );
            case SkillCategoryID.BusterBlade:   return Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.BusterBlade );
            case SkillCategoryID.BoostHammar:   return Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.BoostHammer );
            case SkillCategoryID.Offense:       return Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.Offense );
            case SkillCategoryID.Defense:       return Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.Defense );
            case SkillCategoryID.Assist:        return Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.Assist );
        }

        // A category that no case lists gives an empty string.
        return string.Empty;
    }
}


#endregion
