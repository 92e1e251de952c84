/*
 * Collects resource names from one instance each of the item, hit, player and enemy effect name
 * providers, created once in static fields. GetNamesAll concatenates their GetNames results in
 * that order into a new array on each call, without removing duplicates.
 */
using System.Collections.Generic;

/// <summary>
/// エフェクトのリソース名群
/// </summary>
public static class EffectNames
{
    private static readonly ItemEffectNames             item_effect     = new ItemEffectNames();
    private static readonly HitEffectNames              hit_effect      = new HitEffectNames();
    private static readonly PlayerEffectNames           player_effect   = new PlayerEffectNames();
    private static readonly EnemyEffectNames            enemy_effect    = new EnemyEffectNames();


    /// <summary>
    /// 管理しているキャラエフェクト名をすべて返す
    /// </summary>
    public static string[]  GetNamesAll()
    {
        List<string>            list    = new List<string>();
        list.AddRange( get_names( item_effect ) );
        list.AddRange( get_names( hit_effect ) );
        list.AddRange( get_names( player_effect ) );
        list.AddRange( get_names( enemy_effect ) );
        return      list.ToArray();
    }

    /// <summary>
    /// Calls through IEffectNames so every provider is handled alike.
    /// </summary>
    private static string[]   get_names( IEffectNames _effect_names )
    {
        return  _effect_names.GetNames();
    }

}
