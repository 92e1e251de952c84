/*
 * Holds one equipped skill: its kind, slot, active and visibility flags, and its level-specific
 * data built from the arms skill master by ID. The main constructor resolves the ID. A
 * non-positive or unknown ID yields the shared NullEquipSkillData instance. Otherwise it builds an
 * EquipSkillData at the given level and, for complex skills, one more EquipSkillData per base
 * skill master at that same level. Static factories fix the kind, slot and active flag for empty,
 * inherited and unique skills, and Clone copies the data objects through their own Clone.
 */
using System.Collections.Generic;
using System.Linq;
using Geo.Common.Item;

public class EquipSkill
{
    // --------------------------------------------------
    // 読取専用メンバ変数

    /// <summary>スキルの種類</summary>
    public readonly ArmsSkillType SkillType;


    // --------------------------------------------------
    // メンバ変数

    /// <summary>複合スキルのデータ</summary>
    private List<IEquipSkillData> list_complex_skill_data = new List<IEquipSkillData>();


    // --------------------------------------------------
    // プロパティ

    /// <summary>スキルデータ</summary>
    public IEquipSkillData skillData { get; private set; }

    /// <summary>複合スキルのデータ一覧</summary>
    public IEquipSkillData[] arrayComplexSkillData
    {
        // Builds a new array on each call, so callers cannot change the internal list. Non-complex
        // skills get null, including skills backed by the null data object, because isComplex is
        // never set for them.
        get { return isComplex ? list_complex_skill_data.ToArray() : null; }
    }

    /// <summary>複合スキルかどうか</summary>
    public bool isComplex { get; private set; }

    /// <summary>何番目のスキルスロットか</summary>
    public int slotIndex { get; private set; }

    /// <summary>直接発動スキルかどうか</summary>
    public bool isActiveSkill { get; private set; }

    /// <summary>スキル可視状態</summary>
    public bool needVisibleSkill { get; private set; }


    // --------------------------------------------------
    // メンバ関数

    /// <summary>コンストラクタ</summary>
    /// <param name="_skill_type">スキルの種類</param>
    /// <param name="_id">スキルID</param>
    /// <param name="_level">スキルレベル</param>
    /// <param name="_slot_index">スキルスロット番号</param>
    /// <param name="_is_active_skill">直接発動スキルかどうか</param>
    /// <param name="_need_visible_skill">スキル可視状態</param>
    public EquipSkill(
        ArmsSkillType _skill_type, int _id, int _level, int _slot_index,
        bool _is_active_skill, bool _need_visible_skill )
    {
        // Kind, slot and flags are assigned before the ID checks, so a skill with no valid data
        // still keeps its kind, slot and visibility.
        SkillType = _skill_type;

        list_complex_skill_data.Clear();

        // スロット番号
        slotIndex = _slot_index;

        // 直接発動スキルかどうか
        isActiveSkill = _is_active_skill;

        // スキル可視状態
        needVisibleSkill = _need_visible_skill;


        if( _id <= 0 )
        {
            // IDが無効なのでNullクラスを代わりとする
            skillData = NullEquipSkillData.ConstData;

            // Returning here leaves isComplex false and the complex list empty.
            return;
        }


        // スキル基本情報
        var master = MasterDataManager.armsSkillMasterManager.Find( _id );

        // An ID not found in the master also yields the shared null data object, like the
        // invalid-ID case.
        if( null == master )
        {
            skillData = NullEquipSkillData.ConstData;

            // Like the invalid-ID path, this skips isComplex and complex loading, so the skill
            // reads as a plain, empty one.
            return;
        }

        // 複合スキルかどうか
        isComplex = master.isComplex;

        // スキル基本情報
        skillData = new EquipSkillData( master, _level );


        // 複合スキル読込
        load_complex_skill( _level );
    }


    /// <summary>コンストラクタ (オーバーロード)</summary>
    /// <param name="_id">スキルID</param>
    /// <param name="_level">スキルレベル</param>
    /// <param name="_slot_index">スキルスロット番号</param>
    /// <param name="_is_active_skill">直接発動スキルかどうか</param>
    /// <param name="_need_visible_skill">スキル可視状態</param>
    public EquipSkill(
        int _id, int _level, int _slot_index,
        bool _is_active_skill, bool _need_visible_skill )
        : this( ArmsSkillType.Normal, _id, _level, _slot_index, _is_active_skill, _need_visible_skill )
        {}


