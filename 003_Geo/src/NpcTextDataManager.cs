/*
 * Loads NPC text master rows at game start and turns them into per-category, per-group arrays of
 * NpcText for lookup. RequestLoadOnGameStart clears the category dictionary and starts the
 * asynchronous load. The loader then hands the rows to convert, which only parks them in
 * a_temp_load_data. AttachOnGameStart creates one TextData per category, groups the rows by
 * category and text group, resolves each TextId through TextDataManager, and drops the parked
 * rows. GetTexts and GetText return null until the loader reports completion, and also for unknown
 * categories or groups.
 */
using Geo.Common.Tools;
using Geo.MasterData;
using System.Collections.Generic;

/// <summary>
/// NpcTextData管理クラス
/// </summary>
public class NpcTextDataManager : IMasterDataLoader {

	// サーバーマスターデータのデフォルトインポートタイプ
	private const TSVTextDataImporter.ImportType IMPORT_TYPE
		= TSVTextDataImporter.ImportType.Type1;

	// パス
	private static readonly string MASTER_DATA_PATH = "Data/MasterData/" + NpcTextData.MASTER_BASE_NAME;

	//
	public bool IsFinishedLoad { get { return IsLoadEndOnStartup && IsLoadEndOnGameStart; } }
	public bool IsLoadEndOnStartup { get { return true; } }
	public bool IsLoadEndOnGameStart { get { return master_data_loader.IsLoadEnd; } }

	private NpcTextData[] a_temp_load_data;

	// テキストデータ辞書
	private Dictionary<int, TextData> dict_text_data = new Dictionary<int, TextData>();

	// マスターデータのローダー.
	private AsyncMasterDataLoader<NpcTextData> master_data_loader = new AsyncMasterDataLoader<NpcTextData>();

	// 起動時データロードリクエスト
	public void RequestLoadOnStartup() {
	}

	// ゲーム開始時データロードリクエスト
	public void RequestLoadOnGameStart()
	{
		// Clearing here matters because AttachOnGameStart uses Dictionary.Add for every category,
		// and Add would throw on keys left from an earlier load.
		dict_text_data.Clear();

		master_data_loader.Load( MASTER_DATA_PATH, IMPORT_TYPE, convert );
	}

	// 起動時データのアタッチ
	public void AttachOnStartup() {
	}

	// ゲーム開始時データのアタッチ
	public void AttachOnGameStart( ) {
		if ( a_temp_load_data == null ) {
			return;
		}

		// Categories run from 1 up to Max minus one, so rows with category 0 or Max find no entry
		// and are skipped below.
		for ( int category = 1; category < (int)NpcTextCategory.Max; category++ ) {
			dict_text_data.Add( category, new TextData() );
		}

		for ( int i = 0; i < a_temp_load_data.Length; i++ ) {
			NpcTextData data = a_temp_load_data[i];
			// A row with an unknown category is skipped; later rows of valid categories are still
			// registered.
			if (! dict_text_data.ContainsKey( data.CategoryId ) ) {
				continue;
			}
			// A group is registered in full the first time any of its rows is met, so later rows
			// of the same group are skipped. For example, three rows with category 1 and group 5
			// give one entry of three texts.
			if ( dict_text_data[data.CategoryId].ContainsKey( data.TextGroupId ) ) {
				continue;
			}
			// The search always finds at least the current row, so add_npc_text_data never
			// receives an empty array.
			add_npc_text_data( search_npc_text_data( data.CategoryId, data.TextGroupId, a_temp_load_data ) );
		}

		// Dropping the parked rows makes a repeated attach return early instead of adding the
		// categories a second time.
		a_temp_load_data = null;
	}

	/// <summary>
	/// データのコンバート
	/// </summary>
	/// <param name="_loaded_master_datas">ロードした計算前のデータ</param>
	/// <returns></returns>
	private bool convert( NpcTextData[] _loaded_master_datas ) {
		// On null or empty input the parked rows are left as they were, and false goes back to the
		// loader.
		if ( _loaded_master_datas == null
			|| _loaded_master_datas.Length == 0 ) {
			return false;
		}

		a_temp_load_data = _loaded_master_datas;

		return true;
	}

