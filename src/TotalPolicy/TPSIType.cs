/*
 * Defines five TPSIType codes, 1 through 5, ending with None.
 */
namespace pos.ClientEntity.TotalPolicy
{
	/// <summary>
	/// TPSIType
	/// </summary>
	public enum TPSIType
	{
		Qty = 1,
		Amount = 2,
		NoDiscount = 3,
		NoSpecial = 4,
		None = 5
	}
}
