/*
 * Runs the crafting tutorial as one state object, Tutorial_08_Craft, stepping its Execute
 * coroutine by hand each Update and ending once the state reports completion. Construction hides
 * all common and battle UI, registers a field-event callback and sets the ArmsCraftManager
 * tutorial flags. Field areas and event IDs are forwarded to the state when it accepts events.
 * OnFinalizeTutorial undoes the setup: it shows the UI again, re-enables every skill button,
 * player control and the virtual stick, and clears the craft tutorial flag.
 */
using Geo.Common;
using Geo.Common.GameParameter;

public class Tutorial_08 : TutorialBase
{
    private TutorialStateBase current_tutorial_state = null;

    private System.Collections.IEnumerator enumerator = null;
    
	public Tutorial_08()
    {
        init();
    }

    /// <summary>
    /// The first call only creates the iterator; Execute's body runs from the next call onward.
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
        SingletonMonoBehaviour<UICommonManager>.Instance.SetVisibleFilterType(true, UI_VIEW_TYPES.All);
        SingletonMonoBehaviour<UIBtlManager>.Instance.SetVisibleFilterType(true, UI_VIEW_TYPES.All);
        SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveCameraSuppression(true);

        // ここでBTNに関するパネルを戻しておく
        SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(UIBtlSpritesManager.Skill.BTN_SMALL1, true);
        SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(UIBtlSpritesManager.Skill.BTN_SMALL2, true);
        SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(UIBtlSpritesManager.Skill.BTN_SMALL3, true);
        SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(UIBtlSpritesManager.Skill.BTN_SMALL4, true);
        SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(UIBtlSpritesManager.Skill.BTN_SMALL5, true);
        SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(UIBtlSpritesManager.Skill.BTN_LARGE, true);
        SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(UIBtlSpritesManager.Skill.BTN_PAGE, true);
        SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(UIBtlSpritesManager.Skill.BTN_ITEM, true);
        SingletonMonoBehaviour<GameManager>.Instance.playerController.SwitchEnableControl(true);
        SingletonMonoBehaviour<UIVirtualStick>.Instance.SetControllActive(true);

        // どろへのクラフト依頼フラグ
        Singleton<ArmsCraftManager>.Instance.IsCraftTutorial = false;

        SingletonMonoBehaviour<SubMenuManager>.Instance.SetResponseButtonClose();
    }

    /// <summary>
    /// イベントIDが送られてきた時.
    /// </summary>
    /// <param name="_event_id"></param>
    public override void OnEventId(int _event_id)
    {
        // Event IDs 1 to 4 drive Tutorial_08_Craft's stages; they are dropped if the state does
        // not implement TutorialReceiveEvent.
        if (current_tutorial_state != null && current_tutorial_state is TutorialReceiveEvent)
        {
            var wk = (TutorialReceiveEvent)current_tutorial_state;
            wk.OnEventId(_event_id);
        }
    }

    private void init()
    {
        // フィールドイベント
        FieldManager.Instance.AddCallbackFieldEventArea(on_field_event_area);

        // ステートクラスを初期化
        current_tutorial_state = new Tutorial_08_Craft();

        // 不要な画面を非表示に
        SingletonMonoBehaviour<UICommonManager>.Instance.SetVisibleFilterType(false, UI_VIEW_TYPES.All);
        SingletonMonoBehaviour<UIBtlManager>.Instance.SetVisibleFilterType(false, UI_VIEW_TYPES.All);

        // ステータス画面やスキル画面は操作させない
        Singleton<ArmsCraftManager>.Instance.IsCraftTutorial = true;
        // Reset here together with IsCraftTutorial; finalize clears only IsCraftTutorial.
        Singleton<ArmsCraftManager>.Instance.IsEndInit = false;

    }

    /// <summary>
    /// フィールドイベント
    /// </summary>
    /// <param name="_field_event_area_id">フィールドイベントの種類</param>
    private void on_field_event_area(FieldEventAreaID _field_event_area_id)
    {
        // Same forwarding as OnEventId, used here for area entries such as fa_8.
        if (current_tutorial_state != null && current_tutorial_state is TutorialReceiveEvent)
        {
            var wk = (TutorialReceiveEvent)current_tutorial_state;
            wk.OnFieldEventArea(_field_event_area_id);
        }
    }
}
