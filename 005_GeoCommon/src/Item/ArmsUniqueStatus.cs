/*
 * Describes per-weapon-category modifiers (gun status, guard reduction, OP gain and use, hate,
 * link aid speed and several damage-rate bonuses) as fixed numbers that a switch on the category
 * picks. ArmsUniqueStatusUtility holds the switches. An ArmsUniqueStatus instance calls each
 * switch once in its constructor and keeps the results in readonly fields. The distance- and
 * efficiency-dependent values are still computed on every call from the stored category. GetStatus
 * hands out one prebuilt instance per listed category from a static dictionary, or the shared
 * Default, whose public modifiers are all zero. A category that a switch does not name gets 0 for
 * that modifier.
 */
using Geo.Common.GameParameter;
using System.Collections.Generic;

namespace Geo.Common.Item
{
    public class ArmsUniqueStatus
    {
        private readonly ArmsFormCategory Category;

        public readonly int GunBadStatus;
        public readonly float GuardDamageReduceRate;
        public readonly int AttackGainOPPercentage;
        public readonly int AttackUseOPPercentage;
        public readonly int AttackHateGainPercentage;
        public readonly int LinkAidSpeedGainPercentage;
        public readonly float NeverPartsBrokenGainDamageRate;
        public readonly float PartsBrokeGainDamageRate;
        public readonly float CanPartsBreakGainDamageRate;

        private readonly float OneEnemyHateGainDamageRate;
        /// <summary>
        /// Cap on the hate-based bonus. A field initializer sets it, so the parameterless instance
        /// also holds 0.3.
        /// </summary>
        private readonly float MaxEnemyHateGainRate = 0.3f;

        public ArmsUniqueStatus(ArmsFormCategory _category)
        {
            Category = _category;
            GunBadStatus = ArmsUniqueStatusUtility.GunBadStatus(_category);
            GuardDamageReduceRate = ArmsUniqueStatusUtility.GuardDamageReduceRate(_category);
            AttackGainOPPercentage = ArmsUniqueStatusUtility.AttackGainOPPercentage(_category);
            AttackUseOPPercentage = ArmsUniqueStatusUtility.AttackUseOPPercentage(_category);
            AttackHateGainPercentage = ArmsUniqueStatusUtility.AttackHateGainPercentage(_category);
            LinkAidSpeedGainPercentage = ArmsUniqueStatusUtility.LinkAidSpeedGainPercentage(_category);
            NeverPartsBrokenGainDamageRate = ArmsUniqueStatusUtility.NeverPartsBrokenGainDamageRate(_category);
            PartsBrokeGainDamageRate = ArmsUniqueStatusUtility.PartsBrokeGainDamageRate(_category);
            CanPartsBreakGainDamageRate = ArmsUniqueStatusUtility.CanPartsBreakGainDamageRate(_category);
            OneEnemyHateGainDamageRate = ArmsUniqueStatusUtility.OneEnemyHateGainDamageRate(_category);
        }

        /// <summary>
        /// Leaves every modifier at zero and Category at the enum's default value. Default is built
        /// with this constructor.
        /// </summary>
        public ArmsUniqueStatus() { }

        public static readonly ArmsUniqueStatus Default = new ArmsUniqueStatus();

        /// <summary>
        /// Grows linearly with the hate count and is capped only from above. For ShortBlade, at
        /// 0.03 per enemy, 5 enemies give 0.15, and 11 give 0.33, which is cut to 0.3. A category
        /// with a zero per-enemy rate always returns 0, and a negative count gives a negative
        /// result.
        /// </summary>
        public float CalcEnemyHateGainDamageRate(int _hate_count)
        {
            var rate = OneEnemyHateGainDamageRate * _hate_count;
            if (rate > MaxEnemyHateGainRate)
            {
                rate = MaxEnemyHateGainRate;
            }
            return rate;
        }

