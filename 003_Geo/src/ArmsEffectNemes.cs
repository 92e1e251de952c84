/*
 * Maps each weapon form category to the effect names that are preloaded for it. The names are
 * public constants, so other code can play the same effects by name. The per-category arrays are
 * built once as static readonly fields. GetNamesAll returns the shared array itself, so writing
 * into a returned array changes it for every later caller. Categories not listed in the switch get
 * null rather than an empty array.
 */
using Geo.Common;
using Geo.Common.GameParameter;

/// <summary>
/// 武器種別ごとのエフェクトの事前ロード名を定義
/// </summary>
public class ArmsEffectNemes
{
    /// <summary>
    /// Each equipment damage effect is used only by its own category's array below.
    /// </summary>
    public const string ARMS_BROKE_SHORT = "ef_equiptdamage_short";
    public const string ARMS_BROKE_LONG  = "ef_equiptdamage_long";

    public const string CHARGE_CRASH_LOOP = "ef_ac_bb_chargecrash";
    public const string CHARGE_CRASH_COMP = "ef_ac_bb_chargecrash_Light_NOBA";
    public const string ARMS_BROKE_BUSTER = "ef_equiptdamage_buster";

    public const string ARMS_BROKE_HAMMER = "ef_equiptdamage_hammer";
    public const string ARMS_BROKE_SCYTHE = "ef_equiptdamage_scythe";
    public const string ARMS_BROKE_SPEAR  = "ef_equiptdamage_spear";

    /// <summary>
    /// Holding-charge loop effects, one for each of the four gun categories.
    /// </summary>
    public const string PASS_BULLET_CHARGE_LOOP_SNIPER  = "ef_c_passbullet_charge_Holding_Sniper";
    public const string PASS_BULLET_CHARGE_LOOP_BLAST   = "ef_c_passbullet_charge_Holding_blast";
    public const string PASS_BULLET_CHARGE_LOOP_ASSAULT = "ef_c_passbullet_charge_Holding_Assault";
    public const string PASS_BULLET_CHARGE_LOOP_SHOTGUN = "ef_c_passbullet_charge_Holding_Shotgun";

    /// <summary>
    /// The readonly modifier only fixes the array reference; the elements themselves can still be
    /// overwritten.
    /// </summary>
    private static readonly string[] short_effect_names   = new string[]{ ArmsEffectNemes.ARMS_BROKE_SHORT };
    private static readonly string[] long_effect_names    = new string[]{ ArmsEffectNemes.ARMS_BROKE_LONG };
    /// <summary>
    /// Only the buster category lists more than one name: its charge-crash loop and completion
    /// effects, plus its damage effect.
    /// </summary>
    private static readonly string[] buster_effect_names  = new string[]{ ArmsEffectNemes.CHARGE_CRASH_LOOP, ArmsEffectNemes.CHARGE_CRASH_COMP, ArmsEffectNemes.ARMS_BROKE_BUSTER };
    private static readonly string[] hammer_effect_names  = new string[]{ ArmsEffectNemes.ARMS_BROKE_HAMMER };
    private static readonly string[] scythe_effect_names  = new string[]{ ArmsEffectNemes.ARMS_BROKE_SCYTHE };
    private static readonly string[] spear_effect_names   = new string[]{ ArmsEffectNemes.ARMS_BROKE_SPEAR };
    private static readonly string[] sniper_effect_names  = new string[]{ ArmsEffectNemes.PASS_BULLET_CHARGE_LOOP_SNIPER };
    private static readonly string[] blast_effect_names   = new string[]{ ArmsEffectNemes.PASS_BULLET_CHARGE_LOOP_BLAST };
    private static readonly string[] assault_effect_names = new string[]{ ArmsEffectNemes.PASS_BULLET_CHARGE_LOOP_ASSAULT };
    private static readonly string[] shotgun_effect_names = new string[]{ ArmsEffectNemes.PASS_BULLET_CHARGE_LOOP_SHOTGUN };

    public static string[] GetNamesAll(ArmsFormCategory _form_category)
    {
        switch (_form_category)
        {
            case ArmsFormCategory.SHORT:   return short_effect_names;
            case ArmsFormCategory.LONG:    return long_effect_names;
            case ArmsFormCategory.BUSTER:  return buster_effect_names;
            case ArmsFormCategory.HAMMER:  return hammer_effect_names;
            case ArmsFormCategory.SCYTHE:  return scythe_effect_names;
            case ArmsFormCategory.SPEAR:   return spear_effect_names;
            case ArmsFormCategory.SNIPER:  return sniper_effect_names;
            case ArmsFormCategory.BLAST:   return blast_effect_names;
            case ArmsFormCategory.ASSAULT: return assault_effect_names;
            case ArmsFormCategory.SHOTGUN: return shotgun_effect_names;
        }

        // Null means no preload list exists for the category, so callers must check before
        // iterating.
        return null;
    }
}
