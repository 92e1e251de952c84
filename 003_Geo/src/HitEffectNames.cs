/*
 * Lists hit effect resource names, most of them formed by appending a one-letter size suffix to a
 * prefix. GetSizeName turns an efficiency type into its suffix, and get_names applies one suffix
 * to the three sized prefixes. GetNames combines all four sizes with the four unsized names.
 */
using Geo.Common;
using System.Collections.Generic;



public class HitEffectNames : IEffectNames
{
    public        const string      EFFECT_SD           = "ef_ht_sd_";
    public        const string      EFFECT_HASAI        = "ef_ht_hasai_";
    public        const string      EFFECT_BULLET       = "ef_bl_hit_";
    public        const string      EFFECT_BREAK        = "ef_ht_partbroken";
    public        const string      EFFECT_EAT          = "ef_c_eatinghit";
    public        const string      EFFECT_BLOOD_SMALL  = "ef_c_bleeding_s";
    public        const string      EFFECT_BLOOD_LARGE  = "ef_c_bleeding_l";
    
    // エフェクト名 サイズ部分文字列
    public        const string      SIZE_S              = "s";
    public        const string      SIZE_M              = "m";
    public        const string      SIZE_L              = "l";
    /// <summary>
    /// XL uses the letter c in resource names rather than xl.
    /// </summary>
    public        const string      SIZE_XL             = "c";



	public	HitEffectNames()
	{
	}

    public static string    GetSizeName( EfficiencyType _efficiency_type )
    {
        string      size_name;
        switch ( _efficiency_type ) {
            case EfficiencyType.S:
                size_name   = SIZE_S;
            break;
            case EfficiencyType.M:
                size_name   = SIZE_M;
            break;
            case EfficiencyType.L:
                size_name   = SIZE_L;
            break;
            case EfficiencyType.XL:
                size_name   = SIZE_XL;
            break;
            default:
                size_name   = string.Empty;
            break;
        }
        return  size_name;
    }

    private string[] get_names( EfficiencyType _size )
    {
        string      size_name       = GetSizeName( _size );
        // For EfficiencyType.M this returns ef_ht_sd_m, ef_ht_hasai_m and ef_bl_hit_m.
        return  new string[]{
            EFFECT_SD + size_name,
            EFFECT_HASAI + size_name,
            EFFECT_BULLET + size_name,
        };
    }

    /// <summary>
    /// Returns 16 names: 3 sized prefixes for each of 4 sizes, grouped by size in S, M, L, XL
    /// order, followed by the 4 fixed names. A new array is built on every call.
    /// </summary>
    public string[] GetNames()
    {
        List<string>        list    = new List<string>();
        list.AddRange( get_names( EfficiencyType.S ) );
        list.AddRange( get_names( EfficiencyType.M ) );
        list.AddRange( get_names( EfficiencyType.L ) );
        list.AddRange( get_names( EfficiencyType.XL ) );

        string[]        names   = {
            EFFECT_BREAK,
            EFFECT_EAT,
            EFFECT_BLOOD_SMALL,
            EFFECT_BLOOD_LARGE
        };
        list.AddRange( names );
        return  list.ToArray();
    }
}
