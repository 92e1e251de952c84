/*
 * Resolves the player's current animation clip ids for idle, movement, jump, special battle
 * actions, city movement and field item actions. RenewNames fills parallel name and id arrays.
 * Names come from NamesConstants according to the player's blade type and sex. Each id comes from
 * MotionNamesUtility and depends only on the motion slot, so the ids stay the same when the names
 * are rebuilt. The getters choose a slot from the city flag set by SetFieldType and from the
 * player's arms mode, aim mode and move direction, which are read live at each call.
 * GetAnimatonIDsAndNames hands the current name-to-id pairing to the caller.
 */
using Geo.Common;
using System;
using System.Collections.Generic;

public class MotionNamesBase
{
    /// <summary>
    /// Selector for GetIdleMotionId: STAND maps to the city idle slot, and BLADE, GUN and GUARD map
    /// to battle slots.
    /// </summary>
    public enum TYPE_IDLE
    {
        STAND,
        BLADE,
        GUN,
        GUARD
    }/*TYPE_IDLE*/
    
    /// <summary>
    /// Selector for GetLinkAidMotionId, with one value for each of the start, loop and end battle
    /// slots.
    /// </summary>
    public enum TYPE_LINKAID
    {
        START,
        LOOP,
        END
    }/*TYPE_LINKAID*/

    /// <summary>
    /// Holds the clip name strings that the set_names_ methods copy into the name arrays; the
    /// private constructor keeps it a holder of constants that is never instantiated.
    /// </summary>
    private class NamesConstants 
    {
        // battle_0(blade and gun common)
        public const string BattleIdleShort = "STOP_Idle_Short";
        public const string BattleIdleLong = "STOP_Idle_Long";
        public const string BattleIdleBuster = "STOP_Idle_Buster";
        public const string BattleIdleHammer = "STOP_Idle_Hammer";
        public const string BattleIdleSpear = "STOP_Idle_Spear";
        public const string BattleIdleScythe = "STOP_Idle_Scythe";
        public const string BattleIdleGun = "STOP_Idle_Gun";
        
        // battle_1
        public const string BattleRunBothHands = "MOVE_Run_BothHands";
        public const string BattleRunOneHand = "MOVE_Run_OneHand";
        public const string BattleRunLeftHand = "MOVE_Run_LeftHand";
        public const string BattleRunGun = "MOVE_Run_Gun";
        public const string BattleDashBothHands = "MOVE_Dash_BothHands";
        public const string BattleDashOneHand = "MOVE_Dash_OneHand";
        public const string BattleDashLeftHand = "MOVE_Dash_LeftHand";
        public const string BattleDashGun = "MOVE_Dash_Gun";

        // battle_2
        public const string BattleAimRunForward = "MOVE_AimRun_Front_Gun";
        public const string BattleAimRunBackward = "MOVE_AimRun_Back_Gun";
        public const string BattleAimRunLeft = "MOVE_AimRun_Left_Gun";
        public const string BattleAimRunRight = "MOVE_AimRun_Right_Gun";

        // battle_3
        public const string BattleJumpBothHands = "MOVE_Jump_BothHands";
        public const string BattleJumpOneHand = "MOVE_Jump_OneHand";
        public const string BattleJumpLeftHand = "MOVE_Jump_LeftHand";
        public const string BattleJumpGun = "MOVE_Jump_Gun";
        public const string BattleJumpSecondBothHands = "MOVE_Jump_Second_BothHands";
        public const string BattleJumpSecondOneHand = "MOVE_Jump_Second_OneHand";
        public const string BattleJumpSecondLeftHand = "MOVE_Jump_Second_LeftHand";
        public const string BattleJumpSecondGun = "MOVE_Jump_Second_Gun";
        public const string BattleJumpFallBothHands = "MOVE_Jump_Fall_BothHands";
        public const string BattleJumpFallOneHand = "MOVE_Jump_Fall_OneHand";
        public const string BattleJumpFallLeftHand= "MOVE_Jump_Fall_LeftHand";
        public const string BattleJumpFallGun = "MOVE_Jump_Fall_Gun";
        public const string BattleJumpLandingBothHands = "MOVE_Jump_Landing_BothHands";
        public const string BattleJumpLandingOneHand = "MOVE_Jump_Landing_OneHand";
        public const string BattleJumpLandingLeftHand = "MOVE_Jump_Landing_LeftHand";
        public const string BattleJumpLandingGun = "MOVE_Jump_Landing_Gun";

        // battle_4
        public const string BattleHanging = "STOP_Hang";
        public const string BattleTiredBlade = "STOP_Tired_S";
        public const string BattleTiredGun = "STOP_Tired_Gun";
        public const string BattleGuardLoop = "SKAC_Guard_Loop_Share";
        public const string BattleLinkAidStart = "SKAC_Medic_Start";
        public const string BattleLinkAidLoop = "SKAC_Medic_Loop";
        public const string BattleLinkAidEnd = "SKAC_Medic_End";
        public const string BattleStun = "STOP_Stan";

