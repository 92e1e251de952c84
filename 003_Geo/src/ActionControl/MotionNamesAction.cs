/*
 * Maps a character's actions to animation names and integer motion IDs for one blade type and one
 * gun type. The constructor and RenewNames both run set_motion_names, which fills four pairs of
 * parallel tables (multi-step blade combos, single blade motions, gun motions, common motions).
 * Each table is indexed by a private enum, takes its names from the NamesConstants strings, and
 * takes its IDs from MotionNamesUtility.CalcID with an action and a step number. GetMotionID reads
 * an ActCtrlInfo's current action and sub-state fields to pick one slot and return its ID, and
 * several paths return 0 when nothing matches. GetAnimatonIDsAndNames flattens every table, in a
 * fixed order, into matching name and ID lists.
 */
using Geo.Common;
using UnityEngine;

namespace ActionControl {
	/// <summary>
	/// アニメーション名・ID定数クラス
	/// </summary>
	public class MotionNamesAction {
		#region private member
		/// <summary>
		/// Private nested holder of const strings, so only this class can reach them. Each
		/// set_names_* method copies the constants for the current blade or gun type into the name
		/// tables. Editing a value here therefore changes what GetAnimatonIDsAndNames reports and
		/// which name is paired with a given ID. For the numbered groups, the position of a
		/// constant inside the array built in set_names_blade_multiple matters as much as its
		/// value.
		/// </summary>
		private class NamesConstants {
			#region 静的定数データ: ブレード攻撃系

			/* Type:Short, Process:Combo_A */
			public const string BladeComboAShort01 = "SKAC_Combo_Short_A_01";
			/// <summary>
			/// Short is the only blade type with five-step ground combos; the other types use three
			/// or four. get_combo_id returns 0 for any motionNo beyond the array that
			/// set_names_blade_multiple builds from these constants.
			/// </summary>
			public const string BladeComboAShort02 = "SKAC_Combo_Short_A_02";
			public const string BladeComboAShort03 = "SKAC_Combo_Short_A_03";
			public const string BladeComboAShort04 = "SKAC_Combo_Short_A_04";
			public const string BladeComboAShort05 = "SKAC_Combo_Short_A_05";

			/* Type:Buster, Process:Combo_A */
			public const string BladeComboABuster01 = "SKAC_Combo_Buster_A_01";
			/// <summary>
			/// Buster and Hammer have three-step ground combos but only one air combo A constant.
			/// An air combo A motionNo of 2 or more therefore finds no entry in get_combo_id and
			/// yields 0.
			/// </summary>
			public const string BladeComboABuster02 = "SKAC_Combo_Buster_A_02";
			public const string BladeComboABuster03 = "SKAC_Combo_Buster_A_03";

			/* Type:Hammer, Process:Combo_A */
			public const string BladeComboAHammer01 = "SKAC_Combo_Hammer_A_01";
			public const string BladeComboAHammer02 = "SKAC_Combo_Hammer_A_02";
			public const string BladeComboAHammer03 = "SKAC_Combo_Hammer_A_03";

			/* Type:Long, Process:Combo_A */
			public const string BladeComboALong01 = "SKAC_Combo_Long_A_01";
			public const string BladeComboALong02 = "SKAC_Combo_Long_A_02";
			public const string BladeComboALong03 = "SKAC_Combo_Long_A_03";
			public const string BladeComboALong04 = "SKAC_Combo_Long_A_04";

			/* Type:Spear, Process:Combo_A */
			public const string BladeComboASpear01 = "SKAC_Combo_Spear_A_01";
			public const string BladeComboASpear02 = "SKAC_Combo_Spear_A_02";
			public const string BladeComboASpear03 = "SKAC_Combo_Spear_A_03";
			public const string BladeComboASpear04 = "SKAC_Combo_Spear_A_04";

			/* Type:Short, Process:Combo_B */
			public const string BladeComboBShort01 = "SKAC_Combo_Short_B_01";
			public const string BladeComboBShort02 = "SKAC_Combo_Short_B_02";
			public const string BladeComboBShort03 = "SKAC_Combo_Short_B_03";
			public const string BladeComboBShort04 = "SKAC_Combo_Short_B_04";
			public const string BladeComboBShort05 = "SKAC_Combo_Short_B_05";

			/* Type:Buster, Process:Combo_B */
			public const string BladeComboBBuster01 = "SKAC_Combo_Buster_B_01";
			public const string BladeComboBBuster02 = "SKAC_Combo_Buster_B_02";
			public const string BladeComboBBuster03 = "SKAC_Combo_Buster_B_03";

			/* Type:Hammer, Process:Combo_B */
			public const string BladeComboBHammer01 = "SKAC_Combo_Hammer_B_01";
			public const string BladeComboBHammer02 = "SKAC_Combo_Hammer_B_02";
			public const string BladeComboBHammer03 = "SKAC_Combo_Hammer_B_03";

			/* Type:Long, Process:Combo_B */
			public const string BladeComboBLong01 = "SKAC_Combo_Long_B_01";
			public const string BladeComboBLong02 = "SKAC_Combo_Long_B_02";
			public const string BladeComboBLong03 = "SKAC_Combo_Long_B_03";
			public const string BladeComboBLong04 = "SKAC_Combo_Long_B_04";

			/* Type:Spear, Process:Combo_B */
			public const string BladeComboBSpear01 = "SKAC_Combo_Spear_B_01";
			public const string BladeComboBSpear02 = "SKAC_Combo_Spear_B_02";
			public const string BladeComboBSpear03 = "SKAC_Combo_Spear_B_03";
			public const string BladeComboBSpear04 = "SKAC_Combo_Spear_B_04";

			/* Type:Short, Process:AirCombo_A */
			public const string BladeAirComboAShort01 = "SKAC_AirCombo_Short_A_01";
			public const string BladeAirComboAShort02 = "SKAC_AirCombo_Short_A_02";
			public const string BladeAirComboAShort03 = "SKAC_AirCombo_Short_A_03";

			/* Type:Buster, Process:AirCombo_A */
			public const string BladeAirComboABuster01 = "SKAC_AirCombo_Buster_A_01";

			/* Type:Hammer, Process:AirCombo_A */
			public const string BladeAirComboAHammer01 = "SKAC_AirCombo_Hammer_A_01";

			/* Type:Long, Process:AirCombo_A */
			public const string BladeAirComboALong01 = "SKAC_AirCombo_Long_A_01";
			public const string BladeAirComboALong02 = "SKAC_AirCombo_Long_A_02";

			/* Type:Spear, Process:AirCombo_A */
			public const string BladeAirComboASpear01 = "SKAC_AirCombo_Spear_A_01";
			public const string BladeAirComboASpear02 = "SKAC_AirCombo_Spear_A_02";

			/* Type:Short, Process:AirCombo_B */
			public const string BladeAirComboBShort01 = "SKAC_AirCombo_Short_B_01";
			public const string BladeAirComboBShort02 = "SKAC_AirCombo_Short_B_02";
			public const string BladeAirComboBShort03 = "SKAC_AirCombo_Short_B_03";

			/* Type:Buster, Process:AirCombo_B */
			public const string BladeAirComboBBuster01 = "SKAC_AirCombo_Buster_B_01";
			public const string BladeAirComboBBuster02 = "SKAC_AirCombo_Buster_B_02";
			public const string BladeAirComboBBuster03 = "SKAC_AirCombo_Buster_B_03";

			/* Type:Hammer, Process:AirCombo_B */
			public const string BladeAirComboBHammer01 = "SKAC_AirCombo_Hammer_B_01";
			public const string BladeAirComboBHammer02 = "SKAC_AirCombo_Hammer_B_02";
			public const string BladeAirComboBHammer03 = "SKAC_AirCombo_Hammer_B_03";

			/* Type:Long, Process:AirCombo_B */
			public const string BladeAirComboBLong01 = "SKAC_AirCombo_Long_B_01";
			public const string BladeAirComboBLong02 = "SKAC_AirCombo_Long_B_02";
			public const string BladeAirComboBLong03 = "SKAC_AirCombo_Long_B_03";

			/* Type:Spear, Process:AirCombo_B */
			public const string BladeAirComboBSpear01 = "SKAC_AirCombo_Spear_B_01";
			public const string BladeAirComboBSpear02 = "SKAC_AirCombo_Spear_B_02";
			public const string BladeAirComboBSpear03 = "SKAC_AirCombo_Spear_B_03";

			/* Type:Short, Process:Step_A */
			public const string BladeStepComboAShort = "SKAC_Step_Short_A";

			/* Type:Buster, Process:Step_A */
			public const string BladeStepComboABuster = "SKAC_Step_Buster_A";

			/* Type:Hammer, Process:Step_A */
			public const string BladeStepComboAHammer = "SKAC_Step_Hammer_A";

			/* Type:Long, Process:Step_A */
			public const string BladeStepComboALong = "SKAC_Step_Long_A";

			/* Type:Spear, Process:Step_A */
			public const string BladeStepComboASpear = "SKAC_Step_Spear_A";

			/* Type:Short, Process:Step_B */
			public const string BladeStepComboBShort = "SKAC_Step_Short_B";

			/* Type:Buster, Process:Step_B */
			public const string BladeStepComboBBuster = "SKAC_Step_Buster_B";

			/* Type:Hammer, Process:Step_B */
			public const string BladeStepComboBHammer = "SKAC_Step_Hammer_B";

			/* Type:Long, Process:Step_B */
			public const string BladeStepComboBLong = "SKAC_Step_Long_B";

			/* Type:Spear, Process:Step_B */
			public const string BladeStepComboBSpear = "SKAC_Step_Spear_B";

			/* Type:Short, Process:BladeUnique(Short) */
			public const string BladeUniqueShort = "SKAC_Short_Rising_Attack";

			/* Type:Buster, Process:BladeUnique(Buster) */
			public const string BladeUniqueBuster = "SKAC_Buster_UpperSwing";

			/* Type:Hammer, Process:BladeUnique(Hammer) */
			public const string BladeUniqueHammer = "SKAC_Hammer_Gimmick";

			/* Type:Long, Process:BladeUnique(Long) */
			public const string BladeUniqueLong = "SKAC_Long_ImpulseCharge";

			/* Type:Buster, Process:ChargeAttackLoop(Buster) */
			public const string BladeChargeAttackBusterBegin = "SKAC_Buster_ChargeStart";
			/// <summary>
			/// These three constants form a sequence that get_charge_attack_id reads: ChargeStart
			/// maps to the begin name, ChargeLoop to this loop name and Attack to the end name.
			/// Only the Buster case of set_names_blade_single stores them, with CalcID step numbers
			/// 1, 2 and 3.
			/// </summary>
			public const string BladeChargeAttackBusterLoop = "SKAC_Buster_Charge";
			public const string BladeChargeAttackBusterEnd = "SKAC_Buster_ChargeCrash";

			/* Type:Short, Process:AirStep(Short) */
			public const string BladeAirStepShort = "SKAC_Short_AirStep";

			/* Type:Long, Process:ImpulseEdge(Long) */
			public const string BladeImpulseEdgeLong = "SKAC_Long_ImpulseEdge";

			/* Type:Spear, Process:Backflip(Spear) */
			public const string BladeBackflipSpear = "SKAC_Spear_BackJump";

			/* Type:Spear, Process:BackflipLanding(Spear) */
			public const string BladeBackflipLandingSpear = "SKAC_Spear_BackJump_End";

			/* Type:Spear, Process:SpearCharge(Spear) */
			public const string BladeSpearCharge = "SKAC_Spear_Charge";

			/* Type:Spear, Process:SpearCharge Move(Spear) */
			public const string BladeSpearChargeGlide = "SKAC_Spear_Charge_RushAttack";


			#endregion
			#region 静的定数データ: ブースト攻撃系

			/* Type:Hammer, Process:BoostCombo(Hammer) */
			public const string BladeBoostComboAHammer01 = "SKAC_BoostCombo_Hammer_A_01";
			/// <summary>
			/// Boost combo names are stored only for Hammer, in the order A01, A02, B01, Finish
			/// that BoostComboOrder indexes. Reordering these four in set_names_blade_multiple
			/// without changing that enum would pair an action with the wrong name and ID.
			/// </summary>
			public const string BladeBoostComboAHammer02 = "SKAC_BoostCombo_Hammer_A_02";
			public const string BladeBoostComboBHammer01 = "SKAC_BoostCombo_Hammer_B_01";
			public const string BladeBoostComboFinishHammer = "SKAC_BoostCombo_Hammer_Finish";

			#endregion
			#region 静的定数データ: ガンアクション系

			/// <summary>
			/// GunShoot is stored only for the Sniper and Bluster gun types. set_names_gun leaves
			/// the shot slot empty, with ID 0, for Assault and ShotGun.
			/// </summary>
			public const string GunShoot = "SKAC_Shoot";

