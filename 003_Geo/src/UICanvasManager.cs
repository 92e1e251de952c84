/*
 * Finds the UGuiRoot object by name at construction and registers the Canvas components of three
 * named children in a dictionary keyed by canvas type, setting each one's sorting order to the
 * type's numeric value. Later calls look canvases up there to find children, read the world camera
 * or reparent transforms, and return null or do nothing for a type that was never registered.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Canvasの管理
/// </summary>
public class UICanvasManager {
	public UICanvasManager(){
		// If UGuiRoot is not in the scene, no canvas is registered, and every later lookup returns
		// null or does nothing.
		create_canvas_target_object = GameObject.Find( CREATE_CANVAS_ROOT );
		if( null == create_canvas_target_object ){
			return;
		}
		register_canvas_object( CanvasType.DefaultCanvas );
		register_canvas_object( CanvasType.SwitchingCameraCanvas );
		register_canvas_object( CanvasType.ErrorDialogCanvas );
	}

	private const string CREATE_CANVAS_ROOT = "UGuiRoot";		//!< Canvasの格納オブジェクト名
	
	/// <summary>
	/// Canvasの比較用クラス
	/// </summary>
	private class CanvasTypeCompare : IEqualityComparer<CanvasType>
	{
		public CanvasTypeCompare(){}
		public bool Equals( CanvasType _a, CanvasType _b )
		{
			return _a == _b;
		}

		public int GetHashCode( CanvasType _type )
		{
			return (int)_type;
		}
	}
	
	private GameObject create_canvas_target_object;
	/// <summary>
	/// The comparer hashes a type by its numeric value and compares types with ==.
	/// </summary>
	private Dictionary<CanvasType, Canvas> canvas_dictionary = new Dictionary<CanvasType, Canvas>( new CanvasTypeCompare() );

	/// <summary>
	/// コンバスのタイプに対応するパスを取得する。
	/// </summary>
	/// <returns>The path.</returns>
	/// <param name="_canvas_type">Canvas type.</param>
	private string get_path( CanvasType _canvas_type ){
		string result = string.Empty;
		switch( _canvas_type ){
		case CanvasType.DefaultCanvas: result = "Canvas"; break;
		case CanvasType.SwitchingCameraCanvas: result = "SwitchingCameraCanvas"; break;
		case CanvasType.ErrorDialogCanvas: result = "ErrorDialogCanvas"; break;
		default: break;
		}
		return result;
	}

	/// <summary>
	/// CanvasにあるCanvasを登録する。
	/// </summary>
	/// <param name="_canvas_type">Canvas type.</param>
	private void register_canvas_object( CanvasType _canvas_type ){

		// Registering a type twice is ignored, so the first canvas found keeps its slot.
		if( canvas_dictionary.ContainsKey( _canvas_type ) ){
			return;
		}
		Transform canvas_transform = create_canvas_target_object.transform.Find( get_path( _canvas_type ) );
		if( null == canvas_transform ){
			return;
		}
		Canvas canvas = canvas_transform.GetComponent<Canvas>();
		if( null == canvas ){
			return;
		}
		var canvas_num = (int)_canvas_type;
		// Sorting order follows the enum's numeric value, so a type with a higher value draws
		// above types with lower values.
		canvas.sortingOrder = canvas_num;
		canvas_dictionary.Add( _canvas_type, canvas );

	}

	/// <summary>
	/// Canvasの子要素を取得する。
	/// </summary>
	/// <returns>The child object.</returns>
	/// <param name="_canvas_type">Canvas type.</param>
	/// <param name="_path_from_canvas">Path from canvas.</param>
	public GameObject FindChildObject( CanvasType _canvas_type, string _path_from_canvas ){
		
		Canvas canvas;
		if( !canvas_dictionary.TryGetValue( _canvas_type , out canvas ) ){
			return null;
		}
		
		Transform find = canvas.transform.Find( _path_from_canvas );
		if( null == find ){
			return null;
		}
		return find.gameObject;
	}

	/// <summary>
	/// Canvasに設定されているcameraを取得する。
	/// </summary>
	/// <returns>The canvas camera.</returns>
	/// <param name="_canvas_type">Canvas type.</param>
	public Camera GetCanvasCamera( CanvasType _canvas_type ){
		if( canvas_dictionary.ContainsKey( _canvas_type ) ){
			return canvas_dictionary[ _canvas_type ].worldCamera;
		}
		return null;
	}
	public void SetParent( CanvasType _canvas_type, Transform _transform ){
		Canvas canvas;
		if( !canvas_dictionary.TryGetValue( _canvas_type , out canvas ) ){
			return;
		}
		// Passing true keeps the transform's world position, rotation and scale while it moves
		// under the canvas.
		_transform.SetParent( canvas.transform, true );
	}
}
