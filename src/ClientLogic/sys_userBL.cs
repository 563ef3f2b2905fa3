/*
 * Looks up one user by user_id into sys_userData; an unknown id gives an empty table and an error
 * gives null.
 */
using System.Data;
using pos.ClientDataModel;

namespace pos.ClientLogic
{
	/// <summary>
	/// 用户业务类
	/// </summary>
	public class sys_userBL : DataAccess
	{
		public DataSet GetDataByUserId(string userId)
		{
			return Fill(new sys_userData(), sys_userData.sys_userRowName, "select * from sys_user where user_id=@p0", userId);
		}
	}
}