        // city
        public const string CityIdleMale = "STOP_Idle_City_M";
        public const string CityIdleFemale = "STOP_Idle_City_F";
        public const string CityRunMale = "MOVE_Run_City_M";
        public const string CityRunFemale = "MOVE_Run_City_F";
        public const string CityJumpMale = "MOVE_Jump_City_M";
        public const string CityJumpFemale = "MOVE_Jump_City_F";
        public const string CityJumpFallMale = "MOVE_Jump_Fall_City_M";
        public const string CityJumpFallFemale = "MOVE_Jump_Fall_City_F";
        public const string CityJumpLandingMale = "MOVE_Jump_Landing_City_M";
        public const string CityJumpLandingFemale = "MOVE_Jump_Landing_City_F";

        // general
        public const string GeneralItemDrink = "SKAC_Item_Drink";
        public const string GeneralItemUse = "SKAC_Item_Use";
        public const string GeneralGather = "SKAC_Item_Gather";

        private NamesConstants()
        {
        }
    }/*NamesConstants*/

    private enum JUMP_PART
    {
        Jump,
        JumpSecond,
        Fall,
        Landing
    }/*JUMP_PART*/

    /// <summary>
    /// Read at two different times: RenewNames reads the blade type and sex, and every getter reads
    /// the arms mode, aim mode and move direction. A change of arms mode takes effect at the next
    /// getter call. A change of blade type only reaches the name arrays after RenewNames runs
    /// again.
    /// </summary>
    private readonly PlayerController player;

    /// <summary>
    /// Each array has one slot per member of its enum and is indexed by that enum cast to int,
    /// which relies on the enums keeping their default values 0, 1, 2 and so on. A new enum member
    /// grows the array automatically, but its slot stays null (names) or 0 (ids) until a set_names_
    /// method fills it.
    /// </summary>
    private readonly string[] battle_motions = new string[Enum.GetValues(typeof(MotionNamesUtility.BattleMotionType)).Length];
    private readonly string[] city_motions = new string[Enum.GetValues(typeof(MotionNamesUtility.CityMotionType)).Length];
    private readonly string[] general_motions = new string[Enum.GetValues(typeof(MotionNamesUtility.GeneralMotionType)).Length];
    /// <summary>
    /// Each id array parallels its name array, and every id is computed from the slot alone. For
    /// example, the IdleGun slot always holds 1 * 100000 + 1 = 100001, whatever weapon the player
    /// carries.
    /// </summary>
    private readonly int[] id_battle_motions = new int[Enum.GetValues(typeof(MotionNamesUtility.BattleMotionType)).Length];
    private readonly int[] id_city_motions = new int[Enum.GetValues(typeof(MotionNamesUtility.CityMotionType)).Length];
    private readonly int[] id_general_motions = new int[Enum.GetValues(typeof(MotionNamesUtility.GeneralMotionType)).Length];

    /// <summary>
    /// The player is dereferenced at once by RenewNames, so it cannot be null. Because of this
    /// call, every getter works right after construction.
    /// </summary>
    public MotionNamesBase(PlayerController _player)
    {
        this.player = _player;
        this.RenewNames();
    }

    /// <summary>
    /// Set only by SetFieldType and false until then, so a fresh instance returns battle motions.
    /// </summary>
    public bool isCityFieldMotion { get; private set; }

    /// <summary>
    /// In city mode this returns the city idle id. Otherwise it returns the blade idle id in Blade
    /// arms mode and the gun idle id in any other arms mode. Example: outside the city in a
    /// non-blade mode, index 1 gives 100001.
    /// </summary>
    public int Idle
    {
        get 
        {
            int idx = 0;
            if (this.isCityFieldMotion)
            {
                idx = (int)MotionNamesUtility.CityMotionType.Idle;
                return id_city_motions[idx];
            }

            if (player.armsMode == GameParameter.ArmsModeType.Blade)
            {
                idx = (int)MotionNamesUtility.BattleMotionType.IdleBlade;
            }
            else
            {
                idx = (int)MotionNamesUtility.BattleMotionType.IdleGun;
            }

            return id_battle_motions[idx]; 
        }
    }

    /// <summary>
    /// Has no city or arms-mode variant and always reads the single Hanging battle slot, id 100018.
    /// </summary>
    public int Hanging
    {
        get
        {
            int idx = (int)MotionNamesUtility.BattleMotionType.Hanging;
            return id_battle_motions[idx];
        }
    }

