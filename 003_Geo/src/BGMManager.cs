/*
 * Plays background music through at most two players at once, one current and one fading out. Each
 * player owns its own GameObject with a looping AudioSource and a state machine (Wait, FadeIn,
 * Playing, Pause, FadeOut) that every forwarded call and Update goes through. Play moves the
 * current player into the fade-out slot and starts a new one. The clip comes from an
 * AudioResourceManager or is loaded asynchronously, and a requested id is attached in Update only
 * once no load is in flight. Update must run each frame: it advances fades, attaches loaded clips
 * and releases resources of players that finished fading.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// BGM管理.
/// </summary>
public class BGMManager
{
    /// <summary>
    /// BGMの管理クラス.
    /// </summary>
    private class BGMPlayer
    {
        /// <summary>
        /// 状態.
        /// </summary>
        private class State
        {
            /// <summary>
            /// BGMプレイヤー.
            /// </summary>
            protected BGMPlayer bgmPlayer;

            /// <summary>
            /// コンストラクタ.
            /// </summary>
            /// <param name="_bgm_player">BGMプレイヤー.</param>
            public State(BGMPlayer _bgm_player)
            {
                // Each state keeps the owning player and switches it by assigning bgmPlayer.state,
                // so a transition takes effect from the next forwarded call.
                bgmPlayer = _bgm_player;
            }

            /// <summary>
            /// フェード比率の設定.
            /// </summary>
            /// <param name="_volume">フェード比率.</param>
            protected void SetFadeVolume(float _volume)
            {
                // Goes through the player so the master volume and TEMP_CONTROL scaling are
                // applied together with the fade ratio.
                bgmPlayer.SetFadeVolume(_volume);
            }

            /// <summary>
            /// BGM再生処理.
            /// </summary>
            public virtual void PlayBGM() { }

            /// <summary>
            /// BGMポーズ処理.
            /// </summary>
            public virtual void PauseBGM() { }

            /// <summary>
            /// BGM停止処理.
            /// </summary>
            public virtual void StopBGM() { }

            /// <summary>
            /// 更新処理.
            /// </summary>
            public virtual void Update() { }
        }

        /// <summary>
        /// 待機中の状態.
        /// </summary>
        private class Wait : State
        {
            /// <summary>
            /// 再生のリクエストが来たか.
            /// </summary>
            private bool is_request_play;

            /// <summary>
            /// 指定されたBGMプレイヤーで生成する.
            /// </summary>
            /// <param name="_bgm_player">BGMプレイヤー.</param>
            public Wait(BGMPlayer _bgm_player) : base(_bgm_player)
            {
                is_request_play = false;
            }

            /// <summary>
            /// 再生処理.
            /// </summary>
            public override void PlayBGM()
            {
                // Only the request is recorded; playback starts from Update once a clip is
                // present, so a play issued before loading finishes is kept.
                is_request_play = true;
            }

            /// <summary>
            /// ポーズ処理.
            /// </summary>
            public override void PauseBGM()
            {
                // The Wait object itself is saved as the previous state, so resuming returns to
                // waiting with its pending request intact.
                bgmPlayer.state = new Pause(bgmPlayer, this);
            }

            /// <summary>
            /// 停止処理.
            /// </summary>
            public override void StopBGM()
            {
                // Stopping while waiting still goes through FadeOut, which ends by setting
                // finished_fade_out; BGMManager.Update needs that flag before it releases the
                // clip.
                bgmPlayer.state = new FadeOut(bgmPlayer);
            }

            /// <summary>
            /// 更新処理.
            /// </summary>
            public override void Update()
            {
                // A player without a clip stays in Wait even with a pending request, until
                // BGMManager.Update attaches the loaded clip.
                if (null == bgmPlayer.GetAudioClip())
                {
                    return;
                }

                if (!is_request_play)
                {
                    // 再生の依頼が来ていない.
                    return;
                }

                // フェード時間でフェードインかどうかを判断する.
                if (bgmPlayer.fade_in_time > 0.0f)
                {
                    // A positive fade_in_time, set by PlayBGM(float), chooses FadeIn; zero or
                    // negative goes straight to Playing, which also keeps FadeIn from dividing by
                    // zero.
                    bgmPlayer.state = new FadeIn(bgmPlayer);
                }
                else
                {
                    bgmPlayer.state = new Playing(bgmPlayer);
                }
            }
        }

        /// <summary>
        /// フェードイン処理.
        /// </summary>
        private class FadeIn : State
        {
            /// <summary>
            /// フェードを始めてからの時間.
            /// </summary>
			private float timer;

            /// <summary>
            /// 指定されたBGMプレイヤーで生成する.
            /// </summary>
            /// <param name="_bgm_player">BGMプレイヤー.</param>
			public FadeIn(BGMPlayer _bgm_player) : base(_bgm_player)
            {
                // フェードインするため音量を調整して再生する.
                bgmPlayer.audio_source.Play();
                // The ratio is forced to 0 right after Play, so the source starts silent and each
                // Update raises it.
                SetFadeVolume(0.0f);
            }

            /// <summary>
            /// ポーズ処理.
            /// </summary>
            public override void PauseBGM()
            {
                bgmPlayer.state = new Pause(bgmPlayer, this);
            }

            /// <summary>
            /// 停止処理.
            /// </summary>
            public override void StopBGM()
            {
                bgmPlayer.state = new FadeOut(bgmPlayer);
            }

            /// <summary>
            /// 更新処理.
            /// </summary>
            public override void Update()
            {
                timer += UnityEngine.Time.deltaTime;

                // The ratio is elapsed time over total: with fade_in_time 2.0, after 0.5 s the
                // ratio is 0.25 and the source volume is 0.25 × master × 0.2.
                SetFadeVolume(timer / bgmPlayer.fade_in_time);

                // フェードイン中に終了.
                if (timer >= bgmPlayer.fade_in_time)
                {
                    // The last frame can overshoot (timer 2.02 of 2.0 gives 1.01), so the ratio is
                    // set to exactly 1 before handing over to Playing.
                    SetFadeVolume(1.0f);
                    bgmPlayer.state = new Playing(bgmPlayer);
                }
            }
        }

        /// <summary>
        /// 再生中の状態.
        /// </summary>
        private class Playing : State
		{
            /// <summary>
            /// 指定されたBGMプレイヤーで生成する.
            /// </summary>
            /// <param name="_bgm_player">BGMプレイヤー.</param>
			public Playing(BGMPlayer _bgm_player) : base(_bgm_player)
            {
                // Coming from FadeIn, the source is already playing at ratio 1 and is left as is;
                // coming from Wait, the constructor sets full ratio and starts playback.
                if (bgmPlayer.audio_source.isPlaying)
                {
                    return;
                }

                SetFadeVolume(1.0f);
                bgmPlayer.audio_source.Play();
            }

            /// <summary>
            /// ポーズ処理.
            /// </summary>
            public override void PauseBGM()
            {
                bgmPlayer.state = new Pause(bgmPlayer, this);
            }

            /// <summary>
            /// 停止処理.
            /// </summary>
            public override void StopBGM()
            {
                bgmPlayer.state = new FadeOut(bgmPlayer);
            }
        }

        /// <summary>
        /// ポーズ中.
        /// </summary>
        private class Pause : State
		{
            /// <summary>
            /// ポーズの前の状態.
            /// </summary>
			private State previous;

            /// <summary>
            /// 指定されたBGMプレイヤーで生成する.
            /// </summary>
            /// <param name="_bgm_player">BGMプレイヤー.</param>
            /// <param name="_previous">ポーズの前の状態.</param>
			public Pause(BGMPlayer _bgm_player, State _previous) : base(_bgm_player)
            {
                // The interrupted state object itself is kept, so resuming a FadeIn or FadeOut
                // continues its timer where it stopped; Pause does not override Update, so nothing
                // advances while paused.
                previous = _previous;
                bgmPlayer.audio_source.Pause();
            }

            /// <summary>
            /// 停止処理.
            /// </summary>
            public override void StopBGM()
            {
                // Stopping from pause is immediate: the source stops and the player returns to
                // Wait without a fade, and finished_fade_out is not set on this path.
                bgmPlayer.audio_source.Stop();
                bgmPlayer.state = new Wait(bgmPlayer);
            }

            /// <summary>
            /// 再生処理.
            /// </summary>
            public override void PlayBGM()
            {
                // Restores the saved state object and resumes the paused source.
                bgmPlayer.state = previous;
                bgmPlayer.audio_source.Play();
            }
        }

        /// <summary>
        /// 停止処理中.
        /// </summary>
        private class FadeOut : State
        {
            /// <summary>
            /// フェード開始時の音量.
            /// </summary>
            private float initialize_volume;

            /// <summary>
            /// フェードを始めた後の経過時間.
            /// </summary>
            private float timer;

            /// <summary>
            /// 指定されたBGMプレイヤーで生成する.
            /// </summary>
            /// <param name="_bgm_player">BGMプレイヤー.</param>
            public FadeOut(BGMPlayer _bgm_player) : base(_bgm_player)
            {
                // The fade starts from the current ratio, so a FadeOut begun halfway through a
                // FadeIn (ratio 0.5) fades down from 0.5 instead of jumping to full.
                initialize_volume = bgmPlayer.GetFadeVolume();
            }

            /// <summary>
            /// ポーズ処理.
            /// </summary>
            public override void PauseBGM()
            {
                bgmPlayer.state = new Pause(bgmPlayer, this);
            }

            /// <summary>
            /// 更新処理.
            /// </summary>
            public override void Update()
            {
                timer += UnityEngine.Time.deltaTime;

                // The ratio falls linearly from its starting value: initial 0.8 with fade_out_time
                // 2.0 gives 0.8 × (1 − 0.25) = 0.6 after 0.5 s. With fade_out_time 0 the division
                // gives an infinite or NaN value, which the branch below overwrites with 0 in the
                // same call.
                SetFadeVolume(initialize_volume * (1.0f - (timer / bgmPlayer.fade_out_time)));

                // フェードアウト中に終了.
                if (timer >= bgmPlayer.fade_out_time)
                {
                    SetFadeVolume(0.0f);
                    bgmPlayer.audio_source.Stop();

                    // This is the only place finished_fade_out becomes true; BGMManager.Update and
                    // Replay read it to recognise a player whose fade-out has completed.
                    bgmPlayer.finished_fade_out = true;
                    bgmPlayer.state = new Wait(bgmPlayer);
                }
            }
        }

        /// <summary>
        /// 0.2の音量を100%とするための定数 ( 0 - 1.0=100 % 0 - 0.2 = 0 - 20% ).
        /// 0-20%で再調整することにより、0-100%と再度設定させる為の設定.
        /// </summary>
        private const float TEMP_CONTROL = 0.2f;

        /// <summary>
        /// 状態.
        /// </summary>
		private State state;

        /// <summary>
        /// BGMプレイヤーオブジェクト.
        /// </summary>
        private GameObject bgm_player;

        /// <summary>
        /// BGMプレイヤー.
        /// </summary>
        private AudioSource audio_source;

        /// <summary>
        /// フェードインする時間
        /// </summary>
        private float fade_in_time;

        /// <summary>
        /// フェードアウトする時間.
        /// </summary>
        private float fade_out_time;

        /// <summary>
        /// マスターボリューム.
        /// </summary>
		private float master_volume = TEMP_CONTROL;

        /// <summary>
        /// フェードの音量.
        /// </summary>
		private float fade_volume = 1.0f;

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="_bgm_id">BGM ID.</param>
        public BGMPlayer(int _bgm_id)
        {
            BgmId = _bgm_id;

            // Each player gets its own GameObject under the SoundManager instance, so a current
            // player and a fading-out player can sound at the same time.
            bgm_player = new GameObject(BGM_PLAYER_OBJECT_NAME);
            bgm_player.transform.SetParent(SingletonMonoBehaviour<SoundManager>.Instance.transform);
            audio_source = bgm_player.AddComponent<AudioSource>();
            // Looping keeps the music running until a state stops the source.
            audio_source.loop = true;

            // A new player starts in Wait, with no clip and no play request.
            state = new Wait(this);
        }

        /// <summary>
        /// 管理しているBGM IDを返す.
        /// </summary>
        public int BgmId
        {
            get;
            private set;
        }

		/// <summary>
		/// フェードアウトを終了したか.
		/// </summary>
		/// <value><c>true</c> if フェードアウト終了; otherwise, <c>false</c>.</value>
		public bool finished_fade_out
		{
			get;
			private set;
		}

        /// <summary>
        /// 読込んだ音源をセット.
        /// </summary>
        /// <param name="_audio_clip">AudioClip.</param>
        public void SetAudioClip(AudioClip _audio_clip)
        {
            audio_source.clip = _audio_clip;
        }

        /// <summary>
        /// セットされた音源を返す.
        /// </summary>
        /// <returns>AudioClip.</returns>
        public AudioClip GetAudioClip()
        {
            return audio_source.clip;
        }

        /// <summary>
        /// 破棄.
        /// </summary>
        public void Destory()
        {
            // Unity objects compare equal to null once their destruction has taken effect, so this
            // guard and the ones in the forwarding methods below then turn calls into no-ops.
            if (null != audio_source)
            {
                UnityEngine.Object.Destroy(bgm_player);
            }
        }

        /// <summary>
        /// マスターボリュームの値をセットする.
        /// </summary>
        /// <param name="_volume">マスターボリュームの値.</param>
        public void SetMasterVolume(float _volume)
        {
            master_volume = _volume;
            // Source volume is fade ratio × master × TEMP_CONTROL: fade 1.0 with master 1.0 gives
            // 0.2, and fade 0.5 with master 0.6 gives 0.06. master_volume itself starts at
            // TEMP_CONTROL, so a fresh player at ratio 1 would sit at 0.04 until this is called.
            audio_source.volume = fade_volume * master_volume * TEMP_CONTROL;
        }

        /// <summary>
        /// フェードの音量の値をセットする.
        /// </summary>
        /// <param name="_volume">フェードの音量の値.</param>
        public void SetFadeVolume(float _volume)
        {
            fade_volume = _volume;
            audio_source.volume = fade_volume * master_volume * TEMP_CONTROL;
        }

        /// <summary>
        /// フェードの音量の値を返す.
        /// </summary>
        /// <returns>フェードの音量の値.</returns>
        public float GetFadeVolume()
        {
            return fade_volume;
        }
            
        /// <summary>
        /// 再生状態へ移行
        /// </summary>
        public void PlayBGM()
        {
            if (null != audio_source)
			{
				state.PlayBGM();
            }
        }

        /// <summary>
        /// 再生状態へ移行
        /// </summary>
        /// <param name="_fade_time">フェード時間.</param>
        public void PlayBGM(float _fade_time)
        {
            if (null != audio_source)
			{
				// The time must be stored before forwarding, because Wait.Update reads it to
				// choose between FadeIn and Playing.
				fade_in_time = _fade_time;
				state.PlayBGM();
            }
        }

        /// <summary>
        /// 一時停止状態へ移行
        /// </summary>
        public void PauseBGM()
        {
            if (null != audio_source)
			{
				state.PauseBGM();
			}
        }

        /// <summary>
        /// 停止状態へ移行
        /// </summary>
        /// <param name="fadeTime">フェード時間.</param>
        public void StopBGM(float fadeTime)
        {
            if (null != audio_source)
			{
				// FadeOut reads fade_out_time on every Update, so a later StopBGM during a running
				// fade changes the length of that fade.
				fade_out_time = fadeTime;
				state.StopBGM();
			}
        }

        /// <summary>
        /// 更新処理.
        /// </summary>
        public void Update()
        {
            if (null != audio_source)
            {
                state.Update();
            }
        }
    }

    /// <summary>
    /// BGMPlayerオブジェクト名.
    /// </summary>
    private const string BGM_PLAYER_OBJECT_NAME = "BGMPlayer";

    /// <summary>
    /// BGMのリソースパス.
    /// </summary>
    public const string PATH_BGM = "Sound/BGM/";

    /// <summary>
    /// 再生中のBGM.
    /// </summary>
    private BGMPlayer current_bgm_player;

    /// <summary>
    /// 再生中のBGMを削除するリクエスト.
    /// </summary>
    private bool is_request_release_current_bgm;

    /// <summary>
    /// フェードアウト中のBGM.
    /// </summary>
    private BGMPlayer fade_out_bgm_player;

    /// <summary>
    /// フェードアウト中のBGMを削除するリクエスト.
    /// </summary>
    private bool is_request_release_fade_out_bgm;

    /// <summary>
    /// BGMロードのリクエストID.
    /// </summary>
    int request_load_bgm_id;

    /// <summary>
    /// マスターボリューム.
    /// </summary>
    private float master_volume_bgm = 1.0f;

    /// <summary>
    ///現在使われているクリップをリソースマネージャから取得している参照を格納.
    /// </summary>
    private AudioResourceManager audio_resource_manager = new AudioResourceManager();

    /// <summary>
    /// リクエスト済みのList.
    /// </summary>
    private List<int> list_stack_bgm_id = new List<int>();

    /// <summary>
    /// 再生されなくなったロード中BGMのIDリスト.
    /// </summary>
    private List<int> list_release_bgm_id = new List<int>();

    /// <summary>
    /// ロードが完了したかどうか.
    /// </summary>
    public bool IsLoadEnd
    {
        get
        {
            // True whenever no load is in flight, including when nothing was ever requested;
            // failed loads also leave the list, so this does not mean the clips exist.
            return (0 == list_stack_bgm_id.Count);
        }
    }

    /// <summary>
    /// BGMリソースのロード.
    /// </summary>
    /// <param name="_bgm_id">Bgm識別.</param>
    public void LoadBGM(int _bgm_id)
    {
        // An id that is already cached is not loaded again; GetCache is called on it instead and
        // the method returns.
        if (audio_resource_manager.Contains(_bgm_id))
        {
            audio_resource_manager.GetCache(_bgm_id);
            return;
        }

        bool is_system_se = false;
        string path = string.Empty;
        // The system table is checked first and wins when an id is in both. System entries load
        // from Resources, the others through LoadResourceAsync with Auto location. Ids in neither
        // table are ignored and never enter the in-flight list.
        if (MasterDataManager.bgmData.GetMasterBgmSystem().TryGetValue(_bgm_id, out path))
        {
            is_system_se = true;
        }
        else if (!MasterDataManager.bgmData.GetMasterBgm().TryGetValue(_bgm_id, out path))
        {
            return;
        }

        // Each in-flight id is listed once, so a repeated request during loading starts no second
        // load.
        if (!list_stack_bgm_id.Contains(_bgm_id))
        {
            list_stack_bgm_id.Add(_bgm_id);

            if (is_system_se)
            {
                Singleton<ResourceManager>.Instance.LoadResourceFromResourcesAsync<UnityEngine.AudioClip>(PATH_BGM + path, _bgm_id, callback_load_end);
            }
            else
            {
                Singleton<ResourceManager>.Instance.LoadResourceAsync<UnityEngine.AudioClip>(PATH_BGM + path, _bgm_id, callback_load_end, ResourceManager.ResourceLocation.Auto);
            }
        }
    }

    /// <summary>
    /// ロード完了のコールバック.
    /// </summary>
    /// <param name="_load_object">Load object.</param>
    /// <param name="_kickback_id">Kickback identifier.</param>
    private void callback_load_end(ResourceHolder _load_object, int _kickback_id)
    {
        // A failed load only leaves the in-flight list; nothing is cached, so IsLoadEndBgm stays
        // false and Update later attaches a null clip.
        var audio = ResourceHolder.GetResource<UnityEngine.AudioClip>(_load_object);
        if (null == audio)
        {
            list_stack_bgm_id.Remove(_kickback_id);
            return;
        }

        audio_resource_manager.Add(_kickback_id, _load_object);

        // The id is removed after Add, so once IsLoadEnd turns true for a successful load, its
        // clip is already in the cache.
        list_stack_bgm_id.Remove(_kickback_id);
    }

    /// <summary>
    /// 対象のBGMのロードが終了したかどうか.
    /// </summary>
    /// <param name="_bgm_id">Bgm識別.</param>
    /// <returns><c>true</c> if is load end bgm the specified BGMid; otherwise, <c>false</c>.</returns>
    public bool IsLoadEndBgm(int _bgm_id)
    {
        return audio_resource_manager.Contains(_bgm_id);
    }

    /// <summary>
    /// BGMリソースの開放.
    /// </summary>
    /// <param name="_bgm_id">開放するBGM.</param>
    public void ReleaseBGM(int _bgm_id)
    {
        // The result of Release is ignored.
        if (!audio_resource_manager.Release(_bgm_id))
        {
        }
    }

    /// <summary>
    /// 更新処理.
    /// </summary>
    public void Update()
    {
        // An id of 0 means no pending request. The block waits until every in-flight load has
        // finished, not just the requested one.
        if (0 != request_load_bgm_id && IsLoadEnd)
        {
            // Ids superseded by later Play calls while they were loading are released here, after
            // their loads have completed.
            foreach (var release_bgm_id in list_release_bgm_id)
            {
                ReleaseBGM(release_bgm_id);
            }
            list_release_bgm_id.Clear();

            if (current_bgm_player != null)
            {
                // The request is attached only if the current player is still for that id. For
                // example, Play(A) while A loads and then Play(B) with B already cached leaves the
                // request at A while current is B, so A is released.
                if (current_bgm_player.BgmId == request_load_bgm_id)
                {
                    current_bgm_player.SetAudioClip(audio_resource_manager.GetAudioClip(request_load_bgm_id));
                }
                else
                {
                    // 他のBGMが再生中の場合は確保したリソースを解放する.
                    ReleaseBGM(request_load_bgm_id);
                }
            }

            // リクエストリセット.
            request_load_bgm_id = 0;
        }

        // The player's Update runs before the release check, so a fade-out that completes this
        // frame is released in the same call.
        if (current_bgm_player != null)
        {
            current_bgm_player.Update();
            if (is_request_release_current_bgm)
            {
                // Release waits until a clip is attached and the fade-out has completed. The clip
                // is then cleared and the flag reset, so the release happens once.
                if (null != current_bgm_player.GetAudioClip() && current_bgm_player.finished_fade_out)
                {
                    ReleaseBGM(current_bgm_player.BgmId);
                    current_bgm_player.SetAudioClip(null);
                    is_request_release_current_bgm = false;
                }
            }
        }

        if (fade_out_bgm_player != null)
        {
            fade_out_bgm_player.Update();
            if (is_request_release_fade_out_bgm)
            {
				if (null != fade_out_bgm_player.GetAudioClip() && fade_out_bgm_player.finished_fade_out)
                {
                    ReleaseBGM(fade_out_bgm_player.BgmId);
                    fade_out_bgm_player.SetAudioClip(null);
                    is_request_release_fade_out_bgm = false;
                }
            }
        }
    }

    /// <summary>
    /// 再生.
    /// </summary>
    /// <param name="_bgm_id">Bgm識別.</param>
    /// <param name="_fade_time">Fade time.</param>
    public void Play(int _bgm_id, float _fade_time)
    {
        // フェードアウト中の解放.
        if (null != fade_out_bgm_player)
        {
            // The previous fading player is discarded at once, even mid-fade; its clip is released
            // only if one had been attached.
            if (null != fade_out_bgm_player.GetAudioClip())
            {
                ReleaseBGM(fade_out_bgm_player.BgmId);
            }

            fade_out_bgm_player.Destory();
        }

        // 再生中のBGMがある場合はフェードアウトさせる.
        if (null != current_bgm_player)
        {
			// The outgoing player fades out over the time given to Play.
			current_bgm_player.StopBGM (_fade_time);

			// Only one fading player is kept; the one displaced from this slot was destroyed
			// above.
			fade_out_bgm_player = current_bgm_player;
        }

        current_bgm_player = new BGMPlayer(_bgm_id);
        // Applied before any playback, so the new player uses the manager's master volume instead
        // of its initial TEMP_CONTROL value.
        current_bgm_player.SetMasterVolume(master_volume_bgm);
		// Called without a fade time, so fade_in_time stays 0 and Wait moves straight to Playing
		// once a clip is attached.
		current_bgm_player.PlayBGM ();

        // Playing an id again cancels a release queued for it, so its loading clip is not released
        // just before it is needed.
        list_release_bgm_id.Remove(_bgm_id);
        if (audio_resource_manager.Contains(_bgm_id))
        {
            // A cached clip is attached at once, and the next Update lets Wait start playback.
            current_bgm_player.SetAudioClip(audio_resource_manager.GetAudioClip(_bgm_id));
        }
        else
        {
            LoadBGM(_bgm_id);
            // A different id still pending is queued for release. With Play(A) then Play(B), both
            // loading, A is queued; the first Update after all loads finish releases A and gives
            // B's clip to the current player.
            if (0 != request_load_bgm_id && request_load_bgm_id != _bgm_id)
            {
                list_release_bgm_id.Add(request_load_bgm_id);
            }
            request_load_bgm_id = _bgm_id;
        }
    }

    /// <summary>
    /// 再生.
    /// </summary>
    public void Replay()
    {
		if (null != current_bgm_player)
		{
			// Players that completed a fade-out are skipped. For the others, PlayBGM resumes a
			// pause or records a request in Wait, and does nothing in the other states.
			if (!current_bgm_player.finished_fade_out) {
				current_bgm_player.PlayBGM();
			}
        }

		if (null != fade_out_bgm_player)
		{
			if (!fade_out_bgm_player.finished_fade_out) {
				fade_out_bgm_player.PlayBGM();
			}
        }
    }

    /// <summary>
    /// 一時停止.
    /// </summary>
    public void Pause()
    {
        // Both players are paused, and a fading player's timer stops with it.
        if (null != current_bgm_player)
        {
            current_bgm_player.PauseBGM();
        }

        if (null != fade_out_bgm_player)
        {
            fade_out_bgm_player.PauseBGM();
        }
    }

    /// <summary>
    /// 停止.
    /// </summary>
    /// <param name="fadeTime">フェード時間.</param>
    /// <param name="_is_release">リソースを開放するか.</param>
    public void Stop(float fadeTime, bool _is_release)
    {
        if (null != current_bgm_player)
        {
            current_bgm_player.StopBGM(fadeTime);

            // With _is_release true, Update releases the clip once this fade-out finishes; false
            // clears an earlier request.
            is_request_release_current_bgm = _is_release;
        }

        // If this player is already in FadeOut, its running fade takes on the new time, since only
        // fade_out_time changes.
        if (null != fade_out_bgm_player)
        {
            fade_out_bgm_player.StopBGM(fadeTime);

            is_request_release_fade_out_bgm = _is_release;
        }
    }

    /// <summary>
    /// マスターボリューム調整.
    /// </summary>
    /// <param name="_master_volume">Master volume.</param>
    public void SetMasterVolume(float _master_volume)
    {
        // The value is kept because Play applies it to every newly created player.
        master_volume_bgm = _master_volume;

        if (null != current_bgm_player)
        {
            current_bgm_player.SetMasterVolume(master_volume_bgm);
        }

        if (null != fade_out_bgm_player)
        {
            fade_out_bgm_player.SetMasterVolume(master_volume_bgm);
        }
    }

    /// <summary>
	/// 全BGMのIDを取得.
    /// </summary>
	/// <returns>BGMのIDリスト.</returns>
	public int[] GetAllBgmId(){
		
		// Only ids from the non-system BGM table are returned; the array is sized to that table,
		// so CopyTo fills it exactly.
		var bgm_count = MasterDataManager.bgmData.GetMasterBgm().Count;
		var bgm_list = new int[bgm_count];

		MasterDataManager.bgmData.GetMasterBgm().Keys.CopyTo (bgm_list, 0);

		return bgm_list;
	}
}
