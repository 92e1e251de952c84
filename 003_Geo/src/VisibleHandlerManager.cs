/*
 * Keeps a list of VisibleHandler objects and switches their visibility together. Register attaches
 * a handler to a target with a filter type and keeps it only if Attach returns one. SetVisible
 * passes a state to every handler, or, with a filter type, through each handler's
 * SetVisibleFilterType.
 */
using UnityEngine;
using System.Collections.Generic;

public class VisibleHandlerManager
{
//--- フィールド定義 -- 
	private List<VisibleHandler> list_visible_handler = new List<VisibleHandler>( );


//--- メソッド定義 ---
	public VisibleHandlerManager( )
	{
	}

    /// <summary>
    /// VisibleHandler派生クラスの登録
    /// </summary>
    public void Register( IVisibleHandler _target, UI_VIEW_TYPES _filter_type )
	{
		//メッセージハンドラのアタッチ
		VisibleHandler handler = VisibleHandler.Attach( _target, _filter_type );
		// Register has no duplicate check of its own.
		if( handler == null )
			return;

		//メッセージハンドラを格納
		list_visible_handler.Add( handler );
	}


    /// <summary>
    /// VisibleHandlerの表示状態を設定する
    /// </summary>
    public void SetVisible( bool _is_visible )
	{
		for( int i = 0; i < list_visible_handler.Count; i ++ )
		{
			list_visible_handler [ i ].SetVisible ( _is_visible );
		}
	}


	public void SetVisible ( bool _is_visible, UI_VIEW_TYPES _filter_type )
	{
		for ( int i = 0; i < list_visible_handler.Count; i++ ) {
			// Each handler decides inside SetVisibleFilterType how the filter type applies to it.
			list_visible_handler [ i ].SetVisibleFilterType ( _is_visible, _filter_type );
		}
	}
};
