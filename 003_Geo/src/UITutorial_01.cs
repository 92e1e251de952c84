using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ActionControl;

#region Stateパターン：状態遷移クラス
#region Stateパターンで使う状態遷移の基底クラス
#if false // stands also in TutorialTypes.cs; that copy is built
/// <summary>
/// Contract for one tutorial step: Execute is run as a coroutine, and IsNextState reports true only
/// after Execute has reached its end, so the driver can move on to the next step.
/// </summary>
public interface TutorialStateBase
{
    bool IsNextState();
    IEnumerator Execute();
}
#endif
#endregion

#region 自作イベント
public class Tutorial_01_StateVirtualStick : TutorialReceiveEvent, TutorialStateBase
{
    private bool is_end;

    private bool is_arrived_area_virtual_stick;
    private TutorialSkillPanels effect_player;
    private GameObject marker;
    private OrderReadyNavigator navigator;


    public Tutorial_01_StateVirtualStick(TutorialSkillPanels _effect_player, GameObject _marker, OrderReadyNavigator _navigator)
    {
        effect_player = _effect_player;
        marker = _marker;
        navigator = _navigator;
        is_end = false;

        is_arrived_area_virtual_stick = false;
    }

	public bool IsNextState()
    {
        return is_end;
    }
	public IEnumerator Execute()
    {

        // 仮想スティックがあるよ
        marker.transform.rotation = Quaternion.AngleAxis(0, Vector3.up);
        marker.transform.localScale = new Vector3(1f, 1f, 1f);
        marker.transform.position = new Vector3(0f, -600f, -5300f);

        navigator.SetTargetPos(marker.transform.position);
        navigator.Play();
        set_visible_virtual_stick(true);
        set_visible_mini_map(true);
        effect_player.PlayEffect(TutorialSkillPanels.EffectPosType.VirtualStick);

        UIBtlInstructionManager.Instance.Open(TypeUiInstruction.VirtualStick);

        // Only OnFieldEventArea with AREA_VIRTUAL_STICK ends this wait; if the player never enters
        // that area the step never finishes.
        while (!is_arrived_area_virtual_stick)
        {
            yield return null;
        }

        UIBtlInstructionManager.Instance.Close();



        marker.transform.rotation = Quaternion.AngleAxis(0, Vector3.up);
        marker.transform.localScale = new Vector3(1f, 1f, 1f);
        // The marker is parked at a far-off position rather than hidden, so the next step reuses
        // the same object and sets its own transform again.
        marker.transform.position = new Vector3(4000f, 0f, 0f);

        navigator.Stop();
        effect_player.StopEffect();
        clear_navigation_message();

        is_end = true;
        yield break;
    }


    private void set_visible_virtual_stick(bool _is_visible)
    {
        UIBtlManager.Instance.SetVisibleFilterType(_is_visible, UI_VIEW_TYPES.VirtualStick);
    }
    private void set_visible_mini_map(bool _is_visible)
    {
        UIBtlManager.Instance.SetVisibleFilterType(_is_visible, UI_VIEW_TYPES.MiniMap);
        UIBtlManager.Instance.SetVisibleFilterType(_is_visible, UI_VIEW_TYPES.BigMap);
    }
    private void clear_navigation_message()
    {
        UIBtlNavigationWindow.Instance.ClearNavigation();
    }



    #region 監視するイベント
    public void OnActionComboA()
    {
    }
    public void OnActionComboB()
    {
    }
    public void OnActionComboEat()
    {
    }
    public void OnActionChargeFinish()
    {
    }
    public void OnActionJump()
    {
    }
    public void OnFieldEventArea(FieldEventAreaID _field_event_area_id)
    {
        if (_field_event_area_id == FieldEventAreaID.AREA_VIRTUAL_STICK)
        {
            is_arrived_area_virtual_stick = true;
        }
    }
    public void OnEnemyDead(int _enemy_pop_group_id)
    {
    }
    public void OnChangeMissionState(MissionProgress.MissionState _mission_state)
    {
    }
    public void OnEventId(int _event_id)
    {
    }
    #endregion
}





public class Tutorial_01_StateJump : TutorialReceiveEvent, TutorialStateBase
{
    private bool is_end;

    private bool is_arrived_area_jump_after;
    private bool is_clear_jump;
    private TutorialSkillPanels effect_player;
    private GameObject marker;
    private OrderReadyNavigator navigator;


    public Tutorial_01_StateJump(TutorialSkillPanels _effect_player, GameObject _marker, OrderReadyNavigator _navigator)
    {
        effect_player = _effect_player;

        marker = _marker;
        navigator = _navigator;

        is_end = false;
        is_clear_jump = false;
        is_arrived_area_jump_after = false;
    }

