using UnityEngine;
using System.Collections.Generic;

using Geo.Common;
using Geo.Common.Tools;

// マスターから装備のモデル情報をメモリに抱えます
// ハードオーダリングの為のシステムであり、
// 内部テーブルはGeo.MasterDataと全くの無縁です
public class PlayerEquipModelDataManager : Singleton<PlayerEquipModelDataManager>, IMasterDataLoader
{
  // マスターで格納される装備IDのカテゴリ桁数確定数
  const int DigitForEquipCategory = 100000000;
  // 装備モデルのリソースがある大まかな場所
  // 確定数的な物なのでEnum値を固定にする
  public enum ModelDataCategory
  {
    Blades  = 1,
    Guns    = 2,
    Shield  = 3,
    Avatar  = 7,
    Terminator = -1,
  }
  
  // 武器モデル群のテーブル
  // ※装備はアバターも含む
  private Dictionary<int, EquipModelData> dict_model_data = new Dictionary<int,EquipModelData>();
  // ロード終了フラグ
  private bool finish_load_master = false;
  
  #region interface IMasterDataLoader
  
  // IsLoadEndOnStartup
  public bool IsLoadEndOnStartup{
    get{ return true; }
  }
  
  // IsLoadEndOnGameStart
  public bool IsLoadEndOnGameStart{
    get{ return finish_load_master; }
  }
  
  // RequestLoadOnStartup
  public void RequestLoadOnStartup(){}
  
  // RequestLoadOnGameStart
  public void RequestLoadOnGameStart()
  {
    finish_load_master = false;
    // ロード先指定
    string filename_base = "Data/MasterData/" + Geo.MasterData.Player_EquipModelData.MASTER_BASE_NAME;
    // マスターをロードしに行きます
    Singleton<ResourceManager>.Instance.LoadResourceAsync<TextAsset>(filename_base, 0, callback_load_player_equip_model_data, ResourceManager.ResourceLocation.Auto);
  }
  
  // AttachOnStartup
  public void AttachOnStartup(){}

  // AttachOnGameStart
  public void AttachOnGameStart(){}
  
  // マスターデータロードコールバック
  private void callback_load_player_equip_model_data(ResourceHolder _loaded_object, int _kickback_id)
  {
    TextAsset text_asset = ResourceHolder.GetResource<TextAsset>(_loaded_object);
    if( null == text_asset ){ return; }
    
    string master_data_txt = text_asset.text;
    _loaded_object.Dispose();
    
    //マスター文字列をデシリアライズ
    set_equip_model_data(master_data_txt);
  }
  
  // マスター文字列をメモリ展開
  private void set_equip_model_data(string _text)
  {
    TSVTextDataImporter.ImportType import_type = TSVTextDataImporter.ImportType.Slippage;
    // 変換
    Geo.MasterData.Player_EquipModelData[] master_data_array =
      ExcelTextDataImporter.ConvertData<Geo.MasterData.Player_EquipModelData>(_text, import_type);
    // 格納
    dict_model_data.Clear();
    for( int i = 0; i < master_data_array.Length; ++i )
    {
      Geo.MasterData.Player_EquipModelData master_data = master_data_array[i];
      // IDが0のデータはスキップ
      if( master_data.ModelID == 0 ){ continue; }
      // ItemIDを100000000で割ると装備IDカテゴリが分かる
      ModelDataCategory category = (ModelDataCategory)(master_data.ModelID / DigitForEquipCategory);
      // モデル情報を作る
      EquipModelData model_data = new EquipModelData(category, master_data);
      // 既に有るIDは登録しない
      if( !dict_model_data.ContainsKey(master_data.ModelID) )
      {
        dict_model_data.Add(master_data.ModelID, model_data);
      }
    }
    finish_load_master = true;
  }
  