			/// <summary>
			/// The air shot, aragami shot and pass names are shared by every gun type.
			/// set_names_gun assigns them before its gun-type switch, and no case overrides them.
			/// </summary>
			public const string GunAirShoot = "SKAC_AirShoot";

			public const string GunAragamiShoot = "SKAC_AragamiShoot";

			public const string GunPassShot = "SKAC_Gun_Pass_End";

			/// <summary>
			/// set_names_gun chooses one of these four unique names per gun type. The matching ID
			/// is CalcID(ACTION_PIERCE, 0) in every case, so each gun type registers its own unique
			/// name under the same ID.
			/// </summary>
			public const string GunUniqueSniper = "SKAC_Sniper_SniperField";

			public const string GunUniqueBluster = "SKAC_Bluster_OPReserve";

			public const string GunUniqueAssault = "SKAC_Assault_BackJump";

			public const string GunUniqueShotGun = "SKAC_ShotGun_Dash";

			#endregion
			#region 静的定数データ: 共通アクション系

			/* 回避 */
			public const string CommonDodgeForwardOneHand = "SKAC_Dodge_F_OneHand";
			/// <summary>
			/// Dodge names come in four directions and several hand variants. set_names_common
			/// fills the blade dodge slots with the OneHand, BothHands or LeftHand set according to
			/// blade type, and fills the gun dodge slots with the Gun variants for every type.
			/// </summary>
			public const string CommonDodgeForwardRightHand = "SKAC_Dodge_F_RightHand";
			public const string CommonDodgeForwardLeftHand = "SKAC_Dodge_F_LeftHand";
			public const string CommonDodgeForwardBothHands = "SKAC_Dodge_F_BothHands";
			public const string CommonDodgeForwardGun = "SKAC_Dodge_F_Gun";
			public const string CommonDodgeBackwardOneHand = "SKAC_Dodge_B_OneHand";
			public const string CommonDodgeBackwardRightHand = "SKAC_Dodge_B_RightHand";
			public const string CommonDodgeBackwardLeftHand = "SKAC_Dodge_B_LeftHand";
			public const string CommonDodgeBackwardBothHands = "SKAC_Dodge_B_BothHands";
			public const string CommonDodgeBackwardGun = "SKAC_Dodge_B_Gun";
			public const string CommonDodgeRightOneHand = "SKAC_Dodge_R_OneHand";
			public const string CommonDodgeRightRightHand = "SKAC_Dodge_R_RightHand";
			public const string CommonDodgeRightLeftHand = "SKAC_Dodge_R_LeftHand";
			public const string CommonDodgeRightBothHands = "SKAC_Dodge_R_BothHands";
			public const string CommonDodgeRightGun = "SKAC_Dodge_R_Gun";
			public const string CommonDodgeLeftOneHand = "SKAC_Dodge_L_OneHand";
			public const string CommonDodgeLeftRightHand = "SKAC_Dodge_L_RightHand";
			public const string CommonDodgeLeftLeftHand = "SKAC_Dodge_L_LeftHand";
			public const string CommonDodgeLeftBothHands = "SKAC_Dodge_L_BothHands";
			public const string CommonDodgeLeftGun = "SKAC_Dodge_L_Gun";

			/* ガード */
			public const string CommonGuardOpenOneHand = "SKAC_Guard_Open_OneHand";
			public const string CommonGuardOpenRightHand = "SKAC_Guard_Open_RightHand";
			public const string CommonGuardOpenLeftHand = "SKAC_Guard_Open_LeftHand";
			public const string CommonGuardOpenBothHands = "SKAC_Guard_Open_BothHands";
			/// <summary>
			/// Guard loop and the two ground knockbacks use one shared name whatever the blade
			/// type. Only the open and close names vary with the hand variant chosen in
			/// set_names_common.
			/// </summary>
			public const string CommonGuardLoopShare = "SKAC_Guard_Loop_Share";
			public const string CommonGuardKnockBackBig = "SKAC_Guard_KnockBack_Big";
			public const string CommonGuardKnockBackSmall = "SKAC_Guard_KnockBack_Small";
			public const string CommonGuardCloseOneHand = "SKAC_Guard_Close_OneHand";
			public const string CommonGuardCloseRightHand = "SKAC_Guard_Close_RightHand";
			public const string CommonGuardCloseLeftHand = "SKAC_Guard_Close_LeftHand";
			public const string CommonGuardCloseBothHands = "SKAC_Guard_Close_BothHands";

			/* 空中ガード */
			public const string CommonAirGuardOpenOneHand = "SKAC_AirGuard_Open_OneHand";
			public const string CommonAirGuardOpenRightHand = "SKAC_AirGuard_Open_RightHand";
			public const string CommonAirGuardOpenLeftHand = "SKAC_AirGuard_Open_LeftHand";
			public const string CommonAirGuardOpenBothHands = "SKAC_AirGuard_Open_BothHands";
			/// <summary>
			/// In the air, the loop, landing and a single knockback name are shared by all blade
			/// types. get_guard_id returns the one air knockback ID whether or not
			/// isGuardBigKnockback is set.
			/// </summary>
			public const string CommonAirGuardLoopShare = "SKAC_AirGuard_Loop_Share";
			public const string CommonAirGuardLandingShare = "SKAC_AirGuard_Landing_Share";
			public const string CommonAirGuardKnockBack = "SKAC_AirGuard_KnockBack";
			public const string CommonAirGuardCloseOneHand = "SKAC_AirGuard_Close_OneHand";
			public const string CommonAirGuardCloseRightHand = "SKAC_AirGuard_Close_RightHand";
			public const string CommonAirGuardCloseLeftHand = "SKAC_AirGuard_Close_LeftHand";
			public const string CommonAirGuardCloseBothHands = "SKAC_AirGuard_Close_BothHands";

			/* 換装アクション(PC_003から適応) */
			public const string CommonChangeBladeToGunOneHand = "SKAC_Change_Blade_to_Gun_OneHand";
			/// <summary>
			/// Change and ChangeMove variants are split by direction. get_change_id and
			/// get_change_move_id pick the direction from the current arms mode: BLADE mode selects
			/// a blade-to-gun motion and GUN mode a gun-to-blade motion.
			/// </summary>
			public const string CommonChangeBladeToGunRightHand = "SKAC_Change_Blade_to_Gun_RightHand";
			public const string CommonChangeBladeToGunLeftHand = "SKAC_Change_Blade_to_Gun_LeftHand";
			public const string CommonChangeBladeToGunBothHands = "SKAC_Change_Blade_to_Gun_BothHands";
			public const string CommonChangeMoveBladeToGunOneHand = "SKAC_ChangeMove_Blade_to_Gun_OneHand";
			public const string CommonChangeMoveBladeToGunRightHand = "SKAC_ChangeMove_Blade_to_Gun_RightHand";
			public const string CommonChangeMoveBladeToGunLeftHand = "SKAC_ChangeMove_Blade_to_Gun_LeftHand";
			public const string CommonChangeMoveBladeToGunBothHands = "SKAC_ChangeMove_Blade_to_Gun_BothHands";
			public const string CommonChangeGunToBladeOneHand = "SKAC_Change_Gun_to_Blade_OneHand";
			public const string CommonChangeGunToBladeRightHand = "SKAC_Change_Gun_to_Blade_RightHand";
			public const string CommonChangeGunToBladeLeftHand = "SKAC_Change_Gun_to_Blade_LeftHand";
			public const string CommonChangeGunToBladeBothHands = "SKAC_Change_Gun_to_Blade_BothHands";
			public const string CommonChangeMoveGunToBladeOneHand = "SKAC_ChangeMove_Gun_to_Blade_OneHand";
			public const string CommonChangeMoveGunToBladeRightHand = "SKAC_ChangeMove_Gun_to_Blade_RightHand";
			public const string CommonChangeMoveGunToBladeLeftHand = "SKAC_ChangeMove_Gun_to_Blade_LeftHand";
			public const string CommonChangeMoveGunToBladeBothHands = "SKAC_ChangeMove_Gun_to_Blade_BothHands";

			/* Charge喰いコンボ(PC_003から適応) */
			public const string CommonChargeEatChargeOneHand = "SKAC_Eat_Charge_OneHand";
			/// <summary>
			/// Charge-eat names cover four phases: charge, attack, hit, and damaged after hit.
			/// get_eat_id selects them from EAT_PART.Charge, ChargeBite, ChargeBiteHit and
			/// ChargeBiteHitDamaged.
			/// </summary>
			public const string CommonChargeEatChargeRightHand = "SKAC_Eat_Charge_RightHand";
			public const string CommonChargeEatChargeLeftHand = "SKAC_Eat_Charge_LeftHand";
			public const string CommonChargeEatChargeBothHands = "SKAC_Eat_Charge_BothHands";
			public const string CommonChargeEatAttackOneHand = "SKAC_Eat_Attack_OneHand";
			public const string CommonChargeEatAttackRightHand = "SKAC_Eat_Attack_RightHand";
			public const string CommonChargeEatAttackLeftHand = "SKAC_Eat_Attack_LeftHand";
			public const string CommonChargeEatAttackBothHands = "SKAC_Eat_Attack_BothHands";
			public const string CommonChargeEatAttackHitOneHand = "SKAC_Eat_Attack_Hit_OneHand";
			public const string CommonChargeEatAttackHitRightHand = "SKAC_Eat_Attack_Hit_RightHand";
			public const string CommonChargeEatAttackHitLeftHand = "SKAC_Eat_Attack_Hit_LeftHand";
			public const string CommonChargeEatAttackHitBothHands = "SKAC_Eat_Attack_Hit_BothHands";
			public const string CommonChargeEatAttackHitDamagedOneHand = "SKAC_Eat_Attack_Damage_OneHand";
			public const string CommonChargeEatAttackHitDamagedRightHand = "SKAC_Eat_Attack_Damage_RightHand";
			public const string CommonChargeEatAttackHitDamagedLeftHand = "SKAC_Eat_Attack_Damage_LeftHand";
			public const string CommonChargeEatAttackHitDamagedBothHands = "SKAC_Eat_Attack_Damage_BothHands";

			/* 通常コンボ喰い(PC_003から適応) */
			public const string CommonComboEatAttackOneHand = "SKAC_Combo_Eat_Attack_OneHand";
			/// <summary>
			/// Combo eat has three phases and no charge phase. set_names_common builds their IDs
			/// from ACTION_PREDATOR_COMBO with step numbers 4, 5 and 6.
			/// </summary>
			public const string CommonComboEatAttackRightHand = "SKAC_Combo_Eat_Attack_RightHand";
			public const string CommonComboEatAttackLeftHand = "SKAC_Combo_Eat_Attack_LeftHand";
			public const string CommonComboEatAttackBothHands = "SKAC_Combo_Eat_Attack_BothHands";
			public const string CommonComboEatAttackHitOneHand = "SKAC_Combo_Eat_Attack_Hit_OneHand";
			public const string CommonComboEatAttackHitRightHand = "SKAC_Combo_Eat_Attack_Hit_RightHand";
			public const string CommonComboEatAttackHitLeftHand = "SKAC_Combo_Eat_Attack_Hit_LeftHand";
			public const string CommonComboEatAttackHitBothHands = "SKAC_Combo_Eat_Attack_Hit_BothHands";
			public const string CommonComboEatAttackHitDamagedOneHand = "SKAC_Combo_Eat_Attack_Damage_OneHand";
			public const string CommonComboEatAttackHitDamagedRightHand = "SKAC_Combo_Eat_Attack_Damage_RightHand";
			public const string CommonComboEatAttackHitDamagedLeftHand = "SKAC_Combo_Eat_Attack_Damage_LeftHand";
			public const string CommonComboEatAttackHitDamagedBothHands = "SKAC_Combo_Eat_Attack_Damage_BothHands";

			#endregion
		}

        #region ブレード攻撃アニメーション

        /// <summary>
        /// 複数パターン動作のブレードのアニメーション名
        /// </summary>
        private enum MultipleBladeMotionType {
            /// <summary>
            /// Values start at 0 and run consecutively, so each member doubles as an index into
            /// blade_motions_multiple and id_blade_motions_multiple. The declaration order is also
            /// the order in which GetAnimatonIDsAndNames emits these groups.
            /// </summary>
            ComboA = 0,              // コンボアタックA
            ComboB,                  // コンボアタックB
            AirComboA,               // 空中コンボアタックA
            AirComboB,               // 空中コンボアタックB
            /// <summary>
            /// BoostCombo is one slot holding every boost step. get_combo_id indexes inside it with
            /// BoostComboOrder rather than with motionNo - 1.
            /// </summary>
            BoostCombo,              // ブーストコンボ
        }
        /// <summary>
        /// The jagged table is sized from the enum's member count, so adding a member grows it
        /// automatically. set_names_blade_multiple replaces each inner array wholesale, and an
        /// array may be empty for a blade type without that group. A slot left null, as for a new
        /// member that set_names_blade_multiple does not assign, would make List.AddRange in
        /// GetAnimatonIDsAndNames throw, and would make the .Length check in get_combo_id throw.
        /// </summary>
        private readonly string[][] blade_motions_multiple = new string[System.Enum.GetValues(typeof(MultipleBladeMotionType)).Length][];

