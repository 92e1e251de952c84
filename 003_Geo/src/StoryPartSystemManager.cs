using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class StoryPartSystemManager : SingletonDeletableMonoBehaviour<StoryPartSystemManager>, IWindow
{
    /// <summary>
    /// story初期化終了時に呼ばれるdelegate
    /// </summary>
    /// <param name="_is_success">成否</param>
    public delegate void StoryPartInitializeCallback(bool _is_success);

    /// <summary>
    /// story終了時に呼ばれるdelegate
    /// </summary>
    public delegate void StoryPartFinalizeCallback();

    /// <summary>
    /// 待機理由。これが現在の待機理由になる。
    /// </summary>
    private enum WaitReason
    {
        NonWait,        // 待機していない
        AnimationEnd,   // アニメーションの終了待ち
        PlayerCommand,  // プレイヤー操作待ち
        PastTime,       // 時間の経過待ち
        PlayerSelect,   // プレイヤーの選択待ち
        Title,          // タイトル演出待ち
        Exit,           // 終了待機
    }

    /// <summary>
    /// voice再生リスト用IdSet
    /// </summary>
    private class VoiceIdSet
    {
        public VoiceIdSet(int _male_id, int _female_id)
        {
            this.maleId = _male_id;
            this.femaleId = _female_id;
        }

        /// <summary>
        /// 男性ID
        /// </summary>
        public int maleId { get; private set; }

        /// <summary>
        /// 女性ID
        /// </summary>
        public int femaleId { get; private set; }
    }

    private StoryPartResourceHolder resource_holder = new StoryPartResourceHolder();        // リソース管理用
    private StoryPartUIController ui_controller = new StoryPartUIController();              // UI操作用

    private WaitReason wait_reason;                                         // 待機しているときに、どういう理由で待機しているのか
    private StoryPartCommandData[] a_part_data;                             // コマンドリスト
    private StoryPartFinalizeCallback finalize_callback;                    // 終了コールバック

    private Dictionary<string, int> dic_marker = new Dictionary<string, int>(); // マーカー名と配列インデックスのディクショナリ

    private List<VoiceIdSet> list_voice_set = new List<VoiceIdSet>(); //使用するvoiceIdリスト
    private List<int> list_use_se = new List<int>();                  //使用するSEリスト

    private int current_index;      // 現在のコマンドインデックス
    private float command_delay_time;   // コマンドの待ち時間
    private bool is_started;        // ストーリー処理を開始しているか
    private float delay_elapsed_time;   // コマンドの時間経過までの時間

    private bool is_end_initialize = false;  // 初期化終了フラグ
    private bool skip_flg = false;

    private int current_story_id = 0;

    /// <summary>
    /// ウィンドウのフォーカスが当たっているかどうか。
    /// </summary>
    public bool IsEnableControll
    {
        get{ return this.is_started; }
    }

    /// <summary>
    /// フォーカスの優先度
    /// </summary>
    public WindowPriority Priority
    {
        get { return WindowPriority.StoryPart; }
    }

    /// <summary>
    /// エスケープ押下時の挙動
    /// </summary>
    public void OnEscape()
    {
    }

    /// <summary>
    /// システムを起動しているかどうかの取得
    /// </summary>
    public bool isStarted
    {
        get { return this.is_started; }
    }

    /// <summary>
    /// システムがストーリーを終了しているか
    /// </summary>
    public bool isFinish
    {
        get
        {
            if (this.is_end_initialize)
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Awake
    /// </summary>
    private void Awake()
    {
        this.SetParent("GameManager");
    }

    /// <summary>
    /// 待機理由に応じた毎フレームの処理
    /// </summary>
    private void Update()
    {
        if (!this.is_end_initialize)
        {
            return;
        }

        switch (this.wait_reason)
        {
            // 待機せず進める
            case StoryPartSystemManager.WaitReason.NonWait:
                this.func_story_data();
                break;

            // アニメーションの終了待ち
            case StoryPartSystemManager.WaitReason.AnimationEnd:
                this.wait_animation_end();
                break;

            // プレイヤーコマンド入力待ち
            case StoryPartSystemManager.WaitReason.PlayerCommand:
                this.wait_player_commnad();
                break;

            // 時間の経過待ち
            case StoryPartSystemManager.WaitReason.PastTime:
                this.wait_past_time();
                break;

            // プレイヤーの選択待ち
            case StoryPartSystemManager.WaitReason.PlayerSelect:
                break;

            // タイトル演出
            case StoryPartSystemManager.WaitReason.Title:
                this.wait_title();
                break;

            // 終了待機
            case StoryPartSystemManager.WaitReason.Exit:
                this.finalize();
                break;

            default:
                break;
        }
    }


    /// <summary>
    /// ストーリーの進行。一部のコマンドを除いては待機しない
    /// </summary>
    void func_story_data()
    {
        while (true)
        {
            if (this.current_index >= this.a_part_data.Length)
            {
                this.wait_reason = WaitReason.Exit;
                break;
            }

            this.wait_reason = this.order_data(this.a_part_data[this.current_index]);

            // 待機理由が変わった場合、もしくは終了のときループ抜け
            if (this.wait_reason != WaitReason.NonWait)
            {
                break;
            }

            // コマンドを進める
            this.current_index++;
        }
    }

    /// <summary>
    /// 命令。命令に従ってUI操作等を行う
    /// 命令によってreturnで待機するか待機しないかが異なるため、全てのcase文で
    /// returnすること
    /// </summary>
    /// <param name="_data">read対象のパースデータ</param>
    /// <returns>処理の後、待機状態に移行するか</returns>
    private WaitReason order_data(StoryPartCommandData _data)
    {
        StoryPartCommand command = _data.GetCommand();
        switch (command)
        {
            // ストーリー終了
            case StoryPartCommand.EXIT:
                return StoryPartSystemManager.WaitReason.Exit;

            // アニメーションの終了待ち
            case StoryPartCommand.WAITANIMATION:
                this.ui_controller.ExecuteAnimationOrder();
                return StoryPartSystemManager.WaitReason.AnimationEnd;

            // ウェイト
            case StoryPartCommand.WAIT:
                this.ui_controller.ExecuteAnimationOrder();
                float wait_time = this.convert_to_float(_data.Argument_1);

                // 0秒指定の場合プレイヤーの入力を待機する
                if (wait_time <= 0f)
                {
                    return StoryPartSystemManager.WaitReason.PlayerCommand;
                }

                this.command_delay_time = wait_time;
                this.delay_elapsed_time = 0f;

                return StoryPartSystemManager.WaitReason.PastTime;

            // マーカー。これ自体は何も命令しない
            case StoryPartCommand.MARKER:
                return StoryPartSystemManager.WaitReason.NonWait;

            // 指定したマーカー行へジャンプする
            case StoryPartCommand.JUMP:
                this.jump_target_ladel(_data.Argument_1);
                return StoryPartSystemManager.WaitReason.NonWait;

            // 音の再生（SE）
            case StoryPartCommand.PLAYSE:
                if (!this.skip_flg)
                {
                    int se_id = this.convert_to_int(_data.Argument_1);
                    SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(se_id);
                }

                return StoryPartSystemManager.WaitReason.NonWait;

            // 音の再生（BGM）
            case StoryPartCommand.PLAYBGM:
                int bgm_id = this.convert_to_int(_data.Argument_1);
                float bgm_range = this.convert_to_float(_data.Argument_2);
                SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM(bgm_id, bgm_range);

                return StoryPartSystemManager.WaitReason.NonWait;

            // 音の停止（BGM）
            case StoryPartCommand.STOPBGM:
                float fade_time = this.convert_to_float(_data.Argument_1);
                SingletonMonoBehaviour<SoundManager>.Instance.StopBGM(fade_time, false);
                return StoryPartSystemManager.WaitReason.NonWait;

            // BGMのフェード
            case StoryPartCommand.FADEBGM:
                StoryPartSoundFade fade_mode = this.convert_to_enum<StoryPartSoundFade>(_data.Argument_1);
                switch (fade_mode)
                {
                    case StoryPartSoundFade.IN:
                        SingletonMonoBehaviour<SoundManager>.Instance.ReplayBGM();
                        break;
                    case StoryPartSoundFade.OUT:
                        SingletonMonoBehaviour<SoundManager>.Instance.PauseBGM();
                        break;
                    default:
                        break;
                }
                return StoryPartSystemManager.WaitReason.NonWait;

            // 音の再生（VOICE）
            case StoryPartCommand.PLAYVOICE:
                if (!this.skip_flg)
                {
                    int man_id = this.convert_to_int(_data.Argument_1);
                    int woman_id = this.convert_to_int(_data.Argument_2);
                    SingletonMonoBehaviour<SoundManager>.Instance.Play2dVoice(man_id, woman_id);
                }

                return StoryPartSystemManager.WaitReason.NonWait;

            // 音の再生（EFFECT）
            case StoryPartCommand.PLAYEFFECT:
                return StoryPartSystemManager.WaitReason.NonWait;

            // タイトル演出開始
            case StoryPartCommand.TITLE:
                string title = this.resource_holder.GetScenarioText(this.convert_to_int(_data.Argument_1));
                string franchise = this.resource_holder.GetScenarioText(this.convert_to_int(_data.Argument_2));
                this.ui_controller.StartTitle(title, franchise);

                return StoryPartSystemManager.WaitReason.Title;

            // プレイヤーの選択
            case StoryPartCommand.SELECT:
                // 選択は再生で待たない
                this.ui_controller.ExecuteAnimationOrder();
                this.ui_controller.ForceAnimationEnd();

                create_select(_data);
                if (this.wait_reason == StoryPartSystemManager.WaitReason.Exit)
                {
                    return StoryPartSystemManager.WaitReason.Exit;
                }
                return StoryPartSystemManager.WaitReason.PlayerSelect;

            // 背景画像の表示
            case StoryPartCommand.SETIMAGE:
                int image_id = this.convert_to_int(_data.Argument_1);
                StoryPartAnimationSpeed animation_speed = this.convert_to_enum<StoryPartAnimationSpeed>(_data.Argument_2);
                this.ui_controller.SetBackImage(this.resource_holder.GetBackSprite(image_id), animation_speed);

                return StoryPartSystemManager.WaitReason.NonWait;

            // キャラ画像の表示
            case StoryPartCommand.SETCHARIMAGE:
                int chara_index = this.convert_to_int(_data.Argument_1);
                int chara_id = this.convert_to_int(_data.Argument_2);
                StoryPartCharacterPosition pos = this.convert_to_enum<StoryPartCharacterPosition>(_data.Argument_3);
                float scale = this.convert_to_float(_data.Argument_4);
                StoryPartAnimationSpeed dispch_animation_speed = this.convert_to_enum<StoryPartAnimationSpeed>(_data.Argument_5);
                this.ui_controller.SetCharaImage(chara_index, this.resource_holder.GetCharcterSprite(chara_id), pos, scale, dispch_animation_speed);
                return StoryPartSystemManager.WaitReason.NonWait;

            // ラージキャラの表示
            case StoryPartCommand.SETLARGECHARIMAGE:
                int chara_index_ = this.convert_to_int(_data.Argument_1);
                int chara_id_m = this.convert_to_int(_data.Argument_2);
                int chara_id_f = this.convert_to_int(_data.Argument_3);
                StoryPartCharacterPosition pos_ = this.convert_to_enum<StoryPartCharacterPosition>(_data.Argument_4);
                float scale_ = this.convert_to_float(_data.Argument_5);
                StoryPartAnimationSpeed dispch_animation_speed_ = this.convert_to_enum<StoryPartAnimationSpeed>(_data.Argument_6);
                this.ui_controller.SetCharaImage(chara_index_, this.resource_holder.GetCharcterSprite(chara_id_m), this.resource_holder.GetCharcterSprite(chara_id_f), pos_, scale_, dispch_animation_speed_);
                return StoryPartSystemManager.WaitReason.NonWait;

            // キャラ名の表示
            case StoryPartCommand.SETCHARNAME:
                string chara_name = this.resource_holder.GetCharacterName(convert_to_int(_data.Argument_1));
                this.ui_controller.SetName(chara_name);
                return StoryPartSystemManager.WaitReason.NonWait;

            // テキストの表示
            case StoryPartCommand.TEXT:
                string scenario_text = this.resource_holder.GetScenarioText(this.convert_to_int(_data.Argument_1));
                StoryPartTextSpeed text_speed = this.convert_to_enum<StoryPartTextSpeed>(_data.Argument_2);
                StoryPartColor text_color = this.convert_to_enum<StoryPartColor>(_data.Argument_3);
                StoryPartTextSize text_size = this.convert_to_enum<StoryPartTextSize>(_data.Argument_4);

                ui_controller.SetText(scenario_text, text_speed, text_color, text_size);
                return StoryPartSystemManager.WaitReason.NonWait;

            // テキストの表示(性別分岐)
            case StoryPartCommand.TEXTSEX:
                Geo.Common.Player.LooksParameters.SexTypeCode player_sex
                    = Geo.Common.Player.LooksParameters.SexTypeCode.Male;
                if (SingletonMonoBehaviour<GameManager>.IsEntity && (SingletonMonoBehaviour<GameManager>.Instance.charaParam != null))
                {
                    player_sex = SingletonMonoBehaviour<GameManager>.Instance.charaParam.sexType;
                }

                string scenario_text_sex = String.Empty;
                switch (player_sex)
                {
                    case Geo.Common.Player.LooksParameters.SexTypeCode.Male:
                        scenario_text_sex = this.resource_holder.GetScenarioText(this.convert_to_int(_data.Argument_1));
                        break;
                    case Geo.Common.Player.LooksParameters.SexTypeCode.Female:
                        scenario_text_sex = this.resource_holder.GetScenarioText(this.convert_to_int(_data.Argument_2));
                        break;
                    default:
                        break;
                }

                StoryPartTextSpeed text_speed_sex = this.convert_to_enum<StoryPartTextSpeed>(_data.Argument_3);
                StoryPartColor text_color_sex = this.convert_to_enum<StoryPartColor>(_data.Argument_4);
                StoryPartTextSize text_size_sex = this.convert_to_enum<StoryPartTextSize>(_data.Argument_5);

                ui_controller.SetText(scenario_text_sex, text_speed_sex, text_color_sex, text_size_sex);
                return StoryPartSystemManager.WaitReason.NonWait;

            // フェードイン
            case StoryPartCommand.FADEIN:
                StoryPartAnimationSpeed fade_animation_speed = this.convert_to_enum<StoryPartAnimationSpeed>(_data.Argument_1);
                StoryPartColor fade_color = this.convert_to_enum<StoryPartColor>(_data.Argument_2);
                this.ui_controller.FadeIn(fade_animation_speed, fade_color);
                return StoryPartSystemManager.WaitReason.NonWait;

            // フェードアウト
            case StoryPartCommand.FADEOUT:
                StoryPartAnimationSpeed fade_animation_speed_out = this.convert_to_enum<StoryPartAnimationSpeed>(_data.Argument_1);
                StoryPartColor fade_color_out = this.convert_to_enum<StoryPartColor>(_data.Argument_2);
                this.ui_controller.FadeOut(fade_animation_speed_out, fade_color_out);
                return StoryPartSystemManager.WaitReason.NonWait;

            // キャラクター単位のフェードイン
            case StoryPartCommand.FADEINCHAR:
                return StoryPartSystemManager.WaitReason.NonWait;

            // キャラクター単位のフェードアウト
            case StoryPartCommand.FADEOUTCHAR:
                return StoryPartSystemManager.WaitReason.NonWait;

            // 背景の移動
            case StoryPartCommand.MOVEIMAGE:
                float zoom_ratio = this.convert_to_float(_data.Argument_1);
                float move_distance_x = this.convert_to_float(_data.Argument_2);
                float move_distance_y = this.convert_to_float(_data.Argument_3);
                this.ui_controller.MoveBackImage(zoom_ratio, new Vector2(move_distance_x, move_distance_y));
                return StoryPartSystemManager.WaitReason.NonWait;

            // 背景の拡大縮小
            case StoryPartCommand.SCALEIMAGE:
                float scale_ratio = this.convert_to_float(_data.Argument_1);
                float scale_time = this.convert_to_float(_data.Argument_2);
                this.ui_controller.ScaleBackImage(scale_ratio, scale_time);
                return StoryPartSystemManager.WaitReason.NonWait;

            // キャラクター移動
            case StoryPartCommand.MOVECHAR:
                int character_id = this.convert_to_int(_data.Argument_1);
                StoryPartCharacterPosition character_pos = this.convert_to_enum<StoryPartCharacterPosition>(_data.Argument_2);
                float character_distance = this.convert_to_float(_data.Argument_3);
                StoryPartAnimationSpeed character_speed = this.convert_to_enum<StoryPartAnimationSpeed>(_data.Argument_4);
                this.ui_controller.MoveCharacter(character_id, character_pos, character_distance, character_speed);
                return StoryPartSystemManager.WaitReason.NonWait;

            // スポットキャラクター設定
            case StoryPartCommand.SETSPOT:
                List<int> lcharacter_id = new List<int>();
                if (!string.IsNullOrEmpty(_data.Argument_1)) { lcharacter_id.Add(this.convert_to_int(_data.Argument_1)); }
                if (!string.IsNullOrEmpty(_data.Argument_2)) { lcharacter_id.Add(this.convert_to_int(_data.Argument_2)); }
                if (!string.IsNullOrEmpty(_data.Argument_3)) { lcharacter_id.Add(this.convert_to_int(_data.Argument_3)); }
                if (!string.IsNullOrEmpty(_data.Argument_4)) { lcharacter_id.Add(this.convert_to_int(_data.Argument_4)); }
                if (!string.IsNullOrEmpty(_data.Argument_5)) { lcharacter_id.Add(this.convert_to_int(_data.Argument_5)); }
                if (!string.IsNullOrEmpty(_data.Argument_6)) { lcharacter_id.Add(this.convert_to_int(_data.Argument_6)); }
                this.ui_controller.SetSpotCharacter(lcharacter_id.ToArray());
                return StoryPartSystemManager.WaitReason.NonWait;

            // キャラクター非表示
            case StoryPartCommand.HIDECHAR:
                int chara_index__ = this.convert_to_int(_data.Argument_1);
                StoryPartAnimationSpeed speed__ = this.convert_to_enum<StoryPartAnimationSpeed>(_data.Argument_2);
                this.ui_controller.SetCharaImageHide(chara_index__, speed__);
                return StoryPartSystemManager.WaitReason.NonWait;

            // テキストウィンドウ表示状態
            case StoryPartCommand.DISPTEXTWINDOW:
                StoryPartVisible visible = this.convert_to_enum<StoryPartVisible>(_data.Argument_1);
                this.ui_controller.SetTextActive(visible);
                return StoryPartSystemManager.WaitReason.NonWait;

            // シェイク
            case StoryPartCommand.CHARSHAKE:
                if (skip_flg) return StoryPartSystemManager.WaitReason.NonWait;
                StoryPartShakeMode shake_mode = this.convert_to_enum<StoryPartShakeMode>(_data.Argument_1);
                int shake_character_id = this.convert_to_int(_data.Argument_2);
                this.ui_controller.ShakeCharacter(shake_character_id, shake_mode);
                return StoryPartSystemManager.WaitReason.NonWait;

            // エモーション再生
            case StoryPartCommand.EMOTICON:
                if (skip_flg) return StoryPartSystemManager.WaitReason.NonWait;
                GameObject emoticon_sprite = this.resource_holder.GetEmoticon(this.convert_to_int(_data.Argument_1));
                int character_id_ = this.convert_to_int(_data.Argument_2);
                float emoticon_posx = this.convert_to_float(_data.Argument_3);
                float emoticon_posy = this.convert_to_float(_data.Argument_4);
                this.ui_controller.SetEmoticon(character_id_, emoticon_sprite, new Vector2(emoticon_posx, emoticon_posy));
                return StoryPartSystemManager.WaitReason.NonWait;

            // エモーション削除
            case StoryPartCommand.EMOERACE:
                int character_id__ = this.convert_to_int(_data.Argument_1);
                this.ui_controller.RemoveEmoticon(character_id__);
                return StoryPartSystemManager.WaitReason.NonWait;

            // 背景シェイク
            case StoryPartCommand.BACKSHAKE:
                if (skip_flg) return StoryPartSystemManager.WaitReason.NonWait;
                float shake_ratio = this.convert_to_float(_data.Argument_1);
                this.ui_controller.StartBackShake(shake_ratio);
                return StoryPartSystemManager.WaitReason.NonWait;

            // 背景シェイク終了
            case StoryPartCommand.BACKSHAKESTOP:
                this.ui_controller.StopBackShake();
                return StoryPartSystemManager.WaitReason.NonWait;

            // インターバルフェード
            case StoryPartCommand.INTERVALFADE:
                StoryPartAnimationSpeed fade_speed = this.convert_to_enum<StoryPartAnimationSpeed>(_data.Argument_1);
                int interval_max = this.convert_to_int(_data.Argument_2);
                this.ui_controller.ExecIntervalFade(interval_max, fade_speed);
                return StoryPartSystemManager.WaitReason.NonWait;

            // カットイン表示
            case StoryPartCommand.SETCUT:
                Sprite cut_image_sprite = this.resource_holder.GetCharcterSprite(this.convert_to_int(_data.Argument_2));
                this.ui_controller.ShowCutIllust(
                    this.convert_to_int(_data.Argument_1)
                    , cut_image_sprite
                    , this.convert_to_int(_data.Argument_3)
                    , this.convert_to_int(_data.Argument_4)
                    , this.convert_to_enum<StoryPartAnimationSpeed>(_data.Argument_5));
                return StoryPartSystemManager.WaitReason.NonWait;

            // カットイン隠し
            case StoryPartCommand.HIDECUT:
                this.ui_controller.HideCutIllust(
                    this.convert_to_int(_data.Argument_1)
                    , this.convert_to_enum<StoryPartAnimationSpeed>(_data.Argument_2));
                return StoryPartSystemManager.WaitReason.NonWait;

            // カットイン移動
            case StoryPartCommand.MOVECUT:
                this.ui_controller.MoveCutIllust(
                    this.convert_to_int(_data.Argument_1)
                    , this.convert_to_int(_data.Argument_2)
                    , this.convert_to_int(_data.Argument_3)
                    , this.convert_to_enum<StoryPartAnimationSpeed>(_data.Argument_4));
                return StoryPartSystemManager.WaitReason.NonWait;

            // スポットカットイン
            case StoryPartCommand.SPOTCUT:
                List<int> cutin_ids = new List<int>();
                if (!string.IsNullOrEmpty(_data.Argument_1)) { cutin_ids.Add(this.convert_to_int(_data.Argument_1)); }
                if (!string.IsNullOrEmpty(_data.Argument_2)) { cutin_ids.Add(this.convert_to_int(_data.Argument_2)); }
                if (!string.IsNullOrEmpty(_data.Argument_3)) { cutin_ids.Add(this.convert_to_int(_data.Argument_3)); }
                this.ui_controller.SpotCutIllust(cutin_ids.ToArray());
                return StoryPartSystemManager.WaitReason.NonWait;
        }

        return StoryPartSystemManager.WaitReason.Exit;
    }


    /// <summary>
    /// アニメーション終了待ち
    /// </summary>
    void wait_animation_end()
    {
        if (skip_flg)
        {
            // スキップ扱いのため待機しない
            this.wait_reason = StoryPartSystemManager.WaitReason.NonWait;
            this.current_index++;
            this.ui_controller.ForceAnimationEnd();
            return;
        }

        if (this.ui_controller.IsAllAnimationEnd())
        {
            this.current_index++;
            this.wait_reason = StoryPartSystemManager.WaitReason.NonWait;
        }
    }


    /// <summary>
    /// プレイヤーのコマンド入力待ち
    /// </summary>
    void wait_player_commnad()
    {
        // スキップ時
        if (skip_flg)
        {
            this.wait_reason = StoryPartSystemManager.WaitReason.NonWait;
            this.current_index++;
            this.ui_controller.ForceAnimationEnd();
        }
    }


    /// <summary>
    /// 時間の経過待ち
    /// </summary>
    void wait_past_time()
    {
        if (skip_flg)
        {
            // スキップ時はここで待たずに終わる
            this.current_index++;
            this.wait_reason = StoryPartSystemManager.WaitReason.NonWait;
            this.ui_controller.ForceAnimationEnd();
            return;
        }

        // 経過時間が指定時間を超える場合NonWait
        this.delay_elapsed_time += Time.deltaTime;
        if (this.delay_elapsed_time >= this.command_delay_time)
        {
            this.current_index++;
            this.wait_reason = StoryPartSystemManager.WaitReason.NonWait;
        }
    }


    /// <summary>
    /// タイトル演出待ち
    /// </summary>
    void wait_title()
    {
        // タイトル表示終了
        if (this.ui_controller.CheckAndDoTitle())
        {
            this.current_index++;
            this.wait_reason = StoryPartSystemManager.WaitReason.NonWait;
        }
    }


    /// <summary>
    /// 選択肢表示for選択コマンド
    /// </summary>
    void create_select(StoryPartCommandData _data)
    {
        this.skip_flg = false;


        ParamMessageBox param = new ParamMessageBox();
        int argcnt = 0;
        if (!string.IsNullOrEmpty(_data.Argument_1))
        {
            param.AddButtonParamater(resource_holder.GetScenarioText(this.convert_to_int(_data.Argument_1)), true, select_function_1, false);
            argcnt++;
        }
        if (!string.IsNullOrEmpty(_data.Argument_3))
        {
            param.AddButtonParamater(resource_holder.GetScenarioText(this.convert_to_int(_data.Argument_3)), true, select_function_2, false);
            argcnt++;
        }
        if (!string.IsNullOrEmpty(_data.Argument_5))
        {
            param.AddButtonParamater(resource_holder.GetScenarioText(this.convert_to_int(_data.Argument_5)), true, select_function_3, false);
            argcnt++;
        }
        if (!string.IsNullOrEmpty(_data.Argument_7))
        {
            param.AddButtonParamater(resource_holder.GetScenarioText(this.convert_to_int(_data.Argument_7)), true, select_function_4, false);
            argcnt++;
        }

        if (argcnt == 0)
        {
            // 選択肢がないため終了
            this.wait_reason = StoryPartSystemManager.WaitReason.Exit;
        }

        MessageBoxType type = MessageBoxType.Skit1;
        switch (argcnt)
        {
            case 1:
                type = MessageBoxType.Skit1;
                break;

            case 2:
                type = MessageBoxType.Skit2;
                break;

            case 3:
                type = MessageBoxType.Skit3;
                break;

            case 4:
                type = MessageBoxType.Skit4;
                break;

            default:
                this.wait_reason = StoryPartSystemManager.WaitReason.Exit;
                return;
        }

        param.SetOverwrite(ParamMessageBox.OverwriteMode.Enable);
        param.SetParameters(type, string.Empty, false, ParamMessageBox.AlphaStrength.LIGHT, TextAnchor.MiddleCenter);
        SingletonMonoBehaviour<MessageBoxManager>.Instance.CreateMessageBox(param);

        //選択肢表示時のSE
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_BTL_WINDOW);

        this.ui_controller.EnableRaycaster(false);
    }


    /// <summary>
    /// ストーリーを開始
    /// </summary>
    /// <param name="_story_id">ストーリーId</param>
    /// <param name="_callback">初期化終了時に呼ばれるコールバック</param>
    /// <param name="_finalize_callback">終了時に呼ばれるコールバック</param>
    public void StartStory(int _story_id, StoryPartInitializeCallback _callback, StoryPartFinalizeCallback _finalize_callback)
    {
        if (this.is_started)
        {
            if (_callback != null)
            {
                _callback.Invoke(false);
            }
            return;
        }

        this.is_started = true;
        Singleton<WindowFocusManager>.Instance.OpenWindow(this);

        this.current_index = 0;
        this.command_delay_time = 0f;
        this.delay_elapsed_time = 0f;

        this.skip_flg = false;

        this.wait_reason = StoryPartSystemManager.WaitReason.NonWait;

        this.current_story_id = _story_id;
        this.finalize_callback = _finalize_callback;
        this.StartCoroutine("async_load", _callback);

        this.ui_controller.RegisterButtonCallBack(this.on_next_event, this.on_skip_event);
    }

    /// <summary>
    /// 非同期の読み込み
    /// </summary>
    /// <returns></returns>
    IEnumerator async_load(StoryPartInitializeCallback _callback)
    {
        if (!SingletonMonoBehaviour<UIManager>.Instance.fontManager.isReady)
        {
            SingletonMonoBehaviour<UIManager>.Instance.fontManager.Init();
            while (!SingletonMonoBehaviour<UIManager>.Instance.fontManager.isReady)
            {
                yield return null;
            }
        }

        // UIを作る
        if (!this.ui_controller.Create())
        {
            if (_callback != null)
            {
                _callback.Invoke(false);
            }

            yield break;
        }

        // マスタからコマンドデータ取得
        this.resource_holder.LoadCommandMasterData(this.current_story_id);
        while (!this.resource_holder.isEndLoadMaster)
        {
            yield return null;
        }

        this.a_part_data = this.resource_holder.GetCommandData();
        if (this.a_part_data == null)
        {
            if (_callback != null)
            {
                _callback.Invoke(false);
            }
            yield break;
        }

        // マスタ完了後リソースロード
        this.resource_holder.LoadResource();

        // リソースロード終了待機
        while (!this.resource_holder.isEndLoadResource)
        {
            yield return null;
        }

        // マーカー用初期化
        this.dic_marker.Clear();

        //Voice用初期化
        this.list_voice_set.Clear();

        //SE用初期化
        this.list_use_se.Clear();

        //BGM用初期化
        var list_use_bgm = new List<int>();

        // 事前ロードが必要な命令の帳簿づけ
        // マーカーとBGMとSEとボイス。
        for (int i = 0; i < this.a_part_data.Length; i++)
        {
            // ロードしておくべきLoadが必要なデータ
            StoryPartCommand command = this.a_part_data[i].GetCommand();
            switch (command)
            {
                //--------------
                // マーカー登録
                case StoryPartCommand.MARKER:
                    // もし存在しなかったらDictionaryに登録するだけ
                    string marker_name = this.a_part_data[i].Argument_1;
                    if (this.dic_marker.ContainsKey(marker_name))
                    {
                        continue;
                    }

                    this.dic_marker.Add(marker_name, i);

                    break;

                //---------------------
                // BGM/SE/VOICE使用リスト
                case StoryPartCommand.PLAYBGM:
                    var bgm_id = this.convert_to_int(this.a_part_data[i].Argument_1);
                    list_use_bgm.Add(bgm_id);
                    break;
                case StoryPartCommand.PLAYSE:
                    var se_id = this.convert_to_int(this.a_part_data[i].Argument_1);
                    this.list_use_se.Add(se_id);

                    break;

                case StoryPartCommand.PLAYVOICE:
                    var man_id = this.convert_to_int(this.a_part_data[i].Argument_1);
                    var woman_id = this.convert_to_int(this.a_part_data[i].Argument_2);
                    this.list_voice_set.Add(new VoiceIdSet(man_id, woman_id));

                    break;
                default:
                    break;
            }
        }

        // SE事前ロード
        foreach (int se in this.list_use_se)
        {
            SingletonMonoBehaviour<SoundManager>.Instance.LoadResource(SoundManager.SoundType.SE, se);
        }

        // ロード完了まで待機
        while (!SingletonMonoBehaviour<SoundManager>.Instance.isLoadEnd)
        {
            yield return null;
        }

        //★BGM事前ロード
        foreach (int bgm in list_use_bgm)
        {
            SingletonMonoBehaviour<SoundManager>.Instance.LoadResource(SoundManager.SoundType.BGM, bgm);
        }

        // ロード完了まで待機
        while (!SingletonMonoBehaviour<SoundManager>.Instance.isLoadEnd)
        {
            yield return null;
        }

        //★VOICE事前ロード
        foreach (VoiceIdSet voice in this.list_voice_set)
        {
            SingletonMonoBehaviour<SoundManager>.Instance.Load2dVoice(voice.maleId, voice.femaleId);
        }

        // ロード完了まで待機
        while (!SingletonMonoBehaviour<SoundManager>.Instance.isLoadEnd)
        {
            yield return null;
        }

        // 初期化完了したか
        this.is_end_initialize = true;

        if (_callback != null)
        {
            _callback.Invoke(true);
        }
    }


    /// <summary>
    /// ストーリーの後処理。ストーリー終了処理
    /// </summary>
    void finalize()
    {
        if (SingletonMonoBehaviour<MessageBoxManager>.Instance.isAwake)
        {
            SingletonMonoBehaviour<MessageBoxManager>.Instance.Cancel();
        }

        // UIを画面から消す
        this.ui_controller.Destroy();

        // リソースの開放
        this.resource_holder.Release();

        //★SE解放
        foreach (int se in this.list_use_se)
        {
            SingletonMonoBehaviour<SoundManager>.Instance.UnloadSe(se);
        }
        this.list_use_se.Clear();

        //★VOICE解放
        foreach (VoiceIdSet voice in this.list_voice_set)
        {
            SingletonMonoBehaviour<SoundManager>.Instance.Unload2dVoice(voice.maleId, voice.femaleId);
        }
        this.list_voice_set.Clear();

        //★BGMはアンロードしない
        
        // 読み込み完了のフラグも消す
        this.is_end_initialize = false;

        if (this.finalize_callback != null)
        {
            this.finalize_callback.Invoke();
        }

        // 動作完了
        this.is_started = false;

        Singleton<WindowFocusManager>.Instance.CloseWindow(this);
    }


    /// <summary>
    /// ユーザ操作のすすめるイベント発生
    /// </summary>
    void on_next_event()
    {
        // プレイヤー待機中か判定。待機中でなければ何もしない
        if (this.wait_reason != StoryPartSystemManager.WaitReason.PlayerCommand)
        {
            return;
        }

        // テキスト送り処理
        if (this.ui_controller.IsEndAutoType())
        {
            // 基本的にテキスト送りのため、テキスト送りを行った上でNonWaitにする
            this.current_index++;
            this.ui_controller.RemoveAllEmoticon();
            // Voice終了
            SingletonMonoBehaviour<SoundManager>.Instance.Stop2dVoice();
            //テキスト送りのタップ音
            SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_SELECT1);
            this.wait_reason = StoryPartSystemManager.WaitReason.NonWait;
        }
        else
        {
            // テキスト送りが完了していない場合、テキスト一気にを表示する
            this.ui_controller.ShowAllText();
        }
    }


    /// <summary>
    /// スキップボタン押下コールバック
    /// </summary>
    void on_skip_event()
    {
        if (this.wait_reason == StoryPartSystemManager.WaitReason.Title)
        {
            // タイトル表示中のスキップはできない
            return;
        }

        // スキップ中なら何もしない
        if (this.skip_flg)
        {
            return;
        }

        // スキップ
        this.skip_flg = true;

        // Voice終了
        SingletonMonoBehaviour<SoundManager>.Instance.Stop2dVoice();

        //スキップボタンのタップ音
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_BTL_ENTER);
    }


    /// <summary>
    /// 選択肢1を選んだ時呼ばれるコールバック
    /// </summary>
    void select_function_1()
    {
        // 待機状態の判定
        if (this.wait_reason != StoryPartSystemManager.WaitReason.PlayerSelect)
        {
            return;
        }

        this.jump_target_ladel(this.a_part_data[this.current_index].Argument_2);

        //選択時のタップ音
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_BTL_ENTER);
    }


    /// <summary>
    /// 選択肢2を選んだ時呼ばれるコールバック
    /// </summary>
    void select_function_2()
    {
        // 待機状態の判定
        if (this.wait_reason != StoryPartSystemManager.WaitReason.PlayerSelect)
        {
            return;
        }

        this.jump_target_ladel(this.a_part_data[this.current_index].Argument_4);

        //選択時のタップ音
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_BTL_ENTER);
    }


    /// <summary>
    /// 選択肢3を選んだ時呼ばれるコールバック
    /// </summary>
    void select_function_3()
    {
        // 待機状態の判定
        if (this.wait_reason != StoryPartSystemManager.WaitReason.PlayerSelect)
        {
            return;
        }

        this.jump_target_ladel(this.a_part_data[this.current_index].Argument_6);

        //選択時のタップ音
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_BTL_ENTER);
    }


    /// <summary>
    /// 選択肢4を選んだ時呼ばれるコールバック
    /// </summary>
    void select_function_4()
    {
        // 待機状態の判定
        if (this.wait_reason != StoryPartSystemManager.WaitReason.PlayerSelect)
        {
            return;
        }

        this.jump_target_ladel(this.a_part_data[this.current_index].Argument_8);

        //選択時のタップ音
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_BTL_ENTER);
    }


    /// <summary>
    /// マーカーまで移動する
    /// マーカーが見つからない場合、先頭行へ移動する。
    /// </summary>
    /// <param name="_marker_name">マーカー</param>
    void jump_target_ladel(string _marker_name)
    {
        // 選択肢メッセージボックス消去
        this.ui_controller.EnableRaycaster(true);
        this.wait_reason = WaitReason.NonWait;

        if (string.IsNullOrEmpty(_marker_name))
        {
            // マーカー指定なしは先頭に移動
            this.current_index = 0;
            return;
        }

        int marker_index = 0;

        // マーカー位置のチェック
        if (!this.dic_marker.TryGetValue(_marker_name, out marker_index))
        {
            // もしマーカーが見つからなければ先頭にいく
        }

        // セットする
        this.current_index = marker_index;
    }

    /// <summary>
    /// ストーリー終了処理。スタックの削除
    /// </summary>
    public void FinishStory()
    {
        this.finalize();
    }


    /// <summary>
    /// int変数へ変換
    /// </summary>
    /// <param name="_string_argument"></param>
    /// <returns></returns>
    int convert_to_int(string _string_argument)
    {
        int value = 0;
        if (int.TryParse(_string_argument, out value))
        {
            return value;
        }

        return 0;
    }


    /// <summary>
    /// float変数へ変換
    /// </summary>
    /// <param name="_string_argument"></param>
    /// <returns></returns>
    float convert_to_float(string _string_argument)
    {
        float value = 0;
        if (float.TryParse(_string_argument, out value))
        {
            return value;
        }

        return 0f;
    }


    /// <summary>
    /// enum型へ変換
    /// </summary>
    /// <param name="_string_argument"></param>
    /// <returns></returns>
    T convert_to_enum<T>(string _string_argument)
    {
        return (T)Enum.Parse(typeof(T), _string_argument);
    }
}
