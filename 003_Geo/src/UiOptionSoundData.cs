/*
 * Holds the volume page's BGM and SE tick values and mute flags, read from and written to the
 * saved list under the same four keys, so a round trip keeps them.
 */
using System.Collections.Generic;

/// <summary>
/// 設定メニュー：音量
/// </summary>
public class UiOptionSoundData : UiOptionMenuDataBase
{
	public int	BgmPoint;
	public bool	BgmMute;
	public int	SePoint;
	public bool	SeMute;

	public static UiOptionSoundData ConvertOptionSoundData( List<OptionPrefs.OptionData> _list )
	{
		UiOptionSoundData data = new UiOptionSoundData();
		// A missing key falls back to tick 5, and a missing mute flag reads as unmuted.
		data.BgmPoint	= get_value( _list, "BGM_POINT", 5 );
		data.BgmMute	= get_flag( _list, "BGM_MUTE", false );
		data.SePoint	= get_value( _list, "SE_POINT", 5 );
		data.SeMute		= get_flag( _list, "SE_MUTE", false );
		return data;
	}

	public override List<OptionPrefs.OptionData> GetOptionDataList()
	{
		return new List<OptionPrefs.OptionData> {
			new OptionPrefs.OptionData( "BGM_POINT", BgmPoint ),
			new OptionPrefs.OptionData( "BGM_MUTE", BgmMute ),
			new OptionPrefs.OptionData( "SE_POINT", SePoint ),
			new OptionPrefs.OptionData( "SE_MUTE", SeMute ),
		};
	}
}
