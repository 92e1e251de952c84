/*
 * Loads action data as a JSON text asset through the ResourceManager and hands the parsed
 * ExportEditDataRoot to the caller's callback, together with the caller's own kick-back id.
 * ReadAsync stores the callback in a static list and passes its index to the loader as the
 * loader's kick-back id. load_call_back then uses that index to find the entry again. Entries are
 * never removed, so the indices stay valid.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Geo.Common;
using UnityEngine.Assertions;

namespace EnemyEditor {
	public static class EditDataIO {
		public delegate void LoadAsyncCallback(ExportEditDataRoot _load_data, int _kick_back_id);
		private const string PATH_DIRECTORY = "Data/ActionData/";

		private class AsyncData {
			private LoadAsyncCallback load_async_callback = null;
			private int kickback_id = 0;

			public AsyncData(LoadAsyncCallback _call_back, int _kickback_id)
			{
				this.load_async_callback = _call_back;
				this.kickback_id = _kickback_id;
			}

			public void ExecCallback(ExportEditDataRoot _load_data)
			{
				if (load_async_callback != null) {
					load_async_callback (_load_data, this.kickback_id);
				}
			}
		}

		private static List<AsyncData> list_callback = new List<AsyncData>();

		public static void ReadAsync(string _file_name, string _sub_directory, LoadAsyncCallback _callback, int _kickback_id)
		{
			// Ensures a slash between directory and file: sub-directory "Boss" gives
			// "Data/ActionData/Boss/" followed by the file name.
			string directory = modify_path(PATH_DIRECTORY + _sub_directory);
			string path = directory + _file_name;

			list_callback.Add(new AsyncData(_callback, _kickback_id));

			ResourceManager rsm = Singleton<ResourceManager>.Instance;
			rsm.LoadResourceAsync<TextAsset> (path, list_callback.Count - 1, load_call_back, ResourceManager.ResourceLocation.Auto);
		}

		private static void load_call_back(ResourceHolder _loaded_object, int _kick_back_id)
		{
			// An index the list does not hold ends the load with no callback at all.
			if (list_callback.Count <= _kick_back_id) {
				return;
			}
			AsyncData async_data = list_callback[_kick_back_id];
			if (async_data == null) {
				return;
			}
			// A failed load, or a missing TextAsset, still reports back to the caller, with null.
			if (_loaded_object == null) {
				async_data.ExecCallback (null);
				return;
			}

			TextAsset text_asset = _loaded_object.GetResource<TextAsset>();
			if (null == text_asset) {
				async_data.ExecCallback (null);
				return;
			}
			// DeserializeByJsonUtility returns null when parsing fails, so the callback can also
			// receive null here. The holder is disposed before the callback runs.
			ExportEditDataRoot exported_data = JsonDataIO.DeserializeByJsonUtility<ExportEditDataRoot>(text_asset.text);
			_loaded_object.Dispose ();
			async_data.ExecCallback (exported_data);
			async_data = null;
		}

		private static string modify_path(string _path)
		{
			string modified_path = (string)_path.Clone();
			if (false == modified_path.EndsWith("/")) {
				modified_path += "/";
			}
			return modified_path;
		}
	}
}
