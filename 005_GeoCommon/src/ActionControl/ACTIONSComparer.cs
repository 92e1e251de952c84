/*
 * Sorts ACTIONS values into overlapping groups through extension methods. Each method tests a
 * fixed set of members and returns false for any other value. The groups overlap: ChargeFinish,
 * for example, counts as a shot, a pass shot, a charge-next action and an action excluded from
 * charge, but not as an attack. IsSupportedActionArmsMode combines the blades-only and guns-only
 * lists to decide whether an action may run in the current arms mode. The methods share no state,
 * so they can be called in any order.
 */
namespace ActionControl
{
	public static class ACTIONSComparer
	{
		public static bool IsComboEatAction(this ACTIONS _action)
		{
			if (_action == ACTIONS.ComboEat)
			{
				return true;
			}

			return false;
		}

		public static bool IsChargeEatAction(this ACTIONS _action)
		{
			if (_action == ACTIONS.ChargeEat)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// True for both eat variants, so it equals IsComboEatAction or IsChargeEatAction;
		/// ChargeAttack is not included.
		/// </summary>
		public static bool IsEatingAction(this ACTIONS _action)
		{
			if (_action == ACTIONS.ComboEat)
			{
				return true;
			}
			else if (_action == ACTIONS.ChargeEat)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Gives the same result as IsNotExistAttackIdAction for every value, because both test
		/// only ChargeFinish and ChargeCancel.
		/// </summary>
		public static bool IsExcludeChargeAction(this ACTIONS _action)
		{
			if (_action == ACTIONS.ChargeFinish)
			{
				return true;
			}
			else if (_action == ACTIONS.ChargeCancel)
			{
				return true;
			}

			return false;
		}

		public static bool IsGunsUnique(this ACTIONS _action)
		{
			return _action == ACTIONS.GunUnique;
		}

		/// <summary>
		/// Matches six members, including ChargeFinish and ChargePassShot, which IsAttackAction
		/// does not list.
		/// </summary>
		public static bool IsShotAction(this ACTIONS _action)
		{
			if (_action == ACTIONS.ShotNormal)
			{
				return true;
			}
			else if (_action == ACTIONS.AirShot)
			{
				return true;
			}
			else if (_action == ACTIONS.ShotAragami)
			{
				return true;
			}
			else if (_action == ACTIONS.GunUnique)
			{
				return true;
			}
			else if (_action == ACTIONS.ChargeFinish)
			{
				return true;
			}
			else if (_action == ACTIONS.ChargePassShot)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Matches twelve members: the four blade combos, BladeUnique, both eats, ChargeAttack and
		/// four shot types. ChargeFinish, ChargePassShot, the steps and the boost combos return
		/// false here, although the first two pass IsShotAction.
		/// </summary>
		public static bool IsAttackAction(this ACTIONS _action)
		{
			if (_action == ACTIONS.ComboA)
			{
				return true;
			}
			else if (_action == ACTIONS.ComboB)
			{
				return true;
			}
			else if (_action == ACTIONS.AirComboA)
			{
				return true;
			}
			else if (_action == ACTIONS.AirComboB)
			{
				return true;
			}
			else if (_action == ACTIONS.BladeUnique)
			{
				return true;
			}
			else if (_action == ACTIONS.ComboEat)
			{
				return true;
			}
			else if (_action == ACTIONS.ChargeEat)
			{
				return true;
			}
			else if (_action == ACTIONS.ChargeAttack)
			{
				return true;
			}
			else if (_action == ACTIONS.ShotNormal)
			{
				return true;
			}
			else if (_action == ACTIONS.AirShot)
			{
				return true;
			}
			else if (_action == ACTIONS.ShotAragami)
			{
				return true;
			}
			else if (_action == ACTIONS.GunUnique)
			{
				return true;
			}

			return false;
		}

		public static bool IsNotExistAttackIdAction(this ACTIONS _action)
		{
			if (_action == ACTIONS.ChargeCancel)
			{
				return true;
			}
			else if (_action == ACTIONS.ChargeFinish)
			{
				return true;
			}

			return false;
		}

		public static bool IsGuardAction(this ACTIONS _action)
		{
			if (_action == ACTIONS.Guard)
			{
				return true;
			}
			else if (_action == ACTIONS.AirGuard)
			{
				return true;
			}

			return false;
		}

		public static bool IsArmsFormChange(this ACTIONS _action)
		{
			if (_action == ACTIONS.Change)
			{
				return true;
			}
			else if (_action == ACTIONS.ChangeMove)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Broader than IsChargePassShotAction, because it also matches ChargeFinish.
		/// </summary>
		public static bool IsPassShotAction(this ACTIONS _action)
		{
			if (_action == ACTIONS.ChargePassShot)
			{
				return true;
			}
			else if (_action == ACTIONS.ChargeFinish)
			{
				return true;
			}

			return false;
		}

		public static bool IsChargePassShotAction(this ACTIONS _action)
		{
			if (_action == ACTIONS.ChargePassShot)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Matches ChargeAttack, ChargeEat and ChargePassShot. ChargeFinish and the boost actions
		/// belong to IsChargeNextAction instead, so no value passes both tests.
		/// </summary>
		public static bool IsChargeAction(this ACTIONS _action)
		{
			if (_action == ACTIONS.ChargeAttack)
			{
				return true;
			}
			else if (_action == ACTIONS.ChargeEat)
			{
				return true;
			}
			else if (_action == ACTIONS.ChargePassShot)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Includes every member of IsBoostedAction plus ChargeFinish.
		/// </summary>
		public static bool IsChargeNextAction(this ACTIONS _action)
		{
			if (_action == ACTIONS.ChargeFinish)
			{
				return true;
			}
			else if (_action == ACTIONS.BoostComboA)
			{
				return true;
			}
			else if (_action == ACTIONS.BoostComboB)
			{
				return true;
			}
			else if (_action == ACTIONS.BoostFinish)
			{
				return true;
			}

			return false;
		}

		public static bool IsFieldAction(this ACTIONS _action)
		{
			if (_action == ACTIONS.ItemDrink)
			{
				return true;
			}
			else if (_action == ACTIONS.ItemUse)
			{
				return true;
			}
			else if (_action == ACTIONS.ItemGather)
			{
				return true;
			}

			return false;
		}

		public static bool IsTiredAction(this ACTIONS _action)
		{
			if (_action == ACTIONS.Tired)
			{
				return true;
			}
			else if (_action == ACTIONS.TiredFinish)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Blades mode allows every action that is not guns-only, and Guns mode every action that
		/// is not blades-only, so actions on neither list, such as Change or ItemUse, pass in both
		/// modes. Example: Guard in Guns mode and Aim in Blades mode both return false. Any other
		/// mode value returns false for every action.
		/// </summary>
		public static bool IsSupportedActionArmsMode(this ACTIONS _action, Geo.Common.GameParameter.ArmsModeType _current_arms_mode)
		{
			switch (_current_arms_mode)
			{
				case Geo.Common.GameParameter.ArmsModeType.Blades:
					return (IsGunsOnlyActions(_action) == false);

				case Geo.Common.GameParameter.ArmsModeType.Guns:
					return (IsBladesOnlyActions(_action) == false);
			}

			return false;
		}

		/// <summary>
		/// Fifteen members. An action placed in both this list and IsGunsOnlyActions would be
		/// rejected in both arms modes.
		/// </summary>
		public static bool IsBladesOnlyActions(this ACTIONS _action)
		{
			switch (_action)
			{
				case ACTIONS.ComboA:
				case ACTIONS.ComboB:
				case ACTIONS.AirComboA:
				case ACTIONS.AirComboB:
				case ACTIONS.StepA:
				case ACTIONS.StepB:
				case ACTIONS.BladeUnique:
				case ACTIONS.Guard:
				case ACTIONS.AirGuard:
				case ACTIONS.AirStep:
				case ACTIONS.ComboEat:
				case ACTIONS.ChargeEat:
				case ACTIONS.BoostComboA:
				case ACTIONS.BoostComboB:
				case ACTIONS.BoostFinish:
					return true;
			}

			return false;
		}

		public static bool IsGunsOnlyActions(this ACTIONS _action)
		{
			switch (_action)
			{
				case ACTIONS.ShotNormal:
				case ACTIONS.AirShot:
				case ACTIONS.ShotAragami:
				case ACTIONS.GunUnique:
				case ACTIONS.Aim:
				case ACTIONS.Zoom:
				case ACTIONS.ChargePassShot:
					return true;
			}

			return false;
		}

		public static bool IsBoostedAction(this ACTIONS _action)
		{
			switch (_action)
			{
				case ACTIONS.BoostComboA:
				case ACTIONS.BoostComboB:
				case ACTIONS.BoostFinish:
					return true;

				default:
					return false;
			}
		}

		/// <summary>
		/// Includes both guards, both eats, ChargeAttack and both avoidances, so every value that
		/// passes IsGuardAction, IsEatingAction or IsAvoidanceAction also passes here.
		/// </summary>
		public static bool IsMultiplePartsAction(this ACTIONS _action)
		{
			switch (_action)
			{
				case ACTIONS.Guard:
				case ACTIONS.AirGuard:
				case ACTIONS.ComboEat:
				case ACTIONS.ChargeEat:
				case ACTIONS.ChargeAttack:
				case ACTIONS.StepAvoidance:
				case ACTIONS.RollingAvoidance:
					return true;
			}

			return false;
		}

		public static bool IsAvoidanceAction(this ACTIONS _action)
		{
			switch (_action)
			{
				case ACTIONS.StepAvoidance:
				case ACTIONS.RollingAvoidance:
					return true;
			}

			return false;
		}

		public static bool IsEmotionsAction(this ACTIONS _action)
		{
			switch (_action)
			{
				case ACTIONS.Emotions:
				case ACTIONS.EmotionsLoopEnd:
					return true;
			}

			return false;
		}
	}
}
