/*
 * Creates an empty tc_vip table of disc_type, type_name and up_amount, which the tc_vip property
 * exposes.
 */
using System.Data;

namespace pos.ClientDataModel
{
	/// <summary>
	/// 会员类别
	/// </summary>
	public class tc_vipData : PosDataSet
	{
		public DataTable tc_vip { get { return this.Tables["tc_vip"]; } }

		public tc_vipData()
		{
			AddTable("tc_vip", "disc_type", "type_name", "up_amount");
		}
	}
}
