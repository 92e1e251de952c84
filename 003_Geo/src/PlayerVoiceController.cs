/*
 * Chooses and plays one player's random voice lines through the game manager's player voice
 * manager, and asks that manager to load the voices that may be needed. A random voice id resolves
 * through master data to a list of voice ids. get_need_voice_ids flattens such lists for loading,
 * and PlayRandomVoice picks one id and plays, drops, queues or overwrites it according to the
 * entry's play type. At most one queued voice is held, and UpdateStackCheck plays it once the
 * current voice stops. Nothing plays until SetVoiceType gives a nonzero voice type.
 */
using Geo.Common;

public class PlayerVoiceController : IPlayerOperationUnit, IPlayerVoiceController {
    private readonly PlayerController player_controller;

    /// <summary>
    /// Handle of the last voice started; its state decides whether a voice counts as playing.
    /// </summary>
    private VoicePlayOperation played_info;

    /// <summary>
    /// Voice id waiting behind the current voice; 0 means none is queued.
    /// </summary>
    private int stack_voice_id;

    private int voice_type_id;

    /// <summary>
    /// Random voice ids indexed by SystemVoiceId, used by PlaySystemVoice and flattened once into
    /// a_need_voice_id.
    /// </summary>
    private static readonly int[] a_system_random_voice_id = new int[]
    {
        10,
        32,
        35,
        36,
        37,
        38,
        39,
        41,
        42,
        43,
        44,
        47,
        65,
        66,
        77,
        84
    };

    /// <summary>
    /// Shared by all instances and filled by the first constructor, so every player loads the same
    /// system voice list.
    /// </summary>
    private static int[] a_need_voice_id = null;

    /// <summary>
    /// Static scratch set reused by get_need_voice_ids to drop duplicate voice ids; it is cleared
    /// at the start of each call.
    /// </summary>
    private static System.Collections.Generic.HashSet<int> temp_hash_set_ids = new System.Collections.Generic.HashSet<int>();

    public OperationUnitType OperationUnitType
    {
        get
        {
            return OperationUnitType.VoiceController;
        }
    }

    public bool IsPublic
    {
        get
        {
            return true;
        }
    }

    public PlayerVoiceController(PlayerController _player_controller)
    {
        this.player_controller = _player_controller;
        if (PlayerVoiceController.a_need_voice_id == null)
        {
            PlayerVoiceController.a_need_voice_id = PlayerVoiceController.get_need_voice_ids(PlayerVoiceController.a_system_random_voice_id);
        }
    }

    public void SetReferences()
    {
    }

    private bool is_can_play_voice(bool _is_ignore_visible)
    {
        if (this.voice_type_id == 0)
        {
            return false;
        }
        // The local player may always speak, while another player is heard only as a party member.
        // Unless visibility is ignored, a hidden renderer also blocks playback.
        bool can_play = !this.player_controller.isOtherPlayer || SingletonMonoBehaviour<PartyManager>.Instance.IsPartyMember(this.player_controller.PlayerId);
        if (!_is_ignore_visible && !this.player_controller.isVisibleRenderer)
        {
            can_play = false;
        }
        return can_play;
    }

    private static int[] get_need_voice_ids(int[] _request_random_ids)
    {
        // Returns null only for a null or empty request; when no entry is found in master data the
        // result is an empty array. Zero ids are skipped and repeats collapse, so ids 5, 0, 5 and
        // 7 yield two ids.
        if (_request_random_ids == null || _request_random_ids.Length == 0)
        {
            return null;
        }
        PlayerVoiceController.temp_hash_set_ids.Clear();
        for (int i = 0; i < _request_random_ids.Length; i++)
        {
            RandomVoiceMaster data = MasterDataManager.randomVoiceData.GetData(_request_random_ids[i]);
            if (data != null)
            {
                for (int j = 0; j < data.arrayVoiceId.Length; j++)
                {
                    int voice_id = data.arrayVoiceId[j];
                    if (voice_id != 0)
                    {
                        PlayerVoiceController.temp_hash_set_ids.Add(voice_id);
                    }
                }
            }
        }
        int[] voice_ids = new int[PlayerVoiceController.temp_hash_set_ids.Count];
        PlayerVoiceController.temp_hash_set_ids.CopyTo(voice_ids, 0);
        return voice_ids;
    }