	/// <summary>
	/// ロードしたNpcTextDataの中から指定したもので探す
	/// </summary>
	/// <param name="_category_id"></param>
	/// <param name="_text_group_id"></param>
	/// <returns></returns>
	private NpcTextData[] search_npc_text_data( int _category_id, int _text_group_id, NpcTextData[] _npc_text_data ) {
		// Matching rows keep their loaded order, so the first row of a group in the master data
		// becomes the element 0 that GetText returns.
		List<NpcTextData> ret_list = new List<NpcTextData>();
		for ( int i = 0; i < _npc_text_data.Length; i++ ) {
			if ( _npc_text_data[i].CategoryId == _category_id && _npc_text_data[i].TextGroupId == _text_group_id ) {
				ret_list.Add( _npc_text_data[i] );
			}
		}
		return ret_list.ToArray();
	}

	/// <summary>
	/// 見つけたNpcTextDataをまとめて登録する
	/// </summary>
	/// <param name="_npc_text_data"></param>
	private void add_npc_text_data( NpcTextData[] _npc_text_data ) {

		TextDataManager text_data_manager = Singleton<TextDataManager>.Instance;
		List<NpcText> npc_text_list = new List<NpcText>();
		for ( int i = 0; i < _npc_text_data.Length; i++ ) {
			// Each text is looked up in the NpcMessage category by TextId and paired with the
			// row's VoiceId.
			string str = text_data_manager.GetCategorizeTextData( WordsAndTextCategory.NpcMessage , _npc_text_data[i].TextId );
			npc_text_list.Add( new NpcText( str , _npc_text_data[i].VoiceId ) );
		}

		// Category and group are taken from element 0, which is valid because every element
		// matched the same category and group in the search.
		dict_text_data[_npc_text_data[0].CategoryId].AddText( _npc_text_data[0].TextGroupId , npc_text_list.ToArray() );
	}

	/// <summary>
	/// npctextは配列なのでnullでなければ[0]を使ってあげてください
	/// </summary>
	/// <param name="_category_id"></param>
	/// <param name="_text_group_id"></param>
	/// <returns></returns>
	public NpcText[] GetTexts( NpcTextCategory _category_id , int _text_group_id ) {

		if ( !IsFinishedLoad ) {
			return null;
		}

		if ( !dict_text_data.ContainsKey( (int)_category_id ) ) {
			return null;
		}

		return dict_text_data[(int)_category_id].GetTexts( _text_group_id );
	}

	/// <summary>
	/// [0] を取得するショートハンド
	/// </summary>
	/// <param name="_category_id"></param>
	/// <param name="_text_group_id"></param>
	/// <returns></returns>
	public NpcText GetText( NpcTextCategory _category_id , int _text_group_id ) {
		if ( !IsFinishedLoad ) {
			return null;
		}

		if ( !dict_text_data.ContainsKey( (int)_category_id ) ) {
			return null;
		}

		NpcText[] texts = dict_text_data[(int)_category_id].GetTexts( _text_group_id );
		if ( texts == null || texts.Length == 0 ) {
			return null;
		}

		return texts[0];
	}

	//: 内部クラス
	private class TextData {
		private Dictionary<int, NpcText[]> dict_text = new Dictionary<int, NpcText[]>();

		public TextData() {
		}

		public NpcText[] GetTexts( int _text_group_id ) {
			// Group id 0 is treated as no group and yields null, even if rows with group 0 were
			// stored.
			if ( _text_group_id == 0 ) {
				return null;
			}
			if ( !dict_text.ContainsKey( _text_group_id ) ) {
				return null;
			}
			return dict_text[_text_group_id];
		}

		public bool ContainsKey( int _text_group_id ) {
			return dict_text.ContainsKey( _text_group_id );
		}

		public void AddText( int _text_group_id , NpcText[] _npc_texts ) {
			// The first array stored for a group wins, and later ones are ignored.
			if ( dict_text.ContainsKey( _text_group_id ) ) {
				return;
			}

			dict_text.Add( _text_group_id , _npc_texts );
		}
	}
}
