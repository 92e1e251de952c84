/*
 * Turns a defense attribute percentage into a damage multiplier: e.g. 30 gives (100 - 30) * 0.01 =
 * 0.7, and values above 100 give a negative rate.
 */
namespace Geo.Common
{
    internal struct EnemyDefenseAttributeDamageRate
    {
        public const int AttributePercent = 100;
        public const double AttributeRate = 0.01;

        public readonly double Defense;

        public EnemyDefenseAttributeDamageRate (int _defense_attribute)
        {
            Defense = (AttributePercent - _defense_attribute) * AttributeRate;
        }
    }
}
