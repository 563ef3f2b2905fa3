/*
 * Looks up a sku's style through a join on tc_sku, and looks up attribute names in tc_attrib.
 */
using System.Data;
using pos.ClientDataModel;

namespace pos.ClientLogic
{
	/// <summary>
	/// 款号业务类
	/// </summary>
	public class tc_styleBL : DataAccess
	{
		public DataSet GetDataBySku(string sku)
		{
			return Fill(new tc_styleData(), "tc_style",
				"select tc_style.* from tc_style, tc_sku where tc_sku.style=tc_style.style and tc_sku.sku=@p0", sku);
		}

		/// <summary>
		/// 第 attribNo 个属性的值 code 的名称，没有时为空串
		/// </summary>
		public string GetArrtibName(string code, string attribNo)
		{
			object name = Scalar("select name from tc_attrib where attribno=@p0 and code=@p1", attribNo, code);
			// A missing name, a NULL name and a query error all come back as an empty string.
			return name == null ? string.Empty : name.ToString();
		}
	}
}
