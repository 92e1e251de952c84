/*
 * Drives a recycled scroll list of materials. The constructor maps each pooled row object, by its
 * name, to its row component and registers a scroll callback. SetItemList stores the non-null
 * parameters, resizes and refreshes the scroll, and shows the scroll bar only when there are more
 * entries than fit. The callback then fills whichever pooled row the scroll names with the entry
 * at the given data index. The parameter list is the state shared by SetItemList and the callback,
 * so rows show data only after SetItemList has filled it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Geo.Common;
using WordsAndText;

/// <summary>
/// 素材一覧
/// </summary>
public class ForgeWindowItemAmount
{
	/// 素材一覧で一度に表示できる数
	private const int SHOW_SCROLL_ITEM_NUM = 4;


	private GameObject					root_object;
	private ItemReuseScroll				scroll;
	private ItemReuseScrollBar			scroll_bar;
	/// <summary>
	/// Keyed by the row object's name, which is the name the scroll passes back to the callback;
	/// rows sharing a name overwrite each other, so only the last one is kept.
	/// </summary>
	private Dictionary<string , ForgeWindowItemAmountItem>	dic_item		= new Dictionary<string, ForgeWindowItemAmountItem>();
	private List<InventoryItemParameter>					list_item_param = new List<InventoryItemParameter>();
	/// ===============================================================================================
	///
	/// パブリック
	/// 
	/// ===============================================================================================

	/// <summary>
	/// 素材一覧
	/// </summary>
	public ForgeWindowItemAmount( GameObject _root, ItemReuseScroll _scroll, ItemReuseScrollBar _scroll_bar )
	{
		root_object			= _root;
		scroll				= _scroll;
		scroll_bar			= _scroll_bar;

		foreach( var p in scroll.arrayItemObjects ) {
			ForgeWindowItemAmountItem	item	= p.GetComponent<ForgeWindowItemAmountItem>();
			dic_item[p.name]	= item;
		}
		scroll.RegisterEvent( new OnScrollUsedEvent( on_scroll_change_item ));
	}

	/// <summary>
	/// 表示切替
	/// </summary>
	public void SetActive( bool _is_active )
	{
		root_object.SetActive( _is_active );
	}

	/// <summary>
	/// 素材一覧にセットするデータ
	/// </summary>
	public void SetItemList( InventoryItemParameter[] _item_list )
	{
		// Nulls are skipped, so the data index the scroll uses counts only non-null entries; for
		// example, [A, null, B] gives A index 0 and B index 1.
		list_item_param.Clear();
		for( int ii = 0; ii < _item_list.Length; ++ii ) {
			InventoryItemParameter	p	= _item_list[ ii ];
			if( p == null ) {
				continue;
			}
			list_item_param.Add( p );
		}

		// リストをセット
		scroll.SetDataSize( list_item_param.Count );
		scroll.Refresh();
		scroll.ForceDataSelect( 0 );

		// スクロールバー
		if( list_item_param.Count <= SHOW_SCROLL_ITEM_NUM ) {
			scroll_bar.SetVisible( false );
		}else{
			scroll_bar.SetVisible( true );
		}
	}

	// =============================================================

	/// <summary>
	/// 素材一覧のスクロールコールバック
	/// </summary>
	private void on_scroll_change_item( int _data_number, string _item_obj_name )
	{
		// Guards indexes past the end, for example when the list was set empty or is shorter than
		// the scroll expects.
		if( list_item_param.Count <= _data_number ) {
			return;
		}

		ForgeWindowItemAmountItem	item;
		if( !dic_item.TryGetValue( _item_obj_name, out item ) ) {
			return;
		}

		InventoryItemParameter		param	= list_item_param[ _data_number ];
		item.ChangeIcon( param.iconParam );
		item.ChangeName( param.Name );
		item.ChangeValue( param.Amount.ToString() );
	}
}