        /// <summary>
        /// 単発動作ブレードのアニメーション名
        /// </summary>
        private enum SingleBladeMotionType {
            /// <summary>
            /// There is one name and one ID per member. After set_names_blade_single runs, any slot
            /// a blade type does not use holds string.Empty and ID 0. GetAnimatonIDsAndNames still
            /// emits those empty slots.
            /// </summary>
            StepA = 0,        // ステップA:(Short,Buster,Hammer,Long,Spear)
            StepB,            // ステップB:(Short,Buster,Hammer,Long,Spear)
            BladeUnique,      // ブレードユニーク(一部ブレードタイプ毎に異なる.)
            /// <summary>
            /// Only the Buster case fills ChargeAttackBegin, ChargeAttackLoop and ChargeAttackEnd.
            /// get_charge_attack_id selects among them from CHARGE_PART.
            /// </summary>
            ChargeAttackBegin,// チャージアタック開始
            ChargeAttackLoop, // チャージアタックループ(主にチャージ開放モーションの前に入る単発ループ)
            ChargeAttackEnd,  // チャージアタック解放
            AirStep,          // エアステップ:(Short)
            ImpulseEdge,      // インパルスエッジ:(Long)
            Backflip,         // バックフリップ:(Spear)
            BackflipLanding,  // バックフリップ着地:(Spear)
            SpearCharge,
            ChargeGlide,
        }
        /// <summary>
        /// Sized from SingleBladeMotionType. set_names_blade_single overwrites every element on
        /// each call, so values from an earlier blade type do not survive a RenewNames.
        /// </summary>
        private readonly string[] blade_motions_single = new string[System.Enum.GetValues(typeof(SingleBladeMotionType)).Length];

        #endregion

        #region ガン攻撃アニメーション

        /// <summary>
        /// Indexes gun_motions and id_gun_motions. The GunUnique name differs for each gun type.
        /// The Shot name and ID are empty and 0 for Assault and ShotGun, and are set for Sniper and
        /// Bluster.
        /// </summary>
        private enum GunMotionType {
            Shot = 0,   // ショット
            AirShot,    // エアショット
            AragamiShot,    // アラガミショット
			GunUnique,	// ガンユニーク(型毎に異なる)
            PassShot,   // パス
        }
        /// <summary>
        /// Sized from GunMotionType and fully rewritten by set_names_gun on every call.
        /// </summary>
        private readonly string[] gun_motions = new string[System.Enum.GetValues(typeof(GunMotionType)).Length];

        #endregion

		#region 共通アニメーション

		/// <summary>
		/// Its 29 members index common_motions and id_common_motions. set_names_common puts
		/// step-avoid IDs in the DodgeBlade slots and rolling-avoid IDs in the DodgeGun slots.
		/// GetMotionID reads those slots through get_step_avoidance_id and get_rolling_avoidance_id
		/// respectively.
		/// </summary>
		private enum CommonMotionType {
			DodgeBladeForward = 0,		// 回避(ブレード)(前:BothHand, One, Right, Left) ※タイプによって武器タイプが異なる。
			DodgeBladeBackward,		// 回避(ブレード)(後ろ:BothHand, One, Right, Left) ※タイプによって武器タイプが異なる。
			DodgeBladeRight,		// 回避(ブレード)(右:BothHand, One, Right, Left)※タイプによって武器タイプが異なる。
			DodgeBladeLeft,		// 回避(ブレード)(左:BothHand, One, Right, Left)※タイプによって武器タイプが異なる。
			DodgeGunForward,		// 回避(ガン)(前)
			DodgeGunBackward,		// 回避(ガン)(後ろ)
			DodgeGunRight,		// 回避(ガン)(右)
			DodgeGunLeft,		// 回避(ガン)(左)

			/// <summary>
			/// Ground and air guard parts sit in separate slots. get_guard_id chooses between them
			/// by comparing currAction with ACTION_MOVE_GUARD_GROUND, except for landing, which it
			/// returns before that test.
			/// </summary>
			GuardOpen,			// ガード(オープン）
			GuardLoop,			// ガード(ガードループ)
			GuardClose,		// ガード(クローズ)
			GuardKnockBackSmall,	// ガード(ノックバック小)
			GuardKnockBackBig,	// ガード(ノックバック大）
			AirGuardOpen,		// エアガード(オープン）
			AirGuardLoop,		// エアガード(ガードループ)
			AirGuardClose,		// エアガード(クローズ)
			AirGuardKnockBack,	// エアガード（ノックバック)
			AirGuardLanding,	// エアガード(着地)
			/// <summary>
			/// The change slots are read by arms mode. get_change_id reads the plain pair for
			/// ACTION_CHANGE_WEAPON_AIR, and get_change_move_id reads the Move pair for
			/// ACTION_CHANGE_WEAPON_MOVE.
			/// </summary>
			ChangeBladeToGun,	// 換装:ブレード → ガン
			ChangeGunToBlade,	// 換装: ガン → ブレード
			ChangeMoveBladeToGun,	// 換装(移動中):ブレード → ガン
			ChangeMoveGunToBlade,	// 換装(移動中): ガン   → ブレード

			/// <summary>
			/// get_eat_id reads these slots from EAT_PART. The first four take IDs from
			/// ACTION_PREDATOR_CHARGE and the last three from ACTION_PREDATOR_COMBO.
			/// </summary>
			EatCharge,			// 喰い(チャージ)
			EatAttack,			// 喰い(ブレード)攻撃吐き
			EatAttackHit,		// 喰い(ブレード)攻撃吐き ヒット
			EatAttackHitDamaged,	// 喰い(ブレード)攻撃吐き ヒット後の被弾
			ComboEatAttack,		// 喰い(ブレード)攻撃吐き
			ComboEatAttackHit,	// 喰い(ブレード)攻撃吐き ヒット
			ComboEatAttackHitDamaged,// 喰い(ブレード)攻撃吐き ヒット後の被弾
			
		}
        /// <summary>
        /// Sized from CommonMotionType and fully rewritten by set_names_common. The guard-loop,
        /// ground knockback, air-guard loop, knockback, landing and gun-dodge names are the same
        /// for every blade type.
        /// </summary>
        private readonly string[] common_motions = new string[System.Enum.GetValues(typeof(CommonMotionType)).Length];

		#endregion

        #region モーションID格納領域

        /// <summary>
        /// Positions inside the BoostCombo slot, matching the order of names_boost_combo and
        /// ids_boost_combo in the Hammer branch of set_names_blade_multiple. Example: a boosted
        /// ACTION_ATTACK_BOOST_C_B resolves to index 2, the ID built from
        /// CalcID(ACTION_ATTACK_BOOST_C_B, 1).
        /// </summary>
        private enum BoostComboOrder {
            BoostComoboA01 = 0,
            BoostComoboA02,
            BoostComoboB01,
            BoostComoboFinish,
        }

        /// <summary>
        /// The ID tables mirror the name tables one for one: index i of an ID array belongs to
        /// index i of the name array with the same enum value. GetAnimatonIDsAndNames relies on
        /// this to build its pairs. A name and its ID must therefore be added, removed or reordered
        /// together.
        /// </summary>
        private readonly int[][] id_blade_motions_multiple = new int[System.Enum.GetValues(typeof(MultipleBladeMotionType)).Length][];
        private readonly int[] id_blade_motions_single = new int[System.Enum.GetValues(typeof(SingleBladeMotionType)).Length];
        private readonly int[] id_gun_motions          = new int[System.Enum.GetValues(typeof(GunMotionType)).Length];
        private readonly int[] id_common_motions       = new int[System.Enum.GetValues(typeof(CommonMotionType)).Length];

        #endregion

        #endregion
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_blade_type"></param>
        /// <param name="_gun_type"></param>
        public MotionNamesAction(BLADE_TYPE _blade_type, GUN_TYPE _gun_type) {
			//各モーションの再生名をセットする。
			set_motion_names(_blade_type, _gun_type);
		}
        /// <summary>
        /// 再設定
        /// </summary>
        /// <param name="_blade_type"></param>
        /// <param name="_gun_type"></param>
        public void RenewNames(BLADE_TYPE _blade_type, GUN_TYPE _gun_type) {
			//各モーションの再生名をセットする。
			set_motion_names(_blade_type, _gun_type);
		}
		/// <summary>
		/// アニメーション名・IDの設定
		/// </summary>
		/// <param name="_blade_type">ブレードタイプ(引数より決定)</param>
		/// <param name="_gun_type">ガンタイプ(引数より決定)</param>
		private void set_motion_names(BLADE_TYPE _blade_type, GUN_TYPE _gun_type) {
			/* ブレード攻撃系 アニメーション名 取得 */
			set_names_blade_multiple(_blade_type);
			// The four setters write separate tables, so their order does not matter. Each call
			// replaces every entry, which is why the constructor and RenewNames can share this
			// method and RenewNames needs no clearing step first.
			set_names_blade_single(_blade_type);

			/* ガン攻撃系 アニメーション名 取得 */
			set_names_gun(_gun_type);

			/* 共通アクション系 アニメーション名 取得 */
			set_names_common(_blade_type, _gun_type);

		}


        /// <summary>
        /// アニメーションIDと登録名のリストを返します
        /// </summary>
        /// <returns>Animation名とアニメーションIDのペア</returns>
        public AnimationIDandNamesPair GetAnimatonIDsAndNames() {
            // Both lists are filled group by group in the same order, so position k in _names and
            // position k in _ids describe one motion. Example for Short: 5 + 5 + 3 + 3 + 0
            // multi-step entries, then 12 single, 5 gun and 29 common, giving 62 entries in each
            // list. Empty names with ID 0 for unused slots are included, not filtered.
            var _names = new System.Collections.Generic.List<string>();
            var _ids = new System.Collections.Generic.List<int>();

            // 複数パターン動作のブレード
            for (int i = 0; i < blade_motions_multiple.Length; i++) {
                // An inner array may be empty, such as BoostCombo for every type but Hammer, and
                // then adds nothing. The loop walks the slots in MultipleBladeMotionType order.
                _names.AddRange(blade_motions_multiple[i]);
                // Uses the same index i as the line above, so each ID array is appended right
                // after its name array and the two lists stay aligned.
                _ids.AddRange(id_blade_motions_multiple[i]);
            }

            // 単発動作ブレードのアニメーション名
            _names.AddRange(blade_motions_single);
            _ids.AddRange(id_blade_motions_single);

            // ガン攻撃アニメーション
            _names.AddRange(gun_motions);
            _ids.AddRange(id_gun_motions);

            // 共通アニメーション
            _names.AddRange(common_motions);
            _ids.AddRange(id_common_motions);

            // Fresh lists are built on every call, and RenewNames does not touch them. A result
            // taken before RenewNames keeps the earlier blade and gun names and IDs.
            return new AnimationIDandNamesPair(_names, _ids);
        }

        #region モーションID取得

