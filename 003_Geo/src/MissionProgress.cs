/*
 * Holds the current mission and runs it as a state machine. MissionOrder stores the master data
 * and enters the start state. From there, change_state does each state's entry work, such as
 * playing a story part, requesting field entry, hiding menus or loading the Result scene, while
 * Update checks each frame for the condition that moves it on. The event methods called through
 * MissionManager, such as InitField3D, MissionSuccess, MissionFailure, FinishCountDown and
 * ResultFinish, first check isMission and the current state, so a call in the wrong state does
 * nothing. A mission exists while missionID is non-zero and master data is set. Reaching End runs
 * mission_finish and then clears everything, listeners included.
 */
#region

using System;
using Geo.Common;
using Geo.Common.Packet;
using Geo.Common.Packet.Utility;
using UnityEngine;
using ArmsModeType = Geo.Common.GameParameter.ArmsModeType;

#endregion

/// <summary>
///     選択しているミッション情報とクリア判定を持つクラス
/// </summary>
public class MissionProgress
{
    /// <summary>
    /// On success the states run StartStoryPart, Begin, Update, CountDownSuccess, Success,
    /// FieldExit, Result, EndStoryPart, then End. On failure they run from Update to Failure,
    /// FieldExit, then End. None means idle.
    /// </summary>
    public enum MissionState
    {
        None,
        StartStoryPart,
        Begin,
        Update,
        Failure,
        CountDownSuccess,
        Success,
        FieldExit,
        Result,
        EndStoryPart,
        End
    }

    /// <summary>
    /// IncrementDeadCount reports failure at the third death: counts 1 and 2 return true, and 3
    /// returns false.
    /// </summary>
    private const int failure_dead_count = 3; //死亡しミッションを失敗する数

    private MissionState mission_state;
    private MissionMasterData mission_data;
    /// <summary>
    /// Set by MissionSuccess and read by mission_finish for the clear rank. Cleared by
    /// init_mission_parameter.
    /// </summary>
    public ResultParameter resultParameter;
    private int dead_count;
    /// <summary>
    /// Multicast listeners, added only while a mission exists and all dropped when the mission
    /// parameters are reset.
    /// </summary>
    private Action<MissionState> mission_state_change_event;

    private StoryPartPlayWithFade story_part;

    /// <summary>
    /// State entered when the field exit request answers: Result after success, End after failure.
    /// </summary>
    private MissionState reserve_field_exit_next_state;

    /// <summary>
    /// Lets Update send one exit request at a time while in FieldExit. It is reset when FieldExit
    /// is entered and when the answer arrives.
    /// </summary>
    private bool is_field_exit_requesting;

    //ミッション成功時演出用
    private readonly Vector3 MOVIE_TARGET_DIRECTION = new Vector3(100, 100, 100).normalized;  //ターゲットのどこを見るか
    private const float MOVIE_FIRST_CAMERA_DISTANCE_ENEMY = 1000;                         //最初の視点までの距離
    private const float MOVIE_LAST_CAMERA_DISTANCE_ENEMY = 500;                         //最後の視点までの距離
    private const float MOVIE_LAS_TARGET_DISTANCE_ENEMY = 100;                         //最後のターゲット注視点までの距離
    private const float MOVIE_FIRST_CAMERA_DISTANCE_PLAYER = 200;                         //最初の視点までの距離
    private const float MOVIE_LAST_CAMERA_DISTANCE_PLAYER = 300;                         //最後の視点までの距離
    private const float MOVIE_LAST_TARGET_DISTANCE_PLAYER = 50;                         //最後のターゲット注視点までの距離
    private const float MOVIE_DEFAULT_ROTATION = 30;                              //初期値からどれだけ回転するか
    private const float MOVIE_ADD_ROTATION = 50;                              //障害なし回避時どれだけ回転するか
    private const float MOVIE_ANIMATION_SEC = 5;                               //演出で掛ける時間

    /// <summary>
    /// Fade time passed to StopBGM when a mission succeeds or fails.
    /// </summary>
    private const float FADE_BGM_TIME = 1.0f;


