/*
 * Stores a CRC string and a hash string per bundle name and converts the table to and from a
 * line-based text format. The format is a header line "AssetBundleVersions" followed by one
 * "name,crc,hash" line per bundle. The same parser reads the local file under the persistent data
 * path and the server text downloaded by AssetBundleInfoManager. Set reports whether anything
 * changed, and SearchDiff classifies the differences against another table. The getters parse the
 * stored strings into uint and Hash128, with defaults for unknown names.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using Geo.Client.AssetBundle;
using JsonFx.Json;
using Debug = UnityEngine.Debug;

namespace Geo.Client.AssetBundle
{
	public class AssetBundleVersionInfo
	{
		private const string FILE_DIRECTORY = "AssetBundle/";
		private const string FILE_NAME = "Info.txt";

		#region InnerClass:VersionInfoData

		public class VersionInfoData
		{
			public int SaveVersion;

			public Dictionary<string, string> AssetBundleVersions;
		}
		#endregion

		#region InnerStruct:VersionInfo

		/// <summary>
		/// Values are kept as the strings read or written, so two entries compare equal only if
		/// both texts match exactly.
		/// </summary>
		private struct VersionInfo
		{
			public VersionInfo(string _crc, string _hash) : this()
			{
				Crc = _crc;
				Hash = _hash;
			}

			public VersionInfo(uint _crc, Hash128 _hash) : this()
			{
				Crc = _crc.ToString();
				Hash = _hash.ToString();
			}

			public string Crc { get; private set; }

			public string Hash { get; private set; }

			public override int GetHashCode()
			{
				return Crc.GetHashCode() ^ Hash.GetHashCode();
			}

			public override bool Equals(object obj)
			{
				return base.Equals(obj);
			}

			/// <summary>
			/// Compares the CRC and hash strings ordinally; SearchDiff uses this operator to detect
			/// updated entries.
			/// </summary>
			public static bool operator ==(VersionInfo a, VersionInfo b)
			{
				if (a.Crc == b.Crc && a.Hash == b.Hash)
				{
					return true;
				}
				return false;
			}

			public static bool operator !=(VersionInfo a, VersionInfo b)
			{
				return !(a == b);
			}
		}

		#endregion

		#region Properties
		/// <summary>
		/// Set to true by a successful ReadFromString and never cleared.
		/// </summary>
		public bool IsReady { get; private set; }

		#endregion


		#region Fields
		Dictionary<string, VersionInfo> version_list;
		#endregion


		public AssetBundleVersionInfo()
		{
			version_list = new Dictionary<string, VersionInfo>();
		}

		#region Public Methods

		/// <summary>
		/// Converts the numbers to strings first, so later comparisons use the text forms that
		/// uint.ToString and Hash128.ToString produce.
		/// </summary>
		public bool Set(string _asset_bundle_name, uint _crc, Hash128 _hash)
		{
			return Set(_asset_bundle_name, _crc.ToString(), _hash.ToString());
		}

		/// <summary>
		/// 情報を設定する
		/// </summary>
		public bool Set(string _asset_bundle_name, string _crc, string _hash)
		{
			VersionInfo _info;
			// Example: with "a" stored as ("123", "h"), Set("a", "123", "h") returns false, while
			// Set("a", "124", "h") replaces the entry and returns true.
			if (version_list.TryGetValue(_asset_bundle_name, out _info))
			{
				if (_info.Crc != _crc || _info.Hash != _hash)
				{
					version_list[_asset_bundle_name] = new VersionInfo(_crc, _hash);
					return true;
				}
			}
			else
			{
				version_list.Add(_asset_bundle_name, new VersionInfo(_crc, _hash));
				return true;
			}

			return false;
		}

		/// <summary>
		/// CRCを取得する(未登録ならuint.MaxValue)
		/// </summary>
		public uint GetCrc(string _asset_bundle_name)
		{
			// A registered but non-numeric string, such as the empty text a short file line
			// leaves, goes to uint.Parse, which throws.
			string _crc_string = GetCrcString(_asset_bundle_name);
			if (_crc_string == null)
			{
				return uint.MaxValue;
			}
			return uint.Parse(_crc_string);
		}

		public string GetCrcString(string _asset_bundle_name)
		{
			VersionInfo _info;
			if (version_list.TryGetValue(_asset_bundle_name, out _info))
			{
				return _info.Crc;
			}
			return null;
		}

		/// <summary>
		/// Hashを取得する(未登録なら0)
		/// </summary>
		public Hash128 GetHash(string _asset_bundle_name)
		{
			string _hash_string = GetHashString(_asset_bundle_name);
			if (_hash_string == null)
			{
				return new Hash128(0u, 0u, 0u, 0u);
			}
			// Hash128.Parse expects the hexadecimal form that Hash128.ToString writes.
			return Hash128.Parse(_hash_string);
		}

		public string GetHashString(string _asset_bundle_name)
		{
			VersionInfo _info;
			if (version_list.TryGetValue(_asset_bundle_name, out _info))
			{
				return _info.Hash;
			}
			return null;
		}

		/// <summary>
		/// ターゲットから情報に差分があったら通知する
		/// </summary>
		public bool SearchDiff(AssetBundleVersionInfo _target, out List<string> _updated_asset_bundle_name,
				out List<string> _removed_asset_bundle_name, out List<string> _added_asset_bundle_name)
		{
			_updated_asset_bundle_name = new List<string>();
			_removed_asset_bundle_name = new List<string>();
			_added_asset_bundle_name = new List<string>();
			bool _has_diff = false;

			// A null target reports no difference and leaves all three lists empty.
			if (_target == null || null == _target.version_list )
			{
				return false;
			}

			var source = _target.version_list;

			// First pass: names only in this table count as removed, and names in both with a
			// different CRC or hash count as updated. The later pass collects names found only in
			// the target as added.
			using (var _enumerator = version_list.GetEnumerator())
			{
				while (_enumerator.MoveNext())
				{
					var _current_key = _enumerator.Current.Key;

					VersionInfo _info;
					if (source.TryGetValue(_current_key, out _info))
					{
						if (_info != _enumerator.Current.Value)
						{
							_updated_asset_bundle_name.Add(_current_key);
							_has_diff = true;
						}
					}
					else
					{
						_removed_asset_bundle_name.Add(_current_key);
						_has_diff = true;
					}
				}
			}

			// 足りないもの探し
			using (var _enumerator = source.GetEnumerator())
			{
				while (_enumerator.MoveNext())
				{
					if(!version_list.ContainsKey(_enumerator.Current.Key))
					{
						_added_asset_bundle_name.Add(_enumerator.Current.Key);
						_has_diff = true;
					}
				}
			}


			return _has_diff;
		}

		/// <summary>
		/// 保存された情報を読み込む
		/// </summary>
		public bool Read()
		{
			// Any read failure, including a missing file, returns false, and so does an empty
			// file; AssetBundleInfoManager.Initialize then creates the file.
			string _data_string = null;
			try
			{ 
				using (var _stream = new StreamReader(INAPP_FILE))
				{
					_data_string = _stream.ReadToEnd();
				}
			}
			catch (FileNotFoundException ex)
			{
				ex.ToString();
				return false;
			}
			catch (System.Exception)
			{
				return false;
			}
			if (string.IsNullOrEmpty(_data_string))
			{
				return false;
			}
			return ReadFromString(_data_string);
		}

		public bool ReadFromString(string _str)
		{
			// Clearing first means a parse that throws leaves a partial table and returns false
			// before IsReady is set.
			version_list.Clear();

			try
			{
				int _mode = -1;
				using (var stream = new StringReader(_str))
				{
					string _str2 = null;
					while ((_str2 = stream.ReadLine()) != null)
					{
						// Lines before the header are ignored. Every later line is one entry, with
						// missing fields stored as empty strings, and a repeated name overwrites
						// the earlier one.
						if(_str2 == "AssetBundleVersions")
						{
							_mode = 0;
						}
						else if(_mode == 0)
						{
							var _values = _str2.Split(',');
							string _label = (_values.Length > 0) ? _values[0] : string.Empty;
							string _crc_string = (_values.Length > 1) ? _values[1] : string.Empty;
							string _hash_string = (_values.Length > 2) ? _values[2] : string.Empty;

							Set( _label, _crc_string, _hash_string );
						}
					}
				}
			}
			catch (System.Exception)
			{
				return false;
			}
			IsReady = true;
			return true;
		}

		/// <summary>
		/// Together with FILE_NAME, this gives persistentDataPath + "/AssetBundle/Info.txt".
		/// </summary>
		private static readonly string INAPP_DIRECTORY = Application.persistentDataPath + "/" + FILE_DIRECTORY;
		private static readonly string INAPP_FILE = INAPP_DIRECTORY + FILE_NAME;

		/// <summary>
		/// 保存された情報を書き込む
		/// </summary>
		public bool Write()
		{
			return Write(INAPP_DIRECTORY);
		}

		/// <summary>
		/// _directory must end with a slash, because the file name is appended directly. Missing
		/// directories are created, an existing file is overwritten, and any write error returns
		/// false.
		/// </summary>
		public bool Write(string _directory)
		{
			if (!Directory.Exists(_directory))
			{
				Directory.CreateDirectory(_directory);
			}

			string _data_path = _directory + FILE_NAME;
			try
			{
				using (var _stream = new StreamWriter(_data_path))
				{
					// The header is written even for an empty table. This keeps the file
					// non-empty, so Read accepts it.
					_stream.WriteLine("AssetBundleVersions");

					var _enumerator = version_list.GetEnumerator();
					while (_enumerator.MoveNext())
					{
						var _current = _enumerator.Current;
						_stream.Write(_current.Key);
						_stream.Write(",");
						_stream.Write(_current.Value.Crc);
						_stream.Write(",");
						_stream.Write(_current.Value.Hash);
						_stream.WriteLine();
					}
				}
			}
			catch (System.Exception)
			{
				return false;
			}
			return true;
		}
		#endregion
	}
}