        /// <summary>
        /// 引数で渡されたActCtrlInfoからアクションのSeqID を取得する。
        /// </summary>
        /// <param name="_info">アクション情報</param>
        public int GetMotionID(ActCtrlInfo _info, GameParameter.ArmsModeType _arms_mode) {
			// Dispatches on currAction only. The helpers then read whichever ActCtrlInfo field the
			// action needs (motionNo, isBoosted, inputDirection, guardPart, eatPart or chargePart)
			// or the arms mode. id starts at 0 and stays 0 for any action without a case, so 0 is
			// the result whenever no lookup is made.
			int id = 0;
			switch (_info.currAction) {
            case ACTIONS.ACTION_ATTACK_SUCCESIVE_A:
            case ACTIONS.ACTION_ATTACK_SUCCESIVE_B:
            case ACTIONS.ACTION_ATTACK_AIR_SUCCESIVE_A:
            case ACTIONS.ACTION_ATTACK_AIR_SUCCESIVE_B:
            case ACTIONS.ACTION_ATTACK_BOOST_C_A:
            case ACTIONS.ACTION_ATTACK_BOOST_C_B:
            case ACTIONS.ACTION_ATTACK_BOOST_C_FINISH:
                // All seven combo and boost actions go to one helper, because get_combo_id decides
                // between boost and normal from isBoosted, not from the action alone.
                id = get_combo_id(_info);
                break;
            case ACTIONS.ACTION_GRAPPLE:
            case ACTIONS.ACTION_PIERCE:
                // Both actions are resolved by arms mode rather than by action. BLADE returns the
                // blade unique ID, built from ACTION_GRAPPLE, and GUN returns the gun unique ID,
                // built from ACTION_PIERCE.
                id = get_unique_id(_arms_mode);
                break;
            case ACTIONS.ACTION_ATTACK_STEP_A:
            case ACTIONS.ACTION_ATTACK_STEP_B:
                // Both step attacks read a single blade slot chosen by the action, with no step
                // number involved.
                id = get_step_combo_id(_info);
                break;
            case ACTIONS.ACTION_MOVE_STEP_AVOID_GROUND:
                // Step avoid reads the DodgeBlade slots and rolling avoid reads the DodgeGun
                // slots. Both choose the direction from inputDirection.
                id = get_step_avoidance_id(_info);
                break;
            case ACTIONS.ACTION_MOVE_ROLLING_AVOID_GROUND:
                id = get_rolling_avoidance_id(_info);
                break;
            case ACTIONS.ACTION_MOVE_STEP_AIR:
                // The air step slot is filled only for Short, so other blade types get 0 here.
                id = get_air_step_id();
                break;
            case ACTIONS.ACTION_CHANGE_WEAPON_AIR:
                // BLADE mode selects the blade-to-gun slot and GUN mode the gun-to-blade slot. The
                // Move variant below uses the same split on separate slots.
                id = get_change_id(_arms_mode);
                break;
            case ACTIONS.ACTION_CHANGE_WEAPON_MOVE:
                id = get_change_move_id(_arms_mode);
                break;
            case ACTIONS.ACTION_MOVE_GUARD_GROUND:
            case ACTIONS.ACTION_MOVE_GUARD_AIR:
                // Ground and air guard share one helper, which uses guardPart for the phase and
                // currAction for ground versus air.
                id = get_guard_id(_info);
                break;
            case ACTIONS.ACTION_PREDATOR_CHARGE:
            case ACTIONS.ACTION_PREDATOR_COMBO:
                // Both predator actions share one helper, and eatPart alone decides between the
                // charge-eat and combo-eat slots.
                id = get_eat_id(_info);
                break;
            case ACTIONS.ACTION_ATTACK_CHARGE:
                // The charge phase comes from chargePart. Only Buster stores non-zero IDs for
                // these slots.
                id = get_charge_attack_id(_info);
                break;
            case ACTIONS.ACTION_GUN_SHOT:
                // For Assault and ShotGun the shot slot holds ID 0, so ACTION_GUN_SHOT returns 0
                // for those gun types.
                id = get_gun_shot_id();
                break;
            case ACTIONS.ACTION_GUN_SHOT_OBJECTIVE:
                id = get_gun_aragami_shot_id();
                break;
            case ACTIONS.ACTION_GUN_SHOT_PASS:
                // Pass shot returns a non-zero slot only when chargePart is Attack. Any other part
                // gives 0.
                id = get_pass_shot_id(_info);
                break;
            case ACTIONS.ACTION_GUN_SHOT_AIR:
                id = get_gun_air_shot_id();
                break;
            case ACTIONS.ACTION_MOVE_BLADE_BACK_FLIP:
            case ACTIONS.ACTION_MOVE_BLADE_BACK_FLIP_LANDING:
				break;
            case ACTIONS.ACTION_MOVE_BLADE_IMPULSE_STAB: 
                // Only Long stores an impulse edge ID, so other blade types get 0 from this slot.
                id = get_impulse_edge_id();
				break;
			}
			return id;
		}

        #region Action Type毎モーションID取得

        /// <summary>
        /// 複合:コンボ系のモーションIDを取得する。             
        /// 地上通常、地上ブースト茎、空中通常、空中ブースト系
        /// </summary>
        /// <param name="_info"></param>
        /// <returns>モーションID</returns>
        private int get_combo_id(ActCtrlInfo _info) {
            // Chooses a slot (_motion_num) and a position inside it (_motion_count). Boosted
            // actions all go to the BoostCombo slot with a BoostComboOrder position. Normal
            // actions map to one of the four combo slots with position motionNo - 1, so motionNo
            // is read as 1-based.
            int _motion_num = 0;
            int _motion_count = 0;

            // isBoosted takes priority over the action: a boosted ACTION_ATTACK_SUCCESIVE_A is
            // read like ACTION_ATTACK_BOOST_C_A, and the B pair is read the same way.
            if (_info.isBoosted == true) {
                _motion_num = (int)MultipleBladeMotionType.BoostCombo;
                switch (_info.currAction) {
                    case ACTIONS.ACTION_ATTACK_BOOST_C_A:
                    // Within A, motionNo 1 selects A01 (index 0), and any other motionNo,
                    // including 0 or 5, selects A02 (index 1). The boost slot therefore offers
                    // only two A steps.
                    case ACTIONS.ACTION_ATTACK_SUCCESIVE_A:
                        /* 上位権限:A型 */
                        _motion_count = (_info.motionNo == 1 ? (int)BoostComboOrder.BoostComoboA01 : (int)BoostComboOrder.BoostComoboA02);
                        break;
                    case ACTIONS.ACTION_ATTACK_BOOST_C_B:
                    case ACTIONS.ACTION_ATTACK_SUCCESIVE_B:
                        /* 上位権限:B型 */
                        _motion_count = (int)BoostComboOrder.BoostComoboB01;
                        break;
                    // The finish action maps to index 3 whatever motionNo is.
                    case ACTIONS.ACTION_ATTACK_BOOST_C_FINISH:
                        /* 上位権限:フィニッシュ */
                        _motion_count = (int)BoostComboOrder.BoostComoboFinish;
                        break;
                }
            } else {
                // The non-boosted path picks the slot from the action and takes the position from
                // motionNo alone.
                switch (_info.currAction) {
                    case ACTIONS.ACTION_ATTACK_SUCCESIVE_A:
                        /*通常 : A */
                        _motion_num = (int)MultipleBladeMotionType.ComboA;
                        break;
                    case ACTIONS.ACTION_ATTACK_SUCCESIVE_B:
                        /* 通常 : B */
                        _motion_num = (int)MultipleBladeMotionType.ComboB;
                        break;
                    case ACTIONS.ACTION_ATTACK_AIR_SUCCESIVE_A:
                        /* 空中 : A */
                        _motion_num = (int)MultipleBladeMotionType.AirComboA;
                        break;
                    case ACTIONS.ACTION_ATTACK_AIR_SUCCESIVE_B:
                        /* 空中 : B */
                        _motion_num = (int)MultipleBladeMotionType.AirComboB;
                        break;
                }
                // motionNo 1 becomes index 0. Example: Short with ACTION_ATTACK_SUCCESIVE_B and
                // motionNo 4 gives slot ComboB, index 3, the ID from
                // CalcID(ACTION_ATTACK_SUCCESIVE_B, 4). A motionNo of 0 gives -1, which the bounds
                // check below turns into a result of 0.
                _motion_count = _info.motionNo - 1;
            }

            int id = 0; // id: Base
            // Checks both indices, so an empty slot or a motionNo past the last step returns 0
            // instead of throwing. An empty slot arises for a blade type without that group, or
            // for BoostCombo on anything but Hammer. Example: Buster air combo A has one entry, so
            // motionNo 2 gives index 1, fails the check and yields 0.
            if (0 <= _motion_num && _motion_num < blade_motions_multiple.Length
                && 0 <= _motion_count && _motion_count < blade_motions_multiple[_motion_num].Length) {
                id = id_blade_motions_multiple[_motion_num][_motion_count];
            }

            return id;
        }
        /// <summary>
        /// 複合:引きちぎり(Short,Hammer,Lond,Spear), 喰い
        /// パージ(Buster)モーションIDを取得する。
        /// </summary>
        /// <param name="_arms_type">換装モード</param>
        /// <returns>モーションID</returns>
        private int get_unique_id(GameParameter.ArmsModeType _arms_type) {
            // Arms modes other than BLADE and GUN fall through to 0. In the blade branch, Spear
            // stores no unique ID, so it gets 0 as well.
            switch (_arms_type) {
                case GameParameter.ArmsModeType.BLADE: 
                    return id_blade_motions_single[(int)SingleBladeMotionType.BladeUnique];
                case GameParameter.ArmsModeType.GUN: 
                    return id_gun_motions[(int)GunMotionType.GunUnique];
            }
            return 0;
        }
        /// <summary>
        /// ステップコンボ系 モーションIDを取得する。
        /// </summary>
        /// <param name="_info"></param>
        /// <returns>モーションID</returns>
        private int get_step_combo_id(ActCtrlInfo _info) {
            // Any action other than the two step attacks keeps _motion_num at 0, which is StepA.
            // Each of the five blade types handled in set_names_blade_single stores both step IDs
            // with CalcID step 1. The result therefore depends on A versus B and on the action
            // used to build it.
            int _motion_num = 0;
            switch (_info.currAction) {
                case ACTIONS.ACTION_ATTACK_STEP_A:
                    /* ステップA */
                    _motion_num = (int)SingleBladeMotionType.StepA;
                    break;
                case ACTIONS.ACTION_ATTACK_STEP_B:
                    /* ステップB */
                    _motion_num = (int)SingleBladeMotionType.StepB;
                    break;
            }

            return id_blade_motions_single[_motion_num];
        }
        /// <summary>
        /// ステップ回避系 モーションIDを取得する。
        /// </summary>
        /// <param name="_info"></param>
        /// <returns>モーションID</returns>
        private int get_step_avoidance_id(ActCtrlInfo _info) {
            // ただのステップ回避派生の場合(移動無)、方向ニュートラルか前方向分岐
            int _motion_count = 0;
            // Neutral is grouped with Forward, so no input still plays the forward dodge. A
            // direction not listed keeps index 0, which is also DodgeBladeForward. Example:
            // Backward gives index 1, whose ID comes from CalcID(ACTION_MOVE_STEP_AVOID_GROUND,
            // 2).
            switch (_info.inputDirection) {
                case MOVE_DIRECTION.Neutral:    // Neutral は MoveProcessで廃棄されているらしいので。
                case MOVE_DIRECTION.Forward:    // Forward
                    _motion_count = (int)CommonMotionType.DodgeBladeForward;
                    break;
                case MOVE_DIRECTION.Backward:   // Backward
                    _motion_count = (int)CommonMotionType.DodgeBladeBackward;
                    break;
                case MOVE_DIRECTION.Right:      // Right
                    _motion_count = (int)CommonMotionType.DodgeBladeRight;
                    break;
                case MOVE_DIRECTION.Left:       // Left
                    _motion_count = (int)CommonMotionType.DodgeBladeLeft;
                    break;
            }
            return id_common_motions[_motion_count];

        }
        /// <summary>
        /// ローリング回避系 モーションIDを取得する。
        /// </summary>
        /// <param name="_info"></param>
        /// <returns>モーションID</returns>
        private int get_rolling_avoidance_id(ActCtrlInfo _info) {
            // ローリング回避
            int _motion_count = 0;
            // Uses the same direction mapping as get_step_avoidance_id but reads the DodgeGun
            // slots. Their IDs come from ACTION_MOVE_ROLLING_AVOID_GROUND with steps 1 to 4 for
            // forward, backward, right and left.
            switch (_info.inputDirection) {
                case MOVE_DIRECTION.Neutral:    // Neutral は MoveProcessで廃棄されているらしいので。
                case MOVE_DIRECTION.Forward:    // Forward
                    _motion_count = (int)CommonMotionType.DodgeGunForward;
                    break;
                case MOVE_DIRECTION.Backward:   // Backward
                    _motion_count = (int)CommonMotionType.DodgeGunBackward;
                    break;
                case MOVE_DIRECTION.Right:      // Right
                    _motion_count = (int)CommonMotionType.DodgeGunRight;
                    break;
                case MOVE_DIRECTION.Left:       // Left
                    _motion_count = (int)CommonMotionType.DodgeGunLeft;
                    break;
            }
            return id_common_motions[_motion_count];
        }
        /// <summary>
        /// エアーステップ系 モーションIDを取得する。
        /// </summary>
        /// <returns>モーションID</returns>
        private int get_air_step_id() {
            // Only Short stores an air step ID; for other blade types this slot holds 0.
            return id_blade_motions_single[(int)SingleBladeMotionType.AirStep];
        }
        /// <summary>
        /// 換装 × 空中  モーションIDを取得する。
        /// </summary>
        /// <param name="_arms_type">換装モード</param>
        /// <returns>モーションID</returns>
        private int get_change_id(GameParameter.ArmsModeType _arms_type) {
            int _motion_count = 0;
            // BLADE selects ChangeBladeToGun, built from CalcID(ACTION_CHANGE_WEAPON_AIR, 0), and
            // GUN selects ChangeGunToBlade, built with step 1.
            switch (_arms_type) {
                case GameParameter.ArmsModeType.BLADE:       // 換装:ブレードモード
                    _motion_count = (int)CommonMotionType.ChangeBladeToGun;
                    break;
                case GameParameter.ArmsModeType.GUN:         // 換装:ガンモード
                    _motion_count = (int)CommonMotionType.ChangeGunToBlade;
                    break;
            }
            return id_common_motions[_motion_count];
        }
        /// <summary>
		/// 換装 × 移動  モーションIDを取得する。
        /// </summary>
        /// <param name="_arms_type">換装モード</param>
        /// <returns>モーションID</returns>
        private int get_change_move_id(GameParameter.ArmsModeType _arms_type) {
            int _motion_count = 0;
            // Same split as get_change_id, but on the Move slots, whose IDs use
            // ACTION_CHANGE_WEAPON_MOVE with steps 0 and 1.
            switch (_arms_type) {
                case GameParameter.ArmsModeType.BLADE:       // 換装（移動中）:ブレードモード
                    _motion_count = (int)CommonMotionType.ChangeMoveBladeToGun;
                    break;
                case GameParameter.ArmsModeType.GUN:         // 換装（移動中）:(PC_003で)ガンモード
                    _motion_count = (int)CommonMotionType.ChangeMoveGunToBlade;
                    break;
            }
            return id_common_motions[_motion_count];
        }
        /// <summary>
		/// ガード分類:各タイプ KnockBack,Loop,Close  モーションIDを取得する。
        /// </summary>
        /// <param name="_info"></param>
        /// <returns>モーションID</returns>
        private int get_guard_id(ActCtrlInfo _info) {
            int _motion_count = 0;
            // Landing is checked before the switch and ignores currAction, so a landing part on
            // either guard action returns the air-guard landing ID.
            if (_info.guardPart == GUARD_PART.Landing) {
                return id_common_motions[(int)CommonMotionType.AirGuardLanding];
            }
            switch (_info.guardPart) {
                case GUARD_PART.Open:
                    // Each part picks the ground slot only when currAction is
                    // ACTION_MOVE_GUARD_GROUND. Any other action, which from GetMotionID can only
                    // be ACTION_MOVE_GUARD_AIR, takes the air slot.
                    _motion_count = (_info.currAction == ACTIONS.ACTION_MOVE_GUARD_GROUND ? (int)CommonMotionType.GuardOpen : (int)CommonMotionType.AirGuardOpen);
                    break;
                case GUARD_PART.Loop:
                    _motion_count = (_info.currAction == ACTIONS.ACTION_MOVE_GUARD_GROUND ? (int)CommonMotionType.GuardLoop : (int)CommonMotionType.AirGuardLoop);
                    break;
                case GUARD_PART.Close:
                    _motion_count = (_info.currAction == ACTIONS.ACTION_MOVE_GUARD_GROUND ? (int)CommonMotionType.GuardClose : (int)CommonMotionType.AirGuardClose);
                    break;
                case GUARD_PART.KnockBack:
                    // The big/small choice matters only on the ground; in the air, both branches
                    // give the single AirGuardKnockBack ID. On the ground, big uses CalcID step 32
                    // and small uses step 31, assigned in set_names_common.
                    if (_info.isGuardBigKnockback) {
                        _motion_count = (_info.currAction == ACTIONS.ACTION_MOVE_GUARD_GROUND ? (int)CommonMotionType.GuardKnockBackBig : (int)CommonMotionType.AirGuardKnockBack);
                    } else {
                        _motion_count = (_info.currAction == ACTIONS.ACTION_MOVE_GUARD_GROUND ? (int)CommonMotionType.GuardKnockBackSmall : (int)CommonMotionType.AirGuardKnockBack);
                    }
                    break;
            }
            return id_common_motions[_motion_count];
        }
        /// <summary>
		/// 捕食分類:各タイプ　通常Combo,チャージ  モーションIDを取得する。
        /// </summary>
        /// <param name="_info"></param>
        /// <returns>モーションID</returns>
        private int get_eat_id(ActCtrlInfo _info) {
            int _motion_count = 0;
            // Charge-eat parts map to the four slots from EatCharge to EatAttackHitDamaged, and
            // combo-eat parts map to the three ComboEat slots. currAction is not read here, so the
            // part alone decides which family is used.
            switch (_info.eatPart) {
                case EAT_PART.Charge:
                    _motion_count = (int)CommonMotionType.EatCharge;
                    break;
                case EAT_PART.ChargeBite:
                    _motion_count = (int)CommonMotionType.EatAttack;
                    break;
                case EAT_PART.ChargeBiteHit:
                    _motion_count = (int)CommonMotionType.EatAttackHit;
                    break;
                case EAT_PART.ChargeBiteHitDamaged:
                    _motion_count = (int)CommonMotionType.EatAttackHitDamaged;
                    break;
                case EAT_PART.ComboBite:
                    _motion_count = (int)CommonMotionType.ComboEatAttack;
                    break;
                case EAT_PART.ComboBiteHit:
                    _motion_count = (int)CommonMotionType.ComboEatAttackHit;
                    break;
                case EAT_PART.ComboBiteHitDamaged:
                    _motion_count = (int)CommonMotionType.ComboEatAttackHitDamaged;
                    break;
            }
            return id_common_motions[_motion_count];
        }
        /// <summary>
        /// チャージ攻撃系 モーションIDを取得する。
        /// </summary>
        /// <param name="_info"></param>
        /// <returns>モーションID</returns>
        private int get_charge_attack_id(ActCtrlInfo _info) {
            int _motion_num = 0;
            // Only Buster fills these three slots, so every other blade type gets 0 here. Example
            // for Buster: ChargeLoop gives the ID from CalcID(ACTION_ATTACK_CHARGE, 2).
            switch (_info.chargePart) {
                case CHARGE_PART.ChargeStart:
                    _motion_num = (int)SingleBladeMotionType.ChargeAttackBegin;
                    break;
                case CHARGE_PART.ChargeLoop:
                    _motion_num = (int)SingleBladeMotionType.ChargeAttackLoop;
                    break;
                case CHARGE_PART.Attack:
                    _motion_num = (int)SingleBladeMotionType.ChargeAttackEnd;
                    break;
            }
            return id_blade_motions_single[_motion_num];
        }
        /// <summary>
        /// ショット系 モーションIDを取得する。
        /// </summary>
        /// <returns>モーションID</returns>
        private int get_gun_shot_id() {
            return id_gun_motions[(int)GunMotionType.Shot];
        }

