/*
 * Loads the character-creation master table asynchronously and sorts each row into lookup tables
 * by category, keyed by select number, with hair style and face also split by sex.
 * RequestLoadOnGameStart passes loaded_callback to the loader. Once the loader reports IsLoadEnd,
 * isReady becomes true and GetMaster, GetSelectNumber and GetMaxCount read the filled
 * dictionaries. A second set of dictionaries maps each row's target id back to its select number
 * for each category. Voice rows are read but not stored, so queries for Voice return null or 0.
 * CharaCreateMaster holds the converted fields of one row.
 */
using System.Collections.Generic;
using Geo.Common.Tools;
using Geo.Common.Player;
using Geo.MasterData;

/// <summary>
/// リソースから読み込んだキャラ作成のデータ一覧～の管理クラス
/// </summary>
public class CharaCreateDataManager : IMasterDataLoader, IReadyCheckable
{
    /// <summary>
    /// The path is the fixed folder prefix plus the table's base name, built once per instance.
    /// </summary>
    private readonly string MASTER_DATA_PATH = "Data/MasterData/" + CharaCreateData.MASTER_BASE_NAME;

    /// <summary>
    /// One loader serves every load request, and its IsLoadEnd backs IsLoadEndOnGameStart.
    /// </summary>
    private AsyncMasterDataLoader<CharaCreateData> master_data_loader = new AsyncMasterDataLoader<CharaCreateData>();


    //------------------------------
    // キャラ作成に使用するデータ一覧
    //------------------------------
    private Dictionary<int, CharaCreateMaster> dic_data_hair_male = new Dictionary<int, CharaCreateMaster>();
    private Dictionary<int, CharaCreateMaster> dic_data_hair_female = new Dictionary<int, CharaCreateMaster>();
    private Dictionary<int, CharaCreateMaster> dic_data_face_male = new Dictionary<int, CharaCreateMaster>();
    private Dictionary<int, CharaCreateMaster> dic_data_face_female = new Dictionary<int, CharaCreateMaster>();
    /// <summary>
    /// The three color tables are shared by both sexes, because loaded_callback stores color rows
    /// without checking SexType.
    /// </summary>
    private Dictionary<int, CharaCreateMaster> dic_data_skin_color = new Dictionary<int, CharaCreateMaster>();
    private Dictionary<int, CharaCreateMaster> dic_data_eye_color = new Dictionary<int, CharaCreateMaster>();
    private Dictionary<int, CharaCreateMaster> dic_data_hair_color = new Dictionary<int, CharaCreateMaster>();

    //---------------------------------------------------
    // Targetキー(TargetID)から、SelectNumberを引くための辞書一覧
    //---------------------------------------------------
    private Dictionary<int, int> dic_target_id_hair = new Dictionary<int, int>();
    /// <summary>
    /// The face and hair target-id maps are not split by sex, so a male row and a female row with
    /// the same target id share one entry.
    /// </summary>
    private Dictionary<int, int> dic_target_id_face = new Dictionary<int, int>();
    private Dictionary<int, int> dic_target_id_skin_color = new Dictionary<int, int>();
    private Dictionary<int, int> dic_target_id_eye_color = new Dictionary<int, int>();
    private Dictionary<int, int> dic_target_id_hair_color = new Dictionary<int, int>();


    /// <summary>
    /// すべて読み込み終わっているか。
    /// </summary>
    public bool isReady
    {
        // The startup part is always true, so this is the same as the loader's IsLoadEnd.
        get { return IsLoadEndOnStartup && IsLoadEndOnGameStart; }
    }

    /// <summary>
    /// ゲーム起動時データ読み込みが完了しているか
    /// </summary>
    public bool IsLoadEndOnStartup
    {
        get
        {
            // 起動時読み込みは実装しないので常に完了しているものとする
            return true;
        }
    }

    /// <summary>
    /// ゲーム起動時データ読み込みを要求する
    /// </summary>
    public void RequestLoadOnStartup()
    {
    }

    /// <summary>
    /// ゲーム中のデータ読み込みが完了しているか
    /// </summary>
    public bool IsLoadEndOnGameStart
    {
        get { return master_data_loader.IsLoadEnd; }
    }

