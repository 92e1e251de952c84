/*
 * Builds a snapshot of one enemy part's resistances and states for damage calculation. The
 * constructor combines the part's normal resistance with its broken and anger bonuses, reads the
 * defense-down buff and whether the current action is a down, and stores the result. After that
 * the getters only read the snapshot, and most identity members return fixed values.
 */
using System;
using Geo.Common;
using Geo.Common.Enemy;
using Geo.Common.GameParameter;

public class EnemyResistanceStatus : ITargetEnemyData , IBattleEnemyData
{
    /// <summary>
    /// Source of the per-part damage-enable flags; it is null when the constructor returned early.
    /// </summary>
    private readonly EnemyResistancePartsMaster     parts_resistance_master;
    /// <summary>
    /// Combined resistance values, built once in the constructor. When the constructor returned
    /// early this is null, which makes GetResistance return 0.
    /// </summary>
    private readonly EnemyResistanceParamMaster     resistance_param;


    /// <summary>
    /// Takes the part's master data together with the enemy's current broken, anger, size, buff and
    /// action state.
    /// </summary>
    public EnemyResistanceStatus(   EnemyResistancePartsMaster  _parts_master,
                                    bool                        _is_broken,
                                    EnemyAngerVoltage           _voltage,
                                    EnemySize                   _size,
                                    EnemyBuffManager            _buff,
                                    EnemyActionID               _action_id  )
    {
        // With no parts master or no buff manager nothing is set: Size keeps its default, every
        // flag stays false and both masters remain null.
        if ( _parts_master == null || _buff == null ) {
            return;
        }
        parts_resistance_master = _parts_master;
        Size                    = _size;

        // Resistances stack through EnemyResistanceParamMaster's + operator. A broken part under
        // anger yields normal + broken + anger; an intact, calm part yields only normal.
        EnemyResistanceParamMaster          param = _parts_master.normalResistance;
        if ( _is_broken ) {
            param   = param + _parts_master.brokenResistance;
        }

        // Any anger voltage other than None counts as anger, whatever its level.
        if ( _voltage != EnemyAngerVoltage.None ) {
            param   = param + _parts_master.angerResistance;
            IsAnger = true;
        }
        resistance_param    = param;


        // Taken from the buff manager's active-buff check.
        IsDefenseDown       = _buff.CheckActiveBuff( 10 );

        IsTumble            = false;
        // Only DownLeft and DownRight set IsTumble; every other action id leaves it false.
        switch ( _action_id ) {
                case EnemyActionID.DownLeft:
                case EnemyActionID.DownRight:
                    IsTumble    = true;
                break;
        }
    }



    /// <summary>
    /// 常に 0 を返す。ステータスシートを持ってないので使われない
    /// </summary>
    public int SpeciesId { get { return 0; } }

    /// <summary>
    /// 常に 0 を返す。ステータスシートを持ってないので使われない
    /// </summary>
    public int MaxHp { get { return 0; } }

    /// <summary>
    /// 常に 10000 を返す。使われない
    /// </summary>
    public int BaseMaxHp { get { return 10000; } }

    /// <summary>
    /// 常に FieldObjectId.InvalidFieldObjectId を返す。使われない
    /// </summary>
    public FieldObjectId ObjectId { get { return FieldObjectId.InvalidFieldObjectId; } }

    /// <summary>
    /// 常に 1 を返す。使われない
    /// </summary>
    public int Level { get { return 1; } }

    /// <summary>
    /// 常に 0 を返す。使われない
    /// </summary>
    public Int16 AngerType { get { return 0; } }

    /// <summary>
    /// 常に false を返す。使われない
    /// </summary>
    public Boolean CanPartsBreak { get { return false; } }

    /// <summary>
    /// 常に false を返す。使われない
    /// </summary>
    public Boolean IsNeverPartsBroken { get { return false; } }

    /// <summary>
    /// 常に false を返す。使われない
    /// </summary>
    public Boolean IsPartsBroken { get { return false; } }

    /// <summary>
    /// 怒り状態
    /// </summary>
    public Boolean IsAnger { get ; private set; }

    /// <summary>
    /// ガードダウン状態ならば true
    /// </summary>
    public Boolean IsDefenseDown { get; private set; }

    /// <summary>
    /// 転倒中 (DownLeft or DownRight) ならば true
    /// </summary>
    public Boolean IsTumble { get; private set; }


    /// <summary>
    /// 剣攻撃を受けるならば true
    /// </summary>
    public Boolean EnableMeleeDamage
    {
        get
        {
            // All three Enable properties return false instead of throwing when the parts master
            // was never set.
            if ( parts_resistance_master == null ) {
                return false;
            }
            return parts_resistance_master.enableBladeDamage;
        }
    }

    /// <summary>
    /// 捕食ダメージを有効にするならば true
    /// </summary>
    public Boolean EnableEatingDamage
    {
        get
        {
            if ( parts_resistance_master == null ) {
                return false;
            }
            return parts_resistance_master.enableEatingDamage;
        }
    }

    /// <summary>
    /// エネミーパーツ部分に銃弾ダメージを受けるならば true
    /// </summary>
    public Boolean EnableBulletDamage
    {
        get
        {
            if ( parts_resistance_master == null ) {
                return false;
            }
            return parts_resistance_master.enableBulletDamage;
        }
    }


    /// <summary>
    /// 指定した耐性IDの耐性値を返す
    /// </summary>
    /// <param name="id">耐性ID</param>
    /// <returns></returns>
    public int GetResistance( EnemyResistanceId id )
    {
        if ( resistance_param == null ) {
            return 0;
        }

        // Maps each of the ten resistance ids to its field in the combined parameters.
        switch ( id ) {
            case EnemyResistanceId.EnemyResistanceId_BladeCut:		//剣属性：裁ち
                return resistance_param.bladeSunder;
            case EnemyResistanceId.EnemyResistanceId_BladeCrash:	//剣属性：潰し
                return resistance_param.bladeCrush;
            case EnemyResistanceId.EnemyResistanceId_BladePierce:	//剣属性：貫き
                return resistance_param.bladePierce;
            case EnemyResistanceId.EnemyResistanceId_Element_Fire:	        //要素属性：焔　　　　
                return resistance_param.fire;
            case EnemyResistanceId.EnemyResistanceId_Element_Blizzard:		//要素属性：氷 
                return resistance_param.ice;
            case EnemyResistanceId.EnemyResistanceId_Element_Sceptre:		//要素属性：雷 
                return resistance_param.thunder;
            case EnemyResistanceId.EnemyResistanceId_Element_Divine:		//要素属性：神
                return resistance_param.god;
            case EnemyResistanceId.EnemyResistanceId_GunCut:		//銃属性　裁ち
                return resistance_param.gunSunder;
            case EnemyResistanceId.EnemyResistanceId_GunCrash:	//銃属性　かち割り
                return resistance_param.gunCrush;
            case EnemyResistanceId.EnemyResistanceId_GunPierce:	//銃属性　貫き
                return resistance_param.gunPierce;
            // Ids without a mapping get a resistance of 0.
            default:
                return 0;
        }
    }

    #region IDamageReceiver メンバー


    /// <summary>
    /// ダメージ率設定プロパティ
    /// </summary>
    public float DamageRate { get; set; }

    #endregion

    /// <summary>
    /// エネミーのサイズ
    /// </summary>
    public EnemySize Size { get; private set; }
}
