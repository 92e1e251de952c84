/*
 * Loads everything one story needs and serves it afterwards. LoadCommandMasterData starts five
 * asynchronous text loads through the ResourceManager singleton. Their callbacks parse the command
 * array and four ID-to-text dictionaries and each set one finish flag, which isEndLoadMaster
 * checks. LoadResource must come after that: it scans the commands for the character, background
 * and emoticon IDs they use, requests one asset per distinct ID, and tracks the outstanding IDs in
 * lists that isEndLoadResource waits to see empty. The getters then build sprites, return text or
 * clone emoticons, and Release drops the loaded assets.
 */
using System.Collections.Generic;
using UnityEngine;
using Geo.Common.Tools;

/// <summary>
/// 必要なリソースを保存しておく
/// </summary>
public class StoryPartResourceHolder
{
    /// <summary>マスターデータのフォルダを指すパス</summary>
    private const string path_master_folder = "Data/Story/";
    /// <summary>
    /// コマンドマスターのパス
    /// </summary>
    private const string path_script_master = "Script/script_";
    /// <summary>
    /// シナリオテキストマスターのパス
    /// </summary>
    private const string path_scenario_master = "Scenario/scenario_";
    /// <summary>
    /// キャラ画像マスターのパス
    /// </summary>
    private const string path_chara_master = "CharacterImageData";
    /// <summary>
    /// 背景画像マスターのパス
    /// </summary>
    private const string path_back_master = "BackImageData";
    /// <summary>
    /// キャラ名称マスターのパス
    /// </summary>
    private const string path_chara_name_master = "CharacterNameData";
    /// <summary>
    /// キャラ画像のパス
    /// </summary>
    private const string path_chara_iamge_folder = "StoryPart/CharacterImage/";
    /// <summary>
    /// 背景画像のパス
    /// </summary>
    private const string path_back_image_folder = "StoryPart/BackGround/";
    /// <summary>
    /// エモーティコンのフォルダパス
    /// </summary>
    private const string path_emoticon_folder = "2DEffects/Prefab/";
    /// <summary>
    /// エモーティコンのファイル名
    /// </summary>
    private const string path_emoticon_name = "Emo_";

    /// <summary>コマンドのマスターデータ</summary>
    private StoryPartCommandData[] a_command_data = null;

    /// <summary>
    /// Holds the story ID of the last LoadCommandMasterData call, which builds the scenario path.
    /// </summary>
    private int current_story_id = -1;
    /// <summary>
    /// These dictionaries are keyed by master ID. dic_scnario holds scenario text and
    /// dic_chara_name holds names. The two sprite masters hold relative image paths. The texture
    /// and emoticon dictionaries hold the loaded assets for each character, background or emoticon
    /// ID.
    /// </summary>
    private Dictionary<int,string>             dic_scnario               = new Dictionary<int, string>();
    private Dictionary<int, string>            dic_chara_name            = new Dictionary<int, string>();
    private Dictionary<int, string>            dic_chara_sprite_master   = new Dictionary<int, string>();
    private Dictionary<int, string>            dic_back_sprite_master    = new Dictionary<int, string>();
    private Dictionary<int, Texture2D>         dic_chara_texture         = new Dictionary<int, Texture2D>();
    private Dictionary<int, Texture2D>         dic_back_texture          = new Dictionary<int, Texture2D>();
    private Dictionary<int, GameObject>        dic_emoticon              = new Dictionary<int, GameObject>();
    /// <summary>
    /// Keeps the holders of loaded textures and prefabs so Release can free them together.
    /// </summary>
    private ResourceHolderManager      resource_holder_manager   = new ResourceHolderManager();

    /// <summary>
    /// Each list holds IDs whose load has been requested but whose callback has not yet removed
    /// them.
    /// </summary>
    private List<int> list_stack_chara_sprite_id    = new List<int>();
    private List<int> list_stack_back_sprite_id     = new List<int>();
    private List<int> list_stack_emoticon_id    = new List<int>();

    /// <summary>
    /// There is one flag per master file; each LoadCommandMasterData resets all of them and the
    /// matching callback sets each one.
    /// </summary>
    private bool is_end_load_command_master = false;
    private bool is_end_load_chara_name_master = false;
    private bool is_end_load_chara_sprite_master = false;
    private bool is_end_load_back_sprite_master = false;
    private bool is_end_load_scenario_master = false;