    /// <summary>
    /// Returns the city run in city mode. Otherwise Blade arms mode wins first, so a blade user who
    /// is aiming still gets RunBlade. Next, aiming in any other mode picks an aim-run by direction,
    /// and the remaining case is the gun run.
    /// </summary>
    public int Run 
    {
        get
        {
            int idx = 0;
            if (this.isCityFieldMotion)
            {
                idx = (int)MotionNamesUtility.CityMotionType.Run;
                return id_city_motions[idx];
            }

            if (player.armsMode == GameParameter.ArmsModeType.Blade)
            {
                idx = (int)MotionNamesUtility.BattleMotionType.RunBlade;
            }
            else if (player.isAimMode)
            {
                // Neutral and any unlisted direction fall back to forward aim-run. For example,
                // Left gives index 8 and id 100008.
                switch (player.moveDirection)
                {
                    case ActionControl.MOVE_DIRECTION.Forward:
                        idx = (int)MotionNamesUtility.BattleMotionType.AimRunForward;
                        break;
                    case ActionControl.MOVE_DIRECTION.Backward:
                        idx = (int)MotionNamesUtility.BattleMotionType.AimRunBackward;
                        break;
                    case ActionControl.MOVE_DIRECTION.Left:
                        idx = (int)MotionNamesUtility.BattleMotionType.AimRunLeft;
                        break;
                    case ActionControl.MOVE_DIRECTION.Right:
                        idx = (int)MotionNamesUtility.BattleMotionType.AimRunRight;
                        break;
                    case ActionControl.MOVE_DIRECTION.Neutral:
                        idx = (int)MotionNamesUtility.BattleMotionType.AimRunForward;
                        break;
                    default:
                        idx = (int)MotionNamesUtility.BattleMotionType.AimRunForward;
                        break;
                }
            }
            else
            {
                idx = (int)MotionNamesUtility.BattleMotionType.RunGun;
            }

            return id_battle_motions[idx];
        }
    }

    /// <summary>
    /// There is no city dash slot, so city mode returns the city run id. Outside the city, Blade
    /// gives DashBlade and any other arms mode gives DashGun.
    /// </summary>
    public int Dash
    {
        get
        {
            int idx = 0;
            if (this.isCityFieldMotion)
            {
                idx = (int)MotionNamesUtility.CityMotionType.Run;
                return id_city_motions[idx];
            }

            if (player.armsMode == GameParameter.ArmsModeType.Blade)
            {
                idx = (int)MotionNamesUtility.BattleMotionType.DashBlade;
            }
            else
            {
                idx = (int)MotionNamesUtility.BattleMotionType.DashGun;
            }

            return id_battle_motions[idx];
        }
    }

    /// <summary>
    /// Makes the same city, blade or gun choice as Idle, using the jump slots. For example, city
    /// mode gives CalcIDCity(Jump) = 500002.
    /// </summary>
    public int Jump
    {
        get 
        {
            int idx = 0;
            if (this.isCityFieldMotion)
            {
                idx = (int)MotionNamesUtility.CityMotionType.Jump;
                return id_city_motions[idx];
            }

            if (player.armsMode == GameParameter.ArmsModeType.Blade)
            {
                idx = (int)MotionNamesUtility.BattleMotionType.JumpBlade;
            }
            else
            {
                idx = (int)MotionNamesUtility.BattleMotionType.JumpGun;
            }

            return id_battle_motions[idx];
        }
    }

    /// <summary>
    /// Has no city check, so it returns a battle second-jump id even while isCityFieldMotion is
    /// true; the city enum has no second-jump slot.
    /// </summary>
    public int JumpSecond
    {
        get
        {
            int idx = 0;
            if (player.armsMode == GameParameter.ArmsModeType.Blade)
            {
                idx = (int)MotionNamesUtility.BattleMotionType.JumpSecondBlade;
            }
            else
            {
                idx = (int)MotionNamesUtility.BattleMotionType.JumpSecondGun;
            }
            return id_battle_motions[idx];
        }
    }

    /// <summary>
    /// Makes the same three-way choice as Jump, using the fall slots.
    /// </summary>
    public int JumpFall
    {
        get
        {
            int idx = 0;
            if (this.isCityFieldMotion)
            {
                idx = (int)MotionNamesUtility.CityMotionType.JumpFall;
                return id_city_motions[idx];
            }
            if (player.armsMode == GameParameter.ArmsModeType.Blade)
            {
                idx = (int)MotionNamesUtility.BattleMotionType.JumpFallBlade;
            }
            else
            {
                idx = (int)MotionNamesUtility.BattleMotionType.JumpFallGun;
            }
            return id_battle_motions[idx];
        }
    }

    /// <summary>
    /// Makes the same choice for landing. For example, a non-blade mode outside the city gives
    /// index 17 and id 100017.
    /// </summary>
    public int JumpLanding
    {
        get
        {
            int idx = 0;
            if (this.isCityFieldMotion)
            {
                idx = (int)MotionNamesUtility.CityMotionType.JumpLanding;
                return id_city_motions[idx];
            }
            if (player.armsMode == GameParameter.ArmsModeType.Blade)
            {
                idx = (int)MotionNamesUtility.BattleMotionType.JumpLandingBlade;
            }
            else
            {
                idx = (int)MotionNamesUtility.BattleMotionType.JumpLandingGun;
            }
            return id_battle_motions[idx];
        }
    }  

