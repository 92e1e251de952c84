/*
 * Binds one group block of the learned-factor list: a title with its category icon, a move button
 * that jumps to the group's tree, and a fixed pool of twelve skill rows laid out below. UpdateItem
 * fills the block from a LearnedSkillListData entry, or blanks it when the entry is a dummy
 * spacer, and sets the block's preferred height. CalclateTotalHeight lays out an array of entries
 * in advance, recording each entry's start offset and sizing the dummy entries, using the same row
 * and header heights as UpdateItem.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class LearnedSkillGroup {
	const int num_of_skill_max				= 12;
	const float default_prefferd_height		= 110.0f;
	const float scroll_item_start_height	= -137.0f;
	const float scroll_item_spacing			= 8.0f;
	const float scroll_item_height			= 68.0f;
	const float dummy_page_height			= 720.0f;

	const string path_group_name			= "TitleLabel/Text";
	const string path_group_button			= "MoveButton";
	const string path_group_button_text		= "MoveButton/Text";
	const string path_image_icon			= "TitleLabel/IconBack/Symbol";

	LearnedSkillListData show_group_data = null;

	GameObject group_root		= null;
	CommonButton common_button	= null;
	UIScrollRect scroll			= null;

	LayoutElement layout		= null;

	Text text_skill_group_name	= null;
	Image image_icon			= null;
	Graphic[] a_all_graphics	= null;

	List<LearnedSkillItem> list_skill_item = new List<LearnedSkillItem>();

	/// <summary>
	/// Vertical step per skill row: 68 of height plus 8 of spacing gives 76.
	/// </summary>
	float scroll_duratin {
		get { return (scroll_item_height + scroll_item_spacing); }
	}

	public LearnedSkillGroup(GameObject _root_obj, GameObject _origin_item, UIScrollRect _scroll_rect) {
		group_root			= _root_obj;
		layout				= group_root.GetComponentWithAdd<LayoutElement>();

		var group_obj		= get_game_obj_child(group_root, path_group_name);
		text_skill_group_name = group_obj.GetComponent<Text>();

		var image_obj		= get_game_obj_child(group_root, path_image_icon);
		image_icon			= image_obj.GetComponent<Image>();

		var button_obj		= get_game_obj_child(group_root, path_group_button);
		button_obj.GetComponentWithAdd<CommonButtonLinker>();
		common_button		= button_obj.GetComponent<CommonButton>();
		// Without a CommonButton the constructor stops here, so no rows are created and scroll and
		// a_all_graphics stay null.
		if(null == common_button) { return; }

		for(int i = 0; i < num_of_skill_max; ++i) {
			var item_obj = GameObject.Instantiate(_origin_item) as GameObject;
			item_obj.transform.SetParent(group_root.transform);
			item_obj.transform.localScale						= Vector3.one;
			// Row i sits at -137 - 76*i; for example, row 3 sits at -365.
			item_obj.GetComponent<RectTransform>().anchoredPosition = new Vector3(0.0f, (scroll_item_start_height - i * scroll_duratin), 0.0f);
			
			var item = new LearnedSkillItem(item_obj);
			list_skill_item.Add(item);
		}

		scroll				= _scroll_rect;
		// Inactive children are collected too, so dummy mode can hide every graphic in the block.
		a_all_graphics		= group_root.GetComponentsInChildren<Graphic>(true);
	}

	public void SetupText () {
		set_text(group_root, path_group_button_text	, Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.Move));

		for (int i = 0; i < list_skill_item.Count; ++i) {
			list_skill_item[i].SetText();
		}
	}

	GameObject get_game_obj_child(GameObject _parent, string _child_path) {
		if(null == _parent) { return null; }
		var child = _parent.transform.Find(_child_path);
		if(null == child) { return null; }

		return child.gameObject;
	}

	void set_text(GameObject _gobj, string _path, string _message) {
		var item_obj = get_game_obj_child(_gobj, _path);
		if(null == item_obj) { return; }

		var text = item_obj.GetComponent<Text>();
		if(null == text) { return; }

		text.text = _message;
	}

	void on_group_button_callback() {
		if(null == scroll || null == common_button || null == show_group_data) { return; }
		common_button.SetResponse(on_group_button_callback);

		// The handler is registered again before this check, and clicks are ignored while the
		// scroll is moving.
		if(scroll.isScroll) { return; }

		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
		SingletonMonoBehaviour<SkillMenuManager>.Instance.ChangeFactorTree(show_group_data.placeMaster);
	}

	public void SetDestinationColor() {
		if(null == common_button) { return; }

		common_button.SetDestinationColor();
	}

	public void UpdateItem(LearnedSkillListData _list_data) {
		show_group_data = _list_data;

		// A dummy entry hides all graphics and adds only its computed dummyHeight to the layout.
		if(_list_data.isClearDummyUI) {
			foreach(var graphic in a_all_graphics) {
				graphic.enabled = false;
			}
			layout.preferredHeight = _list_data.dummyHeight;
			return;
		}
		else {
			foreach(var graphic in a_all_graphics) {
				if(!graphic.enabled) { graphic.enabled = true; }
			}
		}

		text_skill_group_name.text = _list_data.placeMaster.NameText;

		image_icon.sprite = SkillTreeSprite.GetSkillCategoryIcon(_list_data.skillTreeID.skillCategoryID);

		common_button.SetResponse(on_group_button_callback);

		var list_item = _list_data.arrayItemData;
		// Rows past the entry's item count are hidden. The block height is 110 + 76 per item, so 3
		// items give 338, which is the same amount CalclateTotalHeight adds for that entry.
		for(int i = 0; i < list_skill_item.Count; ++i) {
			if(i >= list_item.Length) {
				list_skill_item[i].SetActive(false);
				continue;
			}
			list_skill_item[i].SetActive(true);
			list_skill_item[i].SetData(list_item[i].skillName, list_item[i].skillLevel);
		}
		layout.preferredHeight = default_prefferd_height + (scroll_duratin * list_item.Length);
	}

	/// <summary>
	/// Each entry records its start offset before its own height is added. A real entry adds 110 +
	/// 76 per item, plus _spacing unless it is the last, and a change of category marks where that
	/// category's group starts. A dummy entry pads from that start up to 720. For example, with a
	/// group starting at 0, spacing 10 and entries of 2 and 3 items, the height reaches 272 and
	/// then 610, so the dummy gets 110 and the total becomes 720. Padding is clamped at 0, and a
	/// dummy gets no spacing.
	/// </summary>
	public static float CalclateTotalHeight(LearnedSkillListData[] _a_skill_data, float _spacing) {
		var group_id		= SkillCategoryID.Invalid;
		int beginning_idx	= 0;
		float height		= 0.0f;
		for(int i = 0; i < _a_skill_data.Length; ++i) {
			_a_skill_data[i].SetHeightPosition(height);

			if(_a_skill_data[i].isClearDummyUI) {
				var height_diff = (height - _a_skill_data[beginning_idx].scrollHeight);

				var temp = dummy_page_height - height_diff;
				if(0.0f >= temp) { temp = 0.0f; }

				_a_skill_data[i].SetDummyheight(temp);
				height += temp;
			}
			else {
				//現在のグループIDの調査
				var next_group_id = _a_skill_data[i].skillTreeID.skillCategoryID;
				if(group_id != next_group_id) {
					//新しいグループの開始位置をマーク
					group_id		= next_group_id;
					beginning_idx	= i;
				}

				int num_of_element = _a_skill_data[i].arrayItemData.Length;
				height += (num_of_element * (scroll_item_height + scroll_item_spacing) + default_prefferd_height);

				if(i < (_a_skill_data.Length - 1)) {
					height += _spacing;
				}
			}
		}
		return height;
	}
}
