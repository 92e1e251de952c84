/*
 * Turns JSON text into objects, using either Newtonsoft.Json or Unity's JsonUtility. When parsing
 * fails it returns null instead of throwing, so callers must check the result.
 */
using UnityEngine;
using System;

public static class JsonDataIO {
	private const string FILENAME_EXTENSION = ".txt";

	public static T Deserialize<T>(string _import_text) where T : class
	{
		// Null or empty input returns null without calling the parser.
		if (string.IsNullOrEmpty (_import_text)) {
			return null;
		}
		try {
			return Newtonsoft.Json.JsonConvert.DeserializeObject<T> (_import_text);
		} catch (Exception ex) {
			string error_text = "###<Error> Failed to Deserialize import data.\n" + ex.Message;
			Exception inner_exception = ex.InnerException;
			int count = 0;
			// Walks the whole InnerException chain into error_text, numbering each level from 0.
			while(inner_exception != null) {
				error_text += "\nInner" + count + ":" + inner_exception.Message + "\nSource:" + inner_exception.Source + "\nTarget:" + inner_exception.TargetSite;
				count++;
				inner_exception = inner_exception.InnerException;
			}
			error_text += "\n" + _import_text;
			return null;
		}
	}

	public static T DeserializeByJsonUtility<T>(string _import_text) where T : class
	{
		// Unlike Deserialize, there is no empty-input check here. JsonUtility fills the
		// serializable fields of T, not its properties.
		try{
			return UnityEngine.JsonUtility.FromJson<T>(_import_text);
		}catch(Exception ex) {
			string error_text = ex.Message;
			Exception inner_exception = ex.InnerException;
			int count = 0;
			while(inner_exception != null) {
				error_text += "\nInner" + count + ":" + inner_exception.Message + "\nSource:" + inner_exception.Source + "\nTarget:" + inner_exception.TargetSite;
				count++;
				inner_exception = inner_exception.InnerException;
			}
			error_text += "\n" + _import_text;
			return null;
		}
	}
	/// <summary>
	/// Appends a slash unless the path already ends in one: "Data" gives "Data/".
	/// </summary>
	private static string modify_path(string _path)
	{
		string modified_path = (string)_path.Clone();
		if (false == modified_path.EndsWith("/")) {
			modified_path += "/";
		}

		return modified_path;
	}

}
