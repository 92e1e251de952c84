/*
 * Maps side menu entries to base skill categories and back, for three matching pairs: AbyssDrive
 * and Blades, AbyssTrigger and Guns, AbyssGear and Passive.
 */
using UnityEngine;

/// <summary>
/// ファクターメニュー列挙定義
/// </summary>
public class SkillMenuEnumDefineList
{
    /// <summary>
    /// アビスページ カテゴリIDを返す
    /// </summary>
    public static SkillBaseCategoryID GetCategorySetID(SideMenu _menu)
    {
        switch (_menu)
        {
            case SideMenu.AbyssDrive:   return SkillBaseCategoryID.Blades;
            case SideMenu.AbyssTrigger: return SkillBaseCategoryID.Guns;
            case SideMenu.AbyssGear:    return SkillBaseCategoryID.Passive;
        }

        // Any other menu, including LearnedList, gives Invalid.
        return SkillBaseCategoryID.Invalid;
    }

    /// <summary>
    /// TreeCategoryID から表示サイドメニューIDを返す
    /// </summary>
    public static SideMenu GetSidemenu(SkillBaseCategoryID _category_Set)
    {
        switch(_category_Set)
        {
            case SkillBaseCategoryID.Blades:  return SideMenu.AbyssDrive;
            case SkillBaseCategoryID.Guns:    return SideMenu.AbyssTrigger;
            case SkillBaseCategoryID.Passive: return SideMenu.AbyssGear;
        }

        // Any other category, Invalid included, falls back to LearnedList. So for a menu outside
        // the three pairs, GetSidemenu(GetCategorySetID(menu)) returns LearnedList.
        return SideMenu.LearnedList;
    }
}
