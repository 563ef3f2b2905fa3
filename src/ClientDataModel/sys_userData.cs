/*
 * Creates an empty sys_user table; its constants let sys_userBL and other callers name the table
 * and fields without repeating literals.
 */
namespace pos.ClientDataModel
{
	/// <summary>
	/// 用户资料
	/// </summary>
	public class sys_userData : PosDataSet
	{
		public const string sys_userRowName = "sys_user";
		public const string user_idFld = "user_id";
		public const string user_nameFld = "user_name";

		public sys_userData()
		{
			AddTable(sys_userRowName, user_idFld, user_nameFld, "password");
		}
	}
}
