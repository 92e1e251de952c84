/*
 * Runs the tutorial for mission 103 as a state machine. It preloads voices, waits for the mission
 * intro text animation to start and finish, then shows a navigation message. When the mission
 * reports End, it either ends at once or moves the player to another spawn, opens the shop NPC's
 * talk, plays a story part and calls ChangeToMainMenuWithFieldExit. Update polls the current
 * state's condition every frame, while the mission state callback registered in Begin moves the
 * state on from WaitMissionEnd. set_state runs each state's entry work once, and some states chain
 * straight into the next.
 */
using Geo;
using Geo.Common;
using System.Collections.Generic;

public class Tutorial_04 : TutorialBase
{
    public const int MISSION_ID = 103;
    private const int SHOP_NPC_ID = 11;
    private const string NPC_IMAGE_NAME = "Dorothy_normal";
    private const int STORY_PART_ID = 9;
    private const int BEGIN_NAVIGATION_GROUP_ID = 4;
    private const FieldPlayerSpawnID MISSION_NEXT_PLAYER_SPAWN_ID = FieldPlayerSpawnID.sp_2002;
    private const int TUTORIAL_TEXT_GROUP_ID_BEGIN = 9;
    private const int TUTORIAL_TEXT_GROUP_ID_EXPLANATION = 11;

    /// <summary>
    /// Listed in the order the tutorial normally passes through them; Begin and Message01 move on
    /// inside set_state at once, so Update never sees them.
    /// </summary>
    private enum TUTORIAL_04_STATE
    {
        Loading,
        Begin,
        WaitMissionBeginText,
        WaitMissionBeginTextFinish,
        Message01,
        WaitMissionEnd,
        WaitBeginShop,
        Shop,
        ShopShow,          //ショップを表示。(シーン遷移しない)
        StoryPart,        //ストーリーパートを再生。
        End,              //チュートリアル終了。
    };

    /// <summary>
    /// Created up front but only started when StoryPart is entered; update_story_part ticks it
    /// after that.
    /// </summary>
    private StoryPartPlayWithFade story_part;

    private TUTORIAL_04_STATE tutorial_state;

    public Tutorial_04()
    {
        story_part = new StoryPartPlayWithFade();
        // Entering Loading here starts voice loading at construction, so the first Update already
        // polls IsEndLoadVoice.
        this.set_state(TUTORIAL_04_STATE.Loading);
    }

    protected override int[] GetNavigationGroupId()
    {
        // The single navigation group, the same one set_navigation_message adds messages to.
        return (new int[] { BEGIN_NAVIGATION_GROUP_ID });
    }

