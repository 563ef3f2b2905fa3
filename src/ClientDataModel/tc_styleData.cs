/*
 * Creates an empty tc_style table with the same style_name and twenty attribute columns as tc_sku,
 * so style and sku rows share those column names.
 */
namespace pos.ClientDataModel
{
	/// <summary>
	/// 款号资料
	/// </summary>
	public class tc_styleData : PosDataSet
	{
		public tc_styleData()
		{
			AddTable("tc_style", "style", "style_name", "attrib1", "attrib2", "attrib3", "attrib4", "attrib5", "attrib6", "attrib7", "attrib8", "attrib9", "attrib10", "attrib11", "attrib12", "attrib13", "attrib14", "attrib15", "attrib16", "attrib17", "attrib18", "attrib19", "attrib20");
		}
	}
}