  // リソースパスの作成：カテゴリの名称がパスに直結しているのでリソースフォルダに迷子がいると詰む
  private string get_resource_path(int _model_id, EquipModelData _model_data)
  {
    // 戻り値の文字列はリソースフォルダまでのパス
    string ret = string.Empty;
    int type = _model_data.Type;
    
    // 装備IDのカテゴリ以下が0の場合はターミネーターとしてリターンする
    if( (_model_id % DigitForEquipCategory) == 0 )
    {
      // ターミネーターは元々はリソースタイプを使わない方式だったのでサブメソッドで分ける
      ret = convert_path_terminator(_model_data);
      return ret;
    }

    // カテゴリ名に応じてスイッチ
    switch(_model_data.Category)
    {
      case ModelDataCategory.Blades: ret += convert_path_blade((BLADE_TYPE)type, _model_data); break;
      case ModelDataCategory.Guns: ret += convert_path_gun((GUN_TYPE)type, _model_data); break;
      case ModelDataCategory.Shield: ret += convert_path_shield((SHIELD_TYPE)type, _model_data); break;
      case ModelDataCategory.Avatar: ret += convert_path_avatar((GameParameter.AvatarType)type, _model_data); break;
      default: break;
    }
    
    return ret;
  }
  
  // ターミネーター
  private string convert_path_terminator(EquipModelData _model_data)
  {
    // staticディレクトリ名を常時固定で繋げる
    string ret = "Arms/Terminator/";
    // directory/ファイルでディレクトリ名に継ぐ文字列を算出
    ret += convert_internal_directory_path(_model_data);
    return ret;
  }
  
  // 剣
  private string convert_path_blade(BLADE_TYPE _blade_type, EquipModelData _model_data)
  {
    // staticディレクトリ名を常時固定で繋げる
    string ret = "Arms/Blades/";
    // Type -> 細かいcategory名に繋げる
    switch(_blade_type)
    {
      case BLADE_TYPE.Short: ret += "Short/"; break;
      case BLADE_TYPE.Long: ret += "Long/"; break;
      case BLADE_TYPE.Buster: ret += "Buster/"; break;
      case BLADE_TYPE.Hammer: ret += "Hammer/"; break;
      case BLADE_TYPE.Spear: ret += "Spear/"; break;
      case BLADE_TYPE.Scythe: ret += "Scythe/"; break;
      default: break;
    }
    // directory/ファイルでディレクトリ名に継ぐ文字列を算出
    ret += convert_internal_directory_path(_model_data);
    return ret;
  }
  
  // 銃
  private string convert_path_gun(GUN_TYPE _gun_type, EquipModelData _model_data)
  {
    // staticディレクトリ名を常時固定で繋げる
    string ret = "Arms/Guns/";
    // Type -> 細かいcategory名に繋げる
    switch(_gun_type)
    {
      case GUN_TYPE.Sniper: ret += "Sniper/"; break;
      case GUN_TYPE.Bluster: ret += "Blast/"; break;
      case GUN_TYPE.Assault: ret += "Assault/"; break;
      case GUN_TYPE.ShotGun: ret += "Shotgun/"; break;
      default: break;
    }
    // directory/ファイルでディレクトリ名に継ぐ文字列を算出
    ret += convert_internal_directory_path(_model_data);
    return ret;
  }
  
  // 盾
  private string convert_path_shield(SHIELD_TYPE _shield_type, EquipModelData _model_data)
  {
    // staticディレクトリ名を常時固定で繋げる
    string ret = "Arms/Shields/";
    // Type -> 細かいcategory名に繋げる
    switch(_shield_type)
    {
      case SHIELD_TYPE.Shield: ret += "Shield/"; break;
      case SHIELD_TYPE.Buckler: ret += "Buckler/"; break;
      case SHIELD_TYPE.TowerShield: ret += "Tower/"; break;
      default: break;
    }
    // directory/ファイルでディレクトリ名に継ぐ文字列を算出
    ret += convert_internal_directory_path(_model_data);
    return ret;
  }
  
