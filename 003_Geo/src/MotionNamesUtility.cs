/*
 * Builds integer animation ids by putting a category, from the private AnimationType, in the
 * hundred-thousands place and adding smaller parts below it. This keeps categories from
 * overlapping as long as the lower parts stay in range. The motion enums name the slots that the
 * MotionNames classes fill, and each Calc method turns one of them into an id. The remaining
 * helpers map the field move actions to the same battle or city ids those classes store.
 */
using Geo.Common;

public class MotionNamesUtility
{
    /// <summary>
    /// The value times 100000 is the leading part of every id. For example, PlayerCityCommon (5)
    /// puts city ids at 500000 and above.
    /// </summary>
    private enum AnimationType
    {
        PlayerBattleCommon = 1,
        PlayerBattleBase = 2,
        PlayerBattleAbyssDrive = 3,
        PlayerBattleDamage = 4,
        PlayerCityCommon = 5,
        PlayerGenerarl = 6,
        PlayerEmotion = 7,
    }
    public enum BattleMotionType
    {
        IdleBlade,
        IdleGun,
        RunBlade,
        RunGun,
        DashBlade,
        DashGun,
        AimRunForward,
        AimRunBackward,
        AimRunLeft,
        AimRunRight,
        JumpBlade,
        JumpGun,
        JumpSecondBlade,
        JumpSecondGun,
        JumpFallBlade,
        JumpFallGun,
        JumpLandingBlade,
        JumpLandingGun,
        Hanging,
        TiredBlade,
        TiredGun,
        GuardLoop,
        LinkAidStart,
        LinkAidLoop,
        LinkAidEnd,
        Stun
    }
    public enum CityMotionType
    {
        Idle,
        Run,
        Jump,
        JumpFall,
        JumpLanding
    }
    public enum DamageMotionType
    {
        Light,
        Midium,
        Heavy,
        UltraHeavyAir,
        UltraHeavyLanding,
        DeathBegin,
        DeathLoop,
        Recover
    }
    public enum EmotionalActionType
    {
        Emotion_01,
        Emotion_02,
        Emotion_03,
        Emotion_04,
        Emotion_05,
        Emotion_06,
        Emotion_07,
        Emotion_08,
        Emotion_09,
        Emotion_10,
        Emotion_11,
        Emotion_12
    }
    public enum GeneralMotionType
    {
        ItemDrink,
        ItemUse,
        Gather
    }

    /// <summary>
    /// These are the place values used for packing. A lower part stays distinct only while it is
    /// below the next place up. For example, a free number of 1000 in CalcID gives the same id as
    /// the next action value with free number 0.
    /// </summary>
    private const int DIGIT_AnimationType = 100000;
    private const int DIGIT_ACTIONS = 1000;
    private const int DIGIT_SexType = 1000;
    private const int DIGIT_EmotionType = 10;
    private const int DIGIT_FreeNumber = 1;

    /// <summary>
    /// Example: an action with value 5 and free number 3 gives 2 * 100000 + 5 * 1000 + 3 = 205003.
    /// </summary>
    public static int CalcID(ActionControl.ACTIONS _actoion, int _free_number)
    {
        int ret_id = 0;
        AnimationType type = AnimationType.PlayerBattleBase;
        ret_id += (int)type * DIGIT_AnimationType;
        ret_id += (byte)_actoion * DIGIT_ACTIONS;
        ret_id += _free_number * DIGIT_FreeNumber;
        return ret_id;
    }

    /// <summary>
    /// Uses the same layout as CalcID under category 3, so the same inputs give 305003.
    /// </summary>
    public static int CalcIDAbyssDrive(ActionControl.ACTIONS _actoion, int _free_number)
    {
        int ret_id = 0;
        AnimationType type = AnimationType.PlayerBattleAbyssDrive;
        ret_id += (int)type * DIGIT_AnimationType;
        ret_id += (byte)_actoion * DIGIT_ACTIONS;
        ret_id += _free_number * DIGIT_FreeNumber;
        return ret_id;
    }

    public static int CalcIDDamage(DamageMotionType _damage_type)
    {
        int ret_id = 0;
        AnimationType type = AnimationType.PlayerBattleDamage;
        ret_id += (int)type * DIGIT_AnimationType;
        ret_id += (int)_damage_type * DIGIT_FreeNumber;
        return ret_id;
    }

