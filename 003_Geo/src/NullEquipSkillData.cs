/*
 * Null object standing in for a missing skill. Every getter returns zero, an empty string, null or
 * false, and GainLevel does nothing. EquipSkill assigns the shared ConstData instance when an ID
 * is non-positive or not in the master.
 */
using Geo.Client;
using Geo.Common;
using Geo.Common.Item;

/// <summary>すべてのパラメータが非正常値となっているクラス</summary>
public class NullEquipSkillData : IEquipSkillData
{
    /// <summary>コンストラクタ</summary>
    public NullEquipSkillData() {}


    /// <summary>
    /// One shared instance is enough because the object has no state.
    /// </summary>
    public static readonly IEquipSkillData ConstData = new NullEquipSkillData();


    /// <summary>コピー</summary>
    /// <returns>IEquipSkillData</returns>
    public IEquipSkillData Clone()
    {
        // Returning itself keeps cloned EquipSkills pointing at the same ConstData, so reference
        // checks against it still hold after a copy.
        return this;
    }


    /// <summary>スキル最大レベル</summary>
    public int MaxLevel { get { return 0; } }

    /// <summary>スキルID</summary>
    public int Id { get { return 0; } }

    /// <summary>スキル名</summary>
    public string Name { get { return string.Empty; } }

    /// <summary>スキル情報</summary>
    public string Infomation { get { return string.Empty; } }

    /// <summary>スキルレベル</summary>
    public int Lv { get { return 0; } }

    /// <summary>スキルの基本情報</summary>
    public ArmsSkillMaster Master { get { return null; } }

    /// <summary>スキルの最大レベルかどうか</summary>
    public bool isMaxLevel { get { return false; } }

    /// <summary>スキルデータが有効かどうか</summary>
    public bool isValid { get { return false; } }

    /// <summary>レベルアップ</summary>
    /// <param name="_level">上昇したいレベル数</param>
    public void GainLevel( int _level ){}
}