    public MissionProgress()
    {
        this.mission_data = null;
        this.resultParameter = null;
        this.missionID = 0;
        this.mission_state = MissionState.None;
        this.dead_count = 0;
        this.mission_state_change_event = null;
        // Created once and reused for both the start and the end story part.
        // init_mission_parameter does not replace it.
        this.story_part = new StoryPartPlayWithFade();
    }

    public int missionID { get; private set; }

    public bool isMission
    {
        get
        {
            // Both parts must be set, so a missionID of 0 always means no mission.
            return (this.missionID == 0 || this.mission_data == null) ? false : true;
        }
    }

    public bool isWaitClear
    {
        get
        {
            return this.mission_state == MissionState.CountDownSuccess ? true : false;
        }
    }

    public bool isWaitStartStoryPart
    {
        get
        {
            if (!this.isMission) { return false; }

            return this.story_part.isWaitStartStoryPart;
        }
    }

    /// <summary>
    /// Refuses while a mission is running, for null data, and for data whose start spawn ID is 0,
    /// the value that Begin passes to ChangeMissionFieldRequest.
    /// </summary>
    public bool MissionOrder(MissionMasterData _mission_data, MissionState _start_state)
    {
        if (this.isMission)
        {
            return false;
        }

        if (_mission_data == null)
        {
            return false;
        }

        if (_mission_data.startPlayerSpawnID == 0)
        {
            return false;
        }

        this.missionID = _mission_data.missionID;
        this.mission_data = _mission_data;
        this.dead_count = 0;

        if (null != SingletonMonoBehaviour<GameManager>.Instance.playerController)
        {
            // ミッションの前に武装切り替え。
            SingletonMonoBehaviour<GameManager>.Instance.playerController.ChangeArmsType(ArmsModeType.Blade);
        }

        //新規ミッション開始、フィールド入場処理
        this.change_state(_start_state);

        // change_state runs before true is returned. By then a skipped or empty start story part
        // has already moved to Begin and requested field entry.
        return true;
    }

    private void init_mission_parameter()
    {
        // Returns to idle values and clears the timer and countdown UI. story_part and the field
        // exit fields are left as they are.
        this.mission_data = null;
        this.resultParameter = null;
        this.missionID = 0;
        this.mission_state_change_event = null;
        this.mission_state = MissionState.None;
        this.dead_count = 0;

        SingletonMonoBehaviour<UIBtlMissionTime>.Instance.InitTime();
        SingletonMonoBehaviour<UIBtlCountDown>.Instance.StopCountDown(); //カウントダウン非表示
    }

    /// <summary>
    ///     ミッションキャンセル
    /// </summary>
    public void MissionCancel()
    {
        this.init_mission_parameter();

        // Cancelling also ends any running tutorial, which the normal End path does not do.
        SingletonMonoBehaviour<TutorialManager>.Instance.EndTutorial();
    }

    public void ResultFinish()
    {
        if (!this.isMission)
        {
            return;
        }

        if (this.mission_state != MissionState.Result)
        {
            return;
        }

        // Completion is saved only from the Result state, before the move to the end story part.
        Singleton<ForceTutorialMission>.Instance.SaveMissionComplete(this.missionID);

        this.change_state(MissionState.EndStoryPart);
    }

    public void FinishInitalizeStoryPart()
    {
        if (!this.isMission)
        {
            return;
        }

        switch (this.mission_state)
        {
            case MissionState.StartStoryPart:
                // Entering StartStoryPart again repeats its entry work, so the skip check and
                // PlayStoryPart run a second time after the story part is initialised.
                this.change_state(MissionState.StartStoryPart);
                break;
        }
    }