    /// <summary>文字列マスターの種類</summary>
    private enum StringMasterType
    {
         /// <summary>
         /// These values also serve as the kickback ID passed with each text load, so the shared
         /// callback knows which master arrived; 0 is used for the command master.
         /// </summary>
         CharaName      = 1,
         CharaSprite    = 2,
         BackSprite     = 3,
         Scenario       = 4,
    }

    //========================================= method

    /// <summary>
    /// マスターデータのロードが完了したか確認する
    /// </summary>
    public bool isEndLoadMaster
    {
        get {
            bool is_end = true;

            // True only when all five masters have been parsed for the current load.
            return  is_end_load_command_master
                 && is_end_load_chara_name_master
                 && is_end_load_chara_sprite_master
                 && is_end_load_back_sprite_master
                 && is_end_load_scenario_master == is_end;
        }
    }


    /// <summary>
    /// リソースロードが完了したか確認する
    /// </summary>
    public bool isEndLoadResource
    {
        get {
            // True when no requested load is outstanding; before LoadResource is ever called all
            // lists are empty, so this is already true.
            return 0 == list_stack_chara_sprite_id.Count
                && 0 == list_stack_back_sprite_id.Count
                && 0 == list_stack_emoticon_id.Count;
        }
    }

    //========================================= method


    /// <summary>
    /// コマンドマスターのロード
    /// </summary>
    public void LoadCommandMasterData(int _story_id )
    {
        // 各フラグを初期化
        is_end_load_command_master = false;
        // The flags are cleared first so that isEndLoadMaster cannot report an earlier load as
        // finished.
        is_end_load_chara_name_master = false;
        is_end_load_chara_sprite_master = false;
        is_end_load_back_sprite_master = false;
        is_end_load_scenario_master = false;

        current_story_id = _story_id;

        // IDs are zero-padded to four digits: story 7 gives Data/Story/Script/script_0007 and
        // Data/Story/Scenario/scenario_0007. Longer IDs such as 12345 are used unpadded.
        string path_script   = path_master_folder + path_script_master   + _story_id.ToString().PadLeft(4, '0');
        string path_scenario = path_master_folder + path_scenario_master + current_story_id.ToString().PadLeft(4, '0');

        // コマンドマスターのロード
        Singleton<ResourceManager>.Instance.LoadResourceAsync<TextAsset>( path_script, 0, call_back_coommand_master, ResourceManager.ResourceLocation.Auto );

        // シナリオマスターのロード
        Singleton<ResourceManager>.Instance.LoadResourceAsync<TextAsset>( path_scenario, (int)StringMasterType.Scenario, call_back_text_master, ResourceManager.ResourceLocation.Auto );

        // キャラ名マスターのロード
        Singleton<ResourceManager>.Instance.LoadResourceAsync<TextAsset>(path_master_folder + path_chara_name_master, (int)StringMasterType.CharaName, call_back_text_master, ResourceManager.ResourceLocation.Auto);

        // 背景画像マスターのロード
        Singleton<ResourceManager>.Instance.LoadResourceAsync<TextAsset>(path_master_folder + path_back_master, (int)StringMasterType.BackSprite, call_back_text_master, ResourceManager.ResourceLocation.Auto);

        // キャラ画像マスターのロード
        Singleton<ResourceManager>.Instance.LoadResourceAsync<TextAsset>(path_master_folder + path_chara_master, (int)StringMasterType.CharaSprite, call_back_text_master, ResourceManager.ResourceLocation.Auto);
    }
    

    /// <summary>コマンドマスターのロード完了処理</summary>
    private void call_back_coommand_master( ResourceHolder _load_object, int _kickback_id )
    {
        var handle = ResourceHolder.GetResource<TextAsset>(_load_object);

        // A missing resource returns before the flag is set, so isEndLoadMaster stays false for
        // this load.
        if ( null == handle ) { return; }
        
        // The text is parsed into command records, and the holder is disposed afterwards because
        // only the parsed array is kept.
        a_command_data = ExcelTextDataImporter.ConvertData<StoryPartCommandData>( handle.text, TSVTextDataImporter.ImportType.TEXT );

        _load_object.Dispose();

        // ロード処理終了
        is_end_load_command_master = true;
	}