    /// <summary>
    /// Battle only, with no city check. Blade arms mode gives TiredBlade (100019) and any other
    /// mode gives TiredGun (100020).
    /// </summary>
    public int Tired
    {
        get
        {
            int idx = 0;
            if (player.armsMode == GameParameter.ArmsModeType.Blade)
            {
                idx = (int)MotionNamesUtility.BattleMotionType.TiredBlade;
            }
            else
            {
                idx = (int)MotionNamesUtility.BattleMotionType.TiredGun;
            }
            return id_battle_motions[idx];
        }
    }

    /// <summary>
    /// Battle only; Stun is the last battle slot, with id 100025.
    /// </summary>
    public int Stun
    {
        get
        {
            int idx = (int)MotionNamesUtility.BattleMotionType.Stun;
            return id_battle_motions[idx];
        }
    }

    /// <summary>
    /// Maps the selector straight to a slot without looking at isCityFieldMotion or the arms mode,
    /// so STAND always gives the city idle id and GUARD the guard loop id. A value outside the four
    /// members returns 0, which matches no stored id because every id here is 100000 or more.
    /// </summary>
    public int GetIdleMotionId(TYPE_IDLE _type_idle)
    {
        int ret_id = 0;
        switch (_type_idle)
        {
            case TYPE_IDLE.STAND:
                ret_id = this.id_city_motions[(int)MotionNamesUtility.CityMotionType.Idle];
                break;
            case TYPE_IDLE.BLADE:
                ret_id = this.id_battle_motions[(int)MotionNamesUtility.BattleMotionType.IdleBlade];
                break;
            case TYPE_IDLE.GUN:
                ret_id = this.id_battle_motions[(int)MotionNamesUtility.BattleMotionType.IdleGun];
                break;
            case TYPE_IDLE.GUARD:
                ret_id = this.id_battle_motions[(int)MotionNamesUtility.BattleMotionType.GuardLoop];
                break;
            default:
                break;
        }

        return ret_id;
    }

    /// <summary>
    /// Returns the battle id for the requested phase: 100022 for START, 100023 for LOOP and 100024
    /// for END. Any other value returns 0.
    /// </summary>
    public int GetLinkAidMotionId(TYPE_LINKAID _type)
    {
        int ret_id = 0;
        switch (_type)
        {
            case TYPE_LINKAID.START:
                ret_id = this.id_battle_motions[(int)MotionNamesUtility.BattleMotionType.LinkAidStart];
                break;
            case TYPE_LINKAID.LOOP:
                ret_id = this.id_battle_motions[(int)MotionNamesUtility.BattleMotionType.LinkAidLoop];
                break;
            case TYPE_LINKAID.END:
                ret_id = this.id_battle_motions[(int)MotionNamesUtility.BattleMotionType.LinkAidEnd];
                break;
            default:
                break;
        }

        return ret_id;
    }

    /// <summary>
    /// Only the drink, device and gather field actions have general slots, and every other action
    /// returns 0. Example: FIELD_ACTION_GATHER reads index 2 and returns 6 * 100000 + 2 = 600002.
    /// </summary>
    public int GetFieldActionMotionId(ActionControl.ACTIONS _actions)
    {
        int ret_id = 0;
        switch (_actions)
        {
            case ActionControl.ACTIONS.FIELD_ACTION_DRINK:
                {
                    int idx = (int)MotionNamesUtility.GeneralMotionType.ItemDrink;
                    ret_id = this.id_general_motions[idx];
                }
                break;
            case ActionControl.ACTIONS.FIELD_ACTION_DEVICE:
                {
                    int idx = (int)MotionNamesUtility.GeneralMotionType.ItemUse;
                    ret_id = this.id_general_motions[idx];
                }
                break;
            case ActionControl.ACTIONS.FIELD_ACTION_GATHER:
                {
                    int idx = (int)MotionNamesUtility.GeneralMotionType.Gather;
                    ret_id = this.id_general_motions[idx];
                }
                break;
            default:
                break;
        }

        return ret_id;
    }

    /// <summary>
    /// Only City turns city motions on, and any other field type switches the getters back to
    /// battle slots. Names and ids are not rebuilt here.
    /// </summary>
    public void SetFieldType(StayingFieldType _field_type)
    {
        this.isCityFieldMotion = (_field_type == StayingFieldType.City) ? true : false;
    }

    /// <summary>
    /// Rebuilds every name and id using the sex type the player reports now. Call it after the
    /// player's blade type or sex changes so that the name arrays match them.
    /// </summary>
    public void RenewNames()
    {
        Geo.Common.Player.LooksParameters.SexTypeCode sex_type = player.PlayerSexType;
        set_base_names(sex_type);
    }

