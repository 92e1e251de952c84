/// <summary>
/// Runs a scripted tutorial as one coroutine that walks the player from an on-screen briefing,
/// through talking to an NPC and picking one choice, into the craft screen and finally the sub
/// menu. execute drives every step: nested enumerators from the base class (set_sprite,
/// wait_move_character_x, talk, wait_trigger) are pumped frame by frame inside it, and between them
/// it polls manager singletons until the game reaches the expected state. A world marker prefab is
/// loaded asynchronously at the start, and the load callback sets the shared is_end_load_marker
/// flag. The marker is destroyed once a conversation begins. Player control is frozen for the
/// second briefing and then handed back so the player can walk to the NPC.
/// </summary>
public class ExplanationControllerCraft : ExplanationControllerBase
{
    /// <summary>
    /// Resource path of the marker prefab; the other two controllers load the same path but place
    /// the marker at different world positions.
    /// </summary>
    private const string MARKER_PATH = "Obj/Obj_008/Obj_008";

    /// <summary>
    /// Instance created by callback_load_async_marker, then destroyed and cleared in execute once
    /// UITalkMessage reports a conversation.
    /// </summary>
    private UnityEngine.GameObject marker;
    /// <summary>
    /// Set to false by load_marker and to true only by the load callback after the marker is
    /// instantiated, so it stays false if the resource comes back null.
    /// </summary>
    private bool is_end_load_marker; 
    
    public ExplanationControllerCraft(UIExplanationRoot _explanation_root) : base(_explanation_root)
    {
    }