    /// <summary>
    ///     ミッションに成功した時に呼び出します
    /// </summary>
    public void MissionSuccess(ResultParameter _result_parameter, int _enemy_pop_id)
    {
        if (!this.isMission)
        {
            return;
        }

        // A repeat after Success is ignored. A call during CountDownSuccess replaces the result
        // and restarts the countdown and the camera movie.
        if (this.mission_state == MissionState.Success)
        {
            return;
        }

        if (_result_parameter == null)
        {
            return;
        }

        // The timer stops at the moment success is reported.
        SingletonMonoBehaviour<UIBtlMissionTime>.Instance.Pause = true;
        this.resultParameter = _result_parameter;

        // Mission types other than the two listed keep the MissionFinish countdown.
        CountDownType _countdown_type = CountDownType.MissionFinish;

        switch (this.mission_data.missionType)
        {
            case MissionSuccessType.EnemySubjugation:
                _countdown_type = CountDownType.MissionFinish;
                break;

            case MissionSuccessType.Tutorial:
                _countdown_type = CountDownType.MissionFinishTutorial;
                break;
        }

        SingletonMonoBehaviour<UIBtlCountDown>.Instance.SetCountDownSec(_countdown_type);
        this.play_mission_success_movie(_enemy_pop_id);
        this.play_se_mission_success();
        // CountDownSuccess waits for FinishCountDown or SkipCountDown before moving on to Success.
        this.change_state(MissionState.CountDownSuccess);
    }

    /// <summary>
    ///     ミッション成功演出開始
    /// </summary>
    private void play_mission_success_movie(int _enemy_pop_id)
    {
        //ミッション成功演出生成
        Vector3 _target_point, _player_dir;
        float _first_camera_dis, _last_camera_dis, _target_dis;
        EnemyCollisionParameter _collision_param = null;
        // The enemy's lock-on point and facing frame the shot when the enemy manager exists and
        // knows the pop ID. Otherwise the player's lock-on point and forward direction are used,
        // with shorter distances.
        if (SingletonDeletableMonoBehaviour<EnemyManager>.IsEntityInstance &&
            SingletonDeletableMonoBehaviour<EnemyManager>.Instance.GetEnemyCollisionParameter(_enemy_pop_id, out _collision_param))
        {
            // 敵の視点から
            _target_point = _collision_param.lockonPosition;
            _player_dir = _collision_param.dirForward;
            _first_camera_dis = MOVIE_FIRST_CAMERA_DISTANCE_ENEMY;
            _last_camera_dis = MOVIE_LAST_CAMERA_DISTANCE_ENEMY;
            _target_dis = MOVIE_LAS_TARGET_DISTANCE_ENEMY;
        }
        else
        {
            // 自機の視点から
            _target_point = SingletonMonoBehaviour<GameManager>.Instance.playerController.lockonPosition;
            _player_dir = SingletonMonoBehaviour<GameManager>.Instance.playerController.transform.forward;
            _first_camera_dis = MOVIE_FIRST_CAMERA_DISTANCE_PLAYER;
            _last_camera_dis = MOVIE_LAST_CAMERA_DISTANCE_PLAYER;
            _target_dis = MOVIE_LAST_TARGET_DISTANCE_PLAYER;
        }
        // Zeroing y keeps the camera path level. The vector is not renormalised, so a tilted
        // forward vector scales the distances down.
        _player_dir.y = 0;
        // The look target sits _target_dis along the normalised (1,1,1) direction from the target
        // point, for example 100 units from an enemy's lock-on point.
        Vector3 _target_look = _target_point + this.MOVIE_TARGET_DIRECTION * _target_dis;

        //何にも当たらなくなるまで繰り返し
        Vector3 _first_camera_point = Vector3.zero, _last_camera_point = Vector3.zero;
        // The first try turns 30 degrees about the Y axis from the facing, and each blocked try
        // below adds 50 more.
        _player_dir = Quaternion.Euler(new Vector3(0, MOVIE_DEFAULT_ROTATION, 0)) * _player_dir;
        _first_camera_point = _target_point + _player_dir * _first_camera_dis;
        _last_camera_point = _first_camera_point + _player_dir * _last_camera_dis;
        // Up to 35 tries cast a ray from the target along the current direction, as long as the
        // last camera distance. The first clear direction sets the end point: for an enemy the
        // camera moves from 1000 to 1500 units out, for the player from 200 to 500. If every try
        // hits, the end point keeps its first direction.
        for (int _i = 0; _i < 35; _i++)
        {
            RaycastHit _hit;
            Ray _ray = new Ray(_target_point, _player_dir);
            if (!Physics.Raycast(_ray, out _hit, _last_camera_dis, Layer.MaskFromType(Layer.Type.CameraAndBulletCollision)))
            {
                _last_camera_point = _first_camera_point + _player_dir * _last_camera_dis;
                break;
            }

            _player_dir = Quaternion.Euler(new Vector3(0, MOVIE_ADD_ROTATION, 0)) * _player_dir;
            _first_camera_point = _target_point + _player_dir * _first_camera_dis;
        }

        //演出開始
        SingletonMonoBehaviour<GameManager>.Instance.playerCamera.SetMovieAnimation(
            _first_camera_point, _last_camera_point, _target_point, _target_look, 0, MOVIE_ANIMATION_SEC, 0);
        SingletonMonoBehaviour<GameManager>.Instance.playerCamera.PlayMovieMode();
    }

