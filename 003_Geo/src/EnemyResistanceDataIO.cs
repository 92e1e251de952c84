using System;
using System.Xml.Serialization;
using UnityEngine;
using System.Collections.Generic;
using Geo.Common.Enemy;
using Geo.Common.GameParameter;

/// <summary>
/// エディット用結果のシリアライズ構造.
/// </summary>
public class EnemyResistanceDataExporter
{
    public const string FILE_NAME_BASE = "EnemyResistanceData_";
    
	/// <summary>
	/// Initialized here and again in the constructor; a deserializer may also replace it, so a null
	/// list from the data would break the loop in SetResistanceData.
	/// </summary>
	public List<EnemyResistanceDataExporterParts> listPartsData = new List<EnemyResistanceDataExporterParts>();
    
	public EnemyResistanceDataExporter()
	{
		this.listPartsData = new List<EnemyResistanceDataExporterParts>();
	}
	
	public int enemyFullId { get; set; }
    
}

/// <summary>
/// 敵部位耐性のセーブデータ.
/// </summary>
public class EnemyResistanceDataExporterParts
{
	/// <summary>
	/// PartsID
	/// </summary>
    public EnemyPartsId Id { get; set; }
    /// <summary>
    /// 刃ダメージが通るかどうか.
    /// </summary>
    public bool EnableBladeDamage { get; set; }
    /// <summary>
    /// 銃弾ダメージが通るかどうか.
    /// </summary>
    public bool EnableBulletDamage { get; set; }
    /// <summary>
    /// 捕食ダメージが通るかどうか
    /// </summary>
    public bool EnableEatingDamage { get; set; }
	
	public EnemyResistanceDataExporterPartsState normalResistance { get; set; }
    public EnemyResistanceDataExporterPartsState angerResistance { get; set; }
    public EnemyResistanceDataExporterPartsState brokenResistance { get; set; }
	
	public EnemyResistanceDataExporterParts()
	{
		// All three states start as empty objects, so a file without them gives all-zero
		// resistances rather than null.
		this.normalResistance = new EnemyResistanceDataExporterPartsState();
		this.angerResistance = new EnemyResistanceDataExporterPartsState();
		this.brokenResistance = new EnemyResistanceDataExporterPartsState();
	}
}

/// <summary>
/// 敵部位耐性のセーブデータ.
/// </summary>
public class EnemyResistanceDataExporterPartsState
{
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public EnemyResistanceDataExporterPartsState()
	{
	}
	
	/// <summary> 刃への耐性.</summary>
    public Int32 BladeCrush { get; set; }
    /// <summary> 刃への耐性.</summary>
    public Int32 BladePierce { get; set; }
    /// <summary> 刃への耐性.</summary>
    public Int32 BladeSunder { get; set; }
    /// <summary> 火属性への耐性.</summary>
    public Int32 Fire { get; set; }
    /// <summary> 神属性への耐性. </summary>
    public Int32 God { get; set; }
    /// <summary> 銃への耐性. </summary>
    public Int32 GunCrush { get; set; }
    /// <summary> 銃への耐性. </summary>
    public Int32 GunPierce { get; set; }
    /// <summary> 銃への耐性. </summary>
    public Int32 GunSunder { get; set; }
	/// <summary> 氷属性への耐性.</summary>
	public Int32 Ice { get; set; }
	/// <summary> 雷属性への耐性. </summary>
	public Int32 Thunder { get; set; }

}

/// <summary> 耐性データの管理クラス </summary>
public class EnemyResistanceMaster
{
    /// <summary>
    /// The custom comparer hashes the enum as its Int32 value.
    /// </summary>
    private Dictionary<EnemyPartsId, EnemyResistancePartsMaster> dic_parts = new Dictionary<EnemyPartsId, EnemyResistancePartsMaster>(new EnemyPartsIdCompare());
    
    /// <summary> 追加 </summary>
    public void AddData(EnemyResistancePartsMaster _parts_data)
    {
        if(null == _parts_data){return;}
        // A later part with the same ID overwrites the earlier one.
        this.dic_parts[_parts_data.partsId] = _parts_data;
    }
    
    /// <summary> 検索 </summary>
    public EnemyResistancePartsMaster GetData(EnemyPartsId _parts_id)
    {
        EnemyResistancePartsMaster ret_data;
        if(this.dic_parts.TryGetValue(_parts_id, out ret_data))
        {
            return(ret_data);
        }
        return(null);
    }

    /// <summary> パーツID比較用 </summary>
    private class EnemyPartsIdCompare : IEqualityComparer<EnemyPartsId>
    {
        /// <summary> Equals </summary>
        bool IEqualityComparer<EnemyPartsId>.Equals(EnemyPartsId x, EnemyPartsId y){return (x == y);}
        /// <summary> GetHashCode </summary>
        Int32 IEqualityComparer<EnemyPartsId>.GetHashCode(EnemyPartsId obj){return ((Int32)obj);}
    }
}