    /// <summary>
    /// ゲーム中のデータ読み込みを要求する
    /// </summary>
    public void RequestLoadOnGameStart()
    {
        var import_type = TSVTextDataImporter.ImportType.MasterData;
        // Loading is asynchronous, and the dictionaries stay empty until loaded_callback runs.
        // Queries made before isReady therefore read empty tables.
        master_data_loader.Load(MASTER_DATA_PATH, import_type, loaded_callback);
    }

    public void AttachOnStartup()
    {
    }

    public void AttachOnGameStart()
    {
    }


    /// <summary>
    /// Receives the parsed rows from the loader. Null or empty input returns false without touching
    /// any table; otherwise every row is filed and the result is true.
    /// </summary>
    private bool loaded_callback(CharaCreateData[] _loaded_master_datas)
    {
        if (_loaded_master_datas == null || _loaded_master_datas.Length == 0)
        {
            return false;
        }

        for (int i = 0; i < _loaded_master_datas.Length; i++)
        {
            var data = _loaded_master_datas[i];
            var select_num = data.SelectNumber;
            var target_id = data.TargetId;

            // The constructor casts the raw ints to enums, and the switch below routes on the
            // converted LooksParameterType and SexType.
            var cc_data = new CharaCreateMaster(data);

            //-------------------------------------------------------
            // 要素の種類に応じたデータリストを生成する
            //-------------------------------------------------------
            switch (cc_data.LooksParameterType)
            {
                case LooksParameterType.Face:
                    // Any SexType other than Male, including values outside the enum, is filed in
                    // the female table.
                    if (cc_data.SexType == LooksParameters.SexTypeCode.Male)
                    {
                        // Indexer assignment lets a later row with the same select number replace
                        // an earlier one instead of throwing.
                        dic_data_face_male[select_num] = cc_data;
                    }
                    else
                    {
                        dic_data_face_female[select_num] = cc_data;
                    }
					// Example: a male row (target 7, select 2) followed by a female row (target 7,
					// select 4) leaves dic_target_id_face[7] equal to 4.
					dic_target_id_face[target_id] = select_num;
                    break;
                case LooksParameterType.HairStyle:
                    if (cc_data.SexType == LooksParameters.SexTypeCode.Male)
                    {
                        dic_data_hair_male[select_num] = cc_data;
                    }
                    else
                    {
                        dic_data_hair_female[select_num] = cc_data;
                    }
					dic_target_id_hair[target_id] = select_num;
                    break;
                case LooksParameterType.HairColor:
                    dic_data_hair_color[select_num] = cc_data;
					dic_target_id_hair_color[target_id] = select_num;
                    break;
                case LooksParameterType.SkinColor:
                    dic_data_skin_color[select_num] = cc_data;
					dic_target_id_skin_color[target_id] = select_num;
                    break;
                case LooksParameterType.EyeColor:
                    dic_data_eye_color[select_num] = cc_data;
					dic_target_id_eye_color[target_id] = select_num;
                    break;

                // 音声はリストに追加する必要なし                
                case LooksParameterType.Voice:
                // Type codes outside the enum also land here, so such rows are dropped without
                // notice.
                default:
                    break;
            }

        }

        return true;
    }


    // データを取得する
    public CharaCreateMaster GetMaster(LooksParameterType _type, int _select_number, LooksParameters.SexTypeCode _sex_type = LooksParameters.SexTypeCode.Male)
    {
        // Stays null for Voice and unknown types, and that null is what the caller receives.
        CharaCreateMaster cc_data = null;

        switch (_type)
        {
            case LooksParameterType.Face:
                // Sex codes other than Male read the female table, matching how loaded_callback
                // filed the rows.
                if (_sex_type == LooksParameters.SexTypeCode.Male)
                {
                    // The dictionary indexer throws KeyNotFoundException when this select number
                    // was never loaded for this type and sex, for example before isReady.
                    cc_data = dic_data_face_male[_select_number];
                }
                else
                {
                    cc_data = dic_data_face_female[_select_number];
                }
                break;

            case LooksParameterType.HairStyle:
                if (_sex_type == LooksParameters.SexTypeCode.Male)
                {
                    cc_data = dic_data_hair_male[_select_number];
                }
                else
                {
                    cc_data = dic_data_hair_female[_select_number];
                }
                break;

            case LooksParameterType.HairColor:
                // Color lookups ignore _sex_type because those tables are shared by both sexes.
                cc_data = dic_data_hair_color[_select_number];
                break;

            case LooksParameterType.SkinColor:
                cc_data = dic_data_skin_color[_select_number];
                break;

            case LooksParameterType.EyeColor:
                cc_data = dic_data_eye_color[_select_number];
                break;

            // 音声はリストに追加する必要なし                
            case LooksParameterType.Voice:
            default:
                break;
        }

        return cc_data;
    }
	
