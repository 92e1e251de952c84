/// <summary>
/// Holds at most one running tutorial object, built from a TUTORIAL_ID by create_class when
/// BeginTutorial is called and nothing is already running, and advances it by calling its Update
/// every frame. Game systems report player actions, enemy deaths, event IDs, skill-page changes and
/// scene changes through the public methods. These forward each report to the running tutorial and
/// do nothing when none is running. EndTutorial runs the tutorial's OnFinalizeTutorial before
/// dropping it, and OnSceneFinalize ends the tutorial when it says the next scene should end it.
/// GetTutorialId maps mission IDs to tutorial IDs.
/// </summary>
public class TutorialManager : SingletonMonoBehaviour<TutorialManager>
{
    /// <summary>
    /// Codes accepted by CheckPlayerActionForTutorial; any other int passed there is ignored.
    /// </summary>
    public const int ACTION_AIM = 1;
    public const int ACTION_CHANGE_ARMS = 2;
    public const int ACTION_JUMP = 3;

    //**************************************************
    // private.
    //**************************************************
    private TutorialBase current_tutorial;

    /// <summary>
    /// True from a BeginTutorial that built a class until EndTutorial clears the reference.
    /// </summary>
    public bool isTutorialRunning
    {
        get { return (null != this.current_tutorial); } 
    }

    void Awake()
    {
        // Done in Awake, so it happens before this component's Start and first Update.
        SetParent("GameManager");
    }

    void Start()
    {
    }

    void Update()
    {
        // Nothing runs between tutorials; the tutorial object has no frame loop of its own and
        // advances only through this call.
        if (this.current_tutorial == null)
        {
            return;
        }
        this.current_tutorial.Update();
    }

    /// <summary>
    /// チュートリアルを開始する.
    /// </summary>
    /// <param name="_tutorial_id">チュートリアルID</param>
    public void BeginTutorial(TUTORIAL_ID _tutorial_id)
    {
        // A second BeginTutorial while one runs is ignored rather than replacing it; EndTutorial
        // must come first to switch tutorials.
        if (this.current_tutorial != null)
        {
            return;
        }

        // For TutorialId_05, Invalid or any unmapped ID this stays null, so isTutorialRunning
        // stays false and a later BeginTutorial can still start one.
        this.current_tutorial = create_class(_tutorial_id);
        if (this.current_tutorial == null)
        {
            return;
        }
    }

    /// <summary>
    /// チュートリアルを終了する.
    /// </summary>
    public void EndTutorial()
    {
        if (current_tutorial == null)
        {
            return;
        }

        // Finalize runs while the object is still referenced; clearing it afterwards means reports
        // that arrive later find no tutorial and are dropped.
        current_tutorial.OnFinalizeTutorial();
        current_tutorial = null;
    }

