/*
 * Keeps a weapon's equipped skills as a slot-indexed list of regular skills plus one optional
 * special skill, which is either an inherit skill or a unique skill. Set fills a slot and pads any
 * gap with empty skills, so list position matches slot number; the lookup methods then read that
 * list by slot or by skill Id. The static helpers decide from the item type and arms category
 * which kind of special skill applies, and whether inherit, unique and empty skills are shown.
 * Clone returns an independent copy through the private copying constructor.
 */
using System.Collections.Generic;
using Geo.Common;
using Geo.Common.GameParameter;
using Geo.Common.Item;

public class ArmsSkillCollection {

    public ArmsSkillCollection() { }
    /// <summary>
    /// Makes a deep copy by cloning each skill, so changes to the copy do not reach the source.
    /// If specialSkill is not set, the copy leaves it unset too.
    /// </summary>
    ArmsSkillCollection( ArmsSkillCollection _collection ) {
        for( int i = 0; i < _collection.arms_skills.Count; ++i ) {
            EquipSkill skill = _collection.arms_skills[i];
            this.arms_skills.Add( skill.Clone() );
        }
        this.specialSkill = ( _collection.specialSkill != null ) ? _collection.specialSkill.Clone() : null;
    }

    // 武器スキル
    private List<EquipSkill> arms_skills = new List<EquipSkill>();
    /// <summary>
    /// Builds a new array on every call, so adding to or reordering the array does not touch the
    /// list; its elements are still the same EquipSkill objects the collection holds.
    /// </summary>
    public EquipSkill[] armsSkills { get { return this.arms_skills.ToArray(); } }
    // 特殊スキル( 上限: 1 )
    public EquipSkill specialSkill { get; private set; }

    /// <summary>
    /// The copying constructor is private, so Clone is the only way for outside code to duplicate a
    /// collection.
    /// </summary>
    public ArmsSkillCollection Clone() {
        return new ArmsSkillCollection( this );
    }

    /// <summary>
    /// 武器スキルを設定する
    /// </summary>
    /// <param name="_slot"></param>
    /// <param name="_arms_skill_id"></param>
    /// <param name="_arms_skill_lv"></param>
    /// <param name="_need_visible"></param>
    public void Set( int _slot, int _arms_skill_id, byte _arms_skill_lv, bool _need_visible ) {
        // A negative slot is ignored and nothing changes.
        if( _slot < 0 ) {
            return;
        }
        // An existing slot is replaced outright with a new EquipSkill built for that slot.
        if( _slot < arms_skills.Count ) {
            arms_skills[_slot] = new EquipSkill( _arms_skill_id, _arms_skill_lv, _slot, true, _need_visible );
            return;
        }
        // Past the end, every missing slot between the current end and _slot gets an empty skill
        // before the new one is appended, so the new skill lands at index _slot. Example: with 2
        // entries and _slot 5, last_index is 1 and insert_num is 4, so empty skills go in at 2, 3
        // and 4 and the new skill at 5. When _slot equals the count, insert_num is 1 and nothing
        // is padded.
        int last_index = arms_skills.Count - 1;
        int insert_num = _slot - last_index;
        if( 1 < insert_num ) {
            int begin = last_index + 1;
            for( int i = begin; i < _slot; ++i ){
                arms_skills.Add( EquipSkill.CreateEmptyEquipSkill( i ) );
            }
        }
        arms_skills.Add( new EquipSkill( _arms_skill_id, _arms_skill_lv, _slot, true, _need_visible ) );
    }

    public void Set( int _slot, IArmsSkillStatus _skill_status, bool _need_visible ) {
        this.Set( _slot, _skill_status.Id, _skill_status.Level, _need_visible );
    }