        /// <summary>
        /// 空中ショットモーションを取得する。
        /// </summary>
        /// <returns>モーションID</returns>
        private int get_gun_air_shot_id() {
            // The air shot ID is the same for every gun type: CalcID(ACTION_GUN_SHOT_AIR, 0).
            return id_gun_motions[(int)GunMotionType.AirShot];
        }
        /// <summary>
        /// アラガミショットモーションを取得する。
        /// </summary>
        /// <returns>モーションID</returns>
        private int get_gun_aragami_shot_id() {
            // The aragami shot ID is likewise the same for every gun type:
            // CalcID(ACTION_GUN_SHOT_OBJECTIVE, 0).
            return id_gun_motions[(int)GunMotionType.AragamiShot];
        }

        /// <summary>
        /// パスショットモーションを取得する。
        /// </summary>
        /// <returns>モーションID</returns>
        private int get_pass_shot_id(ActCtrlInfo _info) {
            // Only the Attack part returns the pass shot ID, which is the same for every gun type.
            switch (_info.chargePart) {
                case CHARGE_PART.Attack:
                    return id_gun_motions[(int)GunMotionType.PassShot];
            }
            return 0;
        }

        /// <summary>
        /// インパルスエッジ系 モーションIDを取得する。
        /// </summary>
        /// <returns>モーションID</returns>
        private int get_impulse_edge_id() {
            return id_blade_motions_single[(int)SingleBladeMotionType.ImpulseEdge];
        }

        #endregion

        #endregion // モーションID取得
    
