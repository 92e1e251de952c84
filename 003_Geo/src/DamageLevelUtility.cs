/*
 * Translates a damage level into a stagger rank from 0 to 4 through a lookup table built once in
 * the static constructor. Each plain level StaLvN maps to rank N and each pierce level
 * PierceAndStaLvN maps to rank N-1, so PierceAndStaLv3 and StaLv2 share rank 2.
 */
using Geo.Common;
using System.Collections.Generic;

using DLevel = Geo.Common.GameParameter.DamageLevel;



/// <summary>
/// ダメージレベル関連の処理
/// </summary>
public static class DamageLevelUtility
{
    /// <summary>
    /// Compares and hashes the enum keys by their integer value.
    /// </summary>
    private class DamageLevelComparer : IEqualityComparer<DLevel>
    {
        public bool Equals( DLevel _a , DLevel _b )
        {
            return _a == _b;
        }
        public int GetHashCode( DLevel _type )
        {
            return (int)_type;
        }
    }

    private static readonly Dictionary<DLevel, int>     dic_level_and_rank;



    static DamageLevelUtility()
    {
        Dictionary<DLevel, int>        dic = new Dictionary<DLevel, int>( new DamageLevelComparer() );
        dic.Add( DLevel.StaLv0         , 0 );
        dic.Add( DLevel.PierceAndStaLv1, 0 );
        dic.Add( DLevel.StaLv1         , 1 );
        dic.Add( DLevel.PierceAndStaLv2, 1 );
        dic.Add( DLevel.StaLv2         , 2 );
        dic.Add( DLevel.PierceAndStaLv3, 2 );
        dic.Add( DLevel.StaLv3         , 3 );
        dic.Add( DLevel.PierceAndStaLv4, 3 );
        dic.Add( DLevel.StaLv4         , 4 );
        dic.Add( DLevel.PierceAndStaLv5, 4 );
        dic_level_and_rank  = dic;
    }

    public static int   CalcLevelToRank( DLevel _level )
    {
        int     rank;
        // Levels missing from the table fall back to rank 0, the lowest.
        if ( dic_level_and_rank.TryGetValue( _level , out rank ) == false ) {
            return 0;
        } else {
            return rank;
        }
    }
}
