/*
 * Creates an empty TDefDiscount table with id, viptype, normaldis and twicedis text columns.
 */
namespace pos.ClientDataModel
{
	/// <summary>
	/// 会员类别折上折
	/// </summary>
	public class TDefDiscountData : PosDataSet
	{
		public TDefDiscountData()
		{
			AddTable("TDefDiscount", "id", "viptype", "normaldis", "twicedis");
		}
	}
}
