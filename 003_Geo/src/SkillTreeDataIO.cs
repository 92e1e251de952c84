/*
 * Loads a skill tree group's JSON text asset through the ResourceManager and passes the parsed
 * SkillTreeData to a callback. As in EditDataIO, each request's callback sits in a static list,
 * and its index serves as the loader's kick-back id.
 */
using System;
using System.Collections.Generic;

public static class SkillTreeDataIO {
	public delegate void AsyncCallback(SkillTreeData _load_data, int _kick_back_id);

	private class AsyncData {
		private AsyncCallback load_async_callback = null;
		private int kickback_id = 0;
		public AsyncData(AsyncCallback _call_back, int _kickback_id)
		{
			load_async_callback = _call_back;
			kickback_id = _kickback_id;
		}

		public void ExecCallback(SkillTreeData _load_data)
		{
			if (null != load_async_callback) {
				load_async_callback.Invoke (_load_data, kickback_id);
			}
		}
	}

	private static List<AsyncData> list_callback = new List<AsyncData>();

	private const string path_directory = "Data/SkillTreeData/";
	private const string file_name_attribute = "SkillTreeData_";

	public static void ReadAsync(int _group_id, AsyncCallback _callback)
	{
		// Group 3 reads "Data/SkillTreeData/SkillTreeData_3".
		string path = path_directory +  file_name_attribute + _group_id.ToString();
		// The group id is stored as the kick-back id, so the callback receives it as its second
		// argument.
		list_callback.Add (new AsyncData(_callback,_group_id));
		Singleton<ResourceManager>.Instance.LoadResourceAsync<UnityEngine.TextAsset> (path, list_callback.Count - 1, load_call_back, ResourceManager.ResourceLocation.Auto);
	}

	private static void load_call_back(ResourceHolder _load_object, int _kick_back_id) 
	{
		// An index the list does not hold ends the load with no callback.
		if (list_callback.Count <= _kick_back_id) {
			return;
		}
		AsyncData async_data = list_callback[_kick_back_id];
		if (null == async_data) {
			return;
		}
		if (null == _load_object) {
			async_data.ExecCallback (null);
			return;
		}
		UnityEngine.TextAsset text_asset = ResourceHolder.GetResource<UnityEngine.TextAsset>( _load_object );
		if (null == text_asset) {
			async_data.ExecCallback (null);
			return;
		}
		// Deserialize gives null for empty or invalid text, so the callback may receive null. The
		// callback runs before the holder is disposed.
		SkillTreeData skilltree_data = JsonDataIO.Deserialize<SkillTreeData>(text_asset.text);
		async_data.ExecCallback( skilltree_data );
		async_data = null;
		_load_object.Dispose ();
	}
}
