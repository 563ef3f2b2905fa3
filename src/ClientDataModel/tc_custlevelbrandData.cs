/*
 * Creates an empty tc_custlevelbrand table holding two discounts per disc_type and brand, plus a
 * property that returns that table from Tables.
 */
using System.Data;

namespace pos.ClientDataModel
{
	/// <summary>
	/// 会员类别在各品牌的折扣
	/// </summary>
	public class tc_custlevelbrandData : PosDataSet
	{
		public DataTable tc_custlevelbrand { get { return this.Tables["tc_custlevelbrand"]; } }

		public tc_custlevelbrandData()
		{
			AddTable("tc_custlevelbrand", "disc_type", "brand", "discount1", "discount2");
		}
	}
}
