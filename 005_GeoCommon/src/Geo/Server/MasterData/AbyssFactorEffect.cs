/*
 * Turns master-data effect entries, each a type code plus an integer value, into objects that
 * adjust combat numbers when battle code raises attack, damage, motion or stamina events.
 * CreateEffect looks the type up in a static factory table and builds a subclass that carries the
 * value. Each subclass overrides only the event hooks it reacts to, and the base class leaves
 * every other hook doing nothing. Most subclasses treat Value as a percentage: they divide it by
 * 100 and then either multiply the attacker's DamageRate or add to a Volatile slot of the
 * attacker's secondary status. An effect keeps only its type and value, which are fixed at
 * construction, and changes only the objects passed into its hooks.
 */
using Geo.Common;
using Geo.Common.Battle;
using Geo.Common.Enemy;
using System;
using System.Collections.Generic;

namespace Geo.Server.MasterData
{
    public abstract class AbyssFactorEffect : IAbyssFactorEffect, IDamageStream
    {
        /// <summary>
        /// Shared empty sequence for owners that have no effects. It is a single static list
        /// exposed only as IEnumerable, so holders see no Add method.
        /// </summary>
        public static readonly IEnumerable<AbyssFactorEffect> Empty = new List<AbyssFactorEffect>();

        private readonly EffectType id;
        public EffectType Id { get { return id; } }

        /// <summary>
        /// Raw master-data number, set only by the constructor. Its unit depends on the subclass: a
        /// percentage for the rate effects, and a flat amount for attack power, oracle points and
        /// lost HP.
        /// </summary>
        public int Value { get; private set; }

        /// <summary>
        /// Maps each type code to a factory that takes Value. ReduceDamageLevel,
        /// ChargedStaminaCostUp, HealStamina and ReduceStaminaCost go through NotImplementedEffect,
        /// and AddAdditionalDamageRateDummy maps straight to NoneEffect. Together with None, six
        /// entries therefore build an inert NoneEffect.
        /// </summary>
        private static readonly Dictionary<EffectType, Func<int, AbyssFactorEffect>> EffectCraeteTable = new Dictionary<EffectType, Func<int, AbyssFactorEffect>>
        {
            { EffectType.None,                                  e => new NoneEffect(e) },
            { EffectType.MulAttackDamageRate,                   e => new DamageRateEffect(e) },
            { EffectType.AddAdditionalDamageRate,               e => new AddAdditionalDamageRateEffect(e) },
            { EffectType.ReduceDamageLevel,                     NotImplementedEffect(EffectType.ReduceDamageLevel) },
            { EffectType.AddCriticalDamageRate,                 e => new AddCriticalDamageRateEffect(e) },
            { EffectType.ChargedStaminaCostUp,                  NotImplementedEffect(EffectType.ChargedStaminaCostUp) },
            { EffectType.AddElementDamageRate,                  e => new AddElementalDmageRateEffect(e) },
            { EffectType.AddKnockDownDamageRate,                e => new AddKnockDownDamageRateEffect(e) },
            { EffectType.LostHp,                                e => new LostHpEffect(e) },
            { EffectType.HealStamina,                           NotImplementedEffect(EffectType.HealStamina) },
            { EffectType.AddHealOraclePoint,                    e => new AddHealOraclePointEffect(e) },
            { EffectType.AddPhysicalDamageRate,                 e => new AddPhysicalDamageRateEffect(e) },
            { EffectType.KuberaKiller,                          e => new AddKuberaDamageRateEffect(e) },
            { EffectType.MulDefenseDamageRate,                  e => new MulDefenseDamageRateEffect(e) },
            { EffectType.ReduceStaminaCost,                     NotImplementedEffect(EffectType.ReduceStaminaCost) },
            { EffectType.AddAdditionalDamageRateDummy,          e => new NoneEffect(e) },
            { EffectType.MulMeleeBladeAttackDamageRate,         e => new MulMeleeBladeDamageRateEffect(e) },
            { EffectType.MulMeleeProjectileAttackDamageRate,    e => new MulMeleeProjectileDamageRateEffect(e) },
        };

        /// <summary>
        /// Gives a type without behaviour a factory that still builds an object, so CreateEffect
        /// returns non-null for it. The object is a NoneEffect, so its Id reads None rather than
        /// the requested type, and all of its hooks do nothing.
        /// </summary>
        private static Func<int, AbyssFactorEffect> NotImplementedEffect(EffectType type)
        {
            return e => new NoneEffect(e);
        }