    /// <summary>
    /// Adds the slot ordinal directly; for example, Stun (25) gives 100025. ConvertToBattleCommon
    /// also uses this method, so its ids match the ones MotionNamesBase stores.
    /// </summary>
    public static int CalcIDBattleCommon(BattleMotionType _battle_type)
    {
        int ret_id = 0;
        AnimationType type = AnimationType.PlayerBattleCommon;
        ret_id += (int)type * DIGIT_AnimationType;
        ret_id += (int)_battle_type * DIGIT_FreeNumber;
        return ret_id;
    }

    public static int CalcIDCity(CityMotionType _city_type)
    {
        int ret_id = 0;
        AnimationType type = AnimationType.PlayerCityCommon;
        ret_id += (int)type * DIGIT_AnimationType;
        ret_id += (int)_city_type * DIGIT_FreeNumber;
        return ret_id;
    }

    public static int CalcIDGeneral(GeneralMotionType _general_type)
    {
        int ret_id = 0;
        AnimationType type = AnimationType.PlayerGenerarl;
        ret_id += (int)type * DIGIT_AnimationType;
        ret_id += (int)_general_type * DIGIT_FreeNumber;
        return ret_id;
    }

    /// <summary>
    /// Puts the emotion number in the tens place and the free number in the units place, so emotion
    /// 3 with free number 2 gives 700032. A free number above 9 runs into the next emotion.
    /// </summary>
    public static int CalcIDEmotion(int _emotion_id, int _free_number)
    {
        int ret_id = 0;
        AnimationType type = AnimationType.PlayerEmotion;
        ret_id += (int)type * DIGIT_AnimationType;
        ret_id += _emotion_id * DIGIT_EmotionType;
        ret_id += _free_number * DIGIT_FreeNumber;
        return ret_id;
    }

    /// <summary>
    /// True only for the jump, run and dash field moves, which are the actions
    /// ConvertToBattleCommon maps.
    /// </summary>
    public static bool IsFieldCommonAction(ActionControl.ACTIONS _action)
    {
        bool ret_val = false;
        switch ( _action )
        {
            case ActionControl.ACTIONS.FIELD_BASE_MOVE_JUMP:
            case ActionControl.ACTIONS.FIELD_BASE_MOVE_RUN:
            case ActionControl.ACTIONS.FIELD_BASE_MOVE_DASH:
                ret_val = true;
                break;
            default:
                break;
        }

        return ret_val;
    }

    /// <summary>
    /// Blade arms mode selects the blade slot and every other mode selects the gun slot. Actions
    /// other than jump, run and dash return 0.
    /// </summary>
    public static int ConvertToBattleCommon(ActionControl.ACTIONS _action, GameParameter.ArmsModeType _arms_mode)
    {
        switch (_action)
        {
            case ActionControl.ACTIONS.FIELD_BASE_MOVE_JUMP:
                if (_arms_mode == GameParameter.ArmsModeType.Blade)
                {
                    return CalcIDBattleCommon(BattleMotionType.JumpBlade);
                }
                else
                {
                    return CalcIDBattleCommon(BattleMotionType.JumpGun);
                }
            case ActionControl.ACTIONS.FIELD_BASE_MOVE_RUN:
                if (_arms_mode == GameParameter.ArmsModeType.Blade)
                {
                    return CalcIDBattleCommon(BattleMotionType.RunBlade);
                }
                else
                {
                    return CalcIDBattleCommon(BattleMotionType.RunGun);
                }

            case ActionControl.ACTIONS.FIELD_BASE_MOVE_DASH:
                if (_arms_mode == GameParameter.ArmsModeType.Blade)
                {
                    return CalcIDBattleCommon(BattleMotionType.DashBlade);
                }
                else
                {
                    return CalcIDBattleCommon(BattleMotionType.DashGun);
                }
            default:
                break;
        }

        return 0;
    }

    /// <summary>
    /// Only jump and run are mapped here; for example, run gives 500001. Dash and every other
    /// action return 0.
    /// </summary>
    public static int ConvertToCityMotion(ActionControl.ACTIONS _action)
    {
        switch (_action)
        {
            case ActionControl.ACTIONS.FIELD_BASE_MOVE_JUMP:
                return CalcIDCity(CityMotionType.Jump);
            case ActionControl.ACTIONS.FIELD_BASE_MOVE_RUN:
                return CalcIDCity(CityMotionType.Run);
            default:
                break;
        }

        return 0;
    }
}
