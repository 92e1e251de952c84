/*
 * Extension predicates that classify a mission progress state. Most of them test one value. The
 * failure check groups six failure causes, and the finish check combines success, any failure or
 * complete into one terminal test.
 */
namespace Geo.Common.GameParameter
{
	public static class MissionProgressTypeUtility
	{
		public static bool IsMissionAccepted(this MissionProgressType _type)
		{
			return _type == MissionProgressType.Accepted;
		}

		public static bool IsMissionBegin(this MissionProgressType _type)
		{
			return _type == MissionProgressType.Begin;
		}

		public static bool IsMissionSuccess(this MissionProgressType _type)
		{
			return _type == MissionProgressType.Success;
		}

		public static bool IsMissionFailure(this MissionProgressType _type)
		{
			// Every listed failure cause counts as failure. Other states, including Success and
			// Complete, return false.
			switch (_type) {
				case MissionProgressType.FailureUnknown:
				case MissionProgressType.FailureDeadCount:
				case MissionProgressType.FailureTimeup:
				case MissionProgressType.FailureRetire:
				case MissionProgressType.FailureDispose:
				case MissionProgressType.FailureRetry:
					return true;
				default:
					return false;
			}
		}

		public static bool IsMissionComplete(this MissionProgressType _type)
		{
			return _type == MissionProgressType.Complete;
		}

		/// <summary>
		/// Finished means a terminal outcome. Accepted, Begin and SuspendedAfterBegin all return
		/// false here.
		/// </summary>
		public static bool IsMissionFinish(this MissionProgressType _type)
		{
			if(IsMissionSuccess(_type)) {
				return true;
			} else if(IsMissionFailure(_type)) {
				return true;
			} else if(IsMissionComplete(_type)) {
				return true;
			}
			return false;
		}

		public static bool IsMissionSuspendedAfterBegin(this MissionProgressType _type)
		{
			return _type == MissionProgressType.SuspendedAfterBegin;
		}
	}
}
