/*
 * Names the enemy effects to preload: spawn and vanish effects in four variants each, three status
 * effects and one part-break effect. GetNames collects all twelve into a new array on each call.
 */
using Geo.Common;
using Geo.Common.GameParameter;
using System.Collections.Generic;

/// <summary>
/// 敵で使う可能性のあるエフェクトの事前ロード名を定義
/// </summary>
public class EnemyEffectNames : IEffectNames
{
    //出現
    public const string BORN_S  = "ef_c_enemyborn_s";
    public const string BORN_M  = "ef_c_enemyborn_m";
    public const string BORN_L  = "ef_c_enemyborn_L";
    public const string BORN_LL = "ef_c_enemyborn_LL";

    //消滅
    public const string DIS_S  = "ef_c_enemydis_s";
    public const string DIS_M  = "ef_c_enemydis_m";
    public const string DIS_L  = "ef_c_enemydis_L";
    public const string DIS_LL = "ef_c_enemydis_LL";

    //バフ
    public const string BUFF_VENOM            = "ef_i_venom_enemy";
    public const string BUFF_SEAL_GOD         = "ef_i_houshin_enemy";
    public const string BUFF_DECREASE_DEFENSE = "ef_i_antibody_enemy";

    //部位破壊
    public const string PARTS_BREAK = "ef_ht_partbroken";


    public string[] GetNames()
    {
        var __out_put_names = new List<string>();

        {
            // A new constant is not preloaded unless it is also listed in this array.
            var __add_names = new string[]
            {
                EnemyEffectNames.BORN_S,
                EnemyEffectNames.BORN_M,
                EnemyEffectNames.BORN_L,
                EnemyEffectNames.BORN_LL,

                EnemyEffectNames.DIS_S,
                EnemyEffectNames.DIS_M,
                EnemyEffectNames.DIS_L,
                EnemyEffectNames.DIS_LL,

                EnemyEffectNames.BUFF_VENOM,
                EnemyEffectNames.BUFF_SEAL_GOD,
                EnemyEffectNames.BUFF_DECREASE_DEFENSE,

                EnemyEffectNames.PARTS_BREAK
            };

            __out_put_names.AddRange(__add_names);
        }

        // A fresh array is returned each time, so a caller changing it does not affect other
        // callers.
        return __out_put_names.ToArray();
    }
}