        #region アニメーション名・ID設定
        /// <summary>
        /// ブレードモーション名・ID設定:ブレード複数種類動作
        /// </summary>
        /// <param name="_blade_type"></param>
        private void set_names_blade_multiple(BLADE_TYPE _blade_type) {
            // Every local starts as an empty array. A blade type without a branch, or a group a
            // branch skips, therefore leaves a zero-length slot rather than null, which both
            // get_combo_id and GetAnimatonIDsAndNames depend on.
            string[] names_combo_A = new string[0];
            string[] names_combo_B = new string[0];
            string[] names_air_combo_A = new string[0];
            string[] names_air_combo_B = new string[0];
            string[] names_boost_combo = new string[0];
            int[] ids_combo_A = new int[0];
            int[] ids_combo_B = new int[0];
            int[] ids_air_combo_A = new int[0];
            int[] ids_air_combo_B = new int[0];
            int[] ids_boost_combo = new int[0];

            /*--- Short ---*/
            if (_blade_type == BLADE_TYPE.Short) {
                /* 通常コンボA */
                names_combo_A = new string[]{
                    NamesConstants.BladeComboAShort01,
                    NamesConstants.BladeComboAShort02,
                    NamesConstants.BladeComboAShort03,
                    NamesConstants.BladeComboAShort04,
                    NamesConstants.BladeComboAShort05,
                };
                // The ID at index i is built with step i + 1, which is the motionNo that
                // get_combo_id turns back into index i. Each ID array must list the same count and
                // order as the name array above it.
                ids_combo_A = new int[]{
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_SUCCESIVE_A, 1), 
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_SUCCESIVE_A, 2), 
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_SUCCESIVE_A, 3), 
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_SUCCESIVE_A, 4), 
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_SUCCESIVE_A, 5),
                };

                /* 通常コンボB */
                names_combo_B = new string[]{
                    NamesConstants.BladeComboBShort01,
                    NamesConstants.BladeComboBShort02,
                    NamesConstants.BladeComboBShort03,
                    NamesConstants.BladeComboBShort04,
                    NamesConstants.BladeComboBShort05,
                };
                ids_combo_B = new int[]{
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_SUCCESIVE_B, 1), 
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_SUCCESIVE_B , 2), 
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_SUCCESIVE_B , 3), 
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_SUCCESIVE_B , 4), 
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_SUCCESIVE_B , 5),
                };

                /* 空中通常コンボA */
                names_air_combo_A = new string[]{
                    NamesConstants.BladeAirComboAShort01,
                    NamesConstants.BladeAirComboAShort02,
                    NamesConstants.BladeAirComboAShort03,
                };
                ids_air_combo_A = new int[]{
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_AIR_SUCCESIVE_A, 1), 
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_AIR_SUCCESIVE_A , 2), 
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_AIR_SUCCESIVE_A , 3), 
                };

                /* 空中通常コンボB */
                names_air_combo_B = new string[]{
                    NamesConstants.BladeAirComboBShort01,
                    NamesConstants.BladeAirComboBShort02,
                    NamesConstants.BladeAirComboBShort03,
                };
                ids_air_combo_B = new int[]{
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_AIR_SUCCESIVE_B, 1),
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_AIR_SUCCESIVE_B, 2),
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_AIR_SUCCESIVE_B, 3),
                };
            }
            /*--- Buster ---*/
            else if (_blade_type == BLADE_TYPE.Buster) {
                /* 通常コンボA */
                names_combo_A = new string[]{
                    NamesConstants.BladeComboABuster01,
                    NamesConstants.BladeComboABuster02,
                    NamesConstants.BladeComboABuster03,
                };
                ids_combo_A = new int[]{
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_SUCCESIVE_A, 1),
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_SUCCESIVE_A, 2),
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_SUCCESIVE_A, 3),
                };

                /* 通常コンボB */
                names_combo_B = new string[]{
                    NamesConstants.BladeComboBBuster01,
                    NamesConstants.BladeComboBBuster02,
                    NamesConstants.BladeComboBBuster03,
                };
                ids_combo_B = new int[]{
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_SUCCESIVE_B, 1),
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_SUCCESIVE_B, 2),
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_SUCCESIVE_B, 3),
                };

                /* 空中通常コンボA */
                names_air_combo_A = new string[]{
                    NamesConstants.BladeAirComboABuster01,
                };
                // A single-entry array follows the same indexing rules, so only motionNo 1 finds
                // an ID here.
                ids_air_combo_A = new int[]{
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_AIR_SUCCESIVE_A, 1),
                };

                /* 空中通常コンボB */
                names_air_combo_B = new string[]{
                    NamesConstants.BladeAirComboBBuster01,
                    NamesConstants.BladeAirComboBBuster02,
                    NamesConstants.BladeAirComboBBuster03,
                };
                ids_air_combo_B = new int[]{
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_AIR_SUCCESIVE_B, 1),
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_AIR_SUCCESIVE_B, 2),
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_AIR_SUCCESIVE_B, 3),
                };
            }
            /*--- Hammer ---*/
            else if (_blade_type == BLADE_TYPE.Hammer) {
                /* 通常コンボA */
                names_combo_A = new string[]{
                    NamesConstants.BladeComboAHammer01,
                    NamesConstants.BladeComboAHammer02,
                    NamesConstants.BladeComboAHammer03,
                };
                ids_combo_A = new int[]{
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_SUCCESIVE_A, 1),
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_SUCCESIVE_A, 2),
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_SUCCESIVE_A, 3),
                };

                /* 通常コンボB */
                names_combo_B = new string[]{
                    NamesConstants.BladeComboBHammer01,
                    NamesConstants.BladeComboBHammer02,
                    NamesConstants.BladeComboBHammer03,
                };
                ids_combo_B = new int[]{
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_SUCCESIVE_B, 1),
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_SUCCESIVE_B, 2),
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_SUCCESIVE_B, 3),
                };

                /* 空中通常コンボA */
                names_air_combo_A = new string[]{
                    NamesConstants.BladeAirComboAHammer01,
                };
                ids_air_combo_A = new int[]{
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_AIR_SUCCESIVE_A, 1),
                };

                /* 空中通常コンボB */
                names_air_combo_B = new string[]{
                    NamesConstants.BladeAirComboBHammer01,
                    NamesConstants.BladeAirComboBHammer02,
                    NamesConstants.BladeAirComboBHammer03,
                };
                ids_air_combo_B = new int[]{
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_AIR_SUCCESIVE_B, 1),
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_AIR_SUCCESIVE_B, 2),
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_AIR_SUCCESIVE_B, 3),
                };

                /* ハンマー特殊(ブースト) */
                names_boost_combo = new string[] {
                    NamesConstants.BladeBoostComboAHammer01,
                    NamesConstants.BladeBoostComboAHammer02,
                    NamesConstants.BladeBoostComboBHammer01,
                    NamesConstants.BladeBoostComboFinishHammer,
                };
                // Steps restart at 1 for each boost action: A uses 1 and 2, while B and Finish use
                // 1. This matches get_combo_id, which picks BoostComboOrder positions rather than
                // using motionNo - 1.
                ids_boost_combo = new int[] {
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_BOOST_C_A     , 1),
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_BOOST_C_A     , 2),
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_BOOST_C_B     , 1),
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_BOOST_C_FINISH, 1),
                };
            }/*--- Long ---*/
            else if (_blade_type == BLADE_TYPE.Long) {
                /* 通常コンボA */
                names_combo_A = new string[]{
                    NamesConstants.BladeComboALong01,
                    NamesConstants.BladeComboALong02,
                    NamesConstants.BladeComboALong03,
                    NamesConstants.BladeComboALong04,
                };
                ids_combo_A = new int[]{
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_SUCCESIVE_A, 1),
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_SUCCESIVE_A, 2),
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_SUCCESIVE_A, 3),
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_SUCCESIVE_A, 4),
                };

                /* 通常コンボB */
                names_combo_B = new string[]{
                    NamesConstants.BladeComboBLong01,
                    NamesConstants.BladeComboBLong02,
                    NamesConstants.BladeComboBLong03,
                    NamesConstants.BladeComboBLong04,
                };
                ids_combo_B = new int[]{
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_SUCCESIVE_B, 1),
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_SUCCESIVE_B, 2),
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_SUCCESIVE_B, 3),
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_SUCCESIVE_B, 4),
                };

                /* 空中通常コンボA */
                names_air_combo_A = new string[]{
                    NamesConstants.BladeAirComboALong01,
                    NamesConstants.BladeAirComboALong02,
                };
                ids_air_combo_A = new int[]{
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_AIR_SUCCESIVE_A, 1),
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_AIR_SUCCESIVE_A, 2),
               };

                /* 空中通常コンボB */
                names_air_combo_B = new string[]{
                    NamesConstants.BladeAirComboBLong01,
                    NamesConstants.BladeAirComboBLong02,
                    NamesConstants.BladeAirComboBLong03,
                };
                ids_air_combo_B = new int[]{
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_AIR_SUCCESIVE_B, 1),
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_AIR_SUCCESIVE_B, 2),
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_AIR_SUCCESIVE_B, 3),
                };
            }/*--- Spear ---*/
            else if (_blade_type == BLADE_TYPE.Spear) {
                /* 通常コンボA */
                names_combo_A = new string[]{
                    NamesConstants.BladeComboASpear01,
                    NamesConstants.BladeComboASpear02,
                    NamesConstants.BladeComboASpear03,
                    NamesConstants.BladeComboASpear04,
                };
                ids_combo_A = new int[]{
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_SUCCESIVE_A, 1),
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_SUCCESIVE_A, 2),
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_SUCCESIVE_A, 3),
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_SUCCESIVE_A, 4),
                };
                
                /* 通常コンボB */
                names_combo_B = new string[]{
                    NamesConstants.BladeComboBSpear01,
                    NamesConstants.BladeComboBSpear02,
                    NamesConstants.BladeComboBSpear03,
                    NamesConstants.BladeComboBSpear04,
                };
                ids_combo_B = new int[]{
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_SUCCESIVE_B, 1),
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_SUCCESIVE_B, 2),
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_SUCCESIVE_B, 3),
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_SUCCESIVE_B, 4),
                };

                /* 空中通常コンボA */
                names_air_combo_A = new string[]{
                    NamesConstants.BladeAirComboASpear01,
                    NamesConstants.BladeAirComboASpear02,
                };
                ids_air_combo_A = new int[]{
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_AIR_SUCCESIVE_A, 1),
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_AIR_SUCCESIVE_A, 2),
                };

                /* 空中通常コンボB */
                names_air_combo_B = new string[]{
                    NamesConstants.BladeAirComboBSpear01,
                    NamesConstants.BladeAirComboBSpear02,
                    NamesConstants.BladeAirComboBSpear03,
                };
                ids_air_combo_B = new int[]{
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_AIR_SUCCESIVE_B, 1),
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_AIR_SUCCESIVE_B, 2),
                    MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_AIR_SUCCESIVE_B, 3),
                };
            }
            /* アニメーション名・ID設定 */
            blade_motions_multiple[(int)MultipleBladeMotionType.ComboA] = names_combo_A;
            // Every slot is replaced with the newly built arrays on each call, including empty
            // ones. Switching from Hammer to another type therefore clears the boost combo.
            blade_motions_multiple[(int)MultipleBladeMotionType.ComboB] = names_combo_B;
            blade_motions_multiple[(int)MultipleBladeMotionType.AirComboA] = names_air_combo_A;
            blade_motions_multiple[(int)MultipleBladeMotionType.AirComboB] = names_air_combo_B;
            blade_motions_multiple[(int)MultipleBladeMotionType.BoostCombo] = names_boost_combo;

            // The ID slots are assigned alongside the names, keeping each name array paired with
            // its ID array under the same enum index.
            id_blade_motions_multiple[(int)MultipleBladeMotionType.ComboA] = ids_combo_A;
            id_blade_motions_multiple[(int)MultipleBladeMotionType.ComboB] = ids_combo_B;
            id_blade_motions_multiple[(int)MultipleBladeMotionType.AirComboA] = ids_air_combo_A;
            id_blade_motions_multiple[(int)MultipleBladeMotionType.AirComboB] = ids_air_combo_B;
            id_blade_motions_multiple[(int)MultipleBladeMotionType.BoostCombo] = ids_boost_combo;
        }
        /// <summary>
        /// ブレードモーション名・ID設定:ブレード単発系
        /// </summary>
        /// <param name="_blade_type"></param>
        private void set_names_blade_single(BLADE_TYPE _blade_type) {
			// Defaults are string.Empty and 0. Each blade case overwrites only the motions that
			// type has, and every slot is written afterwards, so unused slots end up empty and 0
			// rather than keeping the previous blade type's values. A blade type outside the
			// switch gets empty names and 0 for all twelve slots.
			string name_step_A = string.Empty;
			string name_step_B = string.Empty;
			string name_unique = string.Empty;
			string name_charge_attack_A = string.Empty;
			string name_charge_attack_B = string.Empty;
			string name_charge_attack_C = string.Empty;
			string name_air_step = string.Empty;
			string name_impluse_edge = string.Empty;
			string name_backflip = string.Empty;
			string name_backflip_landing = string.Empty;
			string name_spear_charge = string.Empty;
			string name_spear_move = string.Empty;
			int id_step_A = 0;
			int id_step_B = 0;
			int id_unique =0;
			int id_charge_attack_A = 0;
			int id_charge_attack_B = 0;
			int id_charge_attack_C = 0;
			int id_air_step = 0;
			int id_impluse_edge = 0;
			int id_backflip = 0;
			int id_backflip_landing = 0;
			int id_spear_charge = 0;
			int id_spear_move = 0;
			switch (_blade_type) {
			case BLADE_TYPE.Short:
				// step start
				name_step_A = NamesConstants.BladeStepComboAShort ;
                // Step attacks use CalcID step 1 for both A and B in every blade case. A and B
                // differ only by the action passed.
                id_step_A = MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_STEP_A, 1);
				name_step_B = NamesConstants.BladeStepComboBShort ;
                id_step_B = MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_STEP_B, 1);
                // step end
                name_unique = NamesConstants.BladeUniqueShort ;
                // Short, Buster and Hammer build the unique ID from ACTION_GRAPPLE with step 1.
                id_unique = MotionNamesUtility.CalcID(ACTIONS.ACTION_GRAPPLE, 1);
				name_air_step = NamesConstants.BladeAirStepShort ;
                id_air_step = MotionNamesUtility.CalcID(ACTIONS.ACTION_MOVE_STEP_AIR, 1);
				break;
			case BLADE_TYPE.Buster:
				// step start
				name_step_A = NamesConstants.BladeStepComboABuster ;
                id_step_A = MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_STEP_A, 1);
				name_step_B = NamesConstants.BladeStepComboBBuster ;
                id_step_B = MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_STEP_B, 1);
                // step end
                name_unique = NamesConstants.BladeUniqueBuster ;
                id_unique = MotionNamesUtility.CalcID(ACTIONS.ACTION_GRAPPLE, 1);
                // charge start
                name_charge_attack_A = NamesConstants.BladeChargeAttackBusterBegin ;
                // Charge steps 1, 2 and 3 are stored in begin, loop and end order, which is the
                // order get_charge_attack_id reads them from CHARGE_PART.
                id_charge_attack_A = MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_CHARGE, 1);
                // charge loop
                name_charge_attack_B = NamesConstants.BladeChargeAttackBusterLoop ;
                id_charge_attack_B = MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_CHARGE, 2);
                // charge end
                name_charge_attack_C = NamesConstants.BladeChargeAttackBusterEnd ;
                id_charge_attack_C = MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_CHARGE, 3);
                break;
			case BLADE_TYPE.Hammer:
				// step start
				name_step_A = NamesConstants.BladeStepComboAHammer ;
				id_step_A = MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_STEP_A, 1);
				name_step_B = NamesConstants.BladeStepComboBHammer ;
				id_step_B = MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_STEP_B, 1);
				// step end
				name_unique = NamesConstants.BladeUniqueHammer ;
				id_unique = MotionNamesUtility.CalcID(ACTIONS.ACTION_GRAPPLE, 1);
                break;
			case BLADE_TYPE.Long:
				// step start
				name_step_A = NamesConstants.BladeStepComboALong ;
				id_step_A = MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_STEP_A, 1);
				name_step_B = NamesConstants.BladeStepComboBLong ;
				id_step_B = MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_STEP_B, 1);
				// step end
				name_unique = NamesConstants.BladeUniqueLong ;
				id_unique = MotionNamesUtility.CalcID(ACTIONS.ACTION_GRAPPLE, 0);
                name_impluse_edge = NamesConstants.BladeImpulseEdgeLong;
				// Long is the only case that sets the impulse edge name and ID.
				id_impluse_edge = MotionNamesUtility.CalcID(ACTIONS.ACTION_MOVE_BLADE_IMPULSE_STAB, 1);
				break;
			case BLADE_TYPE.Spear:
				// step start
				name_step_A = NamesConstants.BladeStepComboASpear ;
				// Spear sets only the two step motions. Its unique, charge, air step and impulse
				// edge slots stay empty and 0.
				id_step_A = MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_STEP_A, 1);
				name_step_B = NamesConstants.BladeStepComboBSpear ;
				id_step_B = MotionNamesUtility.CalcID(ACTIONS.ACTION_ATTACK_STEP_B, 1);
				// step end
				break;
			}
			/* アニメーション名・ID設定 */
			blade_motions_single[(int)SingleBladeMotionType.StepA] = name_step_A;
			// Every slot is written, so all of blade_motions_single is refreshed on each call.
			blade_motions_single[(int)SingleBladeMotionType.StepB] = name_step_B;
			blade_motions_single[(int)SingleBladeMotionType.BladeUnique] = name_unique;
			blade_motions_single[(int)SingleBladeMotionType.ChargeAttackBegin] = name_charge_attack_A;
			blade_motions_single[(int)SingleBladeMotionType.ChargeAttackLoop] = name_charge_attack_B;
			blade_motions_single[(int)SingleBladeMotionType.ChargeAttackEnd] = name_charge_attack_C;
			blade_motions_single[(int)SingleBladeMotionType.AirStep] = name_air_step;
			blade_motions_single[(int)SingleBladeMotionType.ImpulseEdge] = name_impluse_edge;
			blade_motions_single[(int)SingleBladeMotionType.Backflip] = name_backflip;
			blade_motions_single[(int)SingleBladeMotionType.BackflipLanding] = name_backflip_landing;
			blade_motions_single[(int)SingleBladeMotionType.SpearCharge] = name_spear_charge;
			blade_motions_single[(int)SingleBladeMotionType.ChargeGlide] = name_spear_move;

			id_blade_motions_single[(int)SingleBladeMotionType.StepA] = id_step_A;
			id_blade_motions_single[(int)SingleBladeMotionType.StepB] = id_step_B;
			id_blade_motions_single[(int)SingleBladeMotionType.BladeUnique] = id_unique;
			id_blade_motions_single[(int)SingleBladeMotionType.ChargeAttackBegin] = id_charge_attack_A;
			id_blade_motions_single[(int)SingleBladeMotionType.ChargeAttackLoop] = id_charge_attack_B;
			id_blade_motions_single[(int)SingleBladeMotionType.ChargeAttackEnd] = id_charge_attack_C;
			id_blade_motions_single[(int)SingleBladeMotionType.AirStep] = id_air_step;
			id_blade_motions_single[(int)SingleBladeMotionType.ImpulseEdge] = id_impluse_edge;
			id_blade_motions_single[(int)SingleBladeMotionType.Backflip] = id_backflip;
			id_blade_motions_single[(int)SingleBladeMotionType.BackflipLanding] = id_backflip_landing;
			id_blade_motions_single[(int)SingleBladeMotionType.SpearCharge] = id_spear_charge;
			id_blade_motions_single[(int)SingleBladeMotionType.ChargeGlide] = id_spear_move;
		}

        /// <summary>
        /// ガンモーション名・ID設定:ガン動作
        /// </summary>
        /// <param name="_gun_type"></param>
        private void set_names_gun(GUN_TYPE _gun_type) {
			string name_shot = string.Empty;
			// The air shot, aragami shot and pass names are set before the switch and are not
			// overridden, so they are the same for every gun type. Only the shot and unique names
			// depend on the gun type.
			string name_air_shot = NamesConstants.GunAirShoot;
			string name_aragami_shot = NamesConstants.GunAragamiShoot;
			string name_gun_unique = string.Empty;
			string name_pass_shot = NamesConstants.GunPassShot;

			// Assault and ShotGun get shot ID 0, matching the empty shot name that the switch
			// leaves for them. Sniper and Bluster get CalcID(ACTION_GUN_SHOT, 0).
			int id_shot = (_gun_type == GUN_TYPE.Assault || _gun_type == GUN_TYPE.ShotGun) ? 0 : MotionNamesUtility.CalcID(ACTIONS.ACTION_GUN_SHOT, 0);
			int id_air_shot = MotionNamesUtility.CalcID(ACTIONS.ACTION_GUN_SHOT_AIR, 0);
			int id_aragami_shot = MotionNamesUtility.CalcID(ACTIONS.ACTION_GUN_SHOT_OBJECTIVE, 0);
			// The unique ID is the same for all gun types; only the name paired with it changes.
			int id_gun_unique = MotionNamesUtility.CalcID(ACTIONS.ACTION_PIERCE, 0);
			int id_pass_shot = MotionNamesUtility.CalcID(ACTIONS.ACTION_GUN_SHOT_PASS, 0);
			switch (_gun_type) {
			case GUN_TYPE.Sniper:
				name_shot = NamesConstants.GunShoot;
				name_gun_unique = NamesConstants.GunUniqueSniper;
				break;
			case GUN_TYPE.Bluster:
				name_shot = NamesConstants.GunShoot;
				name_gun_unique = NamesConstants.GunUniqueBluster;
				break;
			case GUN_TYPE.Assault:
				name_gun_unique = NamesConstants.GunUniqueAssault;
				break;
			case GUN_TYPE.ShotGun:
				name_gun_unique = NamesConstants.GunUniqueShotGun;
				break;
			}

			/* アニメーション名・ID設定 */
			gun_motions[(int)GunMotionType.Shot] = name_shot;
			gun_motions[(int)GunMotionType.AirShot] = name_air_shot;
			gun_motions[(int)GunMotionType.AragamiShot] = name_aragami_shot;
			gun_motions[(int)GunMotionType.GunUnique] = name_gun_unique;
			gun_motions[(int)GunMotionType.PassShot] = name_pass_shot;

			// Each ID is stored at the same GunMotionType index as its name, keeping the pairs
			// aligned.
			id_gun_motions[(int)GunMotionType.Shot] = id_shot;
			id_gun_motions[(int)GunMotionType.AirShot] = id_air_shot;
			id_gun_motions[(int)GunMotionType.AragamiShot] = id_aragami_shot;
			id_gun_motions[(int)GunMotionType.GunUnique] = id_gun_unique;
			id_gun_motions[(int)GunMotionType.PassShot] = id_pass_shot;
		}

        /// <summary>
        /// 共通モーション名・ID設定:共通動作
        /// </summary>
        /// <param name="_blade_type"></param>
        /// <param name="_gun_type"></param>
        private void set_names_common(BLADE_TYPE _blade_type, GUN_TYPE _gun_type) {
			// Names that differ by hand variant start empty and are filled by the blade-type
			// switch. Names shared by all types are set in their declarations. For a blade type
			// the switch leaves blank, such as Scythe, the hand-dependent slots stay empty, while
			// shared names and all IDs are still set.
			string name_dodge_blade_forward = string.Empty;
			string name_dodge_blade_backward = string.Empty;
			string name_dodge_blade_right = string.Empty;
			string name_dodge_blade_left = string.Empty;
			string name_dodge_gun_forward = NamesConstants.CommonDodgeForwardGun;
			string name_dodge_gun_backward = NamesConstants.CommonDodgeBackwardGun;
			string name_dodge_gun_right = NamesConstants.CommonDodgeRightGun;
			string name_dodge_gun_left = NamesConstants.CommonDodgeLeftGun;
			string name_guard_open = string.Empty;
			string name_guard_loop = NamesConstants.CommonGuardLoopShare;
			string name_guard_close = string.Empty;
			string name_guard_kbs = NamesConstants.CommonGuardKnockBackSmall;
			string name_guard_kbb = NamesConstants.CommonGuardKnockBackBig;
			string name_air_guard_open = string.Empty;
			string name_air_guard_loop = NamesConstants.CommonAirGuardLoopShare;
			string name_air_guard_close = string.Empty;
			string name_air_guard_kb = NamesConstants.CommonAirGuardKnockBack;
			string name_air_guard_landing = NamesConstants.CommonAirGuardLandingShare;
			string name_change_blade_to_gun = string.Empty;
			string name_change_gun_to_blade = string.Empty;
			string name_change_move_blade_to_gun = string.Empty;
			string name_change_move_gun_to_blade = string.Empty;
			string name_eat_charge = string.Empty;
			string name_eat_attack = string.Empty;
			string name_eat_attack_hit = string.Empty;
			string name_eat_attack_hit_damaged = string.Empty;
			string name_combo_eat_attack = string.Empty;
			string name_combo_eat_attack_hit = string.Empty;
			string name_combo_eat_attack_hit_damaged = string.Empty;

			// IDs do not depend on blade or gun type. Step avoid and rolling avoid each number
			// their directions 1 to 4 in forward, backward, right, left order, the same order as
			// the dodge members of CommonMotionType.
			int id_dodge_move_foward = MotionNamesUtility.CalcID(ACTIONS.ACTION_MOVE_STEP_AVOID_GROUND, 1);
			int id_dodge_move_backward = MotionNamesUtility.CalcID(ACTIONS.ACTION_MOVE_STEP_AVOID_GROUND, 2);
			int id_dodge_move_right = MotionNamesUtility.CalcID(ACTIONS.ACTION_MOVE_STEP_AVOID_GROUND, 3);
			int id_dodge_move_left = MotionNamesUtility.CalcID(ACTIONS.ACTION_MOVE_STEP_AVOID_GROUND, 4);
			int id_dodge_stand_foward = MotionNamesUtility.CalcID(ACTIONS.ACTION_MOVE_ROLLING_AVOID_GROUND, 1);
			int id_dodge_stand_backward = MotionNamesUtility.CalcID(ACTIONS.ACTION_MOVE_ROLLING_AVOID_GROUND, 2);
			int id_dodge_stand_right = MotionNamesUtility.CalcID(ACTIONS.ACTION_MOVE_ROLLING_AVOID_GROUND, 3);
			int id_dodge_stand_left = MotionNamesUtility.CalcID(ACTIONS.ACTION_MOVE_ROLLING_AVOID_GROUND, 4);
			// Ground and air guard use the same steps for open, loop and close (0, 1, 2). The air
			// knockback uses 3 and landing uses 4, while the ground knockbacks use 31 and 32.
			int id_guard_open = MotionNamesUtility.CalcID(ACTIONS.ACTION_MOVE_GUARD_GROUND, 0);
			int id_guard_loop = MotionNamesUtility.CalcID(ACTIONS.ACTION_MOVE_GUARD_GROUND, 1);
			int id_guard_close = MotionNamesUtility.CalcID(ACTIONS.ACTION_MOVE_GUARD_GROUND, 2);
			int id_guard_lb = MotionNamesUtility.CalcID(ACTIONS.ACTION_MOVE_GUARD_GROUND, 32);
			int id_guard_sb = MotionNamesUtility.CalcID(ACTIONS.ACTION_MOVE_GUARD_GROUND, 31);
			int id_air_guard_open = MotionNamesUtility.CalcID(ACTIONS.ACTION_MOVE_GUARD_AIR, 0);
			int id_air_guard_loop = MotionNamesUtility.CalcID(ACTIONS.ACTION_MOVE_GUARD_AIR, 1);
			int id_air_guard_close = MotionNamesUtility.CalcID(ACTIONS.ACTION_MOVE_GUARD_AIR, 2);
			int id_air_guard_landing = MotionNamesUtility.CalcID(ACTIONS.ACTION_MOVE_GUARD_AIR, 4);
			int id_air_guard_kb = MotionNamesUtility.CalcID(ACTIONS.ACTION_MOVE_GUARD_AIR, 3);
			// Change IDs put blade-to-gun at step 0 and gun-to-blade at step 1, for both
			// ACTION_CHANGE_WEAPON_MOVE and ACTION_CHANGE_WEAPON_AIR.
			int id_change_move_blade_to_gun = MotionNamesUtility.CalcID(ACTIONS.ACTION_CHANGE_WEAPON_MOVE, 0);
			int id_change_move_gun_to_blade = MotionNamesUtility.CalcID(ACTIONS.ACTION_CHANGE_WEAPON_MOVE, 1);
			int id_change_blade_to_gun = MotionNamesUtility.CalcID(ACTIONS.ACTION_CHANGE_WEAPON_AIR, 0);
			int id_change_gun_to_blade = MotionNamesUtility.CalcID(ACTIONS.ACTION_CHANGE_WEAPON_AIR, 1);
			// Charge-eat phases count from 0 to 3 under ACTION_PREDATOR_CHARGE, and combo-eat
			// phases continue from 4 to 6 under ACTION_PREDATOR_COMBO.
			int id_eat_charge = MotionNamesUtility.CalcID(ACTIONS.ACTION_PREDATOR_CHARGE, 0);
			int id_eat_attack = MotionNamesUtility.CalcID(ACTIONS.ACTION_PREDATOR_CHARGE, 1);
			int id_eat_attack_hit = MotionNamesUtility.CalcID(ACTIONS.ACTION_PREDATOR_CHARGE, 2);
			int id_eat_attack_hit_damaged = MotionNamesUtility.CalcID(ACTIONS.ACTION_PREDATOR_CHARGE, 3);
			int id_combo_eat_attack = MotionNamesUtility.CalcID(ACTIONS.ACTION_PREDATOR_COMBO, 4);
			int id_combo_eat_attack_hit = MotionNamesUtility.CalcID(ACTIONS.ACTION_PREDATOR_COMBO, 5);
			int id_combo_eat_attack_hit_damaged = MotionNamesUtility.CalcID(ACTIONS.ACTION_PREDATOR_COMBO, 6);

			//アニメーション名取得：武器タイプ分岐
			switch (_blade_type) {
			// Short and Spear share the OneHand set, Long and Buster share the BothHands set, and
			// Hammer uses the LeftHand set. Each branch assigns the same nineteen names, so a new
			// branch must set all nineteen or leave the rest empty.
			case BLADE_TYPE.Short:
			case BLADE_TYPE.Spear:
				name_dodge_blade_forward = NamesConstants.CommonDodgeForwardOneHand;
				name_dodge_blade_backward = NamesConstants.CommonDodgeBackwardOneHand;
				name_dodge_blade_right = NamesConstants.CommonDodgeRightOneHand;
				name_dodge_blade_left = NamesConstants.CommonDodgeLeftOneHand;
				name_guard_open = NamesConstants.CommonGuardOpenOneHand;
				name_guard_close = NamesConstants.CommonGuardCloseOneHand;
				name_air_guard_open = NamesConstants.CommonAirGuardOpenOneHand;
				name_air_guard_close = NamesConstants.CommonAirGuardCloseOneHand;
				name_change_blade_to_gun = NamesConstants.CommonChangeBladeToGunOneHand;
				name_change_gun_to_blade = NamesConstants.CommonChangeGunToBladeOneHand;
				name_change_move_blade_to_gun = NamesConstants.CommonChangeMoveBladeToGunOneHand;
				name_change_move_gun_to_blade = NamesConstants.CommonChangeMoveGunToBladeOneHand;
				name_eat_charge = NamesConstants.CommonChargeEatChargeOneHand;
				name_eat_attack = NamesConstants.CommonChargeEatAttackOneHand;
				name_eat_attack_hit = NamesConstants.CommonChargeEatAttackHitOneHand;
				name_eat_attack_hit_damaged = NamesConstants.CommonChargeEatAttackHitDamagedOneHand;
				name_combo_eat_attack = NamesConstants.CommonComboEatAttackOneHand;
				name_combo_eat_attack_hit = NamesConstants.CommonComboEatAttackHitOneHand;
				name_combo_eat_attack_hit_damaged = NamesConstants.CommonComboEatAttackHitDamagedOneHand;
				break;
			case BLADE_TYPE.Long:
			case BLADE_TYPE.Buster:
				name_dodge_blade_forward = NamesConstants.CommonDodgeForwardBothHands;
				name_dodge_blade_backward = NamesConstants.CommonDodgeBackwardBothHands;
				name_dodge_blade_right = NamesConstants.CommonDodgeRightBothHands;
				name_dodge_blade_left = NamesConstants.CommonDodgeLeftBothHands;
				name_guard_open = NamesConstants.CommonGuardOpenBothHands;
				name_guard_close = NamesConstants.CommonGuardCloseBothHands;
				name_air_guard_open = NamesConstants.CommonAirGuardOpenBothHands;
				name_air_guard_close = NamesConstants.CommonAirGuardCloseBothHands;
				name_change_blade_to_gun = NamesConstants.CommonChangeBladeToGunBothHands;
				name_change_gun_to_blade = NamesConstants.CommonChangeGunToBladeBothHands;
				name_change_move_blade_to_gun = NamesConstants.CommonChangeMoveBladeToGunBothHands;
				name_change_move_gun_to_blade = NamesConstants.CommonChangeMoveGunToBladeBothHands;
				name_eat_charge = NamesConstants.CommonChargeEatChargeBothHands;
				name_eat_attack = NamesConstants.CommonChargeEatAttackBothHands;
				name_eat_attack_hit = NamesConstants.CommonChargeEatAttackHitBothHands;
				name_eat_attack_hit_damaged = NamesConstants.CommonChargeEatAttackHitDamagedBothHands;
				name_combo_eat_attack = NamesConstants.CommonComboEatAttackBothHands;
				name_combo_eat_attack_hit = NamesConstants.CommonComboEatAttackHitBothHands;
				name_combo_eat_attack_hit_damaged = NamesConstants.CommonComboEatAttackHitDamagedBothHands;
				break;
			case BLADE_TYPE.Hammer:
				name_dodge_blade_forward = NamesConstants.CommonDodgeForwardLeftHand;
				name_dodge_blade_backward = NamesConstants.CommonDodgeBackwardLeftHand;
				name_dodge_blade_right = NamesConstants.CommonDodgeRightLeftHand;
				name_dodge_blade_left = NamesConstants.CommonDodgeLeftLeftHand;
				name_guard_open = NamesConstants.CommonGuardOpenLeftHand;
				name_guard_close = NamesConstants.CommonGuardCloseLeftHand;
				name_air_guard_open = NamesConstants.CommonAirGuardOpenLeftHand;
				name_air_guard_close = NamesConstants.CommonAirGuardCloseLeftHand;
				name_change_blade_to_gun = NamesConstants.CommonChangeBladeToGunLeftHand;
				name_change_gun_to_blade = NamesConstants.CommonChangeGunToBladeLeftHand;
				name_change_move_blade_to_gun = NamesConstants.CommonChangeMoveBladeToGunLeftHand;
				name_change_move_gun_to_blade = NamesConstants.CommonChangeMoveGunToBladeLeftHand;
				name_eat_charge = NamesConstants.CommonChargeEatChargeLeftHand;
				name_eat_attack = NamesConstants.CommonChargeEatAttackLeftHand;
				name_eat_attack_hit = NamesConstants.CommonChargeEatAttackHitLeftHand;
				name_eat_attack_hit_damaged = NamesConstants.CommonChargeEatAttackHitDamagedLeftHand;
				name_combo_eat_attack = NamesConstants.CommonComboEatAttackLeftHand;
				name_combo_eat_attack_hit = NamesConstants.CommonComboEatAttackHitLeftHand;
				name_combo_eat_attack_hit_damaged = NamesConstants.CommonComboEatAttackHitDamagedLeftHand;
				break;
			case BLADE_TYPE.Scythe:
				break;
			}
			/* アニメーション名・ID設定 */
			common_motions[(int)CommonMotionType.DodgeBladeForward] = name_dodge_blade_forward;
			// Each name goes to the CommonMotionType index it is named for. The statements may
			// appear in any order because each writes a distinct index.
			common_motions[(int)CommonMotionType.DodgeBladeBackward] = name_dodge_blade_backward;
			common_motions[(int)CommonMotionType.DodgeBladeRight] = name_dodge_blade_right;
			common_motions[(int)CommonMotionType.DodgeBladeLeft] = name_dodge_blade_left;
			common_motions[(int)CommonMotionType.DodgeGunForward] = name_dodge_gun_forward;
			common_motions[(int)CommonMotionType.DodgeGunBackward] = name_dodge_gun_backward;
			common_motions[(int)CommonMotionType.DodgeGunRight] = name_dodge_gun_right;
			common_motions[(int)CommonMotionType.DodgeGunLeft] = name_dodge_gun_left;

			common_motions[(int)CommonMotionType.GuardOpen] = name_guard_open;
			common_motions[(int)CommonMotionType.GuardLoop] = name_guard_loop;
			common_motions[(int)CommonMotionType.GuardClose] = name_guard_close;
			common_motions[(int)CommonMotionType.GuardKnockBackSmall] = name_guard_kbs;
			common_motions[(int)CommonMotionType.GuardKnockBackBig] = name_guard_kbb;

			common_motions[(int)CommonMotionType.AirGuardOpen] = name_air_guard_open;
			common_motions[(int)CommonMotionType.AirGuardLoop] = name_air_guard_loop;
			common_motions[(int)CommonMotionType.AirGuardClose] = name_air_guard_close;
			common_motions[(int)CommonMotionType.AirGuardKnockBack] = name_air_guard_kb;
			common_motions[(int)CommonMotionType.AirGuardLanding] = name_air_guard_landing;

			common_motions[(int)CommonMotionType.ChangeBladeToGun] = name_change_blade_to_gun;
			common_motions[(int)CommonMotionType.ChangeGunToBlade] = name_change_gun_to_blade;
			common_motions[(int)CommonMotionType.ChangeMoveBladeToGun] = name_change_move_blade_to_gun;
			common_motions[(int)CommonMotionType.ChangeMoveGunToBlade] = name_change_move_gun_to_blade;
			
			common_motions[(int)CommonMotionType.EatCharge] = name_eat_charge;
			common_motions[(int)CommonMotionType.EatAttack] = name_eat_attack;
			common_motions[(int)CommonMotionType.EatAttackHit] = name_eat_attack_hit;
			common_motions[(int)CommonMotionType.EatAttackHitDamaged] = name_eat_attack_hit_damaged;
			common_motions[(int)CommonMotionType.ComboEatAttack] = name_combo_eat_attack;
			common_motions[(int)CommonMotionType.ComboEatAttackHit] = name_combo_eat_attack_hit;
			common_motions[(int)CommonMotionType.ComboEatAttackHitDamaged] = name_combo_eat_attack_hit_damaged;


			// The DodgeBlade slots receive the step-avoid IDs and the DodgeGun slots receive the
			// rolling-avoid IDs, which is the pairing get_step_avoidance_id and
			// get_rolling_avoidance_id expect.
			id_common_motions[(int)CommonMotionType.DodgeBladeForward] = id_dodge_move_foward;
			id_common_motions[(int)CommonMotionType.DodgeBladeBackward] = id_dodge_move_backward;
			id_common_motions[(int)CommonMotionType.DodgeBladeRight] = id_dodge_move_right;
			id_common_motions[(int)CommonMotionType.DodgeBladeLeft] = id_dodge_move_left;
			id_common_motions[(int)CommonMotionType.DodgeGunForward] = id_dodge_stand_foward;
			id_common_motions[(int)CommonMotionType.DodgeGunBackward] = id_dodge_stand_backward;
			id_common_motions[(int)CommonMotionType.DodgeGunRight] = id_dodge_stand_right;
			id_common_motions[(int)CommonMotionType.DodgeGunLeft] = id_dodge_stand_left;

			id_common_motions[(int)CommonMotionType.GuardOpen] = id_guard_open;
			id_common_motions[(int)CommonMotionType.GuardLoop] = id_guard_loop;
			id_common_motions[(int)CommonMotionType.GuardClose] = id_guard_close;
			// Big and small knockback are assigned here in the reverse order of the name
			// assignments above. Only the index matters, so each still pairs with its own name.
			id_common_motions[(int)CommonMotionType.GuardKnockBackBig] = id_guard_lb;
			id_common_motions[(int)CommonMotionType.GuardKnockBackSmall] = id_guard_sb;

			id_common_motions[(int)CommonMotionType.AirGuardOpen] = id_air_guard_open;
			id_common_motions[(int)CommonMotionType.AirGuardLoop] = id_air_guard_loop;
			id_common_motions[(int)CommonMotionType.AirGuardClose] = id_air_guard_close;
			id_common_motions[(int)CommonMotionType.AirGuardLanding] = id_air_guard_landing;
			id_common_motions[(int)CommonMotionType.AirGuardKnockBack] = id_air_guard_kb;

			// The Move change IDs are written before the plain ones. Order has no effect because
			// each statement writes its own index.
			id_common_motions[(int)CommonMotionType.ChangeMoveBladeToGun] = id_change_move_blade_to_gun;
			id_common_motions[(int)CommonMotionType.ChangeMoveGunToBlade] = id_change_move_gun_to_blade;
			id_common_motions[(int)CommonMotionType.ChangeBladeToGun] = id_change_blade_to_gun;
			id_common_motions[(int)CommonMotionType.ChangeGunToBlade] = id_change_gun_to_blade;

			// The eat IDs finish the table, so after this method every one of the 29 common slots
			// holds an ID, including slots whose name stayed empty.
			id_common_motions[(int)CommonMotionType.EatCharge] = id_eat_charge;
			id_common_motions[(int)CommonMotionType.EatAttack] = id_eat_attack;
			id_common_motions[(int)CommonMotionType.EatAttackHit] = id_eat_attack_hit;
			id_common_motions[(int)CommonMotionType.EatAttackHitDamaged] = id_eat_attack_hit_damaged;
			id_common_motions[(int)CommonMotionType.ComboEatAttack] = id_combo_eat_attack;
			id_common_motions[(int)CommonMotionType.ComboEatAttackHit] = id_combo_eat_attack_hit;
			id_common_motions[(int)CommonMotionType.ComboEatAttackHitDamaged] = id_combo_eat_attack_hit_damaged;
		}

		#endregion
    }
}