        /// <summary>
        /// Delegates to the utility with the stored category, because this value depends on
        /// distance and cannot be worked out in the constructor.
        /// </summary>
        public float ShotHitDistanceGainDamageRate(float _distance_centimeter)
        {
            return ArmsUniqueStatusUtility.ShotHitDistanceGainDamageRate(Category, _distance_centimeter);
        }

        /// <summary>
        /// Computed per call because the result depends on the efficiency type as well as the
        /// category.
        /// </summary>
        public int AttackEfficiencyGainOPPercentage(EfficiencyType _type)
        {
            return ArmsUniqueStatusUtility.AttackEfficiencyGainOPPercentage(Category, _type);
        }
    }

    public static class ArmsUniqueStatusUtility
    {
        /// <summary>
        /// Fixed 0.1 rates, the same size as BoostHammer's parts-break values below.
        /// </summary>
        public const float BoostNeverPartsBrokenGainDamageRate = 0.1f;
        public const float BoostPartsBrokenGainDamageRate = 0.1f;

        /// <summary>
        /// Returns the cached shared instance, so every caller asking for a category gets the same
        /// object. Categories missing from the table fall back to Default.
        /// </summary>
        public static ArmsUniqueStatus GetStatus(ArmsFormCategory _category)
        {
            if (statuses.ContainsKey(_category))
                return statuses[_category];

            return ArmsUniqueStatus.Default;
        }

        public static int GunBadStatus(ArmsFormCategory _category)
        {
            switch (_category)
            {
                case ArmsFormCategory.Sniper: return 110;
                case ArmsFormCategory.Blast: return 80;
                case ArmsFormCategory.Assault: return 100;
                case ArmsFormCategory.Shotgun: return 80;
            }
            return 0;
        }

        public static float GuardDamageReduceRate(ArmsFormCategory _category)
        {
            switch (_category)
            {
                // Returns negative fractions, with TowerShield's -0.9 the largest in size; other
                // categories get 0.
                case ArmsFormCategory.BucklerShield: return -0.5f;
                case ArmsFormCategory.Shield: return -0.75f;
                case ArmsFormCategory.TowerShield: return -0.9f;
            }
            return 0.0f;
        }

        /// <summary>
        /// Only ShortBlade (-20) and BoostHammer (-10) have a value here.
        /// </summary>
        public static int AttackGainOPPercentage(ArmsFormCategory _category)
        {
            switch (_category)
            {
                case ArmsFormCategory.ShortBlade: return -20;
                case ArmsFormCategory.BoostHammer: return -10;
            }
            return 0;
        }

        public static int AttackUseOPPercentage(ArmsFormCategory _category)
        {
            switch (_category)
            {
                case ArmsFormCategory.Sniper: return 10;
                case ArmsFormCategory.Assault: return -10;
            }
            return 0;
        }

        /// <summary>
        /// Only LongBlade with EfficiencyType.Large returns 50. For LongBlade with any other type,
        /// break falls through to the shared return 0.
        /// </summary>
        public static int AttackEfficiencyGainOPPercentage(ArmsFormCategory _category, EfficiencyType _efficiency_type)
        {
            switch (_category)
            {
                case ArmsFormCategory.LongBlade:
                    if (_efficiency_type == EfficiencyType.Large)
                        return 50;
                    break;
            }
            return 0;
        }

        public static int AttackHateGainPercentage(ArmsFormCategory _category)
        {
            switch (_category)
            {
                case ArmsFormCategory.ShortBlade: return -75;
                case ArmsFormCategory.LongBlade: return 20;
                case ArmsFormCategory.BusterBlade: return 20;
                case ArmsFormCategory.Sniper: return 20;
                case ArmsFormCategory.Shotgun: return 20;
                case ArmsFormCategory.Assault: return -25;
            }
            return 0;
        }

        public static int LinkAidSpeedGainPercentage(ArmsFormCategory _category)
        {
            switch (_category)
            {
                case ArmsFormCategory.LongBlade: return 25;
            }
            return 0;
        }