        protected AbyssFactorEffect(EffectType id, int _value)
        {
            this.id = id;
            Value = _value;
        }

        /// <summary>
        /// The hooks default to empty bodies, so a subclass overrides only the events it cares
        /// about. An effect that overrides none, such as NoneEffect, changes nothing.
        /// </summary>
        virtual public void OnMeleeBladeAttackEvent(IAttakerPlayerData _attaker, ITargetEnemyData _target) { }

        virtual public void OnMeleeProjectileAttackEvent(IAttakerPlayerData _attaker, ITargetEnemyData _target) { }

        virtual public void OnBulletAttackEvent(IAttakerPlayerData _attaker, ITargetEnemyData _target) { }

        virtual public void OnDamageEvent(ITargetPlayerData _target) { }

        virtual public void OnMotionEvent(IDamageStreamMotionEffectable _target) { }

        /// <summary>
        /// None of the subclasses below override this hook.
        /// </summary>
        virtual public void OnStaminaUseEvent(IStaminaStream _stamina) { }

        /// <summary>
        /// Returns null when the type has no table entry, for example a number from data that lies
        /// outside the enum, so callers must check the result. The client-name aliases share values
        /// with listed members, so they resolve to the same factories.
        /// </summary>
        public static AbyssFactorEffect CreateEffect(EffectType type, int value)
        {
            if (!EffectCraeteTable.ContainsKey(type))
                return null;

            return EffectCraeteTable[type](value);
        }

        /// <summary>
        /// Each code has an explicit number, so adding or reordering members does not shift
        /// existing codes.
        /// </summary>
        public enum EffectType : int
        {
            None = 0,
            MulAttackDamageRate = 1,
            AddAdditionalDamageRate = 2,
            ReduceDamageLevel = 3,
            AddCriticalDamageRate = 4,
            ChargedStaminaCostUp = 5,
            AddElementDamageRate = 6,
            AddKnockDownDamageRate = 7,
            LostHp = 8,
            HealStamina = 9,
            AddHealOraclePoint = 10,
            AddPhysicalDamageRate = 11,
            KuberaKiller = 12,
            MulDefenseDamageRate = 13,
            ReduceStaminaCost = 14,
            AddAdditionalDamageRateDummy = 15,
            MulMeleeBladeAttackDamageRate = 16,
            MulMeleeProjectileAttackDamageRate = 17,
            // The same values under the names the client uses.
            HIT_MELE_HEAL = HealStamina,
            USED_OFFSET = ReduceStaminaCost,
            CHARGE_USED_OFFSET = ChargedStaminaCostUp,
            INVINCIBLE_LEVEL = ReduceDamageLevel,
        }
    }

    public class NoneEffect : AbyssFactorEffect
    {
        public NoneEffect(int value) : base(EffectType.None, value) { }
    }

    /// <summary>
    /// Multiplies rather than adds, so rate effects compound: two effects of 150 take a DamageRate
    /// of 1.0 to 1.5 and then to 2.25. A value of 100 leaves the rate unchanged, and 0 zeroes it.
    /// Bullet attacks are not overridden, so they are unaffected.
    /// </summary>
    public class DamageRateEffect : AbyssFactorEffect
    {
        public DamageRateEffect(int value) : base(EffectType.MulAttackDamageRate, value) { }


        public override void OnMeleeBladeAttackEvent(IAttakerPlayerData _attaker, ITargetEnemyData _target)
        {
            _attaker.DamageRate *= (float)Value / 100.0f;
        }

        public override void OnMeleeProjectileAttackEvent(IAttakerPlayerData _attaker, ITargetEnemyData _target)
        {
            _attaker.DamageRate *= (float)Value / 100.0f;
        }
    }

    /// <summary>
    /// Applies the same multiplication as DamageRateEffect, but only to blade attacks.
    /// </summary>
    public class MulMeleeBladeDamageRateEffect : AbyssFactorEffect
    {
        public MulMeleeBladeDamageRateEffect(int value) : base(EffectType.MulMeleeBladeAttackDamageRate, value) { }

        public override void OnMeleeBladeAttackEvent(IAttakerPlayerData _attaker, ITargetEnemyData _target)
        {
            _attaker.DamageRate *= (float)Value / 100.0f;
        }
    }