	public bool IsNextState()
    {
        return is_end;
    }
	public IEnumerator Execute()
    {
        IPlayerButtonEvent _player_button_event = SingletonMonoBehaviour<GameManager>.Instance.playerController.GetOperationUnit<IPlayerButtonEvent>(OperationUnitType.PlayerButtonEvent);

        // The charged heavy slash is disabled and its panel made transparent, and air actions are
        // refused, so that only the jump panel is active during this step.
        _player_button_event.AddInvalidButton(ActionButtons.ACTION_BUTTONS.SlashHCharge);
        _player_button_event.InvalidAir = true;
        UIBtlSpritesManager.Skill _button = SingletonMonoBehaviour<GameManager>.Instance.buttonConfig.actionButtons.GetSkillButton(ActionButtons.ACTION_BUTTONS.SlashHCharge, UIBtlSpritesManager.PageType.BLADE);
        UIBtlSkillPanels.Instance.SetTransparentSkillPanels(_button, true);

        UIBtlSpritesManager.Skill _button_jump = SingletonMonoBehaviour<GameManager>.Instance.buttonConfig.actionButtons.GetSkillButton(ActionButtons.ACTION_BUTTONS.Jump, UIBtlSpritesManager.PageType.BLADE);
        UIBtlSkillPanels.Instance.SetActiveSkillPanels(_button_jump, true);

        effect_player.PlayEffect(ActionButtons.ACTION_BUTTONS.Jump);
        UIBtlInstructionManager.Instance.Open(TypeUiInstruction.Jump);
        set_navigation_message(6);



        // This check runs once, straight after the jump hint is shown and before any frame has
        // passed, so the effect is only stopped here if OnActionJump already fired; otherwise it
        // keeps playing.
        if (is_clear_jump)
        {
            effect_player.StopEffect();
        }

        while (!is_arrived_area_jump_after)
        {
            yield return null;
        }

        set_navigation_message(7);
        marker.transform.rotation = Quaternion.AngleAxis(0, Vector3.up);
        marker.transform.localScale = new Vector3(1f, 1f, 1f);
        marker.transform.position = new Vector3(4000f, 0f, 0f);
        navigator.Stop();

        // Waits for navigation message 7 to finish drawing before closing the instruction, so the
        // two do not overlap.
        while (UIBtlNavigationWindow.Instance.IsDrawNavigation())
        {
            yield return null;
        }

        UIBtlInstructionManager.Instance.Close();

        is_end = true;
        yield break;
    }









    #region リファクタリング前
    private void set_navigation_message(int _state_id)
    {
        UIBtlNavigationWindow.Instance.AddNavigation(1, _state_id, false);
    }
    #endregion



    #region 監視するイベント
    public void OnActionComboA()
    {
    }
    public void OnActionComboB()
    {
    }
    public void OnActionComboEat()
    {
    }
    public void OnActionChargeFinish()
    {
    }
    public void OnActionJump()
    {
        is_clear_jump = true;
    }
    public void OnFieldEventArea(FieldEventAreaID _field_event_area_id)
    {
        if (_field_event_area_id == FieldEventAreaID.AREA_JUMP)
        {
            is_arrived_area_jump_after = true;
        }
    }
    public void OnEnemyDead(int _enemy_pop_group_id)
    {
    }
    public void OnChangeMissionState(MissionProgress.MissionState _mission_state)
    {
    }
    public void OnEventId(int _event_id)
    {
    }
    #endregion
}





// インターバルセリフなし
public class Tutorial_01_StateSkill : TutorialReceiveEvent, TutorialStateBase
{
    private bool is_end;

    private bool is_clear_skill;
    private bool is_dead_enemy_skill;
    private bool is_arrived_area_battle_before;

    private TutorialSkillPanels effect_player;
    private GameObject wall_collision_forward;
    private GameObject wall_collision_backward;
    private GameObject marker;
    private OrderReadyNavigator navigator;


    public Tutorial_01_StateSkill(TutorialSkillPanels _effect_player, GameObject _wall_collision_forward, GameObject _wall_collision_backward, GameObject _marker, OrderReadyNavigator _navigator)
    {
        effect_player = _effect_player;
        wall_collision_forward = _wall_collision_forward;
        wall_collision_backward = _wall_collision_backward;
        marker = _marker;
        navigator = _navigator;
        is_end = false;

        is_clear_skill = false;
        is_dead_enemy_skill = false;
        is_arrived_area_battle_before = false;
    }

