/*
 * Base for one option-menu page: subclasses turn their fields into a saved key/value list and read
 * it back through these helpers.
 */
using System.Collections.Generic;

/// <summary>
/// 設定メニュー 1 ページ分のデータ( OptionPrefs の保存形式との変換 )
/// </summary>
public abstract class UiOptionMenuDataBase
{
	/// <summary>
	/// ローカル保存用のデータに変換
	/// </summary>
	public abstract List<OptionPrefs.OptionData> GetOptionDataList();

	/// <summary>
	/// 保存データからキーの値を取得( 無ければ既定値 )
	/// </summary>
	protected static int get_value( List<OptionPrefs.OptionData> _list, string _key, int _default )
	{
		// Find returns the first entry with the key, so with duplicates the earliest one wins; a
		// missing key gives the default.
		OptionPrefs.OptionData data = _list.Find( _item => _item.Key == _key );
		return ( data == null ) ? _default : data.Value;
	}

	protected static bool get_flag( List<OptionPrefs.OptionData> _list, string _key, bool _default )
	{
		// Any non-zero stored value reads as true.
		return get_value( _list, _key, _default ? 1 : 0 ) != 0;
	}
}
