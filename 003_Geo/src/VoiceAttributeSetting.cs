using UnityEngine;

/// <summary>
/// Voice属性.
/// </summary>
public struct VoiceAttributeSetting
{
	/// <summary>
	/// The chained this() call sets both auto-property backing fields to their defaults first, as a
	/// struct constructor requires.
	/// </summary>
	public VoiceAttributeSetting( bool _is_3d_sound, string _path ) : this()
	{
		this.Is3dSound = _is_3d_sound;
		this.Path = _path;
	}

	/// <summary>
	/// 3D音声か.
	/// </summary>
	public bool Is3dSound
	{
		get;
		private set;
	}
	
	/// <summary>
	/// パス.
	/// </summary>
	public string	Path
	{
		get;
		private set;
	}
}