    /// <summary>
    /// Each text_0N array is one block of NPC messages passed to talk through get_text. The strings
    /// are read from TextDataManager once, when the static fields are initialized, not on every
    /// run.
    /// </summary>
    private static string[] text_01 =
    {
        Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.NpcMessage, 66),
    };

    private static string[] text_02 =
    {
        Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.NpcMessage, 67),
    };

    private static string[] text_03 =
    {
        Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.NpcMessage, 68),
    };

    /// <summary>
    /// Holds two message entries, so the last talk in execute covers both in one call.
    /// </summary>
    private static string[] text_04 =
    {
        Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.NpcMessage, 69),
        Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.NpcMessage, 70),
    };

    /// <summary>
    /// Every nested enumerator below is advanced with a MoveNext loop that yields null per step, so
    /// its frame-by-frame work runs inside this coroutine and execute only continues once that step
    /// is finished.
    /// </summary>
    protected override System.Collections.IEnumerator execute()
    {
        // Delays all setup by one frame after the coroutine starts.
        yield return null;

        System.Collections.IEnumerator _enumerator_move = null;
        System.Collections.IEnumerator _enumerator_talk = null;
        System.Collections.IEnumerator _enumerator_wait_trigger = null;
        System.Collections.IEnumerator _enumerator_load = null;

        explanation_root.Init();
        load_marker();
        if(is_end_load_marker == false)
        {
            yield return null;
        }

        // Loads the talking character's sprite before the slide-in that uses it.
        _enumerator_load = set_sprite(UIExplanationRoot.ExplanationCharacter.karina);
        while(_enumerator_load.MoveNext())
        {
            yield return null;
        }

        // Shows the stick, both maps and the skill panel area, then hides every skill button, so
        // the talk button enabled below is the only skill button left active.
        SingletonMonoBehaviour<UIBtlManager>.Instance.SetVisibleFilterType(true,UI_VIEW_TYPES.VirtualStick);
        SingletonMonoBehaviour<UIBtlManager>.Instance.SetVisibleFilterType(true,UI_VIEW_TYPES.MiniMap);
        SingletonMonoBehaviour<UIBtlManager>.Instance.SetVisibleFilterType(true,UI_VIEW_TYPES.BigMap);
        SingletonMonoBehaviour<UIBtlManager>.Instance.SetVisibleFilterType(true,UI_VIEW_TYPES.SkillPanels);
        SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveCameraSuppression(false);
        SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(UIBtlSpritesManager.Skill.BTN_SMALL1,false);
        SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(UIBtlSpritesManager.Skill.BTN_SMALL2,false);
        SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(UIBtlSpritesManager.Skill.BTN_SMALL3,false);
        SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(UIBtlSpritesManager.Skill.BTN_SMALL4,false);
        SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(UIBtlSpritesManager.Skill.BTN_SMALL5,false);
        SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(UIBtlSpritesManager.Skill.BTN_LARGE,false);
        SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(UIBtlSpritesManager.Skill.BTN_PAGE,false);
        SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(UIBtlSpritesManager.Skill.BTN_ITEM,false);

        // The talk button is looked up under TalkOff first; only if that returns INVALID is TalkOn
        // tried, and whichever result comes back is then activated.
        UIBtlSpritesManager.Skill _talk_button = SingletonMonoBehaviour<GameManager>.Instance.buttonConfig.actionButtons.GetSkillButton(ActionButtons.ACTION_BUTTONS.TalkOff, UIBtlSpritesManager.PageType.CITY);
        if (_talk_button == UIBtlSpritesManager.Skill.INVALID)
        {
            _talk_button = SingletonMonoBehaviour<GameManager>.Instance.buttonConfig.actionButtons.GetSkillButton(ActionButtons.ACTION_BUTTONS.TalkOn, UIBtlSpritesManager.PageType.CITY);
        }

        SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(_talk_button, true);

        //character序章
        explanation_root.SetActiveTapCollision(true);
        // Briefing pattern used throughout: tap collision on, character image placed at
        // characterMoveStart and slid to characterMoveFinish, talk box opened, text shown, then
        // everything hidden again in reverse.
        explanation_root.SetActiveTalkCharacterImage(true);
        explanation_root.SetPositionTalkCharacterImage(characterMoveStart);
        _enumerator_move = wait_move_character_x(characterMoveStart, characterMoveFinish, characterMoveSpeed);
        while(_enumerator_move.MoveNext())
        {
            yield return null;
        }

        explanation_root.SetActiveTalk(true);
        // Speaker name comes from CharacterName entry 5; the craft-screen briefing later switches
        // to entry 3.
        explanation_root.SetTextTalkName(Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.CharacterName,5));

        _enumerator_talk = talk(get_text(1));
        while(_enumerator_talk.MoveNext())
        {
            yield return null;
        }
        explanation_root.SetActiveTalk(false);
        explanation_root.SetActiveTalkCharacterImage(false);
        explanation_root.SetActiveTapCollision(false);

        //talkボタン点滅
        call_action(0);

        // Waits for the trigger that goes with call_action(0). In this file call_action is used in
        // the order 0, 1, 2, 3, 4, and each call is followed by its own wait_trigger.
        _enumerator_wait_trigger = wait_trigger();
        while(_enumerator_wait_trigger.MoveNext())
        {
            yield return null;
        }

        // Freezes movement and the stick for the second briefing; player_start gives control back
        // right after it.
        player_stop();

        explanation_root.SetActiveTapCollision(true);
        explanation_root.SetActiveTalkCharacterImage(true);
        explanation_root.SetPositionTalkCharacterImage(characterMoveStart);
        _enumerator_move = wait_move_character_x(characterMoveStart, characterMoveFinish, characterMoveSpeed);
        while(_enumerator_move.MoveNext())
        {
            yield return null;
        }

        explanation_root.SetActiveTalk(true);

        _enumerator_talk = talk(get_text(2));
        while(_enumerator_talk.MoveNext())
        {
            yield return null;
        }
        explanation_root.SetActiveTalk(false);
        explanation_root.SetActiveTalkCharacterImage(false);
        explanation_root.SetActiveTapCollision(false);

        player_start();
        
        // Waits until UITalkMessage reports a conversation in progress, which in this flow means
        // the player has reached the NPC.
        while(SingletonMonoBehaviour<UITalkMessage>.Instance.isTalking == false)
        {
            yield return null;
        }

        // The marker has done its job once the conversation starts, so it is removed from the
        // scene.
        UnityEngine.GameObject.Destroy(marker);
        marker = null;

        // Grays out choices 0 and 2 to 5, leaving only choice 1 selectable; the highlight below is
        // placed on that same index.
        SingletonMonoBehaviour<UITalkMessage>.Instance.SetChoiceGrayOut(0);
        SingletonMonoBehaviour<UITalkMessage>.Instance.SetChoiceGrayOut(2);
        SingletonMonoBehaviour<UITalkMessage>.Instance.SetChoiceGrayOut(3);
        SingletonMonoBehaviour<UITalkMessage>.Instance.SetChoiceGrayOut(4);
        SingletonMonoBehaviour<UITalkMessage>.Instance.SetChoiceGrayOut(5);

        // Waits until the choices are visible and their animation has finished, so GetButtonPos
        // returns the settled position.
        while(SingletonMonoBehaviour<UITalkMessage>.Instance.is_visible_choices == false || SingletonMonoBehaviour<UITalkMessage>.Instance.IsAnimationChoice() == true)
        {
            yield return null;
        }

        explanation_root.SetActiveArrow(true);
        explanation_root.SetActiveLine(true);
        UnityEngine.Vector3 _button_pos =  SingletonMonoBehaviour<UITalkMessage>.Instance.GetButtonPos(1);
        // The highlight size is the 600 by 94 base plus frameDetachRange on each side; for
        // example, a frameDetachRange of 10 gives 620 by 114.
        set_active_line_and_arrow(_button_pos.x, _button_pos.y, (600f + frameDetachRange * 2), (94f + frameDetachRange * 2), ArrowPosY.Up);
        // The highlight stays up until the choice list closes, which happens once the player picks
        // the one enabled choice.
        while(SingletonMonoBehaviour<UITalkMessage>.Instance.is_visible_choices == true)
        {
            yield return null;
        }

        explanation_root.SetActiveArrow(false);
        explanation_root.SetActiveLine(false);

        //クラフト画面からカテゴリ選択まで
        while(Singleton<ArmsCraftManager>.Instance.IsEndInit == false)
        {
            yield return null;
        }

        // These buttons are grayed only after the loop above sees ArmsCraftManager.IsEndInit, so
        // the craft screen has finished initializing first.
        Singleton<ArmsCraftManager>.Instance.SetButtonGrayOutCategoryAndSort();
        Singleton<ArmsCraftManager>.Instance.SetButtonGrayOutExit();

        // Changes the talking character for the craft-screen briefing before running the same
        // slide-in and talk pattern.
        _enumerator_load = set_sprite(UIExplanationRoot.ExplanationCharacter.Jj);
        while(_enumerator_load.MoveNext())
        {
            yield return null;
        }

        // Jj
        explanation_root.SetActiveTapCollision(true);
        explanation_root.SetActiveTalkCharacterImage(true);
        explanation_root.SetPositionTalkCharacterImage(characterMoveStart);
        _enumerator_move = wait_move_character_x(characterMoveStart, characterMoveFinish, characterMoveSpeed);
        while(_enumerator_move.MoveNext())
        {
            yield return null;
        }

        explanation_root.SetActiveTalk(true);
        explanation_root.SetTextTalkName(Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.CharacterName,3));

        _enumerator_talk = talk(get_text(3));
        while(_enumerator_talk.MoveNext())
        {
            yield return null;
        }
        explanation_root.SetActiveTalk(false);
        explanation_root.SetActiveTalkCharacterImage(false);
        explanation_root.SetActiveTapCollision(false);

        explanation_root.SetActiveArrow(true);
        explanation_root.SetActiveLine(true);
        {
            // Fixed screen coordinates are used here rather than a queried button position; the
            // highlight is moved three times, and each move is followed by call_action(1), (2) and
            // (3) and the matching wait_trigger.
            set_active_line_and_arrow(-500, 120, 790 + frameDetachRange*2, 122 + frameDetachRange*2, ArrowPosY.Up);

            call_action(1);

            _enumerator_wait_trigger = wait_trigger();
            while(_enumerator_wait_trigger.MoveNext())
            {
                yield return null;
            }

            //閉じるボタンアイコン
            set_active_line_and_arrow(700, -472, 390 + frameDetachRange*2, 94f + frameDetachRange*2, ArrowPosY.Up);

            call_action(2);
            
            _enumerator_wait_trigger = wait_trigger();
            while(_enumerator_wait_trigger.MoveNext())
            {
                yield return null;
            }

            // Applies gray-out index 0 to the craft confirmation window before the highlight moves
            // to the OK button.
            Singleton<ArmsCraftManager>.Instance.SetGrayOutWindowButtonConfirmCraft(0);

            //OKボタンアイコン
            set_active_line_and_arrow(250, -317, 354 + frameDetachRange*2, 94f + frameDetachRange*2, ArrowPosY.Up);

            call_action(3);
            
            _enumerator_wait_trigger = wait_trigger();
            while(_enumerator_wait_trigger.MoveNext())
            {
                yield return null;
            }
        }
        explanation_root.SetActiveArrow(false);
        explanation_root.SetActiveLine(false);

        // This last craft step runs with the arrow and line already hidden.
        call_action(4);
        _enumerator_wait_trigger = wait_trigger();
        while(_enumerator_wait_trigger.MoveNext())
        {
            yield return null;
        }

        // After hiding the craft screen, waits for the NPC conversation to end before going on.
        Singleton<ArmsCraftManager>.Instance.Hide();

        while(SingletonMonoBehaviour<UITalkMessage>.Instance.isTalking == true)
        {
            yield return null;
        }

        // Hides every UI view filter on both the common and battle managers, so only the
        // explanation UI stays on screen for the final briefing.
        SingletonMonoBehaviour<UICommonManager>.Instance.SetVisibleFilterType(false,UI_VIEW_TYPES.All);
        SingletonMonoBehaviour<UIBtlManager>.Instance.SetVisibleFilterType(false,UI_VIEW_TYPES.All);

        // Switches back to the first character, whose name is again CharacterName entry 5.
        _enumerator_load = set_sprite(UIExplanationRoot.ExplanationCharacter.karina);
        while(_enumerator_load.MoveNext())
        {
            yield return null;
        }

        explanation_root.SetActiveTapCollision(true);
        explanation_root.SetActiveTalkCharacterImage(true);
        explanation_root.SetPositionTalkCharacterImage(characterMoveStart);
        _enumerator_move = wait_move_character_x(characterMoveStart, characterMoveFinish, characterMoveSpeed);
        while(_enumerator_move.MoveNext())
        {
            yield return null;
        }

        explanation_root.SetActiveTalk(true);
        explanation_root.SetTextTalkName(Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.CharacterName,5));

        _enumerator_talk = talk(get_text(4));
        while(_enumerator_talk.MoveNext())
        {
            yield return null;
        }
        explanation_root.SetActiveTalk(false);
        explanation_root.SetActiveTalkCharacterImage(false);
        explanation_root.SetActiveTapCollision(false);

        //メニューアイコン
        explanation_root.SetActiveArrow(true);
        explanation_root.SetActiveLine(true);
        {
            UnityEngine.Vector2 _menu_icon_pos = SingletonMonoBehaviour<SubMenuManager>.Instance.GetPositionMenuIcon();
            // Uses the menu icon position reported by SubMenuManager and a fixed 186 by 152 frame
            // with no frameDetachRange margin, with the arrow centred.
            set_active_line_and_arrow(_menu_icon_pos.x, _menu_icon_pos.y, 186, 152, ArrowPosY.Center);
            //クラフトに誘導
            SingletonMonoBehaviour<SubMenuManager>.Instance.SetTutorialCraftUsable();
            // The SubMenu view is only made visible after crafting has been enabled for the
            // tutorial.
            SingletonMonoBehaviour<UICommonManager>.Instance.SetVisibleFilterType(true,UI_VIEW_TYPES.SubMenu);
            // The highlight stays on the icon until the sub menu reports that it is open.
            while (SingletonMonoBehaviour<SubMenuManager>.Instance.isOpen == false)
            {
                yield return null;
            }
            explanation_root.SetActiveArrow(false);
            explanation_root.SetActiveLine(false);

            // 閉じるボタン無効にする
            SingletonMonoBehaviour<SubMenuManager>.Instance.SetDeactiveButtonClose();
            // With the close button and menu button disabled, the player cannot leave the sub menu
            // before the steps below finish.
            SingletonMonoBehaviour<SubMenuManager>.Instance.SetMenuButtonState(false);
        }

        // Waits for the sub menu to settle before pointing at a fixed position inside it.
        while(SingletonMonoBehaviour<SubMenuManager>.Instance.IsIdle == false)
        {
            yield return null;
        }

        explanation_root.SetActiveArrow(true);
        explanation_root.SetActiveLine(true);
        set_active_line_and_arrow(294, -180, 150f + frameDetachRange*2, 150f + frameDetachRange*2, ArrowPosY.Up);

        // Waits for a message box to appear, opened by the entry highlighted above.
        while(SingletonMonoBehaviour<MessageBoxManager>.Instance.isAwake == false)
        {
            yield return null;
        }

        // Deactivates window button 0, then moves the highlight to the remaining button.
        SingletonMonoBehaviour<GeneralWindowButtonManager>.Instance.SetDeactivate(0);
        set_active_line_and_arrow(260, -190, 364f + frameDetachRange*2, 94f + frameDetachRange*2, ArrowPosY.Up);

        // The tutorial ends when the message box closes; the arrow and line are then hidden.
        while(SingletonMonoBehaviour<MessageBoxManager>.Instance.isAwake == true)
        {
            yield return null;
        }
        explanation_root.SetActiveArrow(false);
        explanation_root.SetActiveLine(false);
    }

    /// <summary>
    /// Clears the ready flag and starts the asynchronous load with kickback id 0; the result
    /// arrives in callback_load_async_marker.
    /// </summary>
    private void load_marker()
    {
        is_end_load_marker = false; 
        Singleton<ResourceManager>.Instance.LoadResourceAsync<UnityEngine.GameObject>(MARKER_PATH, 0, new System.Action<ResourceHolder, int>(callback_load_async_marker), ResourceManager.ResourceLocation.Auto);
    }

    /// <summary>
    /// A null resource returns early, so no marker is created and is_end_load_marker stays false.
    /// </summary>
    private void callback_load_async_marker(ResourceHolder _load_object, int _kickback_id)
    {
        UnityEngine.GameObject _resource = ResourceHolder.GetResource<UnityEngine.GameObject>(_load_object);
        if(_resource == null)
        {
            return;
        }

        marker = UnityEngine.GameObject.Instantiate(_resource);
        // Places the marker at a fixed world position for this tutorial.
        marker.transform.position = new UnityEngine.Vector3(-1740f, 80f, -1270f);
        is_end_load_marker = true;
    }

    /// <summary>
    /// Disables movement input, calls ResetMotion with 1f and turns off the virtual stick.
    /// </summary>
    private void player_stop()
    {
        SingletonMonoBehaviour<GameManager>.Instance.playerController.SwitchEnableControl(false);
        SingletonMonoBehaviour<GameManager>.Instance.playerController.ResetMotion(1f);
        SingletonMonoBehaviour<UIVirtualStick>.Instance.SetControllActive(false);
    }

    /// <summary>
    /// Turns input and the stick back on; it does not call ResetMotion.
    /// </summary>
    private void player_start()
    {
        SingletonMonoBehaviour<GameManager>.Instance.playerController.SwitchEnableControl(true);
        SingletonMonoBehaviour<UIVirtualStick>.Instance.SetControllActive(true);
    }

    /// <summary>
    /// Ids 1 to 4 map to text_01 to text_04; any other id returns null.
    /// </summary>
    private static string[] get_text(int _id)
    {
        switch(_id)
        {
        case 1: return text_01;
        case 2: return text_02;
        case 3: return text_03;
        case 4: return text_04;
        }
        return null;
    }
}