    /// <summary>
    /// Performs the same rebuild but takes the sex type for the city names from the caller; the
    /// battle names still follow player.bladeType.
    /// </summary>
    public void RenewNames(Geo.Common.Player.LooksParameters.SexTypeCode _sex_type)
    {
        set_base_names(_sex_type);
    }

    /// <summary>
    /// Each group method writes its own disjoint set of slots, so their order does not matter, but
    /// all of them must run for every slot to be filled.
    /// </summary>
    private void set_base_names(Geo.Common.Player.LooksParameters.SexTypeCode _sex_type)
    {
        this.set_names_battle_idle();
        this.set_names_battle_move();
        this.set_names_battle_jump();
        this.set_names_battle_special();
        this.set_names_city(_sex_type);
        this.set_names_general();
    }

    /// <summary>
    /// Picks one idle clip for each of the six blade types. Any other blade type leaves the blade
    /// idle slot as an empty string, while the gun idle name is fixed.
    /// </summary>
    private void set_names_battle_idle()
    {
        string str_idle = string.Empty;
        switch (player.bladeType)
        {
            case BLADE_TYPE.Short:
                str_idle = NamesConstants.BattleIdleShort;
                break;
            case BLADE_TYPE.Long:
                str_idle = NamesConstants.BattleIdleLong;
                break;
            case BLADE_TYPE.Buster:
                str_idle = NamesConstants.BattleIdleBuster;
                break;
            case BLADE_TYPE.Hammer:
                str_idle = NamesConstants.BattleIdleHammer;
                break;
            case BLADE_TYPE.Spear:
                str_idle = NamesConstants.BattleIdleSpear;
                break;
            case BLADE_TYPE.Scythe:
                str_idle = NamesConstants.BattleIdleScythe;
                break;
            default:
                break;
        }

        // The id below is stored even when this name is empty, so the pairing still has an entry
        // for the slot.
        battle_motions[(int)MotionNamesUtility.BattleMotionType.IdleBlade] = str_idle;
        battle_motions[(int)MotionNamesUtility.BattleMotionType.IdleGun] = NamesConstants.BattleIdleGun;

        this.id_battle_motions[(int)MotionNamesUtility.BattleMotionType.IdleBlade] = MotionNamesUtility.CalcIDBattleCommon(MotionNamesUtility.BattleMotionType.IdleBlade);
        this.id_battle_motions[(int)MotionNamesUtility.BattleMotionType.IdleGun] = MotionNamesUtility.CalcIDBattleCommon(MotionNamesUtility.BattleMotionType.IdleGun);
    }

    private void set_names_battle_move()
    {
        string str_run = string.Empty;
        string str_dash = string.Empty;

        // Short and Spear share the OneHand clips, Long, Buster and Scythe share the BothHands
        // clips, and Hammer uses the LeftHand clips. Any other blade type leaves the blade run and
        // dash names empty.
        switch (player.bladeType)
        {
            case BLADE_TYPE.Short:
            case BLADE_TYPE.Spear:
                str_run = NamesConstants.BattleRunOneHand;
                str_dash = NamesConstants.BattleDashOneHand;
                break;
            case BLADE_TYPE.Long:
            case BLADE_TYPE.Buster:
            case BLADE_TYPE.Scythe:
                str_run = NamesConstants.BattleRunBothHands;
                str_dash = NamesConstants.BattleDashBothHands;
                break;
            case BLADE_TYPE.Hammer:
                str_run = NamesConstants.BattleRunLeftHand;
                str_dash = NamesConstants.BattleDashLeftHand;
                break;
            default:
                break;
        }
        battle_motions[(int)MotionNamesUtility.BattleMotionType.RunBlade] = str_run;
        battle_motions[(int)MotionNamesUtility.BattleMotionType.DashBlade] = str_dash;
        battle_motions[(int)MotionNamesUtility.BattleMotionType.RunGun] = NamesConstants.BattleRunGun;
        battle_motions[(int)MotionNamesUtility.BattleMotionType.DashGun] = NamesConstants.BattleDashGun;

        // The aim-run names do not depend on blade type and are rewritten unchanged on each
        // rebuild.
        battle_motions[(int)MotionNamesUtility.BattleMotionType.AimRunForward] = NamesConstants.BattleAimRunForward;
        battle_motions[(int)MotionNamesUtility.BattleMotionType.AimRunBackward] = NamesConstants.BattleAimRunBackward;
        battle_motions[(int)MotionNamesUtility.BattleMotionType.AimRunRight] = NamesConstants.BattleAimRunRight;
        battle_motions[(int)MotionNamesUtility.BattleMotionType.AimRunLeft] = NamesConstants.BattleAimRunLeft;

        // These ids use only the slot ordinal. For example, DashBlade is ordinal 4, so its id is
        // 100004 for every blade type.
        this.id_battle_motions[(int)MotionNamesUtility.BattleMotionType.RunBlade] = MotionNamesUtility.CalcIDBattleCommon(MotionNamesUtility.BattleMotionType.RunBlade);
        this.id_battle_motions[(int)MotionNamesUtility.BattleMotionType.DashBlade] = MotionNamesUtility.CalcIDBattleCommon(MotionNamesUtility.BattleMotionType.DashBlade);
        this.id_battle_motions[(int)MotionNamesUtility.BattleMotionType.RunGun] = MotionNamesUtility.CalcIDBattleCommon(MotionNamesUtility.BattleMotionType.RunGun);
        this.id_battle_motions[(int)MotionNamesUtility.BattleMotionType.DashGun] = MotionNamesUtility.CalcIDBattleCommon(MotionNamesUtility.BattleMotionType.DashGun);
        this.id_battle_motions[(int)MotionNamesUtility.BattleMotionType.AimRunForward] = MotionNamesUtility.CalcIDBattleCommon(MotionNamesUtility.BattleMotionType.AimRunForward);
        this.id_battle_motions[(int)MotionNamesUtility.BattleMotionType.AimRunBackward] = MotionNamesUtility.CalcIDBattleCommon(MotionNamesUtility.BattleMotionType.AimRunBackward);
        this.id_battle_motions[(int)MotionNamesUtility.BattleMotionType.AimRunRight] = MotionNamesUtility.CalcIDBattleCommon(MotionNamesUtility.BattleMotionType.AimRunRight);
        this.id_battle_motions[(int)MotionNamesUtility.BattleMotionType.AimRunLeft] = MotionNamesUtility.CalcIDBattleCommon(MotionNamesUtility.BattleMotionType.AimRunLeft);

    }