    public bool IsNextState()
    {
        return is_end;
    }
    public IEnumerator Execute()
    {
        UIBtlSpritesManager.Skill _button_v_eat = SingletonMonoBehaviour<GameManager>.Instance.buttonConfig.actionButtons.GetSkillButton(ActionButtons.ACTION_BUTTONS.SlashVEat, UIBtlSpritesManager.PageType.BLADE);
        UIBtlSkillPanels.Instance.SetActiveSkillPanels(_button_v_eat, true);
        effect_player.PlayEffect(ActionButtons.ACTION_BUTTONS.SlashVEat);

        IActCtrlsManager _action_manager = SingletonMonoBehaviour<GameManager>.Instance.playerController.GetOperationUnit<IActCtrlsManager>(OperationUnitType.ActCtrlsManager);
        // Jump and predator stay sealed across this step and through the predator step's message
        // box; they are released only in Tutorial_01_StatePredator after the message box closes.
        _action_manager.SealAction(ACTIONS.JUMP);
        _action_manager.SealAction(ACTIONS.PREDATOR);

        UIBtlInstructionManager.Instance.Open(TypeUiInstruction.AttackHeavy);
        set_navigation_message(8);

        // Message 8 must finish drawing first, and only then does the code wait for the heavy
        // attack; the flag is set by events, so an attack made while the message is still showing
        // already counts.
        while (UIBtlNavigationWindow.Instance.IsDrawNavigation())
        {
            yield return null;
        }


        while (!is_clear_skill)
        {
            yield return null;
        }

        effect_player.StopEffect();





        // OnEnemyDead sets this flag for any enemy group id, so the death of any enemy ends the
        // wait.
        while (!is_dead_enemy_skill)
        {
            yield return null;
        }

        set_navigation_message(9);

        if (wall_collision_forward != null)
        {
            // The forward wall is moved from its post-movie position further ahead, which opens
            // the way to the battle area, and the backward wall is placed where the forward one
            // stood only once the player reaches that area.
            wall_collision_forward.transform.position = new Vector3(-1500f, -600f, 6010f);
        }

        marker.transform.rotation = Quaternion.AngleAxis(0, Vector3.up);
        marker.transform.localScale = new Vector3(1f, 1f, 1f);
        marker.transform.position = new Vector3(0f, -200f, 2300f);

        navigator.SetTargetPos(marker.transform.position);
        navigator.Play();

        while (!is_arrived_area_battle_before)
        {
            yield return null;
        }



        // The null checks let the step run without walls assigned; only the wall moves are
        // skipped.
        if (wall_collision_backward != null)
        {
            wall_collision_backward.transform.position = new Vector3(-1500f, -600f, -1700f);
        }

        UIBtlInstructionManager.Instance.Close();

        is_end = true;
        yield break;
    }



    #region リファクタリング前
    private void set_navigation_message(int _state_id)
    {
        UIBtlNavigationWindow.Instance.AddNavigation(1, _state_id, false);
    }
    #endregion



    #region 監視するイベント
    public void OnActionComboA()
    {
    }
    public void OnActionComboB()
    {
        is_clear_skill = true;
    }
    public void OnActionComboEat()
    {
    }
    public void OnActionChargeFinish()
    {
    }
    public void OnActionJump()
    {
    }
    public void OnFieldEventArea(FieldEventAreaID _field_event_area_id)
    {
        if (_field_event_area_id == FieldEventAreaID.AREA_BATTLE_TUTORIAL_BEFORE)
        {
            is_arrived_area_battle_before = true;
        }
    }

    public void OnEnemyDead(int _enemy_pop_group_id)
    {
        is_dead_enemy_skill = true;
    }
    public void OnChangeMissionState(MissionProgress.MissionState _mission_state)
    {
    }
    public void OnEventId(int _event_id)
    {
    }
    #endregion
}





public class Tutorial_01_StatePredator : TutorialReceiveEvent, TutorialStateBase
{
    private const string PATH_MESSAGE_BOX_IMAGE = "Tips/tips_02";

    private bool is_end;

    private bool is_hit_predator;


    public Tutorial_01_StatePredator()
    {
        is_end = false;
    }

