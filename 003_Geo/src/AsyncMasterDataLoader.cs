/*
 * Loads one master table for the managers. Load or LoadFromResources stores the import type and
 * callback, clears IsLoadEnd and requests a TextAsset asynchronously. When the asset arrives, its
 * text is converted to Type[] by ExcelTextDataImporter and passed to the callback. The callback's
 * bool result becomes IsLoadEnd. A missing asset or empty text sends null to the callback instead.
 */
using UnityEngine;
using Geo.Common.Tools;

/// <summary>
/// Masterデータ非同期読み込み
/// </summary>
public class AsyncMasterDataLoader<Type> where Type : class, new()
{
	//Events & Delegates
	public delegate bool OnLoadMasterData( Type[] _loaded_master_datas );

	//Private Var
	private TSVTextDataImporter.ImportType import_type;
	/// <summary>
	/// Only the most recent Load call's callback is kept, so a later call replaces the one that any
	/// pending result will reach.
	/// </summary>
	private OnLoadMasterData callback;

	//Constuctor
	public AsyncMasterDataLoader(){}

	//Public Method
	public bool IsLoadEnd { get; private set; }

	public void Load( string _path, TSVTextDataImporter.ImportType _import_type, OnLoadMasterData _callback )
	{
		this.import_type = _import_type;
		this.callback = _callback;
		this.IsLoadEnd = false;
		Singleton< ResourceManager >.Instance.LoadResourceAsync<TextAsset>( _path, 0, this.on_resource_load, ResourceManager.ResourceLocation.Auto );
		return;
	}

	public void LoadFromResources( string _path, TSVTextDataImporter.ImportType _import_type, OnLoadMasterData _callback )
	{
		this.import_type = _import_type;
		this.callback = _callback;
		this.IsLoadEnd = false;
		Singleton< ResourceManager >.Instance.LoadResourceFromResourcesAsync<TextAsset>( _path, 0, this.on_resource_load );
		return;
	}

	//Private Method
	private void on_resource_load( ResourceHolder _resource_holder, int _kickback_id )
	{
		TextAsset text_asset = ResourceHolder.GetResource<TextAsset>( _resource_holder );
		// A missing asset or empty text still calls the callback, with null. The managers then
		// return false, so IsLoadEnd stays false.
		if( null == text_asset )
		{
			this.call_callback( null );
			return;
		}

		string text = text_asset.text;
		if( string.IsNullOrEmpty( text ) )
		{
			this.call_callback( null );
			return;
		}

		// The text is copied to a local string first, so conversion no longer needs the holder
		// after Dispose.
		_resource_holder.Dispose();
		this.read_master_data( text );
		return;
	}

	private void read_master_data( string _text )
	{
		Type[] loaded_datas = ExcelTextDataImporter.ConvertData<Type>( _text, this.import_type );
		this.call_callback( loaded_datas );
		return;
	}

	private void call_callback( Type[] _loaded_master_datas )
	{
		// With no callback, IsLoadEnd keeps the false value set by Load.
		if( null == this.callback )
			return;

		this.IsLoadEnd = this.callback( _loaded_master_datas );
		return;
	}
}
