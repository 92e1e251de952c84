/*
 * Holds the display-restriction page (level, auto flag and arms visibility), read from and written
 * to the saved list under matching keys.
 */
using System.Collections.Generic;

/// <summary>
/// 設定メニュー：表示制限
/// </summary>
public class UiOptionVisibleResrictionData : UiOptionMenuDataBase
{
	public int	VisibleResrictionLv;
	public bool	VisibleResrictionAuto;
	public bool	IsArmsVisible;

	public static UiOptionVisibleResrictionData ConvertOptionVisibleResrictionData( List<OptionPrefs.OptionData> _list )
	{
		UiOptionVisibleResrictionData data = new UiOptionVisibleResrictionData();
		// The level defaults to 0; VisibleResrictionManager reads it at Awake and clamps it there,
		// so a stored value outside 0 to 4 is limited to that range.
		data.VisibleResrictionLv	= get_value( _list, "VISIBLE_RESRICTION_LV", 0 );
		data.VisibleResrictionAuto	= get_flag( _list, "VISIBLE_RESRICTION_AUTO", false );
		// Arms default to visible, unlike the other flags.
		data.IsArmsVisible			= get_flag( _list, "IS_ARMS_VISIBLE", true );
		return data;
	}

	public override List<OptionPrefs.OptionData> GetOptionDataList()
	{
		return new List<OptionPrefs.OptionData> {
			new OptionPrefs.OptionData( "VISIBLE_RESRICTION_LV", VisibleResrictionLv ),
			new OptionPrefs.OptionData( "VISIBLE_RESRICTION_AUTO", VisibleResrictionAuto ),
			new OptionPrefs.OptionData( "IS_ARMS_VISIBLE", IsArmsVisible ),
		};
	}
}
