/*
 * Translates an enemy action ID into one of three action categories, derives the matching idle
 * action from that category, and turns an animation part type into a small integer index.
 * ActionToIdle depends on ActionIdToActionCategory, so moving an action between category groups
 * also changes which idle it falls back to. All three methods are static and hold no state.
 */
using Geo.Common.GameParameter;
using Geo.Common.Enemy;

/*
 * EnemyAnimationProcess 敵哲学でのenum定義
 *
 */
public class EnemyAnimationTypeEnumsDefinitions
{
    /// <summary>
    /// Groups action IDs by the enemy's alert state: ordinary wandering, eating and death count as
    /// NON_FIGHT; the CAUTION_* variants and ATTACK_CAUTION count as CAUTION; damage reactions,
    /// battle turn/idle and the listed attacks count as FIGHT. For example, CAUTION_MOVE returns
    /// CAUTION and ATTACK_BEAM returns FIGHT.
    /// </summary>
    public static EnemyActionCategory ActionIdToActionCategory(EnemyActionID _actionID)
    {
        switch (_actionID)
        {
            case EnemyActionID.IDLE:
            case EnemyActionID.APPEAR:
            case EnemyActionID.MOVE:
            case EnemyActionID.RETURN:
            case EnemyActionID.EATING:
            case EnemyActionID.DIE:
                {
                    return EnemyActionCategory.NON_FIGHT;
                }
            case EnemyActionID.CAUTION_IDLE:
            case EnemyActionID.CAUTION_MOVE:
            case EnemyActionID.CAUTION_RETURN:
            case EnemyActionID.ATTACK_CAUTION:
                {
                    return EnemyActionCategory.CAUTION;
                }
            case EnemyActionID.DAMAGE_REACTION:
            case EnemyActionID.BATTLE_TURN:
            case EnemyActionID.BATTLE_IDLE:
            case EnemyActionID.ATTACK_WEAPON_POINT:
            case EnemyActionID.ATTACK_WEAPON_WIDE:
            case EnemyActionID.ATTACK_COMBO_POINT:
            case EnemyActionID.ATTACK_COMBO_WIDE:
            case EnemyActionID.ATTACK_TAILSWING:
            case EnemyActionID.ATTACK_RUSH:
            case EnemyActionID.ATTACK_THROW:
            case EnemyActionID.ATTACK_CHARGEATTACK:
            case EnemyActionID.ATTACK_CHAIN:
            case EnemyActionID.ATTACK_SWITCHING_CHAIN:
            case EnemyActionID.ATTACK_CONTINUATIONS_CHAIN:
            case EnemyActionID.ATTACK_CONTINUATIONS_CHAIN_SHORT:
            case EnemyActionID.ATTACK_HOWLING:
            case EnemyActionID.ATTACK_SPREADBULLETS:
            case EnemyActionID.ATTACK_SPREADBULLETS_SHORT:
            case EnemyActionID.ATTACK_SWIPEATTACK:
            case EnemyActionID.ATTACK_SWIPEATTACK_SHORT:
            case EnemyActionID.ATTACK_BEAM:
            case EnemyActionID.ATTACK_BARRAGE:
            case EnemyActionID.ATTACK_DIVE:
            case EnemyActionID.ATTACK_DIVINGATTACK:
            case EnemyActionID.ATTACK_DIVING:
            case EnemyActionID.ATTACK_PINPOINTMAGIC:
            case EnemyActionID.ATTACK_PLANTHIGH:
            case EnemyActionID.ATTACK_PLANTLOW:
            case EnemyActionID.ATTACK_PLANTWAIT:
            case EnemyActionID.ATTACK_PLANTBURST:
            case EnemyActionID.ATTACK_PLANTMISS:
            case EnemyActionID.ATTACK_SIMPLE_SHIELD_CRUSH:
            case EnemyActionID.ATTACK_SCRATCH_AND_WEBATTACK:
            case EnemyActionID.ATTACK_WEBATTACK:
            case EnemyActionID.ATTACK_JUMP_ATTACK:
            case EnemyActionID.ATTACK_JUMP_LEAPSTART:
            case EnemyActionID.ATTACK_JUMP_LEAPJUMP:
            case EnemyActionID.ATTACK_JUMP_LEAPEND:
            case EnemyActionID.ATTACK_JUMP_DOUBLELEAPSTART:
            case EnemyActionID.ATTACK_JUMP_DOUBLELEAPJUMP:
            case EnemyActionID.ATTACK_JUMP_DOUBLELEAPEND:
                {
                    return EnemyActionCategory.FIGHT;
                }
            // Any action ID not listed above, including IDs added to the enum later, falls through
            // here and is treated as FIGHT.
            default:
                {
                    return EnemyActionCategory.FIGHT;
                }
        }
    }

    /// <summary>
    /// Picks the idle action of the same category as the given action. For example, ATTACK_RUSH
    /// maps to FIGHT and gives BATTLE_IDLE, CAUTION_RETURN gives CAUTION_IDLE, and EATING gives
    /// IDLE.
    /// </summary>
    public static EnemyActionID ActionToIdle(EnemyActionID _action)
    {
        EnemyActionCategory category = ActionIdToActionCategory(_action);

        switch (category)
        {
            case EnemyActionCategory.FIGHT:
                {
                    return EnemyActionID.BATTLE_IDLE;
                }
            case EnemyActionCategory.CAUTION:
                {
                    return EnemyActionID.CAUTION_IDLE;
                }
            case EnemyActionCategory.NON_FIGHT:
                {
                    return EnemyActionID.IDLE;
                }
        }

        // Reached only when the category is none of the three handled above.
        return EnemyActionID.APPEAR;
    }

    /* RotateTypeを数字にして返してくれる */
    public static int RotateTypeToPartNumber(EnemyActionPartType _part)
    {
        // Maps FULL, UPPER, LOWER and LOWER_MOVEANIM to 0 through 3 in that order.
        switch (_part)
        {
            case EnemyActionPartType.FULL:
                {
                    return 0;
                }
            case EnemyActionPartType.UPPER:
                {
                    return 1;
                }
            case EnemyActionPartType.LOWER:
                {
                    return 2;
                }
            case EnemyActionPartType.LOWER_MOVEANIM:
                {
                    return 3;
                }
            // Unknown part types share index 0 with FULL.
            default:
                { 
                    return 0;
                }
        }
    }
}        
