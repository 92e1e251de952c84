/*
 * Checks the shared damage calculators against stub attacker and enemy data: melee damage and how
 * the level gap scales it, then melee and projectile bad-status amounts. Each test builds the
 * stubs, calls Calculate and reads the outcome either from the base's damages field or from the
 * values that an overridden CreateDamageExecutor captured. The overrides return null, so nothing
 * is applied to the target, and the expected numbers are checked directly against the calculators'
 * formulas.
 */
using System.Collections.Generic;
using Geo.Common;
using Geo.Common.Enemy;
using Geo.Common.MasterData;
using Xunit;

public class BattleTests
{
    /// <summary>
    /// Stub attacker. DamageRate starts at 1 and Status and Condition are fresh sets, so each test
    /// sets only the values its formula needs. Clone goes through MemberwiseClone, so a clone
    /// shares the Status, Condition and stream list with its original.
    /// </summary>
    class Attacker : IAttakerPlayerData
    {
        public FieldObjectId ObjectId { get; set; }
        public int Level { get; set; }
        public int BurstLevel { get; set; }
        public int ComboCount { get; set; }
        public bool IsBladeBroken { get; set; }
        public bool IsDebugFullDamage { get; set; }
        public float DamageRate { get; set; } = 1f;
        public float MotionMagnification { get; set; }
        public float AdditionalDamageBonusRate { get; set; }
        public IEnumerable<IDamageStream> EnchantDamageStream { get; set; } = new List<IDamageStream>();
        public IBulletDataMaster Bullet { get; set; }
        public PlayerStatusSet Status { get; set; } = new PlayerStatusSet();
        public VolatileCondition Condition { get; set; } = new VolatileCondition();
        public IAttakerPlayerData Clone() { return (IAttakerPlayerData)MemberwiseClone(); }
    }

    /// <summary>
    /// Stub enemy. The three damage kinds are enabled by default, and resistances live in a
    /// dictionary that the tests fill per id.
    /// </summary>
    class Enemy : ITargetEnemyData
    {
        public Dictionary<EnemyResistanceId, int> Resistance = new Dictionary<EnemyResistanceId, int>();
        public FieldObjectId ObjectId { get; set; }
        public short AngerType { get; set; }
        public int Level { get; set; }
        public int MaxHp { get; set; }
        public int BaseMaxHp { get; set; }
        public float DamageRate { get; set; }
        public bool EnableMeleeDamage { get; set; } = true;
        public bool EnableEatingDamage { get; set; } = true;
        public bool EnableBulletDamage { get; set; } = true;
        public bool IsDefenseDown { get; set; }
        public bool IsTumble { get; set; }
        public EnemySize Size { get; set; }
        public bool CanPartsBreak { get; set; }
        public bool IsPartsBroken { get; set; }
        public bool IsNeverPartsBroken { get; set; }
        public int SpeciesId { get; set; }
        /// <summary>
        /// A resistance that was never set reads as 0 instead of throwing.
        /// </summary>
        public int GetResistance(EnemyResistanceId _id) { int v; return Resistance.TryGetValue(_id, out v) ? v : 0; }
    }

    /// <summary>
    /// Returns no executor; the tests read the computed values from the base's damages instead.
    /// </summary>
    class Melee : PlayerMeleeAttackCalculatorBase
    {
        public Melee(IAttakerPlayerData a, ITargetEnemyData t) : base(a, t) { }
        protected override IDamageExecutor CreateDamageExecutor(int[] _damages) { return null; }
    }

    /// <summary>
    /// Captures the five amounts in argument order. In the tests below, index 0 holds venom, index
    /// 2 seal and index 3 defense down.
    /// </summary>
    class BadStatus : PlayerMeleeBadStatusAttackCalcuratorBase
    {
        public int[] Got;
        public BadStatus(IAttakerPlayerData a, ITargetEnemyData t) : base(a, t) { }
        public override IDamageExecutor CreateDamageExecutor(int v, int h, int s, int d, int st) { Got = new[] { v, h, s, d, st }; return null; }
    }

    /// <summary>
    /// Only the level varies, so the two melee tests differ only in the level gap against Target.
    /// </summary>
    static Attacker MeleeAttacker(int _level)
    {
        var a = new Attacker { Level = _level, MotionMagnification = 1.5f };
        a.Status.Secondary.Melee.Sunder[StatusCategory.Base] = 200;   // attack power stays 100
        a.Status.Secondary.Melee.Fire[StatusCategory.Addition] = 100;
        return a;
    }