    /// <summary>
    ///     ミッションに失敗した時に呼び出します
    /// </summary>
    public void MissionFailure(bool _is_own_retire)
    {
        if (!this.isMission)
        {
            return;
        }

        if (this.mission_state == MissionState.Failure)
        {
            return;
        }

        // Once success is decided, failure is ignored, so a death during the success countdown
        // cannot turn it into a failure.
        if (this.mission_state == MissionState.CountDownSuccess || this.mission_state == MissionState.Success)
        {
            return;
        }

        //ミッション失敗(MSG表示&ドクロESIC等
        SingletonMonoBehaviour<UIMissionText>.Instance.RunAnimation(MissionTextType.Failure);  //ミッション失敗クロストゥエピ
        SingletonMonoBehaviour<UIBtlMissionTime>.Instance.Pause = true;
        this.play_se_mission_failure(_is_own_retire);   //ミッション終了SE
        this.change_state(MissionState.Failure);
    }

    /// <summary>
    ///     カウントダウンが終了した時に呼び出します
    /// </summary>
    public void FinishCountDown()
    {
        if (!this.isMission)
        {
            return;
        }

        // Only CountDownSuccess leads on to Success, so a second call after the state has moved on
        // does nothing.
        if (this.mission_state != MissionState.CountDownSuccess)
        {
            return;
        }

        //ミッション成功(MSG表示＆ドクロESIC等
        SingletonMonoBehaviour<GameManager>.Instance.playerCamera.StopMovieMode(); //演出終了
        SingletonMonoBehaviour<UIMissionText>.Instance.RunAnimation(MissionTextType.Success);  //ミッション成功クロストゥエピ
        this.change_state(MissionState.Success);
    }

    /// <summary>
    ///     カウントダウンをスキップする時に呼び出します
    /// </summary>
    public void SkipCountDown()
    {
        if (!this.isMission)
        {
            return;
        }

        if (this.mission_state != MissionState.CountDownSuccess)
        {
            return;
        }

        //終了
        SingletonMonoBehaviour<UIBtlCountDown>.Instance.StopCountDown(); //カウントダウン非表示
        // Hides the countdown first, then takes the same path as a countdown that ran out.
        this.FinishCountDown();
    }

    private void mission_finish()
    {
        // Rank S is the fallback when no result was stored, as on a failure with no earlier
        // success.
        Geo.Common.GameParameter.MissionRank _rank = Geo.Common.GameParameter.MissionRank.S;
        if (this.resultParameter != null)
        {
            _rank = this.resultParameter.clearRank;
        }

        Singleton<MissionDataManager>.Instance.NextEnableMission(new MissionEnableData(this.missionID, _rank, false));

        //MENUへ
        if ( ! SingletonMonoBehaviour<TutorialManager>.Instance.isTutorialRunning )
        {
            // While a tutorial runs, the change to the Briefing scene is skipped.
            SingletonMonoBehaviour<SceneManager>.Instance.ChangeScene( Scenes.Briefing, SceneManager.ChangeType.Normal );
        }
    }