    /// <summary>文字列マスターのロード完了処理</summary>
    void call_back_text_master( ResourceHolder _load_object, int _kickback_id )
    {
        TextAsset handle = ResourceHolder.GetResource<TextAsset>(_load_object);

        if ( null == handle ) { return; }

        // The kickback ID is the StringMasterType value that was given when the load was started.
        StringMasterType master_type = (StringMasterType)_kickback_id;

        // The dictionary is built before its flag is set, so a caller that sees the flag finished
        // can read the dictionary.
        register_text_master( handle.text, master_type );

        _load_object.Dispose();

        // A value outside the four types registers nothing and sets no flag.
        switch ( master_type )
        {
            case StringMasterType.CharaName:
                is_end_load_chara_name_master = true;
                break;
            case StringMasterType.CharaSprite:
                is_end_load_chara_sprite_master = true;
                break;
            case StringMasterType.Scenario:
                is_end_load_scenario_master = true;
                break;
            case StringMasterType.BackSprite:
                is_end_load_back_sprite_master = true;
                break;
        }
    }


    /// <summary>文字列マスターの登録処理</summary>
    private void register_text_master( string _source_text, StringMasterType _type )
    {
        // Each case replaces the whole dictionary with a new one, so entries from an earlier
        // story's scenario do not survive a reload.
        switch ( _type )
        {
            case StringMasterType.CharaName:
                collect_dictionary( _source_text, out dic_chara_name );
                break;
            case StringMasterType.CharaSprite:
                collect_dictionary( _source_text, out dic_chara_sprite_master );
                break;
            case StringMasterType.Scenario:
                collect_dictionary( _source_text, out dic_scnario );
                break;
            case StringMasterType.BackSprite:
                collect_dictionary(_source_text, out dic_back_sprite_master);
                break;

        }
    }


    /// <summary>文字列マスターの Dictionary 変換</summary>
    private void collect_dictionary( string _source_text, out Dictionary<int, string> _dic_master )
    {
        _dic_master = new Dictionary<int, string>();

        var master = ExcelTextDataImporter.ConvertData<ResourceMasterData>( _source_text, TSVTextDataImporter.ImportType.TEXT);

        foreach ( var i in master ) {
            // The first row for an ID wins: rows (5, "A") then (5, "B") leave 5 mapped to "A".
            // Text passes through SpecialCharConverter before it is stored.
            if ( _dic_master.ContainsKey( i.ID ) ) { continue; }

            _dic_master.Add( i.ID, SpecialCharConverter.Convert( i.Text ) );
        }
    }