    /// <summary>
    /// Sunder resistance 20 and fire resistance 50 show up as the factors 0.8 and 0.5 in the
    /// expected damage.
    /// </summary>
    static Enemy Target(int _level)
    {
        var e = new Enemy { Level = _level };
        e.Resistance[EnemyResistanceId.BladeSunder] = 20;
        e.Resistance[EnemyResistanceId.Fire] = 50;
        return e;
    }

    [Fact]
    public void MeleeDamageFollowsItsFormula()
    {
        // (200 * 1.0 * 0.8 + 100 * 0.5) * 1.5 = 315 at equal levels.
        var calc = new Melee(MeleeAttacker(10), Target(10));
        calc.Calculate();
        // The sunder and fire parts combine into one value rather than two separate entries.
        Assert.Equal(new[] { 315 }, calc.damages);
        Assert.False(calc.IsCritical);
    }

    [Fact]
    public void LevelGapScalesMeleeDamage()
    {
        // +10 levels: 1 + (100 * 0.213 + 2) / 100 = 1.233; 315 * 1.233 = 388.4.
        var calc = new Melee(MeleeAttacker(20), Target(10));
        calc.Calculate();
        // 388.4 ends as the integer 388.
        Assert.Equal(388, calc.damages[0]);
    }

    [Fact]
    public void MeleeBadStatusFollowsItsFormula()
    {
        var a = new Attacker { Level = 50, MotionMagnification = 1f };
        // The third and sixth points are both 801, which makes each square-root term in the rate
        // equal to 1.
        a.Status.Primary.ApplyPoint(new[] { 0, 0, 801, 0, 0, 801 });
        a.Status.Secondary.Melee.Venom[StatusCategory.Base] = 30;
        a.Status.Secondary.Melee.DefenseDown[StatusCategory.Base] = 5;
        // (sqrt(801/801) + sqrt(801/801)) * 50 * 0.01 = 1, times magnification 1: rate 1.
        var calc = new BadStatus(a, Target(50));
        calc.Calculate();
        // With a rate of 1, venom 30 and defense down 5 pass through unchanged; the three ailments
        // left unset stay 0.
        Assert.Equal(new[] { 30, 0, 0, 5, 0 }, calc.Got);
    }

    /// <summary>
    /// Stub projectile master; every property the test leaves unset reads 0 or false.
    /// </summary>
    class Projectile : IPlayerProjectileDataMaster
    {
        public int ID { get; set; }
        public float Magnification { get; set; }
        public bool IsRedistributionParameter { get; set; }
        public float RedistributionRateSunder { get; set; }
        public float RedistributionRateBreak { get; set; }
        public float RedistributionRatePierce { get; set; }
        public int SunderPower { get; set; }
        public int BreakPower { get; set; }
        public int PiercePower { get; set; }
        public int FirePower { get; set; }
        public int IcePower { get; set; }
        public int ThunderPower { get; set; }
        public int GodPower { get; set; }
        public int VenomPower { get; set; }
        public int SealPower { get; set; }
        public int HoldPower { get; set; }
        public int RedecuDefensePower { get; set; }
        public bool IsEnableHitEnemy { get; set; }
        public bool IsDissapearHitEnemy { get; set; }
        public bool IsEnableHitPlayer { get; set; }
        public bool IsDissapearHitPlayer { get; set; }
        public int RecoveryPower { get; set; }
        public float SpeedCmPerSec { get; set; }
        public float LifeTimeSec { get; set; }
    }

    class ProjectileBadStatus : PlayerProjectileBadStatusAttackCalculatorBase
    {
        public int[] Got;
        public ProjectileBadStatus(IAttakerPlayerData a, IPlayerProjectileDataMaster m) : base(a, m) { }
        public override IDamageExecutor CreateDamageExecutor(int v, int h, int s, int d, int st) { Got = new[] { v, h, s, d, st }; return null; }
    }

    [Fact]
    public void ProjectileBadStatusTakesTheProjectilesAilmentsScaledByTheGunBonus()
    {
        // MotionMagnification stays 0 here, and the expected values still come out nonzero, so the
        // projectile rate does not depend on it.
        var a = new Attacker { Level = 50 };
        a.Status.Primary.ApplyPoint(new[] { 0, 0, 801, 0, 0, 801 });
        a.Status.Secondary.Gun.BadStatus[StatusCategory.Base] = 50;
        // Base rate 1 plus the gun's 50 %: 1.5; venom 20 * 1.5 = 30, seal 10 * 1.5 = 15.
        var calc = new ProjectileBadStatus(a, new Projectile { VenomPower = 20, SealPower = 10 });
        calc.Calculate();
        Assert.Equal(new[] { 30, 0, 15, 0, 0 }, calc.Got);
    }
}
