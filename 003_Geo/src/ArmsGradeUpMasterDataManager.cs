/*
 * Loads the arms grade-up table from a text asset when the game starts, and answers lookups
 * against it. Each row becomes an ArmsGradeUpMasterData, and rows are grouped by base item master
 * ID. The load path runs RequestLoadOnGameStart, then LoadMasterDataReq, then the async resource
 * load, then load_object_callback, load_master_data and add_dictionary. isLoadEnd becomes true
 * only after the dictionary is rebuilt. Lookups made before then see an empty or older table.
 * Callers query by base ID or by base ID plus recipe ID.
 */
using System.Collections.Generic;

using UnityEngine;

using Geo;
using Geo.MasterData;

	public class ArmsGradeUpMasterDataManager : Singleton< ArmsGradeUpMasterDataManager >, IMasterDataLoader
	{
		/// <summary>
		/// add_dictionary drops any row whose base ID equals this value.
		/// </summary>
		const int INVALID_ID = 0;

		/// <summary>
		/// The key is the base item master ID, and the value holds every row with that ID in file
		/// order.
		/// </summary>
		private Dictionary<int, ArmsGradeUpMasterDataList> master_data_dictionary = new Dictionary<int, ArmsGradeUpMasterDataList>();


		private class ArmsGradeUpMasterDataList
		{
			private List<ArmsGradeUpMasterData> list_master_data = new List<ArmsGradeUpMasterData>();

			/// <summary>
			/// ToArray builds a new array on each call, so callers can reorder or replace elements
			/// without touching the stored list.
			/// </summary>
			public ArmsGradeUpMasterData[] arrayMasterData { get { return this.list_master_data == null ? null : this.list_master_data.ToArray(); } }


			public void AddMasterData( ArmsGradeUpMasterData _master_data )
			{
				this.list_master_data.Add( _master_data );
			}
		}


		#region IMasterDataLoader members
		public bool isLoadEnd { get; private set; }

		/// <summary>
		/// Reports true at once because nothing is loaded during startup.
		/// </summary>
		public bool IsLoadEndOnStartup { get { return true; } }

		public bool IsLoadEndOnGameStart { get { return this.isLoadEnd; } }


		public void RequestLoadOnStartup()
		{
			// Nothing.
		}

		public void RequestLoadOnGameStart()
		{
			// Clearing the flag makes IsLoadEndOnGameStart false until the load callback finishes.
			this.isLoadEnd = false;
			this.LoadMasterDataReq();
		}

		public void AttachOnStartup()
		{
			// Nothing.
		}

		public void AttachOnGameStart()
		{
			// Nothing.
		}

		#endregion

		#region load



		public void LoadMasterDataReq()
		{
			this.isLoadEnd = false;
			string _base_name = ( "Data/MasterData/" + Arms_GradeUPData.MASTER_BASE_NAME );
			// Sends an asynchronous load with kickback ID 0, which the callback ignores.
			Singleton<ResourceManager>.Instance.LoadResourceAsync<TextAsset>( _base_name, 0,
				load_object_callback, ResourceManager.ResourceLocation.Auto );
		}


		void load_object_callback( ResourceHolder _loaded_object, int _kickback_id /* unused */ )
		{
			TextAsset _text_asset = ResourceHolder.GetResource<TextAsset>( _loaded_object );
			// If no text asset comes back, the method returns without setting isLoadEnd, so
			// IsLoadEndOnGameStart stays false.
			if ( null == _text_asset )
			{
				return;
			}

			string _master_data_string = _text_asset.text;
			// The text is read into a string before the holder is released.
			_loaded_object.Dispose();

			load_master_data( _master_data_string );

			this.isLoadEnd = true;
		}


		void load_master_data( string _text )
		{
			Geo.MasterData.Arms_GradeUPData[] _master_data = ExcelTextDataImporter.ConvertData<Geo.MasterData.Arms_GradeUPData>( _text , true );
			if( _master_data != null && _master_data.Length == 0 )
			{
			}

			// Clearing first means a reload replaces the table instead of adding to it.
			this.master_data_dictionary.Clear();
			
			foreach( Geo.MasterData.Arms_GradeUPData result in _master_data )
			{
				ArmsGradeUpMasterData _result = new ArmsGradeUpMasterData( result );
				this.add_dictionary( _result ); 
			}
		}

		void add_dictionary( ArmsGradeUpMasterData _master_data )
		{
			if (_master_data.masterID == ArmsGradeUpMasterDataManager.INVALID_ID) {
				return;
			}

			ArmsGradeUpMasterDataList _list_master_data = null;
			// The first row for a base ID creates its list, and later rows append to it. For
			// example, rows (100, recipe 1) and (100, recipe 2) end up in one list of two.
			if( ! this.master_data_dictionary.TryGetValue( _master_data.masterID, out _list_master_data ) )
			{
				_list_master_data = new ArmsGradeUpMasterDataList();
				this.master_data_dictionary.Add( _master_data.masterID, _list_master_data );
			}

			_list_master_data.AddMasterData( _master_data );
		}

		#endregion

		#region api

		/// <summary>
		/// Returns null for an unknown base ID; otherwise returns a copy of that ID's rows.
		/// </summary>
		public ArmsGradeUpMasterData[] GetArrayArmsGradeUpData( int _master_id )
		{
			ArmsGradeUpMasterDataList _list_master_data = null;
			if( ! this.master_data_dictionary.TryGetValue( _master_id, out _list_master_data ) )
			{
				return null;
			}
			return _list_master_data.arrayMasterData;
		}

		public ArmsGradeUpMasterData FindMasterData( int _from_master_id, int _recipe_id )
		{
			// Returns the first row in file order whose recipeID equals _recipe_id. It returns
			// null if the base ID is unknown or nothing matches. recipeID is a byte, so a
			// _recipe_id above 255 never matches.
			ArmsGradeUpMasterData[] _array_grade_up_data = this.GetArrayArmsGradeUpData( _from_master_id );
			if (null == _array_grade_up_data)
			{
				return null;
			}
			List<ArmsGradeUpMasterData> _list_grade_up_data = new List<ArmsGradeUpMasterData>( _array_grade_up_data );
			ArmsGradeUpMasterData _find_data = _list_grade_up_data.Find((ArmsGradeUpMasterData _find_master_data) =>
			{
				return (_find_master_data.recipeID == _recipe_id);
			} );

			return _find_data;
		}

		//-----------------------------------------------------------------------------
		// マスターデータを取得できるかどうか
		// _from_master_id 元の武器IDで検索
		// @return bool 
		public bool HasData( int _from_master_id )
		{
			// add_dictionary never stores an empty list, so this is true exactly when the base ID
			// was loaded.
			ArmsGradeUpMasterData[] _grade_up_master_datas = this.GetArrayArmsGradeUpData(_from_master_id);

			if (null == _grade_up_master_datas)
			{
				return false;
			}

			if ( _grade_up_master_datas.Length > 0 )
			{
				return true;
			}

			return false;
		}
		#endregion
	}