/// <summary> 耐性のパーツのデータ </summary>
public class EnemyResistancePartsMaster
{
    /// <summary> 攻撃方法 </summary>
    public enum AttackType
    {
        /// <summary> 刃による攻撃 </summary>
        Blade,
        /// <summary> 銃による攻撃 </summary>
        Guns,
        /// <summary> 食われている </summary>
        Eat,
    };

    /// <summary> 対応パーツID </summary>
    public EnemyPartsId partsId { get; private set; }

    /// <summary> 刃ダメージが通るかどうか. </summary>
    public bool enableBladeDamage { get; private set; }
    /// <summary>銃弾ダメージが通るかどうか.</summary>
    public bool enableBulletDamage { get; private set; }
    /// <summary> 捕食ダメージが通るかどうか </summary>
    public bool enableEatingDamage { get; private set; }
	/// <summary> 通常状態の耐性 </summary>
	public EnemyResistanceParamMaster normalResistance { get; private set; }
	/// <summary> 怒り状態の耐性 </summary>
	public EnemyResistanceParamMaster angerResistance { get; private set; }
	/// <summary> 破壊状態の耐性 </summary>
	public EnemyResistanceParamMaster brokenResistance { get; private set; }
    
	/// <summary> ロード用コンストラクタ </summary>
	public EnemyResistancePartsMaster(EnemyResistanceDataExporterParts _load_data)
    {
        // Expects a non-null argument; unlike the other constructors here there is no null check.
        this.partsId = _load_data.Id;
        this.enableBladeDamage = _load_data.EnableBladeDamage;
        this.enableBulletDamage = _load_data.EnableBulletDamage;
        this.enableEatingDamage = _load_data.EnableEatingDamage;
        this.normalResistance = new EnemyResistanceParamMaster(_load_data.normalResistance);
        this.angerResistance = new EnemyResistanceParamMaster(_load_data.angerResistance);
        this.brokenResistance = new EnemyResistanceParamMaster(_load_data.brokenResistance);
    }
}

/// <summary>
/// 敵部位耐性のマスタデータ.
/// </summary>
public class EnemyResistanceParamMaster
{
	/// <summary> デフォルトコンストラクタ </summary>
	public EnemyResistanceParamMaster(){}
    /// <summary>ロード用コンストラクタ </summary>
    public EnemyResistanceParamMaster(EnemyResistanceDataExporterPartsState _load_data)
    {
        // A null state leaves every value at zero, the same as the default constructor.
        if(null == _load_data){return;}
        this.bladeCrush = _load_data.BladeCrush;
        this.bladePierce = _load_data.BladePierce;
        this.bladeSunder = _load_data.BladeSunder;
        this.fire = _load_data.Fire;
        this.ice = _load_data.Ice;
        this.thunder = _load_data.Thunder;
        this.god = _load_data.God;
        this.gunCrush = _load_data.GunCrush;
        this.gunPierce = _load_data.GunPierce;
        this.gunSunder = _load_data.GunSunder;
    }
	
	/// <summary> 刃撃破 </summary>
	public Int32 bladeCrush { get; private set; }
    /// <summary> 刃貫通 </summary>
    public Int32 bladePierce { get; private set; }
    /// <summary> 刃破砕 </summary>
    public Int32 bladeSunder { get; private set; }
	/// <summary> 火 </summary>
	public Int32 fire { get; private set; }
	/// <summary> 氷 </summary>
	public Int32 ice { get; private set; }
	/// <summary> 雷 </summary>
	public Int32 thunder { get; private set; }
	/// <summary> 神 </summary>
	public Int32 god { get; private set; }
    /// <summary> 銃撃破 </summary>
    public Int32 gunCrush { get; private set; }
    /// <summary> 銃貫通 </summary>
    public Int32 gunPierce { get; private set; }
    /// <summary> 銃破砕 </summary>
    public Int32 gunSunder { get; private set; }

    /// <summary> 加算演算子 </summary>
    public static EnemyResistanceParamMaster operator +(EnemyResistanceParamMaster _x, EnemyResistanceParamMaster _y)
    {
        // Adds field by field into a new object, so neither operand changes. For example
        // bladeCrush 10 plus 5 gives 15. There is no null check, so both operands must be
        // non-null.
        return(new EnemyResistanceParamMaster()
        {
            bladeCrush = _x.bladeCrush + _y.bladeCrush,
            bladePierce = _x.bladePierce + _y.bladePierce,
            bladeSunder = _x.bladeSunder + _y.bladeSunder,
            fire = _x.fire + _y.fire,
            ice = _x.ice + _y.ice,
            thunder = _x.thunder + _y.thunder,
            god = _x.god + _y.god,
            gunCrush = _x.gunCrush + _y.gunCrush,
            gunPierce = _x.gunPierce + _y.gunPierce,
            gunSunder = _x.gunSunder + _y.gunSunder,
        });
    }
}
