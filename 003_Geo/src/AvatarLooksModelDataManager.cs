/*
 * Loads the looks-avatar model table at game start and turns a part type and model id into a
 * prefab path. RequestLoadOnGameStart clears the finish flag and asks ResourceManager for the
 * table as a TextAsset. The callback parses the text and sorts each row into a face or hair
 * dictionary keyed by byte model id, then sets the flag. GetModelPath looks up a row and builds
 * the path from its model name. The startup phase is a no-op that reports done.
 */
using UnityEngine;
using System.Collections.Generic;
using Geo.Common;
using Geo.Common.Tools;
using Geo.MasterData;

/// <summary>
///     ルックスアバターのモデルマスターデータを管理するクラスです。
/// </summary>
public class AvatarLooksModelDataManager : IMasterDataLoader
{
    /// <summary>
    /// Stays false from the game-start request until parsing finishes; if the callback gets no text
    /// asset, it stays false.
    /// </summary>
    bool finish_load_master;
    /// <summary>
    /// Keys are bytes, so each part type holds at most 256 distinct model ids.
    /// </summary>
    Dictionary<byte, LooksModelDataMaster> dict_model_data_face = new Dictionary<byte, LooksModelDataMaster>();
    Dictionary<byte, LooksModelDataMaster> dict_model_data_hair = new Dictionary<byte, LooksModelDataMaster>();


    /// <summary>
    ///     IDからマスターデータを検索して取得します。
    /// </summary>
    /// <param name="_id">取得したいデータのモデルID</param>
    /// <returns>モデルIDが一致したマスターデータ。存在しなかった場合はnullを返します。</returns>
    LooksModelDataMaster get_master(LooksAvatarType _looks_avatar_type, byte _id)
    {
        // Any type other than Face or Hair falls through the switch and leaves this null.
        LooksModelDataMaster _model_data = null;

        switch(_looks_avatar_type)
        {
        case LooksAvatarType.Face:
            if(dict_model_data_face.ContainsKey(_id))
            {
                _model_data = dict_model_data_face[_id];
            }
            break;
        case LooksAvatarType.Hair:
            if(dict_model_data_hair.ContainsKey(_id))
            {
                _model_data = dict_model_data_hair[_id];
            }
            break;
        }

        return _model_data;
    }


    /// <summary>
    ///     IDからprefabへのPathを返します。
    /// </summary>
    /// <param name="_id">取得したいモデルID</param>
    /// <param name="_prefab_path">prefabへのPath受け渡し用ref変数</param>
    /// <returns>指定されたIDが存在していた場合はtrue、返さなかった場合はfalseを返します。<param name="_prefab_path">prefabへのPath受け渡し用ref変数</param>
    /// も存在していた場合はprefab化されていないPath文字列が、存在しなかった場合は文字列empty代入されます。</returns>
    public bool GetModelPath(LooksAvatarType _looks_avatar_type, byte _id, out string _prefab_path)
    {
        // A null master means an unknown id or an unsupported part type; both give an empty path
        // and false.
        LooksModelDataMaster _model_data = get_master(_looks_avatar_type, _id);
        if( _model_data == null )
        {
            _prefab_path = string.Empty;
            return false;
        }
        _prefab_path = convert_path(_looks_avatar_type, _model_data);
        return true;
    }

    string convert_path(LooksAvatarType _looks_avatar_type, LooksModelDataMaster _model_data)
    {
        // Example: Hair with modelName "H01" yields "Character/PC/Avatar/Hair/H01/Prefabs/H01".
        string _path = "Character/PC/Avatar/";

        switch(_looks_avatar_type)
        {
        case LooksAvatarType.Face:
            _path += "Face/";
            break;
        case LooksAvatarType.Hair:
            _path += "Hair/";
            break;
        // Other types would get no part folder, but GetModelPath never reaches this point for them
        // because get_master returns null.
        default:
            break;
        }

        string _full_name
            = _model_data.modelName + "/Prefabs/" + _model_data.modelName;

        _path += _full_name;

        return _path;
    }

