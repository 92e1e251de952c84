/*
 * Wraps the root object that an IVisibleHandler hands back for one view type and toggles it;
 * SetVisibleFilterType lets a broadcast reach only handlers of the matching type, or every handler
 * when the filter is All.
 */
using UnityEngine;

/// <summary>
/// 表示ハンドラ.
/// IVisibleHandler がビューの種類ごとに渡すルートオブジェクトを表示・非表示にする。
/// </summary>
public class VisibleHandler
{
//--- フィールド定義 ---
	private GameObject target_object;
	private UI_VIEW_TYPES view_type;

//--- プロパティ ---
	/// <summary>最後に設定された表示状態</summary>
	public bool isVisibleSet { get; private set; }

//--- メソッド定義 ---
	private VisibleHandler( UI_VIEW_TYPES _view_type )
	{
		view_type = _view_type;
		// This is only a default before attaching; Attach overwrites it with the object's own
		// activeSelf.
		isVisibleSet = true;
	}

	/// <summary>
	/// 対象にハンドラをアタッチする. 対象にその種類のオブジェクトが無い時は null を返す。
	/// </summary>
	public static VisibleHandler Attach( IVisibleHandler _target, UI_VIEW_TYPES _view_type )
	{
		if( null == _target )
		{
			return null;
		}

		VisibleHandler handler = new VisibleHandler( _view_type );
		// The target receives the handler first and returns its root for the type; null means the
		// target has none, so no handler is returned.
		GameObject target_object = _target.AttachVisibleHandler( handler, _view_type );
		if( null == target_object )
		{
			return null;
		}
		handler.target_object = target_object;
		handler.isVisibleSet = target_object.activeSelf;
		return handler;
	}

	/// <summary>
	/// 表示状態を設定する
	/// </summary>
	public void SetVisible( bool _is_visible )
	{
		isVisibleSet = _is_visible;
		if( null != target_object )
		{
			target_object.SetActive( _is_visible );
		}
	}

	/// <summary>
	/// 種類が一致する( または All の )時だけ表示状態を設定する
	/// </summary>
	public void SetVisibleFilterType( bool _is_visible, UI_VIEW_TYPES _filter_type )
	{
		if( UI_VIEW_TYPES.All != _filter_type && view_type != _filter_type )
		{
			return;
		}
		SetVisible( _is_visible );
	}
}
