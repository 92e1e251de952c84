/// <summary>
/// Extension methods on BallisticType. HomingRate maps each Homing_ and HomingHasVisibility_ level
/// to a factor from 0.2 to 2, and every other type gives 0. IsHoming is true for any type whose
/// factor is above zero. IsHomingVisibility is true only for the six HasVisibility variants. For
/// example, HomingHasVisibility_60Per gives 0.6 and counts as both homing and visible.
/// </summary>
public static class BallisticTypeUtility {
	public static bool IsHoming(this BallisticType _type) {
		if(_type.HomingRate() > 0) {
			return true;
		}
		return false;
	}
	public static bool IsHomingVisibility(this BallisticType _type) {
		switch(_type) {
		case BallisticType.HomingHasVisibility_20Per:
		case BallisticType.HomingHasVisibility_40Per:
		case BallisticType.HomingHasVisibility_60Per:
		case BallisticType.HomingHasVisibility_80Per:
		case BallisticType.HomingHasVisibility_100Per:
		case BallisticType.HomingHasVisibility_200Per:
			return true;
		}
		return false;
	}

	public static float HomingRate(this BallisticType _type) {
		switch(_type) {
		case BallisticType.Homing_20Per:
		case BallisticType.HomingHasVisibility_20Per:
			return 0.2f;
		case BallisticType.Homing_40Per:
		case BallisticType.HomingHasVisibility_40Per:
			return 0.4f;
		case BallisticType.Homing_60Per:
		case BallisticType.HomingHasVisibility_60Per:
			return 0.6f;
		case BallisticType.Homing_80Per:
		case BallisticType.HomingHasVisibility_80Per:
			return 0.8f;
		case BallisticType.Homing_100Per:
		case BallisticType.HomingHasVisibility_100Per:
			return 1f;
		case BallisticType.Homing_200Per:
		case BallisticType.HomingHasVisibility_200Per:
			return 2f;
		default:
			return 0;
		}
	}
}
