/*
 * Read-only master data for one player projectile. It holds a damage multiplier, optional
 * redistribution rates, and sunder, break and pierce powers. It also holds elemental and status
 * powers, hit and disappear flags for enemies and players, a recovery power, a speed and a
 * lifetime.
 */
namespace Geo.Common.MasterData
{
    public interface IPlayerProjectileDataMaster
    {
        int ID { get; }
        float Magnification { get; }
        bool IsRedistributionParameter { get; }
        float RedistributionRateSunder { get; }
        float RedistributionRateBreak { get; }
        float RedistributionRatePierce { get; }
        int SunderPower { get; }
        int BreakPower { get; }
        int PiercePower { get; }
        int FirePower { get; }
        int IcePower { get; }
        int ThunderPower { get; }
        int GodPower { get; }
        int VenomPower { get; }
        int SealPower { get; }
        int HoldPower { get; }
        int RedecuDefensePower { get; }
        bool IsEnableHitEnemy { get; }
        bool IsDissapearHitEnemy { get; }
        bool IsEnableHitPlayer { get; }
        bool IsDissapearHitPlayer { get; }
        int RecoveryPower { get; }
        float SpeedCmPerSec { get; }
        float LifeTimeSec { get; }
    }
}
