/*
 * Holds the player's damage, death and recovery clip names with their ids. The constructor fills
 * them once, and no method changes them afterwards. Each id comes from
 * MotionNamesUtility.CalcIDDamage and depends only on the damage type, which is also what the
 * indexer looks it up by. GetAnimatonIDsAndNames pairs names and ids position by position, while
 * GetMotionNamesAll returns only the names.
 */
using System;
using System.Collections.Generic;

public class MotionNamesDamage {

    /// <summary>
    /// Indexed by DamageMotionType cast to int, with one slot per member. A new member would get a
    /// null name and id 0 until set_damaage_names assigns it.
    /// </summary>
    private string[] damage_motion_names = new string[Enum.GetValues(typeof(MotionNamesUtility.DamageMotionType)).Length];
    private int[] id_damage_motion_names = new int[Enum.GetValues(typeof(MotionNamesUtility.DamageMotionType)).Length];

    public MotionNamesDamage()
    {
        set_damaage_names();
    }

    /// <summary>
    /// Returns the stored id. For example, Heavy (ordinal 2) gives 4 * 100000 + 2 = 400002. A type
    /// value outside the array length throws IndexOutOfRangeException.
    /// </summary>
    public int this[MotionNamesUtility.DamageMotionType _type]
    {
        get 
        {
            return id_damage_motion_names[(int)_type];
        }
    }

    private class NamesContants
    {
        public const string Light = "DAMG_Damage_01";
        public const string Midium = "DAMG_Damage_02";
        public const string Heavy = "DAMG_Damage_03";
        public const string UltraHeavyAir = "DAMG_Damage_03_Air";
        public const string UltraHeavyLanding = "DAMG_Damage_03_Landing";
        public const string DeathBegin = "DAMG_Death";
        public const string DeathLoop = "DAMG_Death_Loop";
        public const string Recover = "DAMG_Recovery";

        private NamesContants()
        {
        }
    }

    private void set_damaage_names()
    {
        damage_motion_names[(int)MotionNamesUtility.DamageMotionType.Light] = NamesContants.Light;
        damage_motion_names[(int)MotionNamesUtility.DamageMotionType.Midium] = NamesContants.Midium;
        damage_motion_names[(int)MotionNamesUtility.DamageMotionType.Heavy] = NamesContants.Heavy;
        damage_motion_names[(int)MotionNamesUtility.DamageMotionType.UltraHeavyAir] = NamesContants.UltraHeavyAir;
        damage_motion_names[(int)MotionNamesUtility.DamageMotionType.UltraHeavyLanding] = NamesContants.UltraHeavyLanding;
        damage_motion_names[(int)MotionNamesUtility.DamageMotionType.DeathBegin] = NamesContants.DeathBegin;
        damage_motion_names[(int)MotionNamesUtility.DamageMotionType.DeathLoop] = NamesContants.DeathLoop;
        damage_motion_names[(int)MotionNamesUtility.DamageMotionType.Recover] = NamesContants.Recover;

        // Ids run from 400000 for Light to 400007 for Recover.
        id_damage_motion_names[(int)MotionNamesUtility.DamageMotionType.Light] = MotionNamesUtility.CalcIDDamage(MotionNamesUtility.DamageMotionType.Light);
        id_damage_motion_names[(int)MotionNamesUtility.DamageMotionType.Midium] = MotionNamesUtility.CalcIDDamage(MotionNamesUtility.DamageMotionType.Midium);
        id_damage_motion_names[(int)MotionNamesUtility.DamageMotionType.Heavy] = MotionNamesUtility.CalcIDDamage(MotionNamesUtility.DamageMotionType.Heavy);
        id_damage_motion_names[(int)MotionNamesUtility.DamageMotionType.UltraHeavyAir] = MotionNamesUtility.CalcIDDamage(MotionNamesUtility.DamageMotionType.UltraHeavyAir);
        id_damage_motion_names[(int)MotionNamesUtility.DamageMotionType.UltraHeavyLanding] = MotionNamesUtility.CalcIDDamage(MotionNamesUtility.DamageMotionType.UltraHeavyLanding);
        id_damage_motion_names[(int)MotionNamesUtility.DamageMotionType.DeathBegin] = MotionNamesUtility.CalcIDDamage(MotionNamesUtility.DamageMotionType.DeathBegin);
        id_damage_motion_names[(int)MotionNamesUtility.DamageMotionType.DeathLoop] = MotionNamesUtility.CalcIDDamage(MotionNamesUtility.DamageMotionType.DeathLoop);
        id_damage_motion_names[(int)MotionNamesUtility.DamageMotionType.Recover] = MotionNamesUtility.CalcIDDamage(MotionNamesUtility.DamageMotionType.Recover);
    }

    /// <summary>
    /// Returns a new array, so a caller that changes it does not touch the stored names.
    /// </summary>
    public string[] GetMotionNamesAll()
    {
        List<string> name_list = new List<string>();
        name_list.AddRange(this.damage_motion_names);
        return name_list.ToArray();
    }

    public AnimationIDandNamesPair GetAnimatonIDsAndNames()
    {
        List<string> name_list = new List<string>();
        List<int> id_list = new List<int>();
        name_list.AddRange(this.damage_motion_names);
        id_list.AddRange(this.id_damage_motion_names);
        return new AnimationIDandNamesPair(name_list, id_list);
    }

}