    private void set_names_battle_jump()
    {
        string str_jump = string.Empty;
        string str_jump_second = string.Empty;
        string str_jump_fall = string.Empty;
        string str_jump_landing = string.Empty;

        // Uses the same blade-type grouping as set_names_battle_move, so a weapon's run, dash and
        // jump clips come from the same hand variant.
        switch (player.bladeType)
        {
            case BLADE_TYPE.Short:
            case BLADE_TYPE.Spear:
                str_jump = NamesConstants.BattleJumpOneHand;
                str_jump_second = NamesConstants.BattleJumpSecondOneHand;
                str_jump_fall = NamesConstants.BattleJumpFallOneHand;
                str_jump_landing = NamesConstants.BattleJumpLandingOneHand;
                break;
            case BLADE_TYPE.Long:
            case BLADE_TYPE.Buster:
            case BLADE_TYPE.Scythe:
                str_jump = NamesConstants.BattleJumpBothHands;
                str_jump_second = NamesConstants.BattleJumpSecondBothHands;
                str_jump_fall = NamesConstants.BattleJumpFallBothHands;
                str_jump_landing = NamesConstants.BattleJumpLandingBothHands;
                break;
            case BLADE_TYPE.Hammer:
                str_jump = NamesConstants.BattleJumpLeftHand;
                str_jump_second = NamesConstants.BattleJumpSecondLeftHand;
                str_jump_fall = NamesConstants.BattleJumpFallLeftHand;
                str_jump_landing = NamesConstants.BattleJumpLandingLeftHand;
                break;
            default:
                break;
        }
        battle_motions[(int)MotionNamesUtility.BattleMotionType.JumpBlade] = str_jump;
        battle_motions[(int)MotionNamesUtility.BattleMotionType.JumpSecondBlade] = str_jump_second;
        battle_motions[(int)MotionNamesUtility.BattleMotionType.JumpFallBlade] = str_jump_fall;
        battle_motions[(int)MotionNamesUtility.BattleMotionType.JumpLandingBlade] = str_jump_landing;
        battle_motions[(int)MotionNamesUtility.BattleMotionType.JumpGun] = NamesConstants.BattleJumpGun;
        battle_motions[(int)MotionNamesUtility.BattleMotionType.JumpSecondGun] = NamesConstants.BattleJumpSecondGun;
        battle_motions[(int)MotionNamesUtility.BattleMotionType.JumpFallGun] = NamesConstants.BattleJumpFallGun;
        battle_motions[(int)MotionNamesUtility.BattleMotionType.JumpLandingGun] = NamesConstants.BattleJumpLandingGun;

        // JumpBlade is ordinal 10, giving 100010, and JumpLandingGun is ordinal 17, giving 100017.
        this.id_battle_motions[(int)MotionNamesUtility.BattleMotionType.JumpBlade] = MotionNamesUtility.CalcIDBattleCommon(MotionNamesUtility.BattleMotionType.JumpBlade);
        this.id_battle_motions[(int)MotionNamesUtility.BattleMotionType.JumpSecondBlade] = MotionNamesUtility.CalcIDBattleCommon(MotionNamesUtility.BattleMotionType.JumpSecondBlade);
        this.id_battle_motions[(int)MotionNamesUtility.BattleMotionType.JumpFallBlade] = MotionNamesUtility.CalcIDBattleCommon(MotionNamesUtility.BattleMotionType.JumpFallBlade);
        this.id_battle_motions[(int)MotionNamesUtility.BattleMotionType.JumpLandingBlade] = MotionNamesUtility.CalcIDBattleCommon(MotionNamesUtility.BattleMotionType.JumpLandingBlade);
        this.id_battle_motions[(int)MotionNamesUtility.BattleMotionType.JumpGun] = MotionNamesUtility.CalcIDBattleCommon(MotionNamesUtility.BattleMotionType.JumpGun);
        this.id_battle_motions[(int)MotionNamesUtility.BattleMotionType.JumpSecondGun] = MotionNamesUtility.CalcIDBattleCommon(MotionNamesUtility.BattleMotionType.JumpSecondGun);
        this.id_battle_motions[(int)MotionNamesUtility.BattleMotionType.JumpFallGun] = MotionNamesUtility.CalcIDBattleCommon(MotionNamesUtility.BattleMotionType.JumpFallGun);
        this.id_battle_motions[(int)MotionNamesUtility.BattleMotionType.JumpLandingGun] = MotionNamesUtility.CalcIDBattleCommon(MotionNamesUtility.BattleMotionType.JumpLandingGun);
    }