    public int GetSelectNumber(LooksParameterType _type, int _target_id)
	{	
		// 0 is returned for Voice and unknown types. A caller cannot tell it apart from a row
		// whose select number is 0.
		int select_number = 0;

        switch (_type)
        {
            case LooksParameterType.Face:
                // A target id missing from the map throws KeyNotFoundException here rather than
                // yielding 0.
                select_number = dic_target_id_face[_target_id];
                break;

            case LooksParameterType.HairStyle:
				select_number = dic_target_id_hair[_target_id];			
                break;

			case LooksParameterType.SkinColor:				
				select_number = dic_target_id_skin_color[_target_id];                
				break;
				
            case LooksParameterType.HairColor:
				select_number = dic_target_id_hair_color[_target_id];
                break;

            case LooksParameterType.EyeColor:
				select_number = dic_target_id_eye_color[_target_id];
                break;
				
            // 音声はリストに追加する必要なし                
            case LooksParameterType.Voice:
            default:
                break;
        }

        return select_number;
	}


    /// <summary>
    /// Returns how many entries the chosen table holds, not the largest select number. Loaded
    /// select numbers 1, 2 and 5 give 3. Voice and unknown types give 0, and a sex code other than
    /// Male counts the female table.
    /// </summary>
    public int GetMaxCount(LooksParameterType _type, LooksParameters.SexTypeCode _sex_type = LooksParameters.SexTypeCode.Male)
    {
        int count = 0;

        switch (_type)
        {
            case LooksParameterType.Face:
                if (_sex_type == LooksParameters.SexTypeCode.Male)
                {
                    count = dic_data_face_male.Count;
                }
                else
                {
                    count = dic_data_face_female.Count;
                }
                break;

            case LooksParameterType.HairStyle:
                if (_sex_type == LooksParameters.SexTypeCode.Male)
                {
                    count = dic_data_hair_male.Count;
                }
                else
                {
                    count = dic_data_hair_female.Count;
                }
                break;

            case LooksParameterType.SkinColor:
                count = dic_data_skin_color.Count;
                break;

            case LooksParameterType.HairColor:
                count = dic_data_hair_color.Count;
                break;

            case LooksParameterType.EyeColor:
                count = dic_data_eye_color.Count;
                break;

            // 音声はリストに追加する必要なし                
            case LooksParameterType.Voice:
            default:
                break;
        }
        return count;
    }
}

/// <summary>
/// キャラクリで使用するマスタデータ
/// </summary>
public class CharaCreateMaster
{
    /// <summary>
    /// 要素キーの種類
    /// </summary>
    public readonly LooksParameterType LooksParameterType;

    /// <summary>
    /// 選択番号
    /// </summary>
    public readonly int SelectNumber;

    /// <summary>
    /// どの要素と紐付けるか
    /// </summary>
    public readonly int TargetId;

    /// <summary>
    /// キャラの性別
    /// </summary>
    public readonly LooksParameters.SexTypeCode SexType;


    /// <summary>
    /// Copies one raw row. The enum casts do not check range, so an unknown type code reaches
    /// loaded_callback's default branch.
    /// </summary>
    public CharaCreateMaster(CharaCreateData _data)
    {
        LooksParameterType = (LooksParameterType)_data.LooksParameterType;
        SelectNumber = _data.SelectNumber;
        TargetId = _data.TargetId;
        SexType = (LooksParameters.SexTypeCode)_data.SexType;
    }
}
