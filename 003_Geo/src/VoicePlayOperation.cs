/*
 * Holds one voice playback: the ids and audio source are fixed at construction, and the state can
 * be changed by callers afterwards.
 */
using UnityEngine;

public class VoicePlayOperation {

	public	VoicePlayOperation( int _voice_id, int _management_id, STATE_VOICE_PLAY_OPERATION _state, AudioSource _audio_source )
	{
		VoiceId			= _voice_id;
		ManagementId	= _management_id;
		State			= _state;
		AudioSource		= _audio_source;
	}

	public int						VoiceId
	{
		get; private set;
	}

	public int						ManagementId
	{
		get; private set;
	}

	public STATE_VOICE_PLAY_OPERATION	State
	{
		get; set;
	}

	public AudioSource				AudioSource
	{
		get; private set;
	}

}
