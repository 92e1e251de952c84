using System;

namespace Geo.Common.GameParameter
{
	public enum MainParameterType : Int32
	{
		/// <summary>
		/// MissionPoint keeps the value 3, so ReservePoint stays 4.
		/// </summary>
		HitPoint,
		OraclePoint,
		ExperiencePoint,
		[Obsolete("MissionPointはサーバー側で定期自動更新を行うことが無いため、通知処理が存在しなくなりました。")]
		MissionPoint,
		ReservePoint,
		RecoveryPoint,
		Hp = HitPoint,
		HP = HitPoint,
		OP = OraclePoint,
		Exp = ExperiencePoint,
		EXP = ExperiencePoint,
		OP_RESERVE = ReservePoint,
		RECOVERY_POINT = RecoveryPoint,
		// The same values under the names the client uses.
		Mp = MissionPoint,
		// The gauge beside HP that PlayerStatusCommManager hands on to the status: the oracle points.
		Sp = OraclePoint,
	}
}