    /// <summary>
    /// Writes fixed names for the slots that vary with neither blade type nor sex, then their ids,
    /// 100018 through 100025.
    /// </summary>
    private void set_names_battle_special()
    {
        // hanging
        battle_motions[(int)MotionNamesUtility.BattleMotionType.Hanging] = NamesConstants.BattleHanging;
        // bladetired
        battle_motions[(int)MotionNamesUtility.BattleMotionType.TiredBlade] = NamesConstants.BattleTiredBlade;
        // guntired
        battle_motions[(int)MotionNamesUtility.BattleMotionType.TiredGun] = NamesConstants.BattleTiredGun;
        // guard
        battle_motions[(int)MotionNamesUtility.BattleMotionType.GuardLoop] = NamesConstants.BattleGuardLoop;
        // linkaid
        battle_motions[(int)MotionNamesUtility.BattleMotionType.LinkAidStart] = NamesConstants.BattleLinkAidStart;
        battle_motions[(int)MotionNamesUtility.BattleMotionType.LinkAidLoop] = NamesConstants.BattleLinkAidLoop;
        battle_motions[(int)MotionNamesUtility.BattleMotionType.LinkAidEnd] = NamesConstants.BattleLinkAidEnd;
        // stun
        battle_motions[(int)MotionNamesUtility.BattleMotionType.Stun] = NamesConstants.BattleStun;

        this.id_battle_motions[(int)MotionNamesUtility.BattleMotionType.Hanging] = MotionNamesUtility.CalcIDBattleCommon(MotionNamesUtility.BattleMotionType.Hanging);
        this.id_battle_motions[(int)MotionNamesUtility.BattleMotionType.TiredBlade] = MotionNamesUtility.CalcIDBattleCommon(MotionNamesUtility.BattleMotionType.TiredBlade);
        this.id_battle_motions[(int)MotionNamesUtility.BattleMotionType.TiredGun] = MotionNamesUtility.CalcIDBattleCommon(MotionNamesUtility.BattleMotionType.TiredGun);
        this.id_battle_motions[(int)MotionNamesUtility.BattleMotionType.GuardLoop] = MotionNamesUtility.CalcIDBattleCommon(MotionNamesUtility.BattleMotionType.GuardLoop);
        this.id_battle_motions[(int)MotionNamesUtility.BattleMotionType.LinkAidStart] = MotionNamesUtility.CalcIDBattleCommon(MotionNamesUtility.BattleMotionType.LinkAidStart);
        this.id_battle_motions[(int)MotionNamesUtility.BattleMotionType.LinkAidLoop] = MotionNamesUtility.CalcIDBattleCommon(MotionNamesUtility.BattleMotionType.LinkAidLoop);
        this.id_battle_motions[(int)MotionNamesUtility.BattleMotionType.LinkAidEnd] = MotionNamesUtility.CalcIDBattleCommon(MotionNamesUtility.BattleMotionType.LinkAidEnd);
        this.id_battle_motions[(int)MotionNamesUtility.BattleMotionType.Stun] = MotionNamesUtility.CalcIDBattleCommon(MotionNamesUtility.BattleMotionType.Stun);
    }

