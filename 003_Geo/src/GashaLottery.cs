/*
 * Rolls the presentation variant for a gasha result. The highest rarity picks a tier: 5 or more,
 * 4, or anything lower. For that tier, character, spot light and cut-in are rolled independently,
 * and a push-button variant is rolled only in the top tier. Each roll creates a new System.Random
 * from a counter that starts at Environment.TickCount and goes up by one per roll. The four
 * resulting values match the parameters of GashaController.SetStageEffects.
 */
using Master;
using System;

public class GashaLottery
{
	/// <summary>
	/// One rolled variant; the rarity 4 and 3 tiers always leave PushButton as None.
	/// </summary>
	public class GashaLotteryData
	{
		public GashaController.GashaCharacter Character
		{
			get;
			set;
		}

		public GashaController.GashaCutIn CutIn
		{
			get;
			set;
		}

		public GashaController.GashaSpotLight SpotLight
		{
			get;
			set;
		}

		public GashaController.GashaPush PushButton
		{
			get;
			set;
		}
	}

	/// <summary>
	/// Post-incremented by every roll, so successive rolls, including those from later calls, use
	/// consecutive seeds.
	/// </summary>
	private int seed;

	public GashaLottery()
	{
		seed = Environment.TickCount;
	}

	/// <summary>
	/// Item ids with no master entry get rarity 0, which CreateGashaLotteryData treats as the
	/// lowest tier.
	/// </summary>
	public static int[] GetRaritys(int[] _item_ids)
	{
		int[] rarities = new int[_item_ids.Length];
		for (int i = 0; i < _item_ids.Length; i++)
		{
			ItemMasterData itemMasterData = Singleton<ItemMasterDataManager>.Instance.Find(_item_ids[i]);
			if (itemMasterData == null)
			{
				rarities[i] = 0;
			}
			else
			{
				rarities[i] = itemMasterData.Rarity;
			}
		}
		return rarities;
	}

	/// <summary>
	/// Rarity 5 or higher picks the top tier, 4 the middle tier, and anything lower, including 0 or
	/// negative values, the lowest.
	/// </summary>
	public GashaLotteryData CreateGashaLotteryData(int _rarity)
	{
		if (_rarity >= 5)
		{
			return create_lottery_data_rarity_5();
		}
		if (_rarity >= 4)
		{
			return create_lottery_data_rarity_4();
		}
		return create_lottery_data_rarity_3();
	}

	public GashaLotteryData CreateGashaLotteryData(int[] _rarities)
	{
		// Starting at 0 means an empty array, or one with only values of 0 or below, picks the
		// lowest tier.
		int max_rarity = 0;
		for (int i = 0; i < _rarities.Length; i++)
		{
			if (max_rarity < _rarities[i])
			{
				max_rarity = _rarities[i];
			}
		}
		if (max_rarity >= 5)
		{
			return create_lottery_data_rarity_5();
		}
		if (max_rarity >= 4)
		{
			return create_lottery_data_rarity_4();
		}
		return create_lottery_data_rarity_3();
	}

	private GashaLotteryData create_lottery_data_rarity_5()
	{
		GashaLotteryData gashaLotteryData = new GashaLotteryData();
		// Push is rolled last because it depends on the other three results.
		gashaLotteryData.Character = create_character_lottery_data_rarity_5();
		gashaLotteryData.SpotLight = create_spot_light_lottery_data_rarity_5();
		gashaLotteryData.CutIn = create_cut_in_lottery_data_rarity_5();
		gashaLotteryData.PushButton = create_push_button_lottery_data_rarity_5(gashaLotteryData.Character, gashaLotteryData.SpotLight, gashaLotteryData.CutIn);
		return gashaLotteryData;
	}

	private GashaLotteryData create_lottery_data_rarity_4()
	{
		GashaLotteryData gashaLotteryData = new GashaLotteryData();
		gashaLotteryData.Character = create_character_lottery_data_rarity_4();
		gashaLotteryData.SpotLight = create_spot_light_lottery_data_rarity_4();
		gashaLotteryData.CutIn = create_cut_in_lottery_data_rarity_4();
		gashaLotteryData.PushButton = GashaController.GashaPush.None;
		return gashaLotteryData;
	}

	private GashaLotteryData create_lottery_data_rarity_3()
	{
		GashaLotteryData gashaLotteryData = new GashaLotteryData();
		gashaLotteryData.Character = create_character_lottery_data_rarity_3();
		gashaLotteryData.SpotLight = create_spot_light_lottery_data_rarity_3();
		gashaLotteryData.CutIn = create_cut_in_lottery_data_rarity_3();
		gashaLotteryData.PushButton = GashaController.GashaPush.None;
		return gashaLotteryData;
	}

	private GashaController.GashaCharacter create_character_lottery_data_rarity_5()
	{
		Random random = new Random(seed++);
		// Four equal bands: 0-24 Homura, 25-49 Layla, 50-74 Karina, 75-99 Jj, so 25% each.
		int roll = random.Next(100);
		if (roll < 25)
		{
			return GashaController.GashaCharacter.Homura;
		}
		if (roll < 50)
		{
			return GashaController.GashaCharacter.Layla;
		}
		if (roll < 75)
		{
			return GashaController.GashaCharacter.Karina;
		}
		return GashaController.GashaCharacter.Jj;
	}

