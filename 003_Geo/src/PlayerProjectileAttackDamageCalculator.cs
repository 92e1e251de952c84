/*
 * Specialises the projectile attack calculator for hits on enemies. SetCaluculateStatus points it
 * at an enemy's resistance snapshot and a projectile master, and healStaminaBonus reads the
 * attacker's stamina-on-hit total. CreateDamageExecutor returns null, so no damage executor is
 * produced here.
 */
using Geo.Common;
using Geo.Common.GameParameter;
using Geo.Common.MasterData;

/// <summary>
/// 弾の攻撃力取得クラス(エネミー向け)
/// </summary>
public class PlayerProjectileAttackDamageCalculator : PlayerProjectileAttackCalculatorBase
{
    public readonly ProjectileType      ownCalculateType;


    public PlayerProjectileAttackDamageCalculator( ProjectileType _form_type , PlayerAttackStatus _attaker ) : base( _form_type , _attaker )
    {
        ownCalculateType    = _form_type;
    }



    /// <summary>
    /// 通常回復量増加補正値
    /// </summary>
    public int healStaminaBonus
    {
        get
        {
            // Returns 0 when no attacker is set instead of reading its status.
            if ( this.Attaker == null ) {
                return 0;
            }
            return this.Attaker.Status.Secondary.AttackHitHealStamina.Sum;
        }
    }


    public void SetCaluculateStatus( EnemyResistanceStatus _target , PlayerProjectileMaster _projectile_master )
    {
        ResetTarget( _target );
        ResetAttacker( _projectile_master , 0.0f );
    }



    #region implemented abstract members of PlayerProjectileAttackCalculatorBase

    protected override IDamageExecutor CreateDamageExecutor( int[] _damages )
    {
        return null;
    }

    #endregion
}