    private void set_state(TUTORIAL_04_STATE _next_state)
    {
        this.tutorial_state = _next_state;
        switch (_next_state)
        {
            case TUTORIAL_04_STATE.Loading:
                     // Voice IDs must be registered before LoadVoice is called.
                     this.AddVoiceIds(this.create_array_voice_ids());
                    this.LoadVoice();
                break;
            case TUTORIAL_04_STATE.Begin:
                    // Registered only after voices finish loading, so mission state changes during
                    // Loading are not seen; it is removed again in End and on Failure.
                    MissionManager.Instance.AddMissionChangeStateEvent(this.on_mission_change_state_event);
                    this.set_state(TUTORIAL_04_STATE.WaitMissionBeginText);                    
                break;
            case TUTORIAL_04_STATE.Message01:
                // Shows message 1 of navigation group 4, then waits for mission events, since
                // update_wait_mission_end does nothing.
                set_navigation_message(1);
                set_state(TUTORIAL_04_STATE.WaitMissionEnd);
                break;
            case TUTORIAL_04_STATE.WaitMissionEnd:
                break;
            case TUTORIAL_04_STATE.Shop:
                break;
            case TUTORIAL_04_STATE.ShopShow:
                {
                    // Takes the name with ID 2 from the CharacterName category and the talk texts
                    // of NPC 11, which is the same talk group whose voices create_array_voice_ids
                    // loaded.
                    string name = Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.CharacterName, 2);
                    NpcText[] textArray = Singleton<TextDataManager>.Instance.GetNpcTexts(NpcTextCategory.Talk, SHOP_NPC_ID);
                    UITalkMessage.Instance.ContinueTalkWithHide();
                    UITalkMessage.Instance.SetCharacterImage(NPC_IMAGE_NAME, TalkCharacterImage.PositionType.Right);
			        UITalkMessage.Instance.SetTalkData(new TalkData(SHOP_NPC_ID, name, textArray, null));
                }
                break;
            case TUTORIAL_04_STATE.StoryPart:
                this.story_part.PlayStoryPart(STORY_PART_ID);
                break;
            case TUTORIAL_04_STATE.End:
                // The callback is removed before EndTutorial, so no later mission state change
                // reaches this object.
                SceneManager.Instance.ChangeToMainMenuWithFieldExit();
                MissionManager.Instance.RemoveMissionChangeStateEvent(this.on_mission_change_state_event);
                EndTutorial();
                break;
            default:
                break;
        }
    }

    public override void Update()
    {
        // Begin, Message01 and End do their work on entry in set_state and have no per-frame case
        // here.
        switch (this.tutorial_state)
        {
            case TUTORIAL_04_STATE.Loading:
                if (this.IsEndLoadVoice())
                {
                    this.set_state(TUTORIAL_04_STATE.Begin);
                }
                break;
            case TUTORIAL_04_STATE.WaitMissionBeginText:
                this.update_wait_mission_begin_text();
                break;
            case TUTORIAL_04_STATE.WaitMissionBeginTextFinish:
                this.update_wait_mission_begin_text_finish();
                break;
            case TUTORIAL_04_STATE.WaitMissionEnd:
                this.update_wait_mission_end();
                break;
            case TUTORIAL_04_STATE.WaitBeginShop:
                this.update_wait_begin_shop();
                break;
            case TUTORIAL_04_STATE.Shop:
                this.update_shop();
                break;
            case TUTORIAL_04_STATE.ShopShow:
                this.update_shop_show();
                break;
            case TUTORIAL_04_STATE.StoryPart:
                this.update_story_part();
                break;
            default:
                break;
        }
    }

    private int[] create_array_voice_ids()
    {
        // Texts of group 9 come first, then those of group 11; e.g. 3 opening lines and 2
        // explanation lines give a 5-entry array, and a voice ID that repeats is kept twice.
        List<int> list = new List<int>();
        NpcText[] beginTalk = Singleton<TextDataManager>.Instance.GetNpcTexts(NpcTextCategory.Talk, TUTORIAL_TEXT_GROUP_ID_BEGIN);
        NpcText[] shopTalk = Singleton<TextDataManager>.Instance.GetNpcTexts(NpcTextCategory.Talk, TUTORIAL_TEXT_GROUP_ID_EXPLANATION);

        foreach (var it in beginTalk)
        {
            list.Add(it.VoiceId);
        }
        foreach (var it in shopTalk)
        {
            list.Add(it.VoiceId);
        }
        return list.ToArray();
    }

    private void update_wait_mission_begin_text()
    {
        // First waits until isFinishedAnimation is false, meaning the intro animation is playing,
        // and only then waits for true; checking for true alone could pass at once if the flag was
        // still true before the intro began.
        if (SingletonMonoBehaviour<UIMissionText>.Instance.isFinishedAnimation == false)
        {
            this.set_state(TUTORIAL_04_STATE.WaitMissionBeginTextFinish);
        }
    }

    private void update_wait_mission_begin_text_finish()
    {
        if (SingletonMonoBehaviour<UIMissionText>.Instance.isFinishedAnimation == true)
        {
            this.set_state(TUTORIAL_04_STATE.Message01);
        }
    }

    private void update_wait_mission_end()
    {
    }

    private void update_wait_begin_shop()
    {
        // Waits across the field change requested in the mission callback until a 3D field is
        // current.
        if (SingletonMonoBehaviour<SceneManager>.Instance.isCurrentField3D() == false)
        {
            return;
        }

        // Both camera rotation axes are frozen from here on, even on frames where the later checks
        // still return early.
        if (SingletonMonoBehaviour<GameManager>.Instance.playerCamera.IsFreezeRotY == false)
        {
            SingletonMonoBehaviour<GameManager>.Instance.playerCamera.IsFreezeRotY = true;
        }
        if (SingletonMonoBehaviour<GameManager>.Instance.playerCamera.IsFreezeRotX == false)
        {
            SingletonMonoBehaviour<GameManager>.Instance.playerCamera.IsFreezeRotX = true;
        }

        // Nothing after this runs until a TalkManager instance exists.
        if (TalkManager.IsEntityInstance == false)
        {
            return;
        }

        // Battle and common UI are hidden again on every frame spent waiting for the scene to
        // become idle.
        SingletonMonoBehaviour<UIBtlManager>.Instance.Visible = false;
        SingletonMonoBehaviour<UICommonManager>.Instance.Visible = false;

        if (SingletonMonoBehaviour<SceneManager>.Instance.isIdle == false)
        {
            return;
        }
        // Talk mode with NPC 11 is requested only once, after the scene is idle; Shop then waits
        // for the shop menu to show.
        SingletonDeletableMonoBehaviour<TalkManager>.Instance.SetTalkMode(SHOP_NPC_ID);
        this.set_state(TUTORIAL_04_STATE.Shop);
    }

    private void update_shop()
    {
        if (SingletonMonoBehaviour<ShopMenuManager>.Instance.isShow == false)
        {
            return;
        }
        this.set_state(TUTORIAL_04_STATE.ShopShow);
    }

    private void update_shop_show()
    {
        // Waits for the conversation set up on entry to ShopShow to finish.
        if (SingletonMonoBehaviour<UITalkMessage>.Instance.isTalking)
        {
            return;
        }
        // Hides the UI again just before the story part plays.
        SingletonMonoBehaviour<UICommonManager>.Instance.Visible = false;
        SingletonMonoBehaviour<UIBtlManager>.Instance.Visible = false;
        this.set_state(TUTORIAL_04_STATE.StoryPart);
    }
    private void update_story_part()
    {
        // The story part is ticked before its end flag is read, so an end reached by this tick
        // counts on the same frame.
        this.story_part.Update();
        if (this.story_part.isEnd == false)
        {
            return;
        }

        // End, which changes scene, is held back while the network reports a relogin state.
        if (NetworkManager.Instance.isReloginState)
        {
            return;
        }
        this.set_state(TUTORIAL_04_STATE.End);
    }

    /// <summary>
    /// ミッションステートが変更された時を受け取ります。
    /// </summary>
    /// <param name="_mission_state"></param>
    private void on_mission_change_state_event(MissionProgress.MissionState _mission_state)
    {
        switch (_mission_state)
        {
            // Begin is accepted and ignored.
            case MissionProgress.MissionState.Begin:
                break;
            case MissionProgress.MissionState.Failure:
                // On failure the tutorial ends without the shop or story part, and no field or
                // scene change is requested here.
                MissionManager.Instance.RemoveMissionChangeStateEvent(this.on_mission_change_state_event);
                EndTutorial();
                break;
            case MissionProgress.MissionState.End:
                //ミッションが終了したらショップに移行します。
                if (MissionManager.Instance.isSkipStoryPartAfterOrderMission)
                {
                    // With the story part skipped, the tutorial goes straight to End and its main
                    // menu change.
                    this.set_state(TUTORIAL_04_STATE.End);
                }
                else
                {
                    // Moves the player to spawn sp_2002, where update_wait_begin_shop waits for
                    // the 3D field.
                    MissionManager.Instance.ChangeMissionFieldRequest(MISSION_NEXT_PLAYER_SPAWN_ID, true);
                    this.set_state(TUTORIAL_04_STATE.WaitBeginShop);
                }
                break;
            default:
                break;
        }
    }

    private void clear_navigation_message()
    {
        SingletonMonoBehaviour<UIBtlNavigationWindow>.Instance.ClearNavigation();
    }

    private void set_navigation_message(int _state_id)
    {
        SingletonMonoBehaviour<UIBtlNavigationWindow>.Instance.AddNavigation(BEGIN_NAVIGATION_GROUP_ID, _state_id, false);
    }

    public override void OnFinalizeTutorial()
    {
        // Clears the navigation added in Message01 and unloads the voices loaded at construction.
        this.clear_navigation_message();
        this.UnloadVoice();
    }
}