	private GashaController.GashaCharacter create_character_lottery_data_rarity_4()
	{
		Random random = new Random(seed++);
		// 0-32 Layla (33%), 33-65 Karina (33%), 66-99 Jj (34%).
		int roll = random.Next(100);
		if (roll < 33)
		{
			return GashaController.GashaCharacter.Layla;
		}
		if (roll < 66)
		{
			return GashaController.GashaCharacter.Karina;
		}
		return GashaController.GashaCharacter.Jj;
	}

	private GashaController.GashaCharacter create_character_lottery_data_rarity_3()
	{
		Random random = new Random(seed++);
		// 20% Karina, otherwise Jj; this tier never yields Layla or Homura.
		if (random.Next(100) < 20)
		{
			return GashaController.GashaCharacter.Karina;
		}
		return GashaController.GashaCharacter.Jj;
	}

	private GashaController.GashaSpotLight create_spot_light_lottery_data_rarity_5()
	{
		Random random = new Random(seed++);
		// 0-33 RainbowAndGold (34%), 34-66 RedAndBlue (33%), 67-99 None (33%); the rarity 4 table
		// is identical.
		int roll = random.Next(100);
		if (roll < 34)
		{
			return GashaController.GashaSpotLight.RainbowAndGold;
		}
		if (roll < 67)
		{
			return GashaController.GashaSpotLight.RedAndBlue;
		}
		return GashaController.GashaSpotLight.None;
	}

	private GashaController.GashaSpotLight create_spot_light_lottery_data_rarity_4()
	{
		Random random = new Random(seed++);
		int roll = random.Next(100);
		if (roll < 34)
		{
			return GashaController.GashaSpotLight.RainbowAndGold;
		}
		if (roll < 67)
		{
			return GashaController.GashaSpotLight.RedAndBlue;
		}
		return GashaController.GashaSpotLight.None;
	}

	private GashaController.GashaSpotLight create_spot_light_lottery_data_rarity_3()
	{
		Random random = new Random(seed++);
		// 20% RedAndBlue, otherwise None; RainbowAndGold cannot occur here.
		if (random.Next(100) < 20)
		{
			return GashaController.GashaSpotLight.RedAndBlue;
		}
		return GashaController.GashaSpotLight.None;
	}

	private GashaController.GashaCutIn create_cut_in_lottery_data_rarity_5()
	{
		Random random = new Random(seed++);
		// 0-33 Mechanical (34%), 34-66 Hot (33%), 67-99 None (33%); the rarity 4 table is
		// identical.
		int roll = random.Next(100);
		if (roll < 34)
		{
			return GashaController.GashaCutIn.Mechanical;
		}
		if (roll < 67)
		{
			return GashaController.GashaCutIn.Hot;
		}
		return GashaController.GashaCutIn.None;
	}

	private GashaController.GashaCutIn create_cut_in_lottery_data_rarity_4()
	{
		Random random = new Random(seed++);
		int roll = random.Next(100);
		if (roll < 34)
		{
			return GashaController.GashaCutIn.Mechanical;
		}
		if (roll < 67)
		{
			return GashaController.GashaCutIn.Hot;
		}
		return GashaController.GashaCutIn.None;
	}

	private GashaController.GashaCutIn create_cut_in_lottery_data_rarity_3()
	{
		Random random = new Random(seed++);
		// 5% Hot, otherwise None.
		if (random.Next(100) < 5)
		{
			return GashaController.GashaCutIn.Hot;
		}
		return GashaController.GashaCutIn.None;
	}

	private GashaController.GashaPush create_push_button_lottery_data_rarity_5(GashaController.GashaCharacter _character, GashaController.GashaSpotLight _spot_light, GashaController.GashaCutIn _cut_in)
	{
		// The early returns consume no seed. Example: a push roll happens only with probability
		// 0.75 × 0.66 × 0.66 ≈ 0.327, and 90% of those rolls pick a variant, so about 29% of
		// rarity 5 results get a push button.
		if (_character == GashaController.GashaCharacter.Homura)
		{
			return GashaController.GashaPush.None;
		}
		if (_spot_light == GashaController.GashaSpotLight.RainbowAndGold)
		{
			return GashaController.GashaPush.None;
		}
		if (_cut_in == GashaController.GashaCutIn.Mechanical)
		{
			return GashaController.GashaPush.None;
		}
		Random random = new Random(seed++);
		int roll = random.Next(100);
		// 0-44 Homura (45%), 45-89 Jj (45%), 90-99 None (10%).
		if (roll < 45)
		{
			return GashaController.GashaPush.Homura;
		}
		if (roll < 90)
		{
			return GashaController.GashaPush.Jj;
		}
		return GashaController.GashaPush.None;
	}
}