    public void UpdateStackCheck()
    {
        if (this.stack_voice_id == 0)
        {
            return;
        }
        if (this.is_current_playing())
        {
            return;
        }
        // Runs only after the current voice has left the Playing and Loop states; the queued id is
        // then cleared so it plays once.
        this.played_info = SingletonMonoBehaviour<GameManager>.Instance.playerVoiceManager.PlayVoice(this.voice_type_id, this.stack_voice_id);
        this.stack_voice_id = 0;
    }

    public void SetVoiceType(int _voice_type_id)
    {
        this.voice_type_id = _voice_type_id;
    }

    public void LoadSystemVoice(bool _is_in_field)
    {
        if (!this.is_can_play_voice(_is_in_field))
        {
            return;
        }
        SingletonMonoBehaviour<GameManager>.Instance.playerVoiceManager.SetActionVoice(this.voice_type_id, PlayerVoiceController.a_need_voice_id, _is_in_field);
    }

    public void PlayRandomVoice(int _random_voice_id)
    {
        if (!this.is_can_play_voice(false))
        {
            return;
        }
        RandomVoiceMaster data = MasterDataManager.randomVoiceData.GetData(_random_voice_id);
        if (data == null)
        {
            return;
        }
        int voiceRandom = data.GetVoiceRandom();
        // A zero pick means the entry yielded no voice, so nothing is played.
        if (voiceRandom == 0)
        {
            return;
        }
        switch (data.voicePlayType)
        {
            case VoicePlayType.Normal:
                if (!this.is_current_playing())
                {
                    this.played_info = SingletonMonoBehaviour<GameManager>.Instance.playerVoiceManager.PlayVoice(this.voice_type_id, voiceRandom);
                }
                break;
            // A newer Stack request while something plays replaces any voice already queued rather
            // than adding to it.
            case VoicePlayType.Stack:
                if (this.is_current_playing())
                {
                    this.stack_voice_id = voiceRandom;
                }
                else
                {
                    this.played_info = SingletonMonoBehaviour<GameManager>.Instance.playerVoiceManager.PlayVoice(this.voice_type_id, voiceRandom);
                }
                break;
            // Overwrite plays at once and also discards any queued voice so it cannot follow.
            case VoicePlayType.Overwrite:
                this.played_info = SingletonMonoBehaviour<GameManager>.Instance.playerVoiceManager.PlayVoice(this.voice_type_id, voiceRandom);
                this.stack_voice_id = 0;
                break;
        }
    }

    private bool is_current_playing()
    {
        if (this.played_info != null)
        {
            switch (this.played_info.State)
            {
                case STATE_VOICE_PLAY_OPERATION.Playing:
                case STATE_VOICE_PLAY_OPERATION.Loop:
                    return true;
            }
        }
        return false;
    }

    public void PlaySystemVoice(SystemVoiceId _system_id)
    {
        int system_index = (int)_system_id;
        // Ids outside 0 up to SystemVoiceId.MAX are ignored rather than used to index the table.
        if (system_index < 0 || system_index >= (int)SystemVoiceId.MAX)
        {
            return;
        }
        this.PlayRandomVoice(PlayerVoiceController.a_system_random_voice_id[system_index]);
    }

    public void RequestLoad(int[] _a_random_voice_id, bool _is_moment)
    {
        // Does nothing while no GameManager instance exists; _is_moment doubles as the flag that
        // ignores renderer visibility.
        if (!SingletonMonoBehaviour<GameManager>.IsEntity)
        {
            return;
        }
        if (!this.is_can_play_voice(_is_moment))
        {
            return;
        }
        int[] need_voice_ids = PlayerVoiceController.get_need_voice_ids(_a_random_voice_id);
        if (need_voice_ids == null)
        {
            return;
        }
        SingletonMonoBehaviour<GameManager>.Instance.playerVoiceManager.SetActionVoice(this.voice_type_id, need_voice_ids, true);
    }
}
