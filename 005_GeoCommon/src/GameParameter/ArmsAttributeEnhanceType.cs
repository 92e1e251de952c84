/*
 * Lists the arms attribute enhancement kinds as one byte each; None is zero.
 */
namespace Geo.Common.GameParameter
{
	public enum ArmsAttributeEnhanceType : byte
	{
		None,
		Sunder,
		Crush,
		Pierce,
		PhysicalDefense,
		Fire,
		Ice,
		Thunder,
		God,
	}
}