    /// <summary>
    /// Does the entry work for _state, then stores the state and notifies listeners. A state that
    /// forwards to another, such as StartStoryPart to Begin or EndStoryPart to End, returns early,
    /// so only the final state is stored and reported.
    /// </summary>
    private void change_state(MissionState _state)
    {
        // Without a mission nothing changes. init_mission_parameter sets the idle state directly
        // instead.
        if (!this.isMission)
        {
            return;
        }

        switch (_state)
        {
            case MissionState.StartStoryPart:

                // Skipping or a start story ID of zero jumps to Begin, so Begin's field request
                // happens inside this call.
                if (SingletonMonoBehaviour<MissionManager>.Instance.isSkipStoryPartAfterOrderMission)
                {
                    this.change_state(MissionState.Begin);
                    return;
                }

                if (this.mission_data.startStoryPartID > 0)
                {
                    this.story_part.PlayStoryPart(this.mission_data.startStoryPartID);
                }
                else
                {
                    this.change_state(MissionState.Begin);
                    return;
                }

                break;

            case MissionState.Begin:
                SingletonMonoBehaviour<MissionManager>.Instance.ChangeMissionFieldRequest((FieldPlayerSpawnID)this.mission_data.startPlayerSpawnID,
                    false); //フィールド入場開始

                break;

            case MissionState.Failure:
            case MissionState.Success:

                // Entering either outcome hides the submenu UI and cancels any open message box.
                SingletonMonoBehaviour<UICommonManager>.Instance.SetVisibleFilterType(false, UI_VIEW_TYPES.SubMenu);
                SingletonMonoBehaviour<MessageBoxManager>.Instance.Cancel();

                break;

            case MissionState.Result:

                SingletonMonoBehaviour<SceneManager>.Instance.ChangeScene(Scenes.Result, SceneManager.ChangeType.Normal);

                break;

            case MissionState.EndStoryPart:

                if (SingletonMonoBehaviour<MissionManager>.Instance.isSkipStoryPartAfterOrderMission)
                {
                    this.change_state(MissionState.End);
                    return;
                }

                // With a story part, the state stays EndStoryPart until Update sees it end and
                // moves to End.
                if (this.mission_data.endStoryPartID > 0)
                {
                    this.story_part.PlayStoryPart(this.mission_data.endStoryPartID);
                }
                else
                {
                    this.change_state(MissionState.End);
                    return;
                }

                break;
        }

        // The state is assigned after the entry work, so code run by that work still sees the
        // previous state.
        this.mission_state = _state;

        if (this.mission_state_change_event != null)
        {
            this.mission_state_change_event(this.mission_state);
        }
    }

    private void change_field_exit_state(MissionState _field_exit_next_state)
    {
        // FieldExit is refused as the next state, because the exit callback would enter FieldExit
        // again and send another request.
        if (_field_exit_next_state == MissionState.FieldExit)
        {
            return;
        }

        this.reserve_field_exit_next_state = _field_exit_next_state;
        // Clearing the guard lets Update send the exit request on the first FieldExit frame.
        this.is_field_exit_requesting = false;
        this.change_state(MissionState.FieldExit);
    }

    private void callback_go_to_main_menu(bool _bis_time_out, bool _bis_success, int _result_code)
    {
        SingletonMonoBehaviour<SceneManager>.Instance.ChangeScene(Scenes.Briefing, SceneManager.ChangeType.Normal);
    }

    //初期化
    public void InitField3D()
    {
        if (!this.isMission)
        {
            return;
        }

        // Only acts after Begin, so a field that initialises at any other time leaves the mission
        // untouched.
        if (this.mission_state != MissionState.Begin)
        {
            return;
        }


        switch (this.mission_data.missionType)
        {
            case MissionSuccessType.EnemySubjugation:
                break;

            case MissionSuccessType.Tutorial:
                SingletonMonoBehaviour<TutorialManager>.Instance.BeginTutorial(TutorialManager.GetTutorialId(this.missionID));
                break;
        }

        SingletonDeletableMonoBehaviour<FieldManager>.Instance.ChangeSkillPanels(); //スキルパネル切り替え

        // The time limit in the master data is in minutes. progress_response_callback also sets a
        // total, in seconds, from the server response.
        SingletonMonoBehaviour<UIBtlMissionTime>.Instance.SetMissionTimeTotalMinute(this.mission_data.timeLimitMinute);

        this.change_state(MissionState.Update);
    }

