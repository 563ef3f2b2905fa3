/*
 * Defines four integer codes, 1 through 4, for policy execution types.
 */
namespace pos.ClientEntity.MultiPolicy
{
	/// <summary>
	/// PosExeType
	/// </summary>
	public enum PosExeType
	{
		Discount = 1,
		SpecialPrice = 2,
		MinusPrice = 3,
		Exchange = 4
	}
}