    #region IMasterDataLoader
    public bool IsLoadEndOnStartup { get { return true; } }
    public bool IsLoadEndOnGameStart { get { return finish_load_master; } }
    public void RequestLoadOnStartup()
    {
    }
    public void RequestLoadOnGameStart()
    {
        // Resetting here keeps IsLoadEndOnGameStart false while a reload is in flight.
        finish_load_master = false;

        string _path =
            "Data/MasterData/" +
            AvatarLooksModelData.MASTER_BASE_NAME;

        // The kickback id passed is NONE, and the callback does not read it.
        Singleton<ResourceManager>.Instance.LoadResourceAsync<TextAsset>(_path,
            (int)ResourceManager.KickBackID.NONE,
            callback_load_avatar_looks_model_data,
            ResourceManager.ResourceLocation.Auto);
    }
    public void AttachOnStartup()
    {
    }
    public void AttachOnGameStart()
    {
    }

    private void callback_load_avatar_looks_model_data(ResourceHolder _loaded_object, int _kickback_id)
    {
        // On a missing asset this returns before Dispose is called, and the finish flag stays
        // false.
        var _text_asset = ResourceHolder.GetResource<TextAsset>(_loaded_object);
        if( null == _text_asset ) { return; }
        // The text is copied out before the holder is disposed, because it is read from the asset
        // the holder owns.
        string _text = _text_asset.text;
        _loaded_object.Dispose();

        set_avatar_looks_model_data(_text);
    }

    private void set_avatar_looks_model_data(string _text)
    {
        TSVTextDataImporter.ImportType _type = TSVTextDataImporter.ImportType.DELETE_TAG;
        // The text is parsed before the dictionaries are cleared, so the old entries stay in place
        // until the new rows are ready.
        AvatarLooksModelData[] _datas = ExcelTextDataImporter.ConvertData<AvatarLooksModelData>(_text, _type);

        dict_model_data_face.Clear();
        dict_model_data_hair.Clear();

        for( int i = 0; i < _datas.Length; i++ )
        {
            add_mastar_data(new LooksModelDataMaster(_datas[i]));
        }

        finish_load_master = true;
    }

    /// <summary>
    /// Rows of other part types are dropped, and for a repeated model id the first row wins.
    /// </summary>
    void add_mastar_data(LooksModelDataMaster _new_data)
    {
        switch(_new_data.looksAvatarType)
        {
        case LooksAvatarType.Face:

            if(dict_model_data_face.ContainsKey(_new_data.modelID))
            {
                return;
            }

            dict_model_data_face.Add(_new_data.modelID, _new_data);
            break;
        case LooksAvatarType.Hair:

            if(dict_model_data_hair.ContainsKey(_new_data.modelID))
            {
                return;
            }

            dict_model_data_hair.Add(_new_data.modelID, _new_data);
            break;
        }
    }
    #endregion
}



/// <summary>
///     ルックスアバターのマスターデータ1件を記録するクラスです。
///     主にロードしたマスターデータの受け渡しに使用します。
/// </summary>
public class LooksModelDataMaster
{
    /// <summary>
    /// Raw numeric columns are cast straight to enums; the Type column becomes the target gender.
    /// </summary>
    public LooksModelDataMaster(AvatarLooksModelData _looks_model_data)
    {
        looksAvatarType = (LooksAvatarType)_looks_model_data.LooksAvatarType;
        modelID = _looks_model_data.ModelID;
        targetGender = (GameParameter.GenderType)_looks_model_data.Type;
        modelName = _looks_model_data.ModelName;
    }

    /// <summary>パーツ種類</summary>
    public LooksAvatarType looksAvatarType { get; private set; }

    /// <summary>モデルID</summary>
    public byte modelID { get; private set; }

    /// <summary>対象性別</summary>
    public GameParameter.GenderType targetGender { get; private set; }

    /// <summary>モデル名</summary>
    public string modelName { get; private set; }
}
