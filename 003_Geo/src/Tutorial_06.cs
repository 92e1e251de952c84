/// <summary>
/// Runs the order-receiving tutorial as one state object, Tutorial_06_ReceiveOrder, whose Execute
/// coroutine is stepped by hand once per Update; when the state reports completion, the tutorial
/// ends. Construction hides all common and battle UI and registers a field-event callback that
/// passes area entries to the state. On finalize the page and item skill buttons are turned off,
/// and player control and the virtual stick are enabled again.
/// </summary>
public class Tutorial_06 : TutorialBase
{
    private TutorialStateBase current_tutorial_state = null;

    private System.Collections.IEnumerator enumerator = null;
    
    public Tutorial_06()
    {
        init();
    }

    /// <summary>
    /// The first call only creates the iterator; Execute's body first runs on the next call's
    /// MoveNext, and IsNextState is checked after every step.
    /// </summary>
    public override void Update()
    {
        if (enumerator == null)
        {
            enumerator = current_tutorial_state.Execute();
        }
        else
        {
            enumerator.MoveNext();
        }
        
        // 進行状態がNextなら終了。
        if (current_tutorial_state.IsNextState())
        {
            enumerator = null;
            EndTutorial();
        }
    }
    protected override int[] GetNavigationGroupId()
    {
        return null;
    }

    /// <summary>
    /// 終了処理
    /// </summary>
    public override void OnFinalizeTutorial()
    {
        SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(UIBtlSpritesManager.Skill.BTN_PAGE, false);
        SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(UIBtlSpritesManager.Skill.BTN_ITEM, false);
        SingletonMonoBehaviour<GameManager>.Instance.playerController.SwitchEnableControl(true);
        SingletonMonoBehaviour<UIVirtualStick>.Instance.SetControllActive(true);
    }

    private void init()
    {
        // フィールドイベント
        FieldManager.Instance.AddCallbackFieldEventArea(on_field_event_area);

        // ステートクラスを初期化
        current_tutorial_state = new Tutorial_06_ReceiveOrder();

        // 不要な画面を非表示に
        SingletonMonoBehaviour<UICommonManager>.Instance.SetVisibleFilterType(false, UI_VIEW_TYPES.All);
        SingletonMonoBehaviour<UIBtlManager>.Instance.SetVisibleFilterType(false, UI_VIEW_TYPES.All);
    }

    /// <summary>
    /// フィールドイベント
    /// </summary>
    /// <param name="_field_event_area_id">フィールドイベントの種類</param>
    private void on_field_event_area(FieldEventAreaID _field_event_area_id)
    {
        if (current_tutorial_state != null && current_tutorial_state is TutorialReceiveEvent)
        {
            var wk = (TutorialReceiveEvent)current_tutorial_state;
            wk.OnFieldEventArea(_field_event_area_id);
        }
    }
}