    /// <summary>
    /// MissionManager calls this every frame. Each case waits on a UI, camera, network or story
    /// condition, while states with no case here, such as Begin and Result, wait for an outside
    /// call.
    /// </summary>
    public void Update()
    {
        switch (this.mission_state)
        {
            case MissionState.Update:
                //ミッション開始演出(クロストゥエピ)
                if (SingletonMonoBehaviour<UIMissionText>.Instance.isFinishedAnimation) //クロストゥエピ演出終了待ち
                {
                    // Resets the start text after it finishes. The state stays Update until
                    // success or failure is reported.
                    SingletonMonoBehaviour<UIMissionText>.Instance.InitAnimationMission();
                }
                break;

            case MissionState.CountDownSuccess:
                // Stops the movie when it ends, while the state keeps waiting for the countdown.
                if (SingletonMonoBehaviour<GameManager>.Instance.playerCamera.IsFinishedMovie())
                {
                    SingletonMonoBehaviour<GameManager>.Instance.playerCamera.StopMovieMode(); //演出終了
                }

                break;

            case MissionState.Success:
                if (this.resultParameter == null)
                {
                    break;
                }

                //ミッション成功演出(クロストゥエピ)
                if (SingletonMonoBehaviour<UIMissionText>.Instance.isFinishedAnimation) //文字演出終了待ち
                {
                    SingletonMonoBehaviour<UIMissionText>.Instance.InitAnimationMission();
                    // The field is exited before the Result scene loads. The state becomes
                    // FieldExit at once, so the review notice below is sent once per clear.
                    this.change_field_exit_state(MissionState.Result); // フィールド退出 -> リザルト
                    SingletonMonoBehaviour<ReviewInducingManager>.Instance.NotifyMissionClear();
                }

                break;

            case MissionState.Failure:
                //ミッション失敗演出(クロストゥエピ
                if (SingletonMonoBehaviour<UIMissionText>.Instance.isFinishedAnimation) //文字演出終了待ち
                {
                    SingletonMonoBehaviour<UIMissionText>.Instance.InitAnimationMission();
                    // Failure skips Result and the end story part and goes straight to End after
                    // the field exit.
                    this.change_field_exit_state(MissionState.End); // フィールド退出終了
                }

                break;

            case MissionState.FieldExit:
                //フィールド退出
                if (!SingletonMonoBehaviour<NetworkManager>.Instance.isReloginState && !this.is_field_exit_requesting)
                {
                    // Sent once while in FieldExit, until the callback changes the state;
                    // the next state is applied even when exit fails.
                    this.is_field_exit_requesting = true;
                    SingletonMonoBehaviour<NetworkManager>.Instance.SendRequestFieldExit(false, (bool _is_success) =>
                    {
                        this.is_field_exit_requesting = false;
                        this.change_state(this.reserve_field_exit_next_state);
                    });
                }

                break;

            case MissionState.StartStoryPart:

                this.story_part.Update();

                // Waits while the network is relogging, so Begin's field request is not made
                // during a relogin.
                if (this.story_part.isEnd && !SingletonMonoBehaviour<NetworkManager>.Instance.isReloginState)
                {
                    this.change_state(MissionState.Begin);
                }

                break;

            case MissionState.EndStoryPart:

                this.story_part.Update();

                // Same relogin wait before End.
                if (this.story_part.isEnd && !SingletonMonoBehaviour<NetworkManager>.Instance.isReloginState)
                {
                    this.change_state(MissionState.End);
                }

                break;

            case MissionState.End:

                //ミッション終了
                this.mission_finish();
                // mission_finish runs first because it reads missionID and resultParameter, which
                // the reset clears. The state then becomes None, so End is handled once.
                this.init_mission_parameter();
                break;
        }
    }

