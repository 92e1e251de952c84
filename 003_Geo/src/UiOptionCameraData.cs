/*
 * Holds the camera settings as six public fields and converts them to and from a list of
 * OptionPrefs.OptionData. ConvertOptionCameraData reads each field by key with a per-key default
 * argument. GetOptionDataList writes the same six keys back.
 */
using System.Collections.Generic;

/// <summary>
/// 設定メニュー：カメラ
/// </summary>
public class UiOptionCameraData : UiOptionMenuDataBase
{
	public bool	VerticalNormal;
	public bool	HorizontalNormal;
	public bool	AutoOn;
	public int	Type;
	public int	SensitiveV;
	public int	SensitiveH;

	public static UiOptionCameraData ConvertOptionCameraData( List<OptionPrefs.OptionData> _list )
	{
		UiOptionCameraData data = new UiOptionCameraData();
		// The third arguments, true, true, false, 0, 2 and 2, are what UiOptionManager's default
		// button restores by passing an empty list.
		data.VerticalNormal		= get_flag( _list, "VERTICAL_NORMAL", true );
		data.HorizontalNormal	= get_flag( _list, "HORIZONTAL_NORMAL", true );
		data.AutoOn				= get_flag( _list, "AUTO_ON", false );
		data.Type				= get_value( _list, "TYPE", 0 );
		data.SensitiveV			= get_value( _list, "SENSITIVE_V", 2 );
		data.SensitiveH			= get_value( _list, "SENSITIVE_H", 2 );
		return data;
	}

	public override List<OptionPrefs.OptionData> GetOptionDataList()
	{
		return new List<OptionPrefs.OptionData> {
			new OptionPrefs.OptionData( "VERTICAL_NORMAL", VerticalNormal ),
			new OptionPrefs.OptionData( "HORIZONTAL_NORMAL", HorizontalNormal ),
			new OptionPrefs.OptionData( "AUTO_ON", AutoOn ),
			new OptionPrefs.OptionData( "TYPE", Type ),
			new OptionPrefs.OptionData( "SENSITIVE_V", SensitiveV ),
			new OptionPrefs.OptionData( "SENSITIVE_H", SensitiveH ),
		};
	}
}
