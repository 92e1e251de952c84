/*
 * Player voices: set a voice type, load system voices with an in-field flag, request random voice
 * loads by id array, and play random or system voices by id.
 */
using UnityEngine;
using Geo.Common.GameParameter;

public interface IPlayerVoiceController : IPlayerOperationUnit
{
    void SetVoiceType(int _voice_type);
    void LoadSystemVoice(bool _is_in_field);

    /// <summary>
    /// 重複して再生しない設定のランダムボイス再生
    /// </summary>
    void UpdateStackCheck();

    void PlayRandomVoice(int _random_voice_id);

    void PlaySystemVoice(SystemVoiceId _system_id);

    /// <summary>
    /// 非同期ロードに使う
    /// </summary>
    void RequestLoad(int[] _a_random_voice_id, bool _is_moment);
}