    /// <summary>
    /// Applies the same multiplication as DamageRateEffect, but only to melee projectile attacks.
    /// </summary>
    public class MulMeleeProjectileDamageRateEffect : AbyssFactorEffect
    {
        public MulMeleeProjectileDamageRateEffect(int value) : base(EffectType.MulMeleeProjectileAttackDamageRate, value) { }

        public override void OnMeleeProjectileAttackEvent(IAttakerPlayerData _attaker, ITargetEnemyData _target)
        {
            _attaker.DamageRate *= (float)Value / 100.0f;
        }
    }

    /// <summary>
    /// Adds Value/100 to the additional bonus for all three attack kinds; for example, 25 adds
    /// 0.25. Unlike the Mul effects, several of these sum linearly.
    /// </summary>
    public class AddAdditionalDamageRateEffect : AbyssFactorEffect
    {
        public AddAdditionalDamageRateEffect(int value) : base(EffectType.AddAdditionalDamageRate, value) { }

        public override void OnMeleeBladeAttackEvent(IAttakerPlayerData _attaker, ITargetEnemyData _target)
        {
            _attaker.AdditionalDamageBonusRate += (float)Value / 100.0f;
        }

        public override void OnMeleeProjectileAttackEvent(IAttakerPlayerData _attaker, ITargetEnemyData _target)
        {
            _attaker.AdditionalDamageBonusRate += (float)Value / 100.0f;
        }

        public override void OnBulletAttackEvent(IAttakerPlayerData _attaker, ITargetEnemyData _target)
        {
            _attaker.AdditionalDamageBonusRate += (float)Value / 100.0f;
        }
    }

    public class AddCriticalDamageRateEffect : AbyssFactorEffect
    {
        public AddCriticalDamageRateEffect(int value) : base(EffectType.AddCriticalDamageRate, value) { }

        public override void OnMeleeBladeAttackEvent(IAttakerPlayerData _attaker, ITargetEnemyData _target)
        {
            // Each call adds to the Volatile slot again, so repeated calls on one status stack up.
            _attaker.Status.Secondary.CriticalDamageRate[StatusCategory.Volatile] += (float)Value / 100.0f;
        }

        public override void OnMeleeProjectileAttackEvent(IAttakerPlayerData _attaker, ITargetEnemyData _target)
        {
            _attaker.Status.Secondary.CriticalDamageRate[StatusCategory.Volatile] += (float)Value / 100.0f;
        }

        public override void OnBulletAttackEvent(IAttakerPlayerData _attaker, ITargetEnemyData _target)
        {
            _attaker.Status.Secondary.CriticalDamageRate[StatusCategory.Volatile] += (float)Value / 100.0f;
        }
    }

    /// <summary>
    /// Adds Value/100 to the Volatile element rate on every attack kind, in the same way as the
    /// critical effect above.
    /// </summary>
    public class AddElementalDmageRateEffect : AbyssFactorEffect
    {
        public AddElementalDmageRateEffect(int value) : base(EffectType.AddElementDamageRate, value) { }

        public override void OnMeleeBladeAttackEvent(IAttakerPlayerData _attaker, ITargetEnemyData _target)
        {
            _attaker.Status.Secondary.ElementDamageRate[StatusCategory.Volatile] += (float)Value / 100.0f;
        }

        public override void OnMeleeProjectileAttackEvent(IAttakerPlayerData _attaker, ITargetEnemyData _target)
        {
            _attaker.Status.Secondary.ElementDamageRate[StatusCategory.Volatile] += (float)Value / 100.0f;
        }

        public override void OnBulletAttackEvent(IAttakerPlayerData _attaker, ITargetEnemyData _target)
        {
            _attaker.Status.Secondary.ElementDamageRate[StatusCategory.Volatile] += (float)Value / 100.0f;
        }
    }

    /// <summary>
    /// Here Value is a flat amount, not a percentage. Blade attacks raise MeleeAttackPower, melee
    /// projectile attacks raise GunsAttackPower, and bullet attacks change nothing.
    /// </summary>
    public class AddPhysicalDamageRateEffect : AbyssFactorEffect
    {
        public AddPhysicalDamageRateEffect(int value) : base(EffectType.AddPhysicalDamageRate, value) { }

        public override void OnMeleeBladeAttackEvent(IAttakerPlayerData _attaker, ITargetEnemyData _target)
        {
            _attaker.Status.Secondary.MeleeAttackPower[StatusCategory.Volatile] += Value;
        }

