/*
 * Defines the skill data contract and its main implementation. The implementation copies the ID,
 * maximum level, name and comment from an arms skill master and carries a level that can change.
 * Instances come from a master plus a level, from Clone, or as a blank record with zero ID and
 * level. GainLevel raises the level and caps it at the master's maximum.
 */
using Geo.Client;
using Geo.Common;
using Geo.Common.Item;

public interface IEquipSkillData
{
    /// <summary>スキル最大レベル</summary>
    int MaxLevel { get; }

    /// <summary>スキルID</summary>
    int Id { get; }

    /// <summary>スキル名</summary>
    string Name { get; }

    /// <summary>スキル情報</summary>
    string Infomation { get; }

    /// <summary>スキルレベル</summary>
    int Lv { get; }

    /// <summary>スキルの基本情報</summary>
    ArmsSkillMaster Master { get; }

    /// <summary>スキルの最大レベルかどうか</summary>
    bool isMaxLevel { get; }

    /// <summary>スキルデータが有効かどうか</summary>
    bool isValid { get; }


    /// <summary>スキルのコピー作成</summary>
    /// <returns>IEquipSkillData</returns>
    IEquipSkillData Clone();


    /// <summary>レベルアップ</summary>
    /// <param name="_level">上昇したいレベル数</param>
    void GainLevel( int _level );
}


/// <summary>スキル名や情報を持つ</summary>
public class EquipSkillData : IEquipSkillData
{
    // --------------------------------------------------
    // プロパティ

    /// <summary>スキル最大レベル</summary>
    public int MaxLevel { get; private set; }

    /// <summary>スキルID</summary>
    public int Id { get; private set; }

    /// <summary>スキル名</summary>
    public string Name { get; private set; }

    /// <summary>スキル情報</summary>
    public string Infomation { get; private set; }

    /// <summary>スキルレベル値</summary>
    public int Lv { get; private set; }

    /// <summary>スキルの基本情報</summary>
    public ArmsSkillMaster Master { get; private set; }


    /// <summary>スキルの最大レベルかどうか</summary>
    public bool isMaxLevel { get { return Lv >= MaxLevel; } }

    /// <summary>スキルデータが有効かどうか</summary>
    public bool isValid { get { return 0 != Id && 0 < Lv; } }


    // --------------------------------------------------
    // メンバ関数

    /// <summary>コンストラクタ</summary>
    /// <param name="_master">スキルの基本情報</param>
    /// <param name="_level">スキルレベル</param>
    public EquipSkillData( ArmsSkillMaster _master, int _level )
    {
        // With a null master every property keeps its default: Id and Lv are 0 and isValid is
        // false. Name and Infomation stay null here, unlike in the parameterless constructor,
        // which sets empty strings.
        if( null == _master )
        {
            return;
        }

        // スキル基本データ
        Master = _master;

        // スキルID
        Id = Master.ArmsSkillId;

        // スキルレベル
        Lv = _level;

        // スキル最大レベル
        MaxLevel = Master.MaxLevel;

        // スキル名
        Name = Master.GetName();

        // スキル情報
        Infomation = Master.GetComment();
    }


    /// <summary>コンストラクタ ( コピー用 )</summary>
    /// <param name="_data">スキルデータ</param>
    private EquipSkillData( IEquipSkillData _data )
    {
        // スキル基本データ
        Master = _data.Master;

        // スキルID
        Id = _data.Id;

        // スキルレベル
        Lv = _data.Lv;

        // スキル最大レベル
        MaxLevel = _data.MaxLevel;

        // スキル名
        Name = _data.Name;

        // スキル情報
        Infomation = _data.Infomation;
    }


    /// <summary>コンストラクタ</summary>
    public EquipSkillData()
    {
        // For this blank record isValid is false. Lv equals MaxLevel at 0, so isMaxLevel reports
        // true, unlike NullEquipSkillData, which reports false.
        Id = 0;
        Lv = 0;
        Master = null;
        MaxLevel = 0;
        Name = string.Empty;
        Infomation = string.Empty;
    }


    /// <summary>コピー</summary>
    /// <returns>IEquipSkillData</returns>
    public IEquipSkillData Clone()
    {
        // The copy has its own Lv, so GainLevel on it does not change the source.
        return new EquipSkillData( this );
    }


    /// <summary>レベルアップ</summary>
    /// <param name="_level">上昇したいレベル数</param>
    public void GainLevel( int _level )
    {
        // Only this method caps the level; the constructor stores the given level as is. For
        // example, Lv 3 with MaxLevel 5 and GainLevel(4) gives 7, which is capped to 5. Negative
        // amounts are not floored, so GainLevel(-5) from Lv 3 gives -2.
        Lv += _level;

        // 最大レベル調整
        if( MaxLevel < Lv )
        {
            Lv = MaxLevel;
        }
    }
}
