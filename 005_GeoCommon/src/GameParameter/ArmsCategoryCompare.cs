/*
 * Treats Blades, Guns and Shields as main arms, and every other category as not.
 */
namespace Geo.Common.GameParameter
{
	public static class ArmsCategoryCompare
	{
		public static bool IsMainArms(this ArmsCategory _arms_category)
		{
			switch (_arms_category)
			{
				case ArmsCategory.Blades:
				case ArmsCategory.Guns:
				case ArmsCategory.Shields:
					return true;
			}

			return false;
		}
	}
}