    /// <summary>
    ///     死亡回数をインクリメントして、失敗であるかどうか判定
    /// </summary>
    /// <returns>続行中であるか</returns>
    public bool IncrementDeadCount()
    {
        if (!this.isMission)
        {
            // Outside a mission, deaths never count toward failure.
            return true;
        }

        ++this.dead_count;
        // The count is not reset here: it keeps rising past 3, and every later call returns false
        // until a new order.
        if (this.dead_count >= failure_dead_count)
        {
            return false; //失敗
        }
        return true;
    }

    public static ResultParameter CreateResultParameter(MissionResultParameter _parameter, IRewardDataPacket _break_reward,
        int _random_rewards_count, int _reward_fc)
    {
        // A null mission parameter gives an empty result without reading the other arguments.
        if (_parameter == null)
        {
            return new ResultParameter();
        }

        return create_result_parameter(_parameter, _break_reward, _random_rewards_count, _reward_fc);
    }

    private static ResultParameter create_result_parameter(MissionResultParameter _parameter, IRewardDataPacket _break_reward,
        int _random_rewards_count, int _reward_fc)
    {
        var _result_parameter = new ResultParameter();
        // The clear time is cast to int before it is passed to SetRankData.
        _result_parameter.SetRankData((int)_parameter.ClearTimeSec, _parameter.EatingCount, _parameter.AragamiBulletsSend, _parameter.AragamiBulletsReceive,
            _parameter.EnrichedBulletHitCount, _parameter.LinkAidCount, _parameter.DeadCount, _parameter.MissionResultRank);
        _result_parameter.SetCommonData(_reward_fc);

        // _break_reward is read without a null check, so callers must pass one.
        foreach (IRewardDataElement _data in _break_reward.GetRewardData())
        {
            _result_parameter.AddBreakRewardItem(new ResultParameter.ResultItemData(_data.ItemId, _data.Count));
        }

        // For example, a count of 3 adds three identical entries of item 0 and count 1, while zero
        // or a negative count adds none.
        for (var _i = 0; _i < _random_rewards_count; ++_i)
        {
            // ダミーデータのrandomrewardDataの作り方(-1を返すとリザルトで選択できない状態になるため0の場合にはこのダミーデータを入れる)
            _result_parameter.AddMissionRewardItem(new ResultParameter.ResultItemData(0, 1));
        }

        return _result_parameter;
    }

    /// <summary>
    ///     ミッションの状態が更新された時に呼び出すイベント項目を追加します
    /// </summary>
    public void AddStateChangeEvent(Action<MissionState> _add_event)
    {
        // Listeners can be added only while a mission exists, and they are dropped when it ends,
        // so they must be added again for each mission.
        if (!this.isMission)
        {
            return;
        }

        this.mission_state_change_event += _add_event;
    }

    /// <summary>
    ///     ミッションの状態が更新された時に呼び出すイベント項目を削除します
    /// </summary>
    public void RemoveStateChangeEvent(Action<MissionState> _remove_event)
    {
        //　親にまだイベント追加されていない時はスル―する
        if (this.mission_state_change_event == null)
        {
            return;
        }

        this.mission_state_change_event -= _remove_event;
    }

    private void play_se_mission_success()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.StopBGM( FADE_BGM_TIME, true );
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_BTL_MISSION_OK);
    }

    private void play_se_mission_failure(bool _is_own_retire)
    {
        SingletonMonoBehaviour<SoundManager>.Instance.StopBGM( FADE_BGM_TIME, true );
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_BTL_MISSION_NG);
        // Unlike success, failure also plays a system voice through the player controller: the
        // retire voice when the player retired, otherwise the failure voice.
        SystemVoiceId _voice_id = _is_own_retire ? SystemVoiceId.MissionRetire : SystemVoiceId.MissionFaile;
        SingletonMonoBehaviour<GameManager>.Instance.playerController.PlaySystemVoice(_voice_id);
    }
}