    /// <summary>コンストラクタ (コピー用)</summary>
    /// <param name="_equip_skill">スキル情報</param>
    private EquipSkill( EquipSkill _equip_skill )
    {
        // needVisibleSkill is copied, so a clone keeps the original's visibility.
        SkillType = _equip_skill.SkillType;

        // スキル可視状態
        needVisibleSkill = _equip_skill.needVisibleSkill;

        // スロット番号
        slotIndex = _equip_skill.slotIndex;

        // スキルデータ
        skillData = _equip_skill.skillData.Clone();

        // 複合スキルかどうか
        isComplex = _equip_skill.isComplex;

        // 直接発動スキルかどうか
        isActiveSkill = _equip_skill.isActiveSkill;


        // 複合スキルデータリスト
        list_complex_skill_data = new List<IEquipSkillData>();

        // Each complex entry is cloned, not shared. EquipSkillData.Clone builds a new object, so
        // GainLevel on the copy leaves the source's levels unchanged. NullEquipSkillData returns
        // itself, which holds no state.
        for( int i = 0; i < _equip_skill.list_complex_skill_data.Count; ++i )
        {
            var data = _equip_skill.list_complex_skill_data[i];

            list_complex_skill_data.Add( data.Clone() );
        }
    }


    /// <summary>空のスキル取得</summary>
    /// <param name="_slot_index">スキルスロット番号</param>
    /// <returns>EquipSkill</returns>
    public static EquipSkill CreateEmptyEquipSkill( int _slot_index )
    {
        // ID 0 takes the null-data path, giving a Normal, non-active, visible skill in the given
        // slot.
        return new EquipSkill( 0, 0, _slot_index, false, true );
    }


    /// <summary>継承スキル取得</summary>
    /// <param name="_arms_skill_status">継承スキルステータス</param>
    /// <param name="_need_visible_skill">スキル可視状態</param>
    /// <returns>EquipSkill</returns>
    public static EquipSkill CreateInheritSkill( IArmsSkillStatus _arms_skill_status, bool _need_visible_skill )
    {
        // Inherited skills always use slot 0 and are not directly activated. The status level is
        // cast to int before it is passed on.
        return new EquipSkill(
            ArmsSkillType.Inherit,
            _arms_skill_status.Id,
            ( int )_arms_skill_status.Level,
            0,
            false,
            _need_visible_skill );
    }


    /// <summary>レア開放スキル取得</summary>
    /// <param name="_arms_skill_status">レア開放スキルステータス</param>
    /// <param name="_need_visible_skill">スキル可視状態</param>
    /// <returns>EquipSkill</returns>
    public static EquipSkill CreateUniqueSkill( IArmsSkillStatus _arms_skill_status, bool _need_visible_skill )
    {
        // Unique skills also use slot 0 but differ from inherited ones by being marked as directly
        // activated.
        return new EquipSkill(
            ArmsSkillType.Unique,
            _arms_skill_status.Id,
            ( int )_arms_skill_status.Level,
            0,
            true,
            _need_visible_skill );
    }


    /// <summary>複合スキル読込</summary>
    /// <param name="_level">スキルレベル</param>
    private void load_complex_skill( int _level )
    {
        // 複合スキルでないなら終了
        if( !isComplex )
        {
            // This check guards the use of skillData.Master below. isComplex is only true when a
            // master was found, so Master is not the null object's null there.
            return;
        }

        // Each base skill receives the parent's level unchanged. For example, a level 3 complex
        // skill with two base masters yields two entries, both at Lv 3. No clamping happens here,
        // because the EquipSkillData constructor does not clamp.
        foreach( var master in skillData.Master.BaseSkillMasters )
        {
            var complex_skill_data = new EquipSkillData( master, _level );

            list_complex_skill_data.Add( complex_skill_data );
        }
    }


    /// <summary>コピー</summary>
    /// <returns>EquipSkill</returns>
    public EquipSkill Clone()
    {
        // Goes through the private copy constructor, so the copy gets its own complex list and
        // cloned data.
        return new EquipSkill( this );
    }
}