    /// <summary>
    /// リソースのロードを行う
    /// </summary>
    public void LoadResource()
    {
        // The HashSets drop repeated IDs, so a character used by many commands is requested once.
        // a_command_data must already be loaded, which isEndLoadMaster confirms.
        HashSet<int> set_chara_id              = new HashSet<int>();
        HashSet<int> set_back_id               = new HashSet<int>();
        HashSet<int> set_emoticon_id           = new HashSet<int>();


        foreach ( var i in a_command_data )
        {
            StoryPartCommand command = i.GetCommand();

            switch( command )
            {
                // These character commands carry the character ID in Argument_2; arguments that do
                // not parse as integers are skipped.
                case StoryPartCommand.SETCHARIMAGE:
                case StoryPartCommand.SETCUT:
                    int work_chara_id_1 = 0;
                    if ( true == int.TryParse( i.Argument_2, out work_chara_id_1 ) )
                    {
                        set_chara_id.Add( work_chara_id_1 );
                    }
                    break;
                case StoryPartCommand.SETLARGECHARIMAGE:
                    int work_chara_id_2 = 0;
                    // The large variant also reads a second character ID from Argument_3, but only
                    // when Argument_2 parsed.
                    if ( true == int.TryParse( i.Argument_2, out work_chara_id_2 ) )
                    {
                        set_chara_id.Add( work_chara_id_2 );

                        int work_chara_id_3 = 0;
                        if ( true == int.TryParse( i.Argument_3, out work_chara_id_3 ) )
                        {
                            set_chara_id.Add( work_chara_id_3 );
                        }
                    }
                    break;
                case StoryPartCommand.SETIMAGE:
                    int work_back_id = 0;
                    // Background and emoticon commands take their ID from Argument_1.
                    if ( true == int.TryParse( i.Argument_1, out work_back_id ) )
                    {
                        set_back_id.Add( work_back_id );
                    }
                    break;
                case StoryPartCommand.EMOTICON:
                    int work_emoticon_id = 0;
                    if ( true == int.TryParse( i.Argument_1, out work_emoticon_id ) )
                    {
                        set_emoticon_id.Add( work_emoticon_id );
                    }
                    break;
            }
        }

        // キャラスプライトのロード
        {
            // Clearing the list makes the pending count start from this call's requests.
            list_stack_chara_sprite_id.Clear();
            foreach ( var i in set_chara_id )
            {
                // dic_chara_sprite_master=スプライトid-スプライトパス
                // i = キャラID
                string sprite_path = string.Empty;

                // IDs missing from the sprite master are skipped entirely, so GetCharcterSprite
                // later returns null for them.
                if ( dic_chara_sprite_master.TryGetValue( i, out sprite_path ) )
                {
                    // 空文字チェック(get出来ているのでキーは存在している)
                    if ( string.IsNullOrEmpty( sprite_path ) )
                    {
                        // 空文字なら dic_chara_textureにキーとnull値を保存しておく
                        if (!dic_chara_texture.ContainsKey(i)) {
                            // An empty path stores a null texture instead of loading anything, and
                            // the getter also turns that entry into a null sprite.
                            dic_chara_texture.Add(i, null);
                        }
                    }
                    else {
                        // 読み込み対象の追加
                        list_stack_chara_sprite_id.Add(i);
                        // The ID was put on the pending list just before this request and is
                        // passed as the kickback ID, so the callback can remove it even if it runs
                        // during this call.
                        Singleton<ResourceManager>.Instance.LoadResourceAsync<Texture2D>(
                            path_chara_iamge_folder + sprite_path, i,
                            call_back_load_sprite_chara, ResourceManager.ResourceLocation.Auto);
                    }
                }
            }
        }

        // 背景スプライトのロード
        {
            list_stack_back_sprite_id.Clear();

            foreach (var i in set_back_id) {
                // dic_back_sprite_master=スプライトid-スプライトパス
                // i = 背景ID
                string sprite_path = string.Empty;

                // Backgrounds follow the same rules as characters: unknown IDs are skipped, empty
                // paths are stored as null, and the rest are queued and loaded from the background
                // folder.
                if (dic_back_sprite_master.TryGetValue(i, out sprite_path)) {
                    // 空文字チェック(get出来ているのでキーは存在している)
                    if (string.IsNullOrEmpty(sprite_path)) {
                        // 空文字なら dic_back_textureにキーとnull値を保存しておく
                        if (!dic_back_texture.ContainsKey(i)) {
                            dic_back_texture.Add(i, null);
                        }
                    }
                    else {
                        // 読み込み対象の追加
                        list_stack_back_sprite_id.Add(i);
                        Singleton<ResourceManager>.Instance.LoadResourceAsync<Texture2D>(
                            path_back_image_folder + sprite_path, i, call_back_load_sprite_back, ResourceManager.ResourceLocation.Auto);
                    }
                }
            }
        }

        // エモーティコンのロード
        {
            list_stack_emoticon_id.Clear();
            foreach ( var i in set_emoticon_id )
            {
                // Emoticon files need no master; ID 7 loads 2DEffects/Prefab/Emo_007.
                string file_name = path_emoticon_name + i.ToString().PadLeft(3, '0');
                list_stack_emoticon_id.Add(i);
                Singleton<ResourceManager>.Instance.LoadResourceAsync<GameObject>(
                    path_emoticon_folder + file_name, i, call_back_load_emoticon, ResourceManager.ResourceLocation.Auto );
            }           
        }
    }


    /// <summary>
    /// コマンドで呼び出されたキャラクターのロード完了処理
    /// </summary>
    void call_back_load_sprite_chara( ResourceHolder _load_object, int _kickback_id )
    {
        var tmp_texture = (Texture2D)ResourceHolder.GetResource<Texture2D>(_load_object);

        // A null texture returns before its ID is removed, so the ID stays pending and
        // isEndLoadResource remains false.
        if ( null == tmp_texture ) { return; }

        // The holder is kept rather than disposed because the texture stays in use until Release.
        resource_holder_manager.Add( _load_object );

        // dic_chara_textureに追加する
        if ( false == dic_chara_texture.ContainsKey( _kickback_id ) )
        {
            // An ID that is already present, for example from an earlier LoadResource, keeps its
            // first texture; the check also stops Dictionary.Add from throwing on a duplicate key.
            dic_chara_texture.Add( _kickback_id, tmp_texture );
        }

        list_stack_chara_sprite_id.Remove( _kickback_id );
    }