  // アバター
  private string convert_path_avatar(GameParameter.AvatarType _avatar_type, EquipModelData _model_data)
  {
    // staticディレクトリ名を常時固定で繋げる
    string ret = "Character/PC/Avatar/";
    // Type -> 細かいcategory名に繋げる
    switch(_avatar_type)
    {
      case GameParameter.AvatarType.A_HEAD: ret += "Cap/"; break;
      case GameParameter.AvatarType.A_BODY: ret += "Top/"; break;
      case GameParameter.AvatarType.A_LEG: ret += "Bottom/"; break;
      case GameParameter.AvatarType.A_HEAD_INNER: ret += "A_Head/"; break;
      case GameParameter.AvatarType.A_FACE: ret += "A_Face/"; break;
      case GameParameter.AvatarType.A_BACK: ret += "A_Back/"; break;
      case GameParameter.AvatarType.A_HIP : ret += "A_Hip/"; break;
      default: break;
    }
    // directory/ファイルでディレクトリ名に継ぐ文字列を算出
    ret += convert_internal_directory_path(_model_data);
    return ret;
  }
  
  // directory/ファイルで算出された文字列とprefab名を繋げる
  private string convert_internal_directory_path(EquipModelData _model_data)
  {
    // ディレクトリ名をファイルパス文字列にして縁を結ぶ
    string ret_head = _model_data.DirectoryName;
    // prefab名に繋げて再戻り値として返却
    string ret = ret_head + "/Prefabs/" + _model_data.PrefabName;
    return ret;
  }
  
  // 表示したいモデルのリソース文字列を返します
  public bool GetModelPath(int _model_id, out string _model_path)
  {
    _model_path = string.Empty;
    
    EquipModelData model_data = get_model_data(_model_id);
    if( model_data == null )
    {
      _model_path = "----- INVALID MODEL ID : " + _model_id + " -----";
      return false;
    }
    
    _model_path = get_resource_path(_model_id, model_data);
    return true;
  }
  
  // モデルIDから武器モデル情報を要求する
  private EquipModelData get_model_data(int _model_id)
  {
    if( !finish_load_master )
    {
      return null;
    }
    
    if( ! dict_model_data.ContainsKey(_model_id) )
    {
      // 無い場合がIDが0の場合がまだ有るので0以外の場合のみ表示する
#if UNITY_EDITOR
      if( _model_id != 0 )
      {
        Debug.LogError("ID : " + _model_id + " IS INVALID ID.");
      }
#endif
      return null;
    }
    
    return dict_model_data[_model_id];
  }
  
  public enum HairVisiblePatarn
  {
    ABC  = 0,
    AB   = 1,
    AC   = 2,
    BC   = 3,
    A    = 4,
    B    = 5,
    C    = 6,
    None = 7,
  }

  public HairVisiblePatarn GetHairVisiblePatarn(int _model_id)
  {
    EquipModelData model_data = get_model_data(_model_id);

    if (model_data == null)
    {
      return HairVisiblePatarn.None;
    }

    if (model_data.Category != ModelDataCategory.Avatar ||
        model_data.Type != (int)Geo.Common.GameParameter.AvatarType.A_HEAD)
    {
      return HairVisiblePatarn.None;
    }

    return model_data.HairVisiblePatarn;
  }

  // ターミネーターのアイテムテーブルIDを得る（装備IDはテーブルIDに装備カテゴリ値をかけて出す）
  public static int GetTerminatorModelId(GameParameter.EquipPartsType _parts_type)
  {
    int id = 0;
    switch (_parts_type)
    {
      case GameParameter.EquipPartsType.BLADE:
        id = 1;
        break;
      case GameParameter.EquipPartsType.GUN:
        id = 2;
        break;

      case GameParameter.EquipPartsType.SHIELD:
        id = 3;
        break;
    }
    return id * PlayerEquipModelDataManager.DigitForEquipCategory;
  }
  
  #endregion
}


// モデルデータクラス
public class EquipModelData
{
  public EquipModelData(PlayerEquipModelDataManager.ModelDataCategory _category, Geo.MasterData.Player_EquipModelData _master)
  {
    Category = _category;
    Type = _master.Type;
    DirectoryName = _master.DirectoryName;
    PrefabName = _master.PrefabName;
    HairVisiblePatarn = (PlayerEquipModelDataManager.HairVisiblePatarn)_master.HairVisiblePatarn;
  }
  
  public PlayerEquipModelDataManager.ModelDataCategory Category{ get; private set; }
  public int Type { get; private set; }
  public string DirectoryName { get; private set; }
  public string PrefabName { get; private set; }
  public PlayerEquipModelDataManager.HairVisiblePatarn HairVisiblePatarn { get; private set; }
}
