/*
 * Creates an empty sys_parm table of pid and pvalue text pairs.
 */
namespace pos.ClientDataModel
{
	/// <summary>
	/// 系统参数
	/// </summary>
	public class sys_parmData : PosDataSet
	{
		public sys_parmData()
		{
			AddTable("sys_parm", "pid", "pvalue");
		}
	}
}
