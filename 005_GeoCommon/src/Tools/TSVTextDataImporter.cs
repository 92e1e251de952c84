using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace Geo.Common.Tools
{
    /// <summary>
    /// Reads master data written as tab-separated text into an array of a data class: one line per
    /// row, one public settable property per column. Original maps the columns to the properties
    /// in their declared order; every other import type reads the column names from the first
    /// line and matches them to the property names (a column no property names is skipped).
    /// A row with a cell that cannot be converted is reported through convert_error_log_callback
    /// and left out of the result.
    /// </summary>
    public class TSVTextDataImporter
    {
        /// <summary>
        /// How the text names its columns, as each master data manager asks for it.
        /// </summary>
        public enum ImportType
        {
            ByFirstLineColumnName = 0,
            Original,
            TAB_SEPARATED_FORMAT_TYPE1,
            Type1,
            MasterData,
            Column,
            Stream,
            DELETE_TAG,
            Assets,
            ASSET,
            CSV,
            Normal,
            FromResource,
            RESOURCES,
            Network,
            USE_CONVERTED_BIN_DATA,
            BYTES,
            TEXT,
            AutoDetect,
            MASTER_ID,
            JSON_ARRAY,
            EnumNumber,
            FILE,
            Slippage,
            TSVTextSheet,
        }

        private static readonly char[] SEPARATOR_COLUMN = new char[] { '\t' };
        private static readonly char[] SEPARATOR_LINE = new char[] { '\n' };

        /// <summary>
        /// Reads _src_data with its column names on the first line.
        /// </summary>
        public T[] Convert<T>(string _src_data) where T : class, new()
        {
            return this.Convert<T>(_src_data, ImportType.ByFirstLineColumnName);
        }

        /// <summary>
        /// Returns null for null text; empty lines are skipped.
        /// </summary>
        public T[] Convert<T>(string _src_data, ImportType _import_type) where T : class, new()
        {
            if (_src_data == null)
            {
                return null;
            }

            List<string> lines = new List<string>();
            // The line of each kept line in the text, counting the empty ones, for the error report.
            List<int> line_numbers = new List<int>();
            // A byte order mark left at the head of the text is not part of the first column name.
            string[] src_lines = _src_data.TrimStart('\uFEFF').Split(SEPARATOR_LINE);
            for (int i = 0; i < src_lines.Length; i++)
            {
                string trimmed = src_lines[i].TrimEnd('\r');
                if (trimmed.Trim().Length == 0)
                {
                    continue;
                }
                lines.Add(trimmed);
                line_numbers.Add(i + 1);
            }

            PropertyInfo[] columns;
            int first_row;
            if (_import_type == ImportType.Original)
            {
                columns = get_properties(typeof(T));
                first_row = 0;
            }
            else
            {
                if (lines.Count == 0)
                {
                    return new T[0];
                }
                columns = this.map_columns(typeof(T), lines[0].Split(SEPARATOR_COLUMN));
                first_row = 1;
            }

            List<T> result = new List<T>();
            for (int i = first_row; i < lines.Count; i++)
            {
                T row;
                if (this.convert_row<T>(lines[i], line_numbers[i], columns, out row))
                {
                    result.Add(row);
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Called for a property type this class does not convert; a null result marks the cell as
        /// not convertible.
        /// </summary>
        protected virtual void additional_convert(string _src, PropertyInfo _info, out object _result)
        {
            _result = null;
        }

        /// <summary>
        /// Receives the message for each row left out.
        /// </summary>
        protected virtual void convert_error_log_callback(string _error_msg)
        {
            Console.Error.WriteLine(_error_msg);
        }

        private static PropertyInfo[] get_properties(Type _type)
        {
            List<PropertyInfo> properties = new List<PropertyInfo>();
            foreach (PropertyInfo info in _type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (info.CanWrite && info.GetSetMethod() != null && info.GetIndexParameters().Length == 0)
                {
                    properties.Add(info);
                }
            }
            return properties.ToArray();
        }

        private PropertyInfo[] map_columns(Type _type, string[] _names)
        {
            PropertyInfo[] properties = get_properties(_type);
            PropertyInfo[] columns = new PropertyInfo[_names.Length];
            for (int i = 0; i < _names.Length; i++)
            {
                string name = _names[i].Trim();
                columns[i] = Array.Find(properties, _p => _p.Name == name);
            }
            return columns;
        }

        private bool convert_row<T>(string _line, int _line_number, PropertyInfo[] _columns, out T _row) where T : class, new()
        {
            string[] cells = _line.Split(SEPARATOR_COLUMN);
            _row = new T();
            for (int i = 0; i < _columns.Length && i < cells.Length; i++)
            {
                PropertyInfo info = _columns[i];
                if (info == null || cells[i].Length == 0)
                {
                    continue;
                }

                object value = this.convert_value(cells[i], info);
                if (value == null)
                {
                    this.convert_error_log_callback(string.Format("{0}: line {1}, column {2}: \"{3}\" is not a {4}", typeof(T).Name, _line_number, info.Name, cells[i], info.PropertyType.Name));
                    _row = null;
                    return false;
                }
                info.SetValue(_row, value, null);
            }
            return true;
        }

        /// <summary>
        /// Numbers are read culture-invariant; an enum by its name or its number; a bool as true,
        /// false, 1 or 0. Returns null when the text does not convert.
        /// </summary>
        private object convert_value(string _src, PropertyInfo _info)
        {
            Type type = _info.PropertyType;
            string text = _src.Trim();
            try
            {
                if (type == typeof(string))
                {
                    return _src;
                }
                if (type.IsEnum)
                {
                    object value;
                    if (Enum.TryParse(type, text, false, out value))
                    {
                        return value;
                    }
                    return null;
                }
                if (type == typeof(bool))
                {
                    if (text == "1") return true;
                    if (text == "0") return false;
                    bool parsed;
                    return bool.TryParse(text, out parsed) ? parsed : null;
                }
                if (type.IsPrimitive || type == typeof(decimal))
                {
                    return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
                }
            }
            catch (FormatException)
            {
                return null;
            }
            catch (OverflowException)
            {
                return null;
            }

            object result;
            this.additional_convert(_src, _info, out result);
            return result;
        }
    }
}