	public bool IsNextState()
    {
        return is_end;
    }
    public IEnumerator Execute()
    {
        set_navigation_message(13);

        while (UIBtlNavigationWindow.Instance.IsDrawNavigation())
        {
            yield return null;
        }




        // ここからキャラを操作できなくする
        set_visible_sub_menu(false);
        // Any sub menu or open message box is forced closed before control is taken away, so the
        // tips box below is the only dialog that can take input.
        SubMenuManager.Instance.ForceClose();
        if (MessageBoxManager.Instance.isAwake)
        {
            MessageBoxManager.Instance.Cancel();
        }

        // Control is disabled and the motion reset, so the character cannot keep moving or
        // attacking while the tips box is open.
        SingletonMonoBehaviour<GameManager>.Instance.playerController.SwitchEnableControl(false);
        SingletonMonoBehaviour<GameManager>.Instance.playerController.ResetMotion(0.0f);

        // ウザいメッセージ
        UIMessageBoxImageManager.Instance.Open(Singleton<TextDataManager>.Instance.GetTipsText(3), PATH_MESSAGE_BOX_IMAGE, Singleton<TextDataManager>.Instance.GetTipsText(4));

        // 画面をタッチさせない
        UICollisionMaskManager.Instance.Open();

        // The camera rotation is frozen alongside the touch mask and released in the same place,
        // after the tips box closes; the two unlock steps must stay paired.
        SingletonMonoBehaviour<GameManager>.Instance.playerCamera.IsFreezeRotX = true;
        SingletonMonoBehaviour<GameManager>.Instance.playerCamera.IsFreezeRotY = true;


        while (UIMessageBoxImageManager.Instance.IsOpen())
        {
            yield return null;
        }


        SingletonMonoBehaviour<GameManager>.Instance.playerController.SwitchEnableControl(true);
        IActCtrlsManager _action_manager = SingletonMonoBehaviour<GameManager>.Instance.playerController.GetOperationUnit<IActCtrlsManager>(OperationUnitType.ActCtrlsManager);
        // This is the matching release for the seals set in Tutorial_01_StateSkill.
        _action_manager.ReleaseSealedAction(ACTIONS.JUMP);
        _action_manager.ReleaseSealedAction(ACTIONS.PREDATOR);

        UICollisionMaskManager.Instance.Close();

        SingletonMonoBehaviour<GameManager>.Instance.playerCamera.IsFreezeRotX = false;
        SingletonMonoBehaviour<GameManager>.Instance.playerCamera.IsFreezeRotY = false;

        UIBtlInstructionManager.Instance.Open(TypeUiInstruction.Predator);

        // The predator hit counts only when the mission state becomes CountDownSuccess; no action
        // event ends this wait.
        while (!is_hit_predator)
        {
            yield return null;
        }

        UIBtlInstructionManager.Instance.Close();

        set_navigation_message(14);

        while (UIBtlNavigationWindow.Instance.IsDrawNavigation())
        {
            yield return null;
        }

        is_end = true;
        yield break;
    }


    #region リファクタリング前
    private void set_navigation_message(int _state_id)
    {
        UIBtlNavigationWindow.Instance.AddNavigation(1, _state_id, false);
    }

    private void set_visible_sub_menu(bool _is_visible)
    {
        UICommonManager.Instance.SetVisibleFilterType(_is_visible, UI_VIEW_TYPES.SubMenu);
    }
    #endregion



    #region 監視するイベント
    public void OnActionComboA()
    {
    }
    public void OnActionComboB()
    {
    }
    public void OnActionComboEat()
    {
    }
    public void OnActionChargeFinish()
    {
    }
    public void OnActionJump()
    {
    }
    public void OnFieldEventArea(FieldEventAreaID _field_event_area_id)
    {
    }
    public void OnEnemyDead(int _enemy_pop_group_id)
    {
    }
    public void OnChangeMissionState(MissionProgress.MissionState _mission_state)
    {
        if (_mission_state == MissionProgress.MissionState.CountDownSuccess)
        {
            is_hit_predator = true;
        }
    }
    public void OnEventId(int _event_id)
    {
    }
    #endregion
}




public class Tutorial_01_StateMovie : TutorialStateBase
{
    private bool is_end;

    private GameObject wall_collision_forward;

    private GameObject wall_collision_backward;


    public Tutorial_01_StateMovie(GameObject _wall_collision_forward, GameObject _wall_collision_backward)
    {
        wall_collision_forward = _wall_collision_forward;
        wall_collision_backward = _wall_collision_backward;
    }

    public bool IsNextState()
    {
        return is_end;
    }

