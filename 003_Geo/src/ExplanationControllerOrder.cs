/// <summary>
/// Runs a shorter tutorial coroutine that briefs the player, has them talk to an NPC and then picks
/// one choice in that conversation. execute pumps the base-class enumerators with MoveNext loops
/// and polls manager singletons between steps, as the craft controller does. It differs in that the
/// battle UI setup comes after the opening briefing, choice 1 is grayed and choice 0 is
/// highlighted. A marker prefab is loaded asynchronously, and its callback sets is_end_load_marker,
/// which execute reads through is_end_load. The marker is placed at a world position of its own and
/// destroyed once a conversation begins.
/// </summary>
public class ExplanationControllerOrder : ExplanationControllerBase
{
    private const string MARKER_PATH = "Obj/Obj_008/Obj_008";
    private const string NAME_HANNE = "Hanne_wipe_01";

    private UnityEngine.GameObject marker;
    private bool is_end_load_marker; 
    
    public ExplanationControllerOrder(UIExplanationRoot _explanation_root) : base(_explanation_root)
    {
    }

    /// <summary>
    /// Two NPC messages per array, each passed as one block to talk. The strings are read once,
    /// when the static fields are initialized.
    /// </summary>
    private static string[] text_01 =
    {
        Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.NpcMessage, 38),
        Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.NpcMessage, 39),
    };

    private static string[] text_02 =
    {
        Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.NpcMessage, 40),
        Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.NpcMessage, 41),
    };

    /// <summary>
    /// Each nested enumerator is advanced one step per frame inside this coroutine, so the tutorial
    /// steps run strictly in sequence.
    /// </summary>
    protected override System.Collections.IEnumerator execute()
    {
        yield return null;

        System.Collections.IEnumerator _enumerator_move = null;
        System.Collections.IEnumerator _enumerator_talk = null;
        System.Collections.IEnumerator _enumerator_wait_trigger = null;
        System.Collections.IEnumerator _enumerator_load = null;

        explanation_root.Init();
        load_marker();
        // is_end_load only reports is_end_load_marker, which the load callback sets.
        if(is_end_load() == false)
        {
            yield return null;
        }

        _enumerator_load = set_sprite(UIExplanationRoot.ExplanationCharacter.karina);
        while(_enumerator_load.MoveNext())
        {
            yield return null;
        }

        //character序章
        explanation_root.SetActiveTalkCharacterImage(true);
        explanation_root.SetActiveTapCollision(true);
        explanation_root.SetPositionTalkCharacterImage(characterMoveStart);
        _enumerator_move = wait_move_character_x(characterMoveStart, characterMoveFinish, characterMoveSpeed);
        while(_enumerator_move.MoveNext())
        {
            yield return null;
        }

        explanation_root.SetActiveTalk(true);
        // Speaker name is CharacterName entry 5, kept for both briefings because the second one
        // does not set it again.
        explanation_root.SetTextTalkName(Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.CharacterName,5));

        _enumerator_talk = talk(get_text(1));
        while(_enumerator_talk.MoveNext())
        {
            yield return null;
        }
        explanation_root.SetActiveTalk(false);
        explanation_root.SetActiveTalkCharacterImage(false);
        explanation_root.SetActiveTapCollision(false);

        // The stick, maps and skill panels become visible only after the first briefing closes,
        // and every skill button except the talk button stays hidden.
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

        // TalkOff is tried first, with TalkOn as the fallback when the lookup returns INVALID.
        UIBtlSpritesManager.Skill _talk_button = SingletonMonoBehaviour<GameManager>.Instance.buttonConfig.actionButtons.GetSkillButton(ActionButtons.ACTION_BUTTONS.TalkOff, UIBtlSpritesManager.PageType.CITY);
        if (_talk_button == UIBtlSpritesManager.Skill.INVALID)
        {
            _talk_button = SingletonMonoBehaviour<GameManager>.Instance.buttonConfig.actionButtons.GetSkillButton(ActionButtons.ACTION_BUTTONS.TalkOn, UIBtlSpritesManager.PageType.CITY);
        }

        SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(_talk_button, true);

        //talkボタン点滅
        call_action(0);

        // Waits for the trigger that belongs to call_action(0).
        _enumerator_wait_trigger = wait_trigger();
        while(_enumerator_wait_trigger.MoveNext())
        {
            yield return null;
        }

        // Stops movement and the stick during the second briefing; player_start restores them so
        // the player can walk to the NPC.
        player_stop();

        explanation_root.SetActiveTalkCharacterImage(true);
        explanation_root.SetActiveTapCollision(true);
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
        
        // Waits until a conversation is running, then removes the marker.
        while(SingletonMonoBehaviour<UITalkMessage>.Instance.isTalking == false)
        {
            yield return null;
        }

        UnityEngine.GameObject.Destroy(marker);
        marker = null;

        // Grays out choice 1 only, so the other choices stay selectable, and the highlight goes on
        // choice 0.
        SingletonMonoBehaviour<UITalkMessage>.Instance.SetChoiceGrayOut(1);

        // GetButtonPos is read only once the choices are visible and no longer animating.
        while(SingletonMonoBehaviour<UITalkMessage>.Instance.is_visible_choices == false || SingletonMonoBehaviour<UITalkMessage>.Instance.IsAnimationChoice() == true)
        {
            yield return null;
        }

        explanation_root.SetActiveArrow(true);
        explanation_root.SetActiveLine(true);
        UnityEngine.Vector3 _button_pos =  SingletonMonoBehaviour<UITalkMessage>.Instance.GetButtonPos(0);
        // The frame is 600 by 94 plus frameDetachRange on each side, and this highlight uses
        // ArrowPosY.Center.
        set_active_line_and_arrow(_button_pos.x, _button_pos.y, (600f + frameDetachRange * 2), (94f + frameDetachRange * 2), ArrowPosY.Center);
        // The coroutine ends as soon as the choice list closes.
        while(SingletonMonoBehaviour<UITalkMessage>.Instance.is_visible_choices == true)
        {
            yield return null;
        }
    }

    private bool is_end_load()
    {
        if(is_end_load_marker == false)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Resets the flag and requests the prefab with kickback id 0; completion goes through the
    /// callback.
    /// </summary>
    private void load_marker()
    {
        is_end_load_marker = false; 
        Singleton<ResourceManager>.Instance.LoadResourceAsync<UnityEngine.GameObject>(MARKER_PATH, 0, new System.Action<ResourceHolder, int>(callback_load_async_marker), ResourceManager.ResourceLocation.Auto);
    }

    /// <summary>
    /// On a null resource the callback returns and the flag stays false; otherwise it instantiates
    /// the marker at this tutorial's position and sets the flag.
    /// </summary>
    private void callback_load_async_marker(ResourceHolder _load_object, int _kickback_id)
    {
        UnityEngine.GameObject _resource = ResourceHolder.GetResource<UnityEngine.GameObject>(_load_object);
        if(_resource == null)
        {
            return;
        }

        marker = UnityEngine.GameObject.Instantiate(_resource);
        marker.transform.position = new UnityEngine.Vector3(1809f, 180f, -2011f);
        is_end_load_marker = true;
    }

    /// <summary>
    /// Freezes input, calls ResetMotion with 1f and disables the virtual stick.
    /// </summary>
    private void player_stop()
    {
        SingletonMonoBehaviour<GameManager>.Instance.playerController.SwitchEnableControl(false);
        SingletonMonoBehaviour<GameManager>.Instance.playerController.ResetMotion(1f);
        SingletonMonoBehaviour<UIVirtualStick>.Instance.SetControllActive(false);
    }

    private void player_start()
    {
        SingletonMonoBehaviour<GameManager>.Instance.playerController.SwitchEnableControl(true);
        SingletonMonoBehaviour<UIVirtualStick>.Instance.SetControllActive(true);
    }

    /// <summary>
    /// Only ids 1 and 2 are mapped; any other id returns null.
    /// </summary>
    private static string[] get_text(int _id)
    {
        switch(_id)
        {
        case 1: return text_01;
        case 2: return text_02;
        }
        return null;
    }
}
