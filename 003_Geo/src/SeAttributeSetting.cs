/// <summary>
/// SE設定クラス.
/// </summary>
public struct SeAttributeSetting
{
    /// <summary>
    /// 3DAudioSoundか判定する.
    /// </summary>
    /// <value>判定.</value>
    public bool Is3dSound { 
        // The setter is private, so a value is fixed once constructed; default(SeAttributeSetting)
        // has a false 3D flag and a null Path.
        get;
		private set;
	}
	/// <summary>
	/// パス.
	/// </summary>
	/// <returns>The path.</returns>
	/// <value>The path.</value>
	public string Path {
		get;
		private set;
	}

    /// <summary>
    /// 設定用コンストラクタ.
    /// </summary>
    /// <param name="_is_3d_sound"> 3DAudioSound.</param>
    /// <param name="_path">Path.</param>
    public SeAttributeSetting(bool _is_3d_sound, string _path)
    {
        Is3dSound = _is_3d_sound;
		Path = _path;
    }
}