    /// <summary>
    /// コマンドで呼び出された背景のロード完了処理
    /// </summary>
    void call_back_load_sprite_back(ResourceHolder _load_object, int _kickback_id) 
    {
        // This mirrors the character callback for backgrounds, with the same rules for pending IDs
        // and for keeping the first texture.
        var tmp_texture = (Texture2D)ResourceHolder.GetResource<Texture2D>(_load_object);

        if (null == tmp_texture) { return; }

        resource_holder_manager.Add(_load_object);

        // dic_back_textureに追加する
        if (false == dic_back_texture.ContainsKey(_kickback_id)) {
            dic_back_texture.Add(_kickback_id, tmp_texture);
        }

        list_stack_back_sprite_id.Remove(_kickback_id);
    }

    /// <summary>
    /// コマンドで呼び出されたエモーティコンのロード完了処理
    /// </summary>
    void call_back_load_emoticon( ResourceHolder _load_object, int _kickback_id )
    {
        GameObject emoticon = ResourceHolder.GetResource<GameObject>(_load_object);

        // A null prefab leaves its ID pending, just as in the texture callbacks.
        if ( null == emoticon ) { return; }

        resource_holder_manager.Add( _load_object );

        if ( false == dic_emoticon.ContainsKey( _kickback_id ) )
        {
            dic_emoticon.Add( _kickback_id, emoticon );
        }

        list_stack_emoticon_id.Remove( _kickback_id );
    }


    //========================================= public method

    /// <summary>
    /// コマンドマスターのデータ配列を返す
    /// </summary>
    /// <returns>コマンドマスターデータの配列</returns>
    public StoryPartCommandData[] GetCommandData()
    {
        // Returns null until the command master callback has run.
        return a_command_data;
    }


    /// <summary>
    /// キャラ画像Spriteを返す
    /// </summary>
    public Sprite GetCharcterSprite( int _char_id )
    {
        Texture2D handle = null;

        // Unknown IDs and IDs whose path was empty both yield null.
        if ( false == dic_chara_texture.TryGetValue( _char_id, out handle ) || null == handle ) { return null; }

        // Each call builds a new Sprite over the whole texture with a bottom-left pivot; a
        // 512x1024 texture gives the rect (0, 0, 512, 1024).
        Sprite sp = Sprite.Create( handle, new Rect( 0, 0, handle.width, handle.height ), Vector2.zero );

        if ( null == sp ) { return null; }

        return sp;
    }

    /// <summary>
    /// 背景画像Spriteを返す
    /// </summary>
    public Sprite GetBackSprite(int _back_id)
    {
        Texture2D handle = null;

        // Background IDs follow the same null rules as characters, and each call likewise creates
        // a new Sprite.
        if (false == dic_back_texture.TryGetValue(_back_id, out handle) || null == handle) { return null; }

        Sprite sp = Sprite.Create(handle, new Rect(0, 0, handle.width, handle.height), Vector2.zero);

        if (null == sp) { return null; }

        return sp;
    }


    /// <summary>
    /// シナリオテキストを返す
    /// </summary>
    public string GetScenarioText( int _text_id )
    {
        string scenario_text = string.Empty;

        // Missing IDs give an empty string rather than null; character names below follow the same
        // rule.
        if ( false == dic_scnario.TryGetValue( _text_id, out scenario_text ) ) { return string.Empty; }

        return scenario_text;
    }

    /// <summary>
    /// キャラクター名を返す
    /// </summary>
    public string GetCharacterName( int _name_id )
    {
        string chara_name = string.Empty;

        if ( false == dic_chara_name.TryGetValue( _name_id, out chara_name ) ) { return string.Empty; }

        return chara_name;
    }


    /// <summary>
    /// 対象エモーティコンを複製して返す
    /// </summary>
    public GameObject GetEmoticon( int _emoticon_id )
    {
        GameObject emoticon_prefab = null;

        if ( false == dic_emoticon.TryGetValue( _emoticon_id, out emoticon_prefab ) ) { return null; }

        // Each call returns a new instance of the stored prefab, and the prefab itself stays in
        // the dictionary.
        GameObject result_go = MonoBehaviour.Instantiate( emoticon_prefab );

        return result_go;
    }


    /// <summary>
    /// リソースを全て削除する
    /// </summary>
    public void Release()
    {
        // Only the loaded assets are dropped; the command data and the text dictionaries stay, so
        // the text getters still work after Release.
        dic_back_texture.Clear();
        dic_chara_texture.Clear();
        dic_emoticon.Clear();
        resource_holder_manager.Release();
    }
}
