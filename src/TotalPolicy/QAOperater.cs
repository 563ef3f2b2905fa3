/*
 * Defines seven comparison codes, 0 through 6, with None as 4.
 */
namespace pos.ClientEntity.TotalPolicy
{
	/// <summary>
	/// QAOperater
	/// </summary>
	public enum QAOperater
	{
		Equal = 0,
		NotEqual = 1,
		Bigger = 2,
		Smaller = 3,
		None = 4,
		BigAndEqual = 5,
		SmallAndEqual = 6
	}
}
