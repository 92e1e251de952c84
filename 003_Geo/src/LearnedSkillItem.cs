/*
 * Wraps one instantiated skill row: it caches the name and level-number texts found at fixed child
 * paths and writes a skill's name and level into them.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class LearnedSkillItem {
	const string path_item_name			= "Text";
	const string path_item_level_label	= "Level/LevelLabel";
	const string path_item_level_num	= "Level/LevelNum";

	Text text_skill;
	Text _text_level_label;
	Text text_level_num;

	GameObject root;

	public LearnedSkillItem(GameObject _root) {
		root				= _root;

		// Looked up once here; get_text returns null when a child or its Text is missing.
		text_skill			= get_text(path_item_name);
		text_level_num		= get_text(path_item_level_num);
	}

	GameObject get_game_obj_child(GameObject _parent, string _child_path) {
		if(null == _parent) { return null; }
		var child = _parent.transform.Find(_child_path);
		if(null == child) { return null; }

		return child.gameObject;
	}

	Text get_text(string _path) {
		var item_obj = get_game_obj_child(root, _path);
		if(null == item_obj) { return null; }

		var text = item_obj.GetComponent<Text>();
		if(null == text) { return null; }

		return text;
	}

	public void SetData(string _skill_name, int _skill_level) {
		text_skill.text		= _skill_name;
		text_level_num.text = _skill_level.ToString();
	}

	/// <summary>
	/// Changes activeSelf only when it differs from the requested state.
	/// </summary>
	public void SetActive(bool _is_active) {
		if(root.activeSelf != _is_active) {
			root.SetActive(_is_active);
		}
	}

	/// <summary>
	/// Looks up the level label on each call and sets it to the localized level caption;
	/// LearnedSkillGroup.SetupText calls this for every pooled row.
	/// </summary>
	public void SetText() {
		var text_obj = get_game_obj_child(root, path_item_level_label);
		var text = text_obj.GetComponent<Text>();
		text.text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.StatusLV);
	}
}
