/*
 * Gives mission progress as Int16 in bands: Begin 100, Success 200, failures 300 to 305, suspended
 * 1000 and Complete 2000.
 */
using System;

namespace Geo.Common.GameParameter
{
	public enum MissionProgressType : Int16
	{
		None,
		Accepted,
		Begin = 100,
		Success = 200,
		FailureUnknown = 300,
		FailureDeadCount,
		FailureTimeup,
		FailureRetire,
		FailureDispose,
		FailureRetry,
		SuspendedAfterBegin = 1000,
		Complete = 2000,
	}
}