    /// <summary>
    /// アーキタイプスキルを設定する。
    /// </summary>
    /// <param name="_skill_status"></param>
    public void SetInheritSkill( ArmsSkillStatus _skill_status, ArmsCategory _arms_category ) {
        var need_visible = NeedVisibleInheritSkill( _arms_category );
        // Both this method and SetUniqueSkill write the single specialSkill, so whichever is
        // called last wins.
        this.specialSkill = EquipSkill.CreateInheritSkill( _skill_status, need_visible );
    }
    /// <summary>
    /// ユニークスキルを設定する。
    /// </summary>
    /// <param name="_skill_status"></param>
    public void SetUniqueSkill( ArmsSkillStatus _skill_status, ItemType _item_type ) {
        // Visibility here depends only on the item type, while SetInheritSkill decides it from the
        // arms category.
        var need_visible = NeedVisibleUniqueSkill( _item_type );
        this.specialSkill = EquipSkill.CreateUniqueSkill( _skill_status, need_visible );
    }
    /// <summary>
    /// 武器スキルの参照を取得する
    /// </summary>
    /// <param name="_slot"></param>
    /// <returns></returns>
    public EquipSkill GetArmsSkill( int _slot ) {
        // Returns the stored object itself, not a copy, so changes made to it show in the
        // collection; an out-of-range slot gives null.
        if( _slot < 0 ||
            arms_skills.Count <= _slot ) {
            return null;
        }
        return arms_skills[_slot];
    }
    /// <summary>
    /// 装備している武器スキルを取得する
    /// </summary>
    /// <param name="_arms_skill_id">武器スキルID</param>
    /// <returns></returns>
    public EquipSkill GetEquipArmsSkill( int _arms_skill_id ) {
        // Returns the first slot whose skill Id matches, skipping entries with no skill or no
        // skill data; returns null when nothing matches.
        for( int i = 0 ; i < arms_skills.Count ; i++ ) {
            EquipSkill skill = arms_skills[i];
            if( skill != null &&
                skill.skillData != null &&
                skill.skillData.Id == _arms_skill_id ) {
                return skill;
            }
        }
        return null;
    }
    /// <summary>
    /// 武器スキルの数が増加しているかどうか
    /// </summary>
    /// <returns></returns>
    public bool IsOverflowArmsSkills() {
        // Regular skills sit at indices 0 to MaxSlotNum - 1, so a list no longer than that returns
        // false at once; an Id of 0 counts as no skill.
        if( arms_skills.Count <= ArmsSkillStatus.MaxSlotNum ) { return false; }
        int cnt = 0;
        for( int i=0; i<arms_skills.Count; ++i ) {
            if( arms_skills[i].skillData.Id != 0 ) {
                // Any real skill at index MaxSlotNum or later means overflow. Example with
                // MaxSlotNum 4: six entries where index 4 has Id 0 and index 5 has Id 12 return
                // true at index 5. If both have Id 0, the loop ends and the result falls to the
                // final count check.
                if( ArmsSkillStatus.MaxSlotNum <= i ) { return true; }
                ++cnt;
            }
        }
        return ArmsSkillStatus.MaxSlotNum < cnt;
    }
    /// <summary>
    /// 武器スキルの全検索
    /// </summary>
    /// <returns></returns>
    public void ForeachArmsSkill( System.Action<EquipSkill> _action ) {
        // Visits every entry in slot order, including the padding entries that Set creates.
        for( int i = 0 ; i < arms_skills.Count ; i++ ) {
            _action.Invoke( this.arms_skills[i] );
        }
    }
    /// <summary>
    /// アーキタイプスキルを可視化するかどうか
    /// </summary>
    /// <param name="_arms_category"></param>
    /// <returns></returns>
    public static bool NeedVisibleInheritSkill( ArmsCategory _arms_category ) {
        // Blades, guns and shields show their inherit skill; every other category hides it.
        switch( _arms_category ) {
        case ArmsCategory.Blades:
        case ArmsCategory.Guns:
        case ArmsCategory.Shields:
            return true;
        default:
            return false;
        }
    }
    /// <summary>
    /// ユニークスキルを可視化するかどうか
    /// </summary>
    /// <param name="_item_type"></param>
    /// <returns></returns>
    public static bool NeedVisibleUniqueSkill( ItemType _item_type ) {
        // Only avatars show their unique skill.
        if( _item_type == ItemType.Avatar ) { return true; }
        return false;
    }
    /// <summary>
    /// 空きスキルを可視化するかどうか
    /// </summary>
    /// <param name="_item_type"></param>
    /// <returns></returns>
    public static bool NeedVisibleEmptySkill( ItemType _item_type, int _slot_index ) {
        // Negative slots are never shown; for avatars only empty slot 0 is shown, and for every
        // other item type any non-negative slot is shown.
        if( _slot_index < 0 ) {
            return false;
        }
        switch( _item_type ) {
        case ItemType.Avatar:
            if( 1 <= _slot_index ) { return false; }
            break;
        }
        return true;
    }
    /// <summary>
    /// 特殊スキルタイプを返す
    /// </summary>
    /// <param name="_item_type"></param>
    /// <param name="_arms_category"></param>
    /// <returns></returns>
    public static ArmsSkillType SpecialArmsSkillType( ItemType _item_type, ArmsCategory _arms_category ) {
        // アバター
        if( _item_type == ItemType.Avatar ) { return ArmsSkillType.Unique; }
        // Avatars are checked first, so their arms category is ignored; for other items, the
        // categories that give Inherit are the same three that NeedVisibleInheritSkill shows.
        switch( _arms_category ) {
        // 武器
        case ArmsCategory.Blades:
        case ArmsCategory.Guns:
        case ArmsCategory.Shields:
            return ArmsSkillType.Inherit;
        // 上記以外
        default:
            return ArmsSkillType.Invalid;
        }
    }
}