        /// <summary>
        /// Paired with PartsBrokeGainDamageRate: BoostHammer gets +0.1 here and -0.1 there.
        /// </summary>
        public static float NeverPartsBrokenGainDamageRate(ArmsFormCategory _category)
        {
            switch (_category)
            {
                case ArmsFormCategory.BoostHammer: return 0.1f;
            }
            return 0.0f;
        }

        public static float PartsBrokeGainDamageRate(ArmsFormCategory _category)
        {
            switch (_category)
            {
                case ArmsFormCategory.BoostHammer: return -0.1f;
            }
            return 0.0f;
        }

        public static float CanPartsBreakGainDamageRate(ArmsFormCategory _category)
        {
            switch (_category)
            {
                case ArmsFormCategory.ChargeSpear: return 0.1f;
                case ArmsFormCategory.Sniper: return 0.2f;
            }
            return 0.0f;
        }

        public static float OneEnemyHateGainDamageRate(ArmsFormCategory _category)
        {
            switch (_category)
            {
                case ArmsFormCategory.ShortBlade: return 0.03f;
                case ArmsFormCategory.Shotgun: return 0.03f;
            }
            return 0.0f;
        }

        /// <summary>
        /// Assault only. At 500 cm or closer the bonus is +0.1, at 1500 cm or farther it is -0.1,
        /// and in between (for example at 1000 cm) it is 0. Both boundaries are inclusive.
        /// </summary>
        public static float ShotHitDistanceGainDamageRate(ArmsFormCategory _category, float _distance_centimeter)
        {
            switch (_category)
            {
                case ArmsFormCategory.Assault:
                    if (_distance_centimeter <= 500.0f)
                        return 0.1f;
                    else if (_distance_centimeter >= 1500.0f)
                        return -0.1f;
                    break;
            }
            return 0.0f;
        }

        /// <summary>
        /// Holds one instance per listed category, each built when the utility class is first
        /// initialized, so every switch runs once per category. GetStatus serves any category
        /// missing from this table with Default.
        /// </summary>
        private static Dictionary<ArmsFormCategory, ArmsUniqueStatus> statuses = new Dictionary<ArmsFormCategory, ArmsUniqueStatus>()
        {
            { ArmsFormCategory.ShortBlade, new ArmsUniqueStatus(ArmsFormCategory.ShortBlade) },
            { ArmsFormCategory.Sniper, new ArmsUniqueStatus(ArmsFormCategory.Sniper) },
            { ArmsFormCategory.LongBlade, new ArmsUniqueStatus(ArmsFormCategory.LongBlade) },
            { ArmsFormCategory.BoostHammer, new ArmsUniqueStatus(ArmsFormCategory.BoostHammer) },
            { ArmsFormCategory.BusterBlade, new ArmsUniqueStatus(ArmsFormCategory.BusterBlade) },
            { ArmsFormCategory.ChargeSpear, new ArmsUniqueStatus(ArmsFormCategory.ChargeSpear) },
            { ArmsFormCategory.Blast, new ArmsUniqueStatus(ArmsFormCategory.Blast) },
            { ArmsFormCategory.Shotgun, new ArmsUniqueStatus(ArmsFormCategory.Shotgun) },
            { ArmsFormCategory.Assault, new ArmsUniqueStatus(ArmsFormCategory.Assault) },
            { ArmsFormCategory.BucklerShield, new ArmsUniqueStatus(ArmsFormCategory.BucklerShield) },
            { ArmsFormCategory.Shield, new ArmsUniqueStatus(ArmsFormCategory.Shield) },
            { ArmsFormCategory.TowerShield, new ArmsUniqueStatus(ArmsFormCategory.TowerShield) },
            { ArmsFormCategory.AugmentationArm, new ArmsUniqueStatus(ArmsFormCategory.AugmentationArm) },
        };
    }
}
