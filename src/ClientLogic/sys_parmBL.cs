/*
 * Loads every sys_parm row into a new sys_parmData, or returns null on a query error.
 */
using pos.ClientDataModel;

namespace pos.ClientLogic
{
	/// <summary>
	/// 系统参数业务类
	/// </summary>
	public class sys_parmBL : DataAccess
	{
		public sys_parmData GetDataAll()
		{
			return Fill(new sys_parmData(), "sys_parm", "select * from sys_parm");
		}
	}
}