    /// <summary>
    /// プレイヤーアクション送信時に入った.
    /// </summary>
    /// <param name="_action"></param>
    public void CheckSendPlayerActionForTutorial(ActionControl.ACTIONS _action)
    {
        if (current_tutorial == null)
        {
            return;
        }

        // Only these five sent actions are forwarded, each to its own handler; e.g. SHOT_NORMAL
        // reaches OnActionShotNormal, while any other action falls to default and is dropped.
        switch (_action)
        {
            case ActionControl.ACTIONS.COMBO0:
                current_tutorial.OnActionComboA();
                break;
            case ActionControl.ACTIONS.COMBO1:
                current_tutorial.OnActionComboB();
                break;
            case ActionControl.ACTIONS.EAT:
                current_tutorial.OnActionComboEat();
                break;
            case ActionControl.ACTIONS.CHARGE_FINISH:
                current_tutorial.OnActionChargeFinish();
                break;
            case ActionControl.ACTIONS.SHOT_NORMAL:
                current_tutorial.OnActionShotNormal();
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Actionが入った.
    /// </summary>
    /// <param name="_action"></param>
    public void CheckPlayerActionForTutorial(int _action)
    {
        if (current_tutorial == null)
        {
            return;
        }

        //アクション.
        switch (_action)
        {
            // Codes 1 to 3 map to aim, change arms and jump; e.g. passing 4 reaches no handler.
            case ACTION_AIM:
                current_tutorial.OnActionAim();
                break;
            case ACTION_CHANGE_ARMS:
                current_tutorial.OnActionChangeArms();
                break;
            case ACTION_JUMP:
                current_tutorial.OnActionJump();
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// 敵が死んだことを受信.
    /// </summary>
    /// <param name="_dead_state"></param>
    /// <param name="_enemy_pop_group_id"></param>
    public void OnEnemyDead(EnemyManager.DeadState _dead_state, int _enemy_pop_group_id)
    {
        if (current_tutorial == null)
        {
            return;
        }

        // Dead_1st is forwarded as a death and Exit_2nd as an exit, both with the pop group ID;
        // any other dead state matches no case and is ignored.
        switch (_dead_state)
        {
            case EnemyManager.DeadState.Dead_1st:
                current_tutorial.OnEnemyDead(_enemy_pop_group_id);
                break;
            case EnemyManager.DeadState.Exit_2nd:
                current_tutorial.OnEnemyExit(_enemy_pop_group_id);
                break;
        }
    }

    public void OnEventId(int _event_id)
    {
        if (current_tutorial == null)
        {
            return;
        }

        // Passed through unfiltered; each tutorial decides which IDs matter to it.
        current_tutorial.OnEventId(_event_id);
    }

    /// <summary>
    /// スキル選択(ページ送り)を受信する.
    /// </summary>
    public void OnChangeSkillPanels()
    {
        if (current_tutorial == null)
        {
            return;
        }

        current_tutorial.OnChangeSkillPanels();
    }

    /// <summary>
    /// シーンファイナライズ時に捕まえる(allsceneを捕まえる)
    /// ミーティングフィールドに飛んだらチュートリアルが終わる.
    /// </summary>
    /// <param name="_change_next_scene"></param>
    public void OnSceneFinalize(Scenes _change_next_scene)
    {
        if (current_tutorial == null)
        {
            return;
        }

        // チュートリアルが終了になったらチュートリアルを終了する(ミーティングフィールドに移動したとか).
        if (current_tutorial.IsEndTutorialSceneChange(_change_next_scene))
        {
            // Only the running tutorial decides which target scene ends it; for any other scene it
            // keeps running across the change.
            EndTutorial();
        }
    }

    /// <summary>
    /// クラスの作成
    /// </summary>
    /// <param name="_tutorial_id">チュートリアルID</param>
    /// <returns>作成したクラスインスタンス</returns>
    private TutorialBase create_class(TUTORIAL_ID _tutorial_id)
    {
        // Each call builds a new instance, so a restarted tutorial begins from its constructor
        // state; TutorialId_05 has no class and returns null like unknown IDs.
        switch (_tutorial_id)
        {
            case TUTORIAL_ID.TutorialId_01:                 // チュートリアル 01.
                return new Tutorial_01();
            case TUTORIAL_ID.TutorialId_02:                 // チュートリアル 02.
                return new Tutorial_02();
            case TUTORIAL_ID.TutorialId_03:                 // チュートリアル 03.
                return new Tutorial_03();
            case TUTORIAL_ID.TutorialId_04:                 // チュートリアル 04.
                return new Tutorial_04();
            case TUTORIAL_ID.TutorialId_05:                 // チュートリアル 05.
                return null;
            case TUTORIAL_ID.TutorialId_06:                 // チュートリアル 06.(チュートリアル05の場所まで飛んでオーダー受注)
                return new Tutorial_06();
            case TUTORIAL_ID.TutorialId_07:                 // チュートリアル 07.(チュートリアル05の場所まで飛んでオーダー受注を選択)
                return new Tutorial_07();
            case TUTORIAL_ID.TutorialId_08:                 // チュートリアル 08.(ハンター4か5をクリアして触れる)
                return new Tutorial_08();
            case TUTORIAL_ID.TutorialId_09:                 // チュートリアル 09.
                return new Tutorial_09();
            default:
                return null;
        }
    }

    /// <summary>
    /// ミッションIDからチュートリアルIDを取得する
    /// </summary>
    /// <param name="_mission_id">ミッションID</param>
    /// <returns>チュートリアルID</returns>
    public static TUTORIAL_ID GetTutorialId(int _mission_id)
    {
        // Only four missions have tutorials: 1, 101, 102 and 103 map to tutorials 01 to 04 (103 is
        // also Tutorial_04.MISSION_ID); every other ID returns Invalid, which create_class turns
        // into null.
        switch (_mission_id)
        {
            case 1:
                return TUTORIAL_ID.TutorialId_01;
            case 101:
                return TUTORIAL_ID.TutorialId_02;
            case 102:
                return TUTORIAL_ID.TutorialId_03;
            case 103:
                return TUTORIAL_ID.TutorialId_04;
            default:
                return TUTORIAL_ID.Invalid;
        }
    }
}
