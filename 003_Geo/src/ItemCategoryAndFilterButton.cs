/*
 * Keeps a category button and a filter button in step with their labels and current values.
 * SetCallback stores each handler with the select sound appended. SetCategoryType updates the
 * category label and resets the filter to All. SetFilterType then deactivates the filter button
 * and stores Invalid for categories that have no filter. SetButtonEnable switches responses on or
 * off but leaves deactivated buttons as they are.
 */
using UnityEngine;
using UnityEngine.UI;
using MocaTable;

public class ItemCategoryAndFilterButton
{
	public ItemCategoryAndFilterType categoryType { get; private set; }
	public ItemCategoryAndFilterType filterType { get; private set; }

	private CommonButton category_button = null;
	private CommonButton filter_button = null;

	private Text text_category = null;
	private Text text_filter = null;

	private CommonButton.CommonCallback callback_category = null;
	private CommonButton.CommonCallback callback_filter = null;

	public ItemCategoryAndFilterButton( CommonButton _category_button, Text _category_text, CommonButton _filter_button, Text _filter_text )
	{
		category_button = _category_button;
		filter_button = _filter_button;

		text_category = _category_text;
		text_filter = _filter_text;
	}

	public void SetCallback( CommonButton.CommonCallback _callback_category, CommonButton.CommonCallback _callback_filter )
	{
		// Combining delegates runs the caller's handler first and then the sound. A null handler
		// leaves only the sound.
		callback_category = _callback_category + play_se_select;
		callback_filter = _callback_filter + play_se_select;
	}

	public void SetButtonEnable( bool _enable )
	{
		set_button_enable( category_button, _enable, callback_category );
		set_button_enable( filter_button, _enable, callback_filter );
	}

	private void set_button_enable( CommonButton _button, bool _enable, CommonButton.CommonCallback _callback )
	{
		if( null == _button )
			return;

		// A button deactivated by SetFilterType stays deactivated even when all buttons are
		// enabled.
		if( _button.isDeactive )
			return;

		if( _enable )
		{
			_button.SetResponse( _callback );
		}
		else
		{
			_button.SetNonResponse();
		}
	}

	/// <summary>
	/// categoryType is assigned before SetFilterType is called, because the filter logic reads it.
	/// </summary>
	public void SetCategoryType( ItemCategoryAndFilterType _category_type )
	{
		categoryType = _category_type;
		set_text_name( text_category, _category_type );

		// カテゴリ変更時にフィルタもALLへ戻す.
		SetFilterType( ItemCategoryAndFilterType.All );
	}

	/// <summary>
	/// Only All triggers the category check; any other filter value is just stored and labelled,
	/// with no change to the button state.
	/// </summary>
	public void SetFilterType( ItemCategoryAndFilterType _filter_type )
	{
		filterType = _filter_type;

		// フィルタなしに変更されていたら.
		if( ItemCategoryAndFilterType.All == filterType )
		{
			// 非Activeな種類等で異なる場合.
			if( ItemCategoryAndFilterTypeUtility.IsNonFilterType( categoryType ) )
			{
				// アイテムの場合はステータスは異なる可能性がありfalse.
				filter_button.SetDeactive();
				// For a category without filters the stored value becomes Invalid, and the label
				// below shows the text for Invalid.
				filterType = ItemCategoryAndFilterType.Invalid;		// 値も整合取る.
			}
			// それ以外はとりあえず有効にして置く.
			else
			{
				// Reuses the handler stored by SetCallback; before that call the stored handler is
				// null.
				filter_button.SetResponse( callback_filter );
			}
		}

		set_text_name( text_filter, filterType );
	}

	private void set_text_name( Text _text, ItemCategoryAndFilterType _type )
	{
		if( null == _text )
			return;

		_text.text = ItemCategoryAndFilterWindow.GetTextFromItemCategoryAndFilterType( _type );
	}

	private void play_se_select()
	{
		SoundManager.Instance.PlayOneShotSE( SoundManager.SE_SYS_SELECT1 );
	}
}
