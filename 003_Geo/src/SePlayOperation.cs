using UnityEngine;

/// <summary>
/// SE再生クラス.
/// </summary>
public class SePlayOperation
{
	//--------------------------------------------------------------------------------
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	/// <param name="_se_id">外部から参照されるID.</param>
	/// <param name="_management_id">管理ID.</param>
	/// <param name="_state">再生状態.</param>
	/// <param name="_audio_source">SE再生に使用するAudioSource.</param>
	public SePlayOperation( int _se_id, int _management_id, STATE_SE_PLAY_OPERATION _state, AudioSource _audio_source )
	{
		// SeId is what callers asked for; ManagementId is unique per play and is the handle used
		// for stop, pause and resume.
		this.SeId		 = _se_id;
		this.ManagementId= _management_id;
		this.State		 = _state;
		this.AudioSource = _audio_source;
	}

	//--------------------------------------------------------------------------------
	/// <summary>
	/// 外部から参照されるSE ID.
	/// </summary>
	public int SeId
	{
		get;
		private set;
	}

	//--------------------------------------------------------------------------------
	/// <summary>
	/// 管理ID.
	/// </summary>
	public int ManagementId
	{
		get;
		private set;
	}

	//--------------------------------------------------------------------------------
	/// <summary>
	/// 再生状態.
	/// </summary>
	public STATE_SE_PLAY_OPERATION State
	{
		// The only settable member; the owning manager moves it through Playing, Loop, the two
		// paused states and Finish.
		get;
		set;
	}

	//--------------------------------------------------------------------------------
	/// <summary>
	/// SE再生に使用しているAudioSource.
	/// </summary>
	public AudioSource AudioSource
	{
		get;
		private set;
	}
}
