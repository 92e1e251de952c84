/*
 * Converts tab-separated Excel text into arrays of T through the TSVTextDataImporter base. It adds
 * support for Color32 properties written as comma-separated byte values. Each static ConvertData
 * call builds a fresh importer, so no state carries over between conversions.
 */
using System;
using System.Text;
using System.Reflection;
using Geo.Common.Tools;
using UnityEngine;

public class ExcelTextDataImporter : TSVTextDataImporter
{
	private static readonly char[] SEPARATOR_COLOR32 = new char[] { ',' };

	public static T[] ConvertData<T>( string _src_data ) where T : class, new()
	{
		ExcelTextDataImporter importer = new ExcelTextDataImporter ();
		return importer.Convert<T> (_src_data);
	}

	public static T[] ConvertData<T>(string _src_data, bool _use_first_line_column_name) where T : class, new()
	{
		ExcelTextDataImporter importer = new ExcelTextDataImporter ();
		// true reads column names from the first line; false uses ImportType.Original.
		ImportType import_type = _use_first_line_column_name ? ImportType.ByFirstLineColumnName : ImportType.Original;
		return importer.Convert<T> (_src_data, import_type);
	}

	public static T[] ConvertData<T>(string _src_data,ImportType _import_type) where T : class, new()
	{
		ExcelTextDataImporter importer = new ExcelTextDataImporter ();
		return importer.Convert<T> (_src_data, _import_type);
	}

	protected override void additional_convert (string _src, PropertyInfo _info, out object _result)
	{
		Type type = _info.PropertyType;
		_result = null;

		// Matches on the short type name only; any other type leaves _result null.
		switch (type.Name) {
		case "Color32":
			_result = to_Color32 (_src);
			break;
		default:
			break;
		}
	}

	private static Color32 to_Color32(string _src)
	{
		// Quotes are removed first, so a quoted cell holding 10,20,30 gives (10, 20, 30, 255).
		string sanitized_value = _src.Replace ("\"", string.Empty);
		string[] splited_texts = sanitized_value.Split (SEPARATOR_COLOR32);
		byte[] values = new byte[] {
			255,255,255,255
		};
		// Fewer than three parts leaves opaque white. A part that fails byte.TryParse, such as 300
		// or x, becomes 0, and any parts after the fourth are ignored.
		if (3 <= splited_texts.Length) {
			for (int i = 0; i < values.Length && i < splited_texts.Length; i++) {
				byte.TryParse (splited_texts [i], out values [i]);
			}
		}
		Color32 converted_value = new Color32 (values [0], values [1], values [2], values [3]);
		return converted_value;
	}

	/// <summary>
	/// Empty body, so error messages passed here go nowhere.
	/// </summary>
	protected override void convert_error_log_callback (string _error_msg){}
}
