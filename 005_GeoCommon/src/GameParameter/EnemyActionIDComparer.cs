/*
 * Treats an enemy action ID as an attack only when its underlying value lies from 29 to 48
 * inclusive, so 48 passes and 49 fails.
 */
namespace Geo.Common.GameParameter
{
	public static class EnemyActionIDComparer
	{
		private const int FIRST_ATTACK_ID = 29;
		private const int LAST_ATTACK_ID = 48;

		public static bool IsAttackId(this EnemyActionID _action)
		{
			if ((int)_action < FIRST_ATTACK_ID)
			{
				return false;
			}
			else if (LAST_ATTACK_ID < (int)_action)
			{
				return false;
			}

			return true;
		}
	}
}
