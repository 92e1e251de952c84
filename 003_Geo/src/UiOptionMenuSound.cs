/// <summary>
/// 設定メニュー：音量ページ
/// 目盛り( 0～MAX_POINT )とミュートから音量を決めて SoundManager に反映する
/// </summary>
public class UiOptionMenuSound
{
	/// <summary>目盛りの最大値</summary>
	public const int MAX_POINT = 10;

	/// <summary>
	/// 目盛りとミュートから音量( 0～1 )
	/// </summary>
	public static float PointToVolume( int _point, bool _is_mute )
	{
		if( _is_mute )
		{
			return SoundManager.MIN_VOLUME;
		}
		return UnityEngine.Mathf.Clamp01( (float)_point / MAX_POINT );
	}

	/// <summary>
	/// BGM音量の反映
	/// </summary>
	public static void bgm_volue_update( int _point, bool _is_mute )
	{
		SingletonMonoBehaviour<SoundManager>.Instance.SetBgmVolume( PointToVolume( _point, _is_mute ) );
	}

	/// <summary>
	/// SE音量の反映( ボイスも同じ音量 )
	/// </summary>
	public static void se_volue_update( int _point, bool _is_mute )
	{
		float volume = PointToVolume( _point, _is_mute );
		SingletonMonoBehaviour<SoundManager>.Instance.SetSeVolume( volume );
		SingletonMonoBehaviour<SoundManager>.Instance.SetVoiceVolume( volume );
	}
}
