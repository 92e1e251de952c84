/*
 * A singleton that sets up the skill menu UI and relays requests to its three windows. On Start it
 * finds the menu root, initialises the root window, the category selector and the explanation
 * window, hides the menu, and registers init_window with SubMenuManager so the windows are closed
 * on the scene transition event it registers for. UISetActive(true) shows the root window; when
 * PlayerStatusManager reports dirty, it first waits in a coroutine for a status refresh. The
 * remaining public methods forward to one of the windows, so they rely on Start having run.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// スキルメニュー管理
/// ゲーム開始時に start_scene で呼ぶ.
/// </summary>
public class SkillMenuManager : SingletonMonoBehaviour<SkillMenuManager>
{
    /// <summary>
    /// The first path is looked up through UIManager. The other two are resolved relative to the
    /// skill root object.
    /// </summary>
    private const string PATH_SKILL_ROOT = "SubMenu/SkillMenu";
    private const string PATH_CAEGORY_SELECTOR = "SkillTree/ST_CategoryChanger";
    private const string PATH_EXPLAIN = "SkillExplain";


    /// <summary> スキルメニュー root オブジェクト </summary>
    private GameObject skill_root_obj;

    /// <summary> スキルメニュー root ウインドウ </summary>
    private FactorMenuRootWindow root_window;

    /// <summary> カテゴリセレクタウインドウ /// </summary>
    private SkillTreeCategorySelecter category_selecter;

    
    private FactorExplainWindow detail_explain_window;


    /// <summary> 現在表示されているか </summary>
    public bool isShow
    {
        get
        {
            // Reports not shown until initialize_ui has found the root.
            if (skill_root_obj == null)
                return false;

            return skill_root_obj.activeSelf;
        }
    }

    /// <summary> 起動中フラグ /// </summary>
    private bool is_awake ;

    /// <summary> 現在起動中か /// </summary>
    public bool isAwake { get { return is_awake; } }

    /// <summary> 先頭アイコンを点灯するかのフラグ /// </summary>
    public bool isCaracterFirstActive { get; private set; }

    /// <summary> 初期化 /// </summary>
    private void Awake()
    {
        // Starts true on Awake and changes only through SetCharacterDirtyFlag.
        isCaracterFirstActive = true;

        SetParent( "SubMenuManager");
    }

    /// <summary> 初期化 /// </summary>
    private void Start()
    {
        initialize_ui();
    }

    private void initialize_ui()
    {
        skill_root_obj = UIManager.FindChildObject(PATH_SKILL_ROOT);

        // Moves the menu root to its parent's origin.
        skill_root_obj.transform.localPosition = Vector3.zero;
        root_window = skill_root_obj.GetComponent<FactorMenuRootWindow>();
        root_window.InitializeUI();

        // find_child_object searches below skill_root_obj, so these lookups must come after the
        // root is found above.
        GameObject change_obj = find_child_object(PATH_CAEGORY_SELECTOR);
        category_selecter = change_obj.GetComponent<SkillTreeCategorySelecter>();
        category_selecter.Initialize();

        GameObject explain_obj = find_child_object(PATH_EXPLAIN);
        detail_explain_window = explain_obj.GetComponent<FactorExplainWindow>();
        detail_explain_window.InitializeUI();

        // 初期非表示化
        UISetActive(false);

        //　シーン遷移で呼ばれるイベントを登録
        SingletonMonoBehaviour<SubMenuManager>.Instance.RegisterInitialize(new SubMenuManager.DelBackSceneInitialize(init_window));
    }

    /// <summary>
    /// Runs both windows' game-start setup on its first step and then ends, without yielding any
    /// frame.
    /// </summary>
    public System.Collections.IEnumerator InitializeGameStart()
    {
        root_window.InitializeGameStart();
        detail_explain_window.InitializeGameStart();

        yield break;
    }

    /// <summary>
    /// 窓の初期化
    /// </summary>
    private void init_window()
    {
        // Each window is null-checked before use, so this can run before initialize_ui has
        // assigned it. The selector and the explanation close immediately, and the root window
        // closes with true.
        if (null != category_selecter)
            category_selecter.ForceClose();

        if (null != detail_explain_window)
            detail_explain_window.ForceClose();

        if (null != root_window)
            root_window.Close(true);

        is_awake = false;
    }

    /// <summary>
    /// 子オブジェクトの取得
    /// </summary>
    private GameObject find_child_object(string _path)
    {
        if (null == skill_root_obj)
            return null;

        // Looks up the child by path relative to the root's transform.
        Transform find_obj = skill_root_obj.transform.FindChild(_path);

        if (null == find_obj)
            return null;

        return find_obj.gameObject;

    }

    /// <summary>
    /// UI の active かを設定
    /// </summary>
    public void UISetActive(bool _is_active)
    {
        // is_awake becomes true before the status check, so isAwake already reports true while the
        // coroutine waits.
        if (_is_active)
        {
            // 初期化
            is_awake = true;

            // ウィンドウフォーカス
            root_window.FocusWindow();

            // ユーザーステータス反映待ち(1回のみ)
            if (SingletonMonoBehaviour<PlayerStatusManager>.Instance.isDirty)
            {
                // Returns without MenuActive; the coroutine calls it once the status has arrived.
                StartCoroutine(wait_status_update());
                return;
            }

            // 表示処理
            root_window.MenuActive();
        }
        else
        {
            // 非表示(アニメーションが無ければ即非表示)
            root_window.Close(false);
            // is_awake is cleared as soon as the close is requested, even if the close is
            // animated.
            is_awake = false;
        }
    }

    /// <summary>
    /// ステータス反映待ち
    /// <\br>
    /// タイムアウトは設けずに、情報が返ってくるのを待つ
    /// </summary>
    private IEnumerator wait_status_update()
    {
        // ステータスの更新要求
        SingletonMonoBehaviour<PlayerStatusManager>.Instance.RequestRefleshStatus();

        // Wait ON
        SingletonMonoBehaviour<UILoadingManager>.Instance.Show();

        // ステータス反映待ち
        while (!SingletonMonoBehaviour<PlayerStatusManager>.Instance.isRequestReceive)
        {
            // Polls once per frame with no timeout, so the loading display stays until
            // isRequestReceive turns true.
            yield return null;
        }

        // Wait Off
        SingletonMonoBehaviour<UILoadingManager>.Instance.Hide();

        // 表示処理
        root_window.MenuActive();
    }

    /// <summary>
    /// 先頭アイコンを点灯するかのフラグを更新
    /// </summary>
    public void SetCharacterDirtyFlag(bool _is_change)
    {
        isCaracterFirstActive = _is_change;
    }

    /// <summary>
    /// カテゴリ切り替え
    /// </summary>
    public void ChangeTreeCategory(SkillCategoryID _category_id)
    {
        root_window.ChangeTreeCategory(_category_id);
    }

    /// <summary>
    /// 説明文切り替え
    /// </summary>
    public void ChangeExplain(int _skill_id, SkillLearnState _learn_state)
    {
        // Shows the explanation window before filling it for the given skill and learn state.
        detail_explain_window.SetActive(true);
        detail_explain_window.SettingUI(_skill_id, _learn_state);
    }

    /// <summary>
    /// スキルツリー切り替え
    /// </summary>
    public void ChangeFactorTree(FactorTreePlaceMaster _place_master)
    {
        root_window.ChangeFactorTreeView(_place_master);
    }

    /// <summary>
    /// 所持ポイントの設定
    /// </summary>
    public void SetFactorPoint(int _num_of_point)
    {
        // Calls made before the root window exists are ignored.
        if (null != root_window)
        {
            root_window.SetFactorPoint(_num_of_point);
        }
    }

    /// <summary>
    /// スキルリストリフレッシュ
    /// </summary>
    public void RefleshSkillLearnState()
    {
        root_window.DirtyFactorLearn();
    }

    /// <summary>
    /// カテゴリ切り替えウインドウを開く
    /// </summary>
    public void OpenCategorySelector(SkillTreeID _factor_tree_id, SkillTreeCategorySelecter.CategoryType _type)
    {
        // Opens the selector in the mode given by _type, for the given tree.
        category_selecter.ActivateWeapon(_factor_tree_id, _type);
    }
}
