/*
 * Creates an empty tc_styleprice table: per style and store, the fprice, fob, convip and pot
 * columns.
 */
namespace pos.ClientDataModel
{
	/// <summary>
	/// 款号价格
	/// </summary>
	public class tc_stylepriceData : PosDataSet
	{
		public tc_stylepriceData()
		{
			AddTable("tc_styleprice", "style", "store", "fprice", "fob", "convip", "pot");
		}
	}
}
