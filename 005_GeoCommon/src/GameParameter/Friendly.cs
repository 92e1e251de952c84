/*
 * Converts between friendliness points and levels through a cumulative threshold table, and keeps
 * one running total per instance. The table is built on first access; index i holds the total
 * needed to reach level i, and indices 0 and 1 stay 0. GetLevel searches the table, GetFriendly
 * reads it, and GetNextLevelProgressRate combines the two. An instance's total only grows through
 * Gain until Reset.
 */
using System;
using BasicProfileParameter = Geo.Common.GameParameter.CommunityParameter;

namespace Geo.Common.GameParameter
{
	public class Friendly
	{
		private const float FriendLevelThreshold = 2;
		private const float FriendlyCoefficient = 500000.0f; // FLSC基礎
		private const float FrienLevelCorrect = -15;
		private static int[] friendlyLevelTable;

		private static int[] FriendlyLevelTable
		{
			get{
				if(friendlyLevelTable == null){
					GenerateFriendlyLevelTable();
				}
				return friendlyLevelTable;
			}
		}

		/// <summary>
		/// Each step adds 500000 / (1 + 50·e^(−0.2·(level − 15))), scaled by level / (level + 2)
		/// and truncated to int. For i = 2 (level 1) this is about 607 × 1/3, so table[2] = 202.
		/// </summary>
		private static void GenerateFriendlyLevelTable()
		{
			friendlyLevelTable = new int[BasicProfileParameter.FriendlyLevelMax+1];
			int needfriendly = 0;

			for (int i = (int)FriendLevelThreshold; i < friendlyLevelTable.Length; ++i)
			{
				int level = i - 1;
				float correctRate = level / (level + FriendLevelThreshold);

				double steepness = 0.2;
				double baseTable = FriendlyCoefficient / (1 + 50 * Math.Exp(-steepness * (level + FrienLevelCorrect)));
				int needfriendlyAmount = (int)(baseTable * correctRate);

				friendlyLevelTable[i] = needfriendly + needfriendlyAmount;
				needfriendly = friendlyLevelTable[i];
			}
		}

		/// <summary>
		/// Searches for the level whose threshold is reached but whose next threshold is not. For
		/// example, 100 points lies between table[1] = 0 and table[2] = 202, so it gives level 1.
		/// Values at or above the top threshold return the maximum level directly.
		/// </summary>
		public static int GetLevel(int _friendly)
		{
			if (_friendly >= FriendlyLevelTable[BasicProfileParameter.FriendlyLevelMax])
			{
				return BasicProfileParameter.FriendlyLevelMax;
			}

			int step = 1;
			int end = BasicProfileParameter.FriendlyLevelMax;
			int mid = (step + end) / 2;

			while (step < end)
			{
				if (_friendly < FriendlyLevelTable[mid])
				{
					end = mid;
				}
				else if (_friendly >= FriendlyLevelTable[mid + 1])
				{
					step = mid;
				}
				else
				{
					return mid;
				}

				mid = (step + end) / 2;
			}

			return mid;
		}

		public static int GetFriendly(int _level)
		{
			if (_level < BasicProfileParameter.FriendlyLevelMin || _level > BasicProfileParameter.FriendlyLevelMax)
			{
				throw new Exception("Invalid friendly level. Valid level range is 1 to FriendParameter.FriendlyLevelMax. level:" + _level);
			}

			return FriendlyLevelTable[_level];
		}

		/// <summary>
		/// At the maximum level the next level equals the current one, so the gap is 0 and the
		/// method returns 0.
		/// </summary>
		public static float GetNextLevelProgressRate(int _friendly)
		{
			int currentLevel = GetLevel(_friendly);
			int nextLevel = Math.Min(currentLevel + 1, BasicProfileParameter.FriendlyLevelMax);
			float currentLevelFmdly = GetFriendly(currentLevel);
			float nextLevelFmdly = GetFriendly(nextLevel);
			float nowFmdly = _friendly - currentLevelFmdly;
			float lvUpFmdly = nextLevelFmdly - currentLevelFmdly;
			if (lvUpFmdly > 0)
			{
				return nowFmdly / lvUpFmdly;
			}
			else
			{
				return 0;	//!<0除算の回避
			}
		}

		public int Current
		{
			get{
				return value;
			}
		}

		public int Level
		{
			get{
				return GetLevel(Current);
			}
		}

		private int value;

		public Friendly()
			: this(0)
		{
		}

		public Friendly(int _value)
		{
			Gain(_value);
		}

		/// <summary>
		/// Rejects negative amounts with an exception and caps the running total at 999999999.
		/// </summary>
		public int Gain(int _value)
		{
			if (_value < 0)
			{
				throw new Exception("Negative friendly. value:" + _value);
			}

			value += _value;
			if (value > 999999999)
			{
				value = 999999999;
			}

			return value;
		}

		public void Reset()
		{
			value = 0;
		}
	}
}
