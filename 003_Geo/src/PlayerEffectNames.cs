/**
 * @brief プレイヤーで使う可能性のあるエフェクトの事前ロード名を定義
 */
using Geo.Common;
using Geo.Common.GameParameter;
using System.Collections.Generic;

/// <summary>
/// プレイヤーで使う可能性のあるエフェクトの事前ロード名を定義
/// </summary>
public class PlayerEffectNames : IEffectNames
{
    //Burst
    public const string BURST_BEGIN = "ef_s_burst_Lv";
    /// <summary>
    /// BURST_BEGIN, this constant and BURST_ARMS are prefixes that get_names completes with a level
    /// digit, for example BURST_BODY + "2" gives "ef_s_burst_body_lv2".
    /// </summary>
    public const string BURST_BODY = "ef_s_burst_body_lv";
    public const string BURST_ARMS = "ef_s_burst_weapon_lv";
    /// <summary>
    /// Unlike the other burst names, this one has no level suffix and is listed as it stands.
    /// </summary>
    public const string BURST_END = "ef_s_burstdismiss";

    //Pass bullet
    public const string PASS_BULLET_CHARGE_BEGIN_BODY = "ef_c_passbullet_charging_body";
    public const string PASS_BULLET_CHARGE_BEGIN_GUN = "ef_c_passbullet_charging_gun";
    public const string PASS_BULLET_CHARGE_LOOP_BODY = "ef_c_passbullet_charge_finished";
    public const string PASS_BULLET_HIT = "ef_c_passbullet_hit";
    public const string PASS_BULLET_MUZZLE_FLASH = "ef_c_passbullet_launch";

    public const string EAT_ARAGAMI = "ef_c_eataragami";
    public const string EATING_READY = "ef_c_eatingready";
    public const string EATING_SCREEN = "ef_c_eattingscreen";
    public const string EATING = "ef_c_eating";

    // 武器の派生レベルアップ
    public const string LEVEL_UP_GROUND = "ef_s_Levelup_Ground";
    public const string LEVEL_UP_HAND = "ef_s_Levelup_Hand";


    public const string STEALTH_FIELD = "ef_ac_sp_sniperfield";

    public const string GUARD = "ef_c_guard";
    public const string JUST_GUARD = "ef_c_justguard";
    public const string SUPER_ARMOR = "ef_c_superarmor";

    //救出モーション
    public const string SPACTION02 = "ef_c_spaction02";

    //死亡
    public const string DEATH_STEP1 = "ef_s_Death_Step1";
    public const string DEATH_STEP2 = "ef_s_Death_Step2";

    //状態異常後の復帰
    public const string REVIVE = "ef_c_revive";

    //装備している武器
    public const string ARMS_BROKE_GUNS	   = "ef_equiptdamage_guns";		//壊れた武器・銃・破片
    public const string ARMS_BROKE_SHIELDS = "ef_equiptdamage_shields";		//壊れた武器・盾・破片

    // 状態同期：スタン
    public const string STUN_LOOP = "ef_s_ps_stun";


    /// <summary>
    /// Builds the full preload list. It starts with nine burst names (three prefixes for each of
    /// three levels), then adds the 23 fixed names, for 32 in total. A new array is built on each
    /// call, with no de-duplication.
    /// </summary>
    public string[] GetNames()
    {
        var __out_put_names = new List<string>();

        {
            // Each level adds its BEGIN, BODY and ARMS names in that order.
            __out_put_names.AddRange( this.get_names( BurstLevel.BURST_ONE ) );
            __out_put_names.AddRange( this.get_names( BurstLevel.BURST_TWO ) );
            __out_put_names.AddRange( this.get_names( BurstLevel.BURST_THREE ) );

            var __add_names = new string[]
            {
                PlayerEffectNames.EAT_ARAGAMI,
                PlayerEffectNames.EATING_READY,
                PlayerEffectNames.EATING_SCREEN,
                PlayerEffectNames.EATING,

                PlayerEffectNames.PASS_BULLET_CHARGE_BEGIN_BODY,
                PlayerEffectNames.PASS_BULLET_CHARGE_BEGIN_GUN,
                PlayerEffectNames.PASS_BULLET_CHARGE_LOOP_BODY,
                PlayerEffectNames.PASS_BULLET_HIT,
                PlayerEffectNames.PASS_BULLET_MUZZLE_FLASH,

                PlayerEffectNames.BURST_END,
                PlayerEffectNames.LEVEL_UP_GROUND,
                PlayerEffectNames.LEVEL_UP_HAND,
                PlayerEffectNames.STEALTH_FIELD,

                PlayerEffectNames.GUARD,
                PlayerEffectNames.JUST_GUARD,
                PlayerEffectNames.SUPER_ARMOR,

                PlayerEffectNames.SPACTION02,

                PlayerEffectNames.DEATH_STEP1,
                PlayerEffectNames.DEATH_STEP2,

                PlayerEffectNames.REVIVE,

                PlayerEffectNames.ARMS_BROKE_GUNS,
                PlayerEffectNames.ARMS_BROKE_SHIELDS,

                PlayerEffectNames.STUN_LOOP
            };

            __out_put_names.AddRange(__add_names);
        }

        return __out_put_names.ToArray();
    }

    /// <summary>
    /// Returns the three level-specific burst names for one level.
    /// </summary>
    private string[] get_names(BurstLevel _burst_level)
    {
        var __burst_level = GetBurstLevelName( _burst_level );
        return new string[]{
            PlayerEffectNames.BURST_BEGIN + __burst_level,
            PlayerEffectNames.BURST_BODY + __burst_level,
            PlayerEffectNames.BURST_ARMS + __burst_level,
        };
    }

    /// <summary>
    /// Only the three burst levels map to the digits 1 to 3; any other value yields no suffix, so
    /// get_names would return the bare prefixes.
    /// </summary>
    public static string GetBurstLevelName(BurstLevel _burst_level)
    {
        switch (_burst_level)
        {
            case BurstLevel.BURST_ONE:   return "1";
            case BurstLevel.BURST_TWO:   return "2";
            case BurstLevel.BURST_THREE: return "3";
        }

        return string.Empty;
    }
}
