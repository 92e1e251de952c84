/*
 * Loads the NG word table at game start and keeps the words flagged for Japanese as a set of
 * filtered strings in NGWordCollection. The callback filters rows by language flag, passes each
 * word through WordCheckerClient.WordFilter, and drops empty results and repeats. NGWordCollection
 * stays null until a load delivers rows, and becomes null if the loaded array is empty.
 */
using System.Collections.Generic;
using Geo.Common.Tools;
using Geo.MasterData;
using System.Linq;

public class NGWordMasterManager : IMasterDataLoader, IReadyCheckable
{
    private static readonly string MASTER_DATA_PATH = MasterDataManager.PATH_MASTER_ROOT + NGWordData.MASTER_BASE_NAME;
    private const TSVTextDataImporter.ImportType IMPORT_TYPE = TSVTextDataImporter.ImportType.Column;

    private const string LanguageJp = "jp";
    private const string LanguageEn = "en";

    private AsyncMasterDataLoader<NGWordData> master_data_loader = new AsyncMasterDataLoader<NGWordData>();

    public bool isReady { get { return master_data_loader.IsLoadEnd; } }

    public bool IsLoadEndOnStartup { get { return true; } }

    public bool IsLoadEndOnGameStart { get { return master_data_loader.IsLoadEnd; } }

    public void RequestLoadOnStartup()
    {
    }

    public void RequestLoadOnGameStart()
    {
        master_data_loader.Load( MASTER_DATA_PATH, IMPORT_TYPE, on_loading_callback );
    }
    public void AttachOnStartup()
    {
    }

    public void AttachOnGameStart()
    {
    }

    bool on_loading_callback( NGWordData[] _loaded_master_datas )
    {
        if( _loaded_master_datas == null )
        {
            return false;
        }

        // Only Japanese is read. For a language other than jp or en, neither filter below would
        // apply and every row would be kept.
        NGWordCollection = LoadNGWord(_loaded_master_datas, LanguageJp);

        return true;
    }

    /// <summary>
    /// NGワードコレクション
    /// </summary>
    public HashSet<string> NGWordCollection { get; private set; }

    /// <summary>
    /// NGワードの読込
    /// </summary>
    HashSet<string> LoadNGWord(NGWordData[] _datas, string _language)
    {
        HashSet<string> _word_collection = new HashSet<string>();

        if (_datas == null || _datas.Length <= 0)
        {
            return null;
        }
        //指定言語のNGワードのみ取得
        if (_language == LanguageJp)
        {
            _datas = _datas.ToList().Where(e => e.DenyWordJp).ToArray();
        }
        else if (_language == LanguageEn)
        {
            _datas = _datas.ToList().Where(e => e.DenyWordEn).ToArray();
        }

        foreach (NGWordData data in _datas)
        {
            var word = data.Word;
            // Filtering comes before the empty and duplicate checks, so two raw words that filter
            // to the same string are stored once.
            word = WordCheckerClient.WordFilter(word);

            //無効な文字列を登録禁止
            if (word == string.Empty)
            {
                continue;
            }

            //重複データは登録禁止
            if (_word_collection.Contains(word))
            {
                continue;
            }

            _word_collection.Add(word);
        }

        return _word_collection;
    }
}
