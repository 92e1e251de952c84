/*
 * Loads player colour rows and groups them first by category and then by colour ID, so that
 * colours can be fetched per category. RequestLoadOnGameStart clears the groups and starts the
 * async load, and finish_load_data fills them. A missing category or a missing ID falls back to
 * white.
 */
using System.Collections.Generic;

using UnityEngine;

using Geo.Common.Tools;
using Geo.MasterData;

using SerializerImporter = Geo.Common.Tools.TSVTextDataImporter;

public class PlayerColorDataManager : Singleton<PlayerColorDataManager>, IMasterDataLoader
{
	/// <summary>
	/// The colours of one category. The first colour stored under an ID wins, and later duplicates
	/// are ignored.
	/// </summary>
	private class ColorData
	{
		private Dictionary<int, Color> color_dictionary = new Dictionary<int, Color>();

		public int maxColor { get { return this.color_dictionary.Count; } }

		public void AddColor( int _id, Color _color )
		{
			if( this.color_dictionary.ContainsKey( _id ) ) {
				return;
			}
			this.color_dictionary.Add( _id, _color );
		}

		/// <summary>
		/// The Color is converted to Color32 on return, and GetColor converts it back to Color.
		/// </summary>
		public Color32 GetColor( int _id )
		{
			Color color;

			if( !this.color_dictionary.TryGetValue( _id, out color ) ) {
				color = Color.white;
			}
			return color;
		}

		public void Clear()
		{
			this.color_dictionary.Clear();
		}
	}

	private const SerializerImporter.ImportType IMPORT_TYPE = SerializerImporter.ImportType.Normal;
	private static readonly string MASTER_DATA_PATH
		= "Data/MasterData/" + Geo.MasterData.PlayerColorData.MASTER_BASE_NAME;

	private AsyncMasterDataLoader<Geo.MasterData.PlayerColorData> master_data_loader = new AsyncMasterDataLoader<Geo.MasterData.PlayerColorData>();

	private Dictionary<PlayerColorCategory, ColorData> color_data_dictionary = new Dictionary<PlayerColorCategory, ColorData>();

	// master data
	public bool IsLoadEndOnStartup { get { return true; } }
	public bool IsLoadEndOnGameStart { get { return this.master_data_loader.IsLoadEnd; } }

	public void RequestLoadOnStartup() { }
	public void RequestLoadOnGameStart()
	{
		this.color_data_dictionary.Clear();
		this.master_data_loader.Load( MASTER_DATA_PATH, IMPORT_TYPE, this.finish_load_data );
	}
	public void AttachOnStartup() { }
	public void AttachOnGameStart() { }

	private bool finish_load_data( Geo.MasterData.PlayerColorData[] _loaded_master_datas )
	{
		// An empty array is treated as a failure in the same way as a null one, and the groups
		// stay empty.
		if( _loaded_master_datas == null || _loaded_master_datas.Length == 0 ) {
			return false;
		}

		foreach( var data in _loaded_master_datas ) {
			ColorData colorData;

			PlayerColorCategory key = ( PlayerColorCategory )data.CategoryId;
			if( !this.color_data_dictionary.TryGetValue( key, out colorData ) ) {
				colorData = new ColorData();
				this.color_data_dictionary.Add( key, colorData );
			}

			// Alpha is fixed at 255, so every loaded colour is fully opaque.
			Color color = new Color32( data.Red, data.Green, data.Blue, 255 );
			colorData.AddColor( data.ColorId, color );
		}
		return true;
	}

	public Color GetColor( PlayerColorCategory _category, int _id )
	{
		ColorData colorData = null;

		if( !this.color_data_dictionary.TryGetValue( _category, out colorData ) ) {
			return Color.white;
		}
		return colorData.GetColor( _id );
	}

	/// <summary>
	/// Returns the number of distinct IDs in the category, not the highest ID. It is 0 for an
	/// unknown category.
	/// </summary>
	public int GetMax( PlayerColorCategory _category )
	{
		ColorData colorData = null;

		if( !this.color_data_dictionary.TryGetValue( _category, out colorData ) ) {
			return 0;
		}
		return colorData.maxColor;
	}
}