    /// <summary>
    /// Male and Female each write all five city slots. Any other sex code leaves the city names as
    /// they were, which is null before the first fill, while the ids below are still set.
    /// </summary>
    private void set_names_city(Geo.Common.Player.LooksParameters.SexTypeCode _sex_type)
    {
        switch (_sex_type)
        {
            case Geo.Common.Player.LooksParameters.SexTypeCode.Male:
                this.city_motions[(int)MotionNamesUtility.CityMotionType.Idle] = NamesConstants.CityIdleMale;
                this.city_motions[(int)MotionNamesUtility.CityMotionType.Run] = NamesConstants.CityRunMale;
                this.city_motions[(int)MotionNamesUtility.CityMotionType.Jump] = NamesConstants.CityJumpMale;
                this.city_motions[(int)MotionNamesUtility.CityMotionType.JumpFall] = NamesConstants.CityJumpFallMale;
                this.city_motions[(int)MotionNamesUtility.CityMotionType.JumpLanding] = NamesConstants.CityJumpLandingMale;
                break;
            case Geo.Common.Player.LooksParameters.SexTypeCode.Female:
                this.city_motions[(int)MotionNamesUtility.CityMotionType.Idle] = NamesConstants.CityIdleFemale;
                this.city_motions[(int)MotionNamesUtility.CityMotionType.Run] = NamesConstants.CityRunFemale;
                this.city_motions[(int)MotionNamesUtility.CityMotionType.Jump] = NamesConstants.CityJumpFemale;
                this.city_motions[(int)MotionNamesUtility.CityMotionType.JumpFall] = NamesConstants.CityJumpFallFemale;
                this.city_motions[(int)MotionNamesUtility.CityMotionType.JumpLanding] = NamesConstants.CityJumpLandingFemale;
                break;
            default:
                break;
        }

        // City ids run from 500000 for Idle to 500004 for JumpLanding.
        this.id_city_motions[(int)MotionNamesUtility.CityMotionType.Idle] = MotionNamesUtility.CalcIDCity(MotionNamesUtility.CityMotionType.Idle);
        this.id_city_motions[(int)MotionNamesUtility.CityMotionType.Run] = MotionNamesUtility.CalcIDCity(MotionNamesUtility.CityMotionType.Run);
        this.id_city_motions[(int)MotionNamesUtility.CityMotionType.Jump] = MotionNamesUtility.CalcIDCity(MotionNamesUtility.CityMotionType.Jump);
        this.id_city_motions[(int)MotionNamesUtility.CityMotionType.JumpFall] = MotionNamesUtility.CalcIDCity(MotionNamesUtility.CityMotionType.JumpFall);
        this.id_city_motions[(int)MotionNamesUtility.CityMotionType.JumpLanding] = MotionNamesUtility.CalcIDCity(MotionNamesUtility.CityMotionType.JumpLanding);
    }

    /// <summary>
    /// The general names do not depend on the player, and their ids are 600000 to 600002.
    /// </summary>
    private void set_names_general()
    {
        general_motions[(int)MotionNamesUtility.GeneralMotionType.ItemDrink] = NamesConstants.GeneralItemDrink;
        general_motions[(int)MotionNamesUtility.GeneralMotionType.ItemUse] = NamesConstants.GeneralItemUse;
        general_motions[(int)MotionNamesUtility.GeneralMotionType.Gather] = NamesConstants.GeneralGather;

        this.id_general_motions[(int)MotionNamesUtility.GeneralMotionType.ItemDrink] = MotionNamesUtility.CalcIDGeneral(MotionNamesUtility.GeneralMotionType.ItemDrink);
        this.id_general_motions[(int)MotionNamesUtility.GeneralMotionType.ItemUse] = MotionNamesUtility.CalcIDGeneral(MotionNamesUtility.GeneralMotionType.ItemUse);
        this.id_general_motions[(int)MotionNamesUtility.GeneralMotionType.Gather] = MotionNamesUtility.CalcIDGeneral(MotionNamesUtility.GeneralMotionType.Gather);
    }

    /// <summary>
    /// Appends battle, then city, then general entries to both lists in the same order, so position
    /// i of the name list names the clip for position i of the id list. With the enums as shown
    /// that makes 26 + 5 + 3 = 34 entries, and empty or null names are passed through as they are.
    /// </summary>
    public AnimationIDandNamesPair GetAnimatonIDsAndNames()
    {
        List<string> name_list = new List<string>();
        List<int> id_list = new List<int>();

        // The array contents are copied into new lists here, so a later RenewNames writes only to
        // the arrays and leaves these lists unchanged.
        name_list.AddRange(this.battle_motions);
        name_list.AddRange(this.city_motions);
        name_list.AddRange(this.general_motions);

        id_list.AddRange(this.id_battle_motions);
        id_list.AddRange(this.id_city_motions);
        id_list.AddRange(this.id_general_motions);

        return new AnimationIDandNamesPair(name_list, id_list);
    }
}