        public override void OnMeleeProjectileAttackEvent(IAttakerPlayerData _attaker, ITargetEnemyData _target)
        {
            _attaker.Status.Secondary.GunsAttackPower[StatusCategory.Volatile] += Value;
        }
    }

    /// <summary>
    /// Adds Value/100 to the Volatile knock-down rate for all three attack kinds.
    /// </summary>
    public class AddKnockDownDamageRateEffect : AbyssFactorEffect
    {
        public AddKnockDownDamageRateEffect(int value) : base(EffectType.AddKnockDownDamageRate, value) { }

        public override void OnMeleeBladeAttackEvent(IAttakerPlayerData _attaker, ITargetEnemyData _target)
        {
            _attaker.Status.Secondary.KnockDownDamageRate[StatusCategory.Volatile] += (float)Value / 100.0f;
        }

        public override void OnMeleeProjectileAttackEvent(IAttakerPlayerData _attaker, ITargetEnemyData _target)
        {
            _attaker.Status.Secondary.KnockDownDamageRate[StatusCategory.Volatile] += (float)Value / 100.0f;
        }

        public override void OnBulletAttackEvent(IAttakerPlayerData _attaker, ITargetEnemyData _target)
        {
            _attaker.Status.Secondary.KnockDownDamageRate[StatusCategory.Volatile] += (float)Value / 100.0f;
        }
    }

    public class AddKuberaDamageRateEffect : AbyssFactorEffect
    {
        public AddKuberaDamageRateEffect(int value) : base(EffectType.KuberaKiller, value) { }

        public override void OnMeleeBladeAttackEvent(IAttakerPlayerData _attaker, ITargetEnemyData _target)
        {
            // Multiplies only when the target's Size is LL. For example, a value of 120 gives ×1.2
            // against an LL target, and any other size leaves DamageRate unchanged.
            if (_target.Size == EnemySize.LL)
            {
                _attaker.DamageRate *= (float)Value / 100.0f;
            }
        }

        public override void OnMeleeProjectileAttackEvent(IAttakerPlayerData _attaker, ITargetEnemyData _target)
        {
            if (_target.Size == EnemySize.LL)
            {
                _attaker.DamageRate *= (float)Value / 100.0f;
            }
        }

        public override void OnBulletAttackEvent(IAttakerPlayerData _attaker, ITargetEnemyData _target)
        {
            if (_target.Size == EnemySize.LL)
            {
                _attaker.DamageRate *= (float)Value / 100.0f;
            }
        }
    }

    /// <summary>
    /// Adds Value to the fixed part of MeleeHitHealOraclePoint on blade and bullet attacks. Melee
    /// projectile attacks are not overridden.
    /// </summary>
    public class AddHealOraclePointEffect : AbyssFactorEffect
    {
        public AddHealOraclePointEffect(int value) : base(EffectType.AddHealOraclePoint, value) { }

        public override void OnMeleeBladeAttackEvent(IAttakerPlayerData _attaker, ITargetEnemyData _target)
        {
            _attaker.Status.Secondary.MeleeHitHealOraclePoint.Fixed[StatusCategory.Volatile] += Value;
        }

        public override void OnBulletAttackEvent(IAttakerPlayerData _attaker, ITargetEnemyData _target)
        {
            _attaker.Status.Secondary.MeleeHitHealOraclePoint.Fixed[StatusCategory.Volatile] += Value;
        }
    }

    public class LostHpEffect : AbyssFactorEffect
    {
        public LostHpEffect(int value) : base(EffectType.LostHp, value) { }

        public override void OnMotionEvent(IDamageStreamMotionEffectable _target)
        {
            // Passes Value through unchanged as the amount, and the target decides how to apply
            // it.
            _target.LostHitPoint(Value);
        }
    }

    public class MulDefenseDamageRateEffect : AbyssFactorEffect
    {
        public MulDefenseDamageRateEffect(int value) : base(EffectType.MulDefenseDamageRate, value) { }

        public override void OnDamageEvent(ITargetPlayerData _target)
        {
            // Value is the percentage of incoming damage removed. 20 gives DamageRate × 0.8, 100
            // gives 0, and a negative value such as -20 gives ×1.2.
            _target.DamageRate *= (float)(100 - Value) / 100.0f;
        }
    }
}
