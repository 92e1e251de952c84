/*
 * Builds two category-to-ID-to-string tables from master text data, each in the chosen language:
 * system text loaded from Resources at startup and game text loaded at game start. Lookups try
 * game text first, so a game entry with the same category and ID hides the system one. Each
 * Request method clears its table before loading, and the matching IsLoadEnd property reports when
 * its loader is done.
 */
using System.Collections.Generic;
using Geo.Common.Tools;
using Geo.MasterData;

/// <summary>
/// 文言、テキストデータ管理
/// 起動時にシステム文言( SystemWordsAndTextData )、ゲーム開始時に文言( WordsAndTextData )を読み込む
/// </summary>
public class WordsAndTextDataManager : IMasterDataLoader
{
	private const TSVTextDataImporter.ImportType IMPORT_TYPE = TSVTextDataImporter.ImportType.TAB_SEPARATED_FORMAT_TYPE1;

	private static readonly string SYSTEM_MASTER_DATA_PATH	= MasterDataManager.PATH_MASTER_ROOT + SystemWordsAndTextData.MASTER_BASE_NAME;
	private static readonly string MASTER_DATA_PATH			= MasterDataManager.PATH_MASTER_ROOT + WordsAndTextData.MASTER_BASE_NAME;

	/// <summary>表示する言語</summary>
	private LanguageType language_type;

	/// <summary>カテゴリ → テキストID → 文字列</summary>
	private Dictionary<int, Dictionary<int, string>> dic_system_text = new Dictionary<int, Dictionary<int, string>>();
	private Dictionary<int, Dictionary<int, string>> dic_text = new Dictionary<int, Dictionary<int, string>>();

	private AsyncMasterDataLoader<SystemWordsAndTextData> system_master_data_loader = new AsyncMasterDataLoader<SystemWordsAndTextData>();
	private AsyncMasterDataLoader<WordsAndTextData> master_data_loader = new AsyncMasterDataLoader<WordsAndTextData>();

	public WordsAndTextDataManager( LanguageType _language_type )
	{
		this.language_type = _language_type;
	}

	public bool IsLoadEndOnStartup
	{
		get { return this.system_master_data_loader.IsLoadEnd; }
	}

	public bool IsLoadEndOnGameStart
	{
		get { return this.master_data_loader.IsLoadEnd; }
	}

	public void RequestLoadOnStartup()
	{
		// The table is cleared first because add keeps the first value for each ID, so stale rows
		// would otherwise shadow reloaded ones.
		this.dic_system_text.Clear();
		this.system_master_data_loader.LoadFromResources( SYSTEM_MASTER_DATA_PATH, IMPORT_TYPE, this.convert_system );
	}

	public void RequestLoadOnGameStart()
	{
		this.dic_text.Clear();
		this.master_data_loader.Load( MASTER_DATA_PATH, IMPORT_TYPE, this.convert );
	}

	public void AttachOnStartup()
	{
	}

	public void AttachOnGameStart()
	{
	}

	/// <summary>
	/// カテゴリ、テキストID → 文字列( 文言を先に、無ければシステム文言を探す。どちらにも無ければ空文字 )
	/// </summary>
	public string GetTextData( WordsAndTextCategory _category, int _text_id )
	{
		string text;
		// Stored values are never null, because add replaces null with an empty string, so this
		// never returns null.
		if( find( this.dic_text, (int)_category, _text_id, out text ) )
		{
			return text;
		}
		if( find( this.dic_system_text, (int)_category, _text_id, out text ) )
		{
			return text;
		}
		return string.Empty;
	}

	private static bool find( Dictionary<int, Dictionary<int, string>> _dic, int _category, int _text_id, out string _text )
	{
		// The out parameter must be assigned before the early false return.
		_text = null;
		Dictionary<int, string> category_text;
		if( !_dic.TryGetValue( _category, out category_text ) )
		{
			return false;
		}
		return category_text.TryGetValue( _text_id, out _text );
	}

	private string select_language( string _jp, string _en )
	{
		// Only EN selects the English column; any other language uses the Japanese one.
		return ( this.language_type == LanguageType.EN ) ? _en : _jp;
	}

	private void add( Dictionary<int, Dictionary<int, string>> _dic, int _category, int _text_id, string _text )
	{
		Dictionary<int, string> category_text;
		if( !_dic.TryGetValue( _category, out category_text ) )
		{
			category_text = new Dictionary<int, string>();
			_dic.Add( _category, category_text );
		}
		// 同じIDは最初の行を使う
		if( !category_text.ContainsKey( _text_id ) )
		{
			category_text.Add( _text_id, _text ?? string.Empty );
		}
	}

	/// <summary>
	/// A null array yields false and leaves the table empty; an empty array yields true with
	/// nothing added.
	/// </summary>
	private bool convert_system( SystemWordsAndTextData[] _loaded_datas )
	{
		if( null == _loaded_datas )
		{
			return false;
		}
		foreach( SystemWordsAndTextData data in _loaded_datas )
		{
			// When rows repeat a category and text ID, the first row's text is kept; e.g. a second
			// row for category 3, ID 10 is ignored.
			this.add( this.dic_system_text, data.CategoryID, data.TextID, this.select_language( data.JP, data.EN ) );
		}
		return true;
	}

	private bool convert( WordsAndTextData[] _loaded_datas )
	{
		if( null == _loaded_datas )
		{
			return false;
		}
		foreach( WordsAndTextData data in _loaded_datas )
		{
			this.add( this.dic_text, data.CategoryID, data.TextID, this.select_language( data.JP, data.EN ) );
		}
		return true;
	}
}