    public IEnumerator Execute()
    {
        // The start and end positions of the intro camera path are given here, along with the
        // three timing values; the path itself only begins once PlayMovieMode is called.
        SingletonMonoBehaviour<GameManager>.Instance.playerCamera.SetMovieAnimation(
            new Vector3(0f, -150f, -3666f),
            new Vector3(0f, 435f, -3666f),
            new Vector3(0f, -370f, -300f),
            new Vector3(0f, 215f, -300f),
            1f, 2f, 1f);





        // ビジュアルスティックとか
        set_visible_sub_menu(false);
        SubMenuManager.Instance.ForceClose();
        if (MessageBoxManager.Instance.isAwake)
        {
            MessageBoxManager.Instance.Cancel();
        }

        set_visible_virtual_stick(false);
        set_visible_mini_map(false);
        SingletonMonoBehaviour<GameManager>.Instance.playerCamera.SetVisibleLockOn(false);

        // The screen is faded out before the movie starts, and the fade-in is started without
        // waiting, so the movie plays while the screen is still brightening.
        UIFadeManager.Instance.FadeOut(0.5f);

        while (UIFadeManager.Instance.IsAnimation())
        {
            yield return null;
        }


        // ムービーが始まったらフェードインします
        UIFadeManager.Instance.FadeIn(0.1f);


        // The player and the virtual stick are disabled for the whole movie. The stick's input is
        // not turned back on in this step, only control is.
        SingletonMonoBehaviour<GameManager>.Instance.playerController.SwitchEnableControl(false);
        SingletonMonoBehaviour<GameManager>.Instance.playerController.ResetMotion(0.0f);
        UIVirtualStick.Instance.SetControllActive(false);


        SingletonMonoBehaviour<GameManager>.Instance.playerCamera.PlayMovieMode();

        while (!SingletonMonoBehaviour<GameManager>.Instance.playerCamera.IsFinishedMovie())
        {
            yield return null;
        }

        UIFadeManager.Instance.FadeOut(0.5f);

        while (UIFadeManager.Instance.IsAnimation())
        {
            yield return null;
        }


        // ムービーを終了します
        SingletonMonoBehaviour<GameManager>.Instance.playerCamera.StopMovieMode();
        SingletonMonoBehaviour<GameManager>.Instance.playerController.SwitchEnableControl(true);
        // This start point sits near the virtual stick marker set in
        // Tutorial_01_StateVirtualStick, at (0, -600, -5300).
        SingletonMonoBehaviour<GameManager>.Instance.playerController.SetPosition(new Vector3(0f, -590f, -5195f), 0f);
        SingletonMonoBehaviour<GameManager>.Instance.playerCamera.ResetCameraRotation(false);

        if (wall_collision_forward != null)
        {
            wall_collision_forward.transform.rotation = Quaternion.AngleAxis(90f, Vector3.up);
            wall_collision_forward.transform.localScale = new Vector3(1f, 5f, 6f);
            // At first the forward wall stands across the path, at the spot where the backward
            // wall is later placed. Only the rotation and scale of the backward wall are set here,
            // its position is left as it was.
            wall_collision_forward.transform.position = new Vector3(-1500f, -600f, -1700f);
        }

        if (wall_collision_backward != null)
        {
            wall_collision_backward.transform.rotation = Quaternion.AngleAxis(90f, Vector3.up);
            wall_collision_backward.transform.localScale = new Vector3(1f, 5f, 6f);
        }

        UIFadeManager.Instance.FadeIn(0.1f);



        set_navigation_message(3);
        while (UIBtlNavigationWindow.Instance.IsDrawNavigation())
        {
            yield return null;
        }

        is_end = true;
        yield break;
    }


    #region リファクタリング前
    private void set_navigation_message(int _state_id)
    {
        UIBtlNavigationWindow.Instance.AddNavigation(1, _state_id,false);
    }

    private void set_visible_sub_menu(bool _is_visible)
    {
        UICommonManager.Instance.SetVisibleFilterType(_is_visible, UI_VIEW_TYPES.SubMenu);
    }
    private void set_visible_virtual_stick(bool _is_visible)
    {
        UIBtlManager.Instance.SetVisibleFilterType(_is_visible, UI_VIEW_TYPES.VirtualStick);
    }
    private void set_visible_mini_map(bool _is_visible)
    {
        UIBtlManager.Instance.SetVisibleFilterType(_is_visible, UI_VIEW_TYPES.MiniMap);
        UIBtlManager.Instance.SetVisibleFilterType(_is_visible, UI_VIEW_TYPES.BigMap);
    }
    #endregion
}




/// <summary>
/// Placeholder step: Execute marks itself finished at once, so IsNextState is true after the first
/// run.
/// </summary>
public class Tutorial_01_StateSetting : TutorialStateBase
{
    private bool is_end;

    public Tutorial_01_StateSetting()
    {
        is_end = false;
    }

    public bool IsNextState()
    {
        return is_end;
    }
    public IEnumerator Execute()
    {

        is_end = true;
        yield break;
    }
}
#endregion
#endregion
