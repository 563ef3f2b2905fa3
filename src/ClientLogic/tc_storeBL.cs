/*
 * Loads one store row by its store code into tc_storeData; the table is empty if the store is
 * unknown and the result is null on a query error.
 */
using System.Data;
using pos.ClientDataModel;

namespace pos.ClientLogic
{
	/// <summary>
	/// 专柜业务类
	/// </summary>
	public class tc_storeBL : DataAccess
	{
		public DataSet GetDataByStoreId(string store)
		{
			return Fill(new tc_storeData(), tc_storeData.tc_storeRowName, "select * from tc_store where store=@p0", store);
		}
	}
}
