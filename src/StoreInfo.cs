/*
 * Loads one counter's record by its code through tc_storeBL when constructed, and exposes
 * read-only results: whether the query failed, whether the counter exists, and the name, buyer
 * code and storebuyer value from the first row. All state is fixed once the constructor returns;
 * there is no reload.
 */
using System.Data;
using pos.ClientConfig;
using pos.ClientLogic;
using pos.ClientDataModel;

namespace pos.ClientEntity
{
	/// <summary>
	/// 专柜信息类
	/// </summary>
	public class StoreInfo
	{
		
		private string _storeId = string.Empty;			//专柜代码
		private string _storeName = string.Empty;		//专柜名称
		private string _buyerId = string.Empty;		//品牌
		private DataSet _storeData = null;			//专柜数据
		private bool _isQueryError = false;			//专柜是否存在查询错误
		private bool _isStoreExist = false;			//专柜是否存在
        private string _storebuyer = string.Empty;

        

		/// <summary>
		/// 私有构造函数-阻止调用无参数构造函数
		/// </summary>
		private StoreInfo()
		{
		}

		/// <summary>
		/// 公共构造函数
		/// </summary>
		/// <param name="storeId">柜台号</param>
		public StoreInfo(string storeId)
		{
			// Loading runs right away, so the object is populated or flagged when the constructor
			// returns; a null storeId throws when LoadData reads Length.
			_storeId = storeId;

			LoadData();
		}

		/// <summary>
		/// 从数据库读入专柜数据
		/// </summary>
		private void LoadData()
		{
			// An empty code skips the query and leaves both flags false and the names empty, so it
			// looks the same as a counter that does not exist.
			if (_storeId.Length != 0)
			{
                
				tc_storeBL bll = new tc_storeBL();

				//根据专柜号查询专柜数据
				_storeData = bll.GetDataByStoreId(_storeId);

				//如果查询出错
				if (_storeData == null)
					_isQueryError = true;
				else
				{
					//查询正确
					_isQueryError = false;

					//如果专柜不存在
					if (_storeData.Tables[tc_storeData.tc_storeRowName].Rows.Count == 0)
						_isStoreExist = false;
					else 
					{
						//专柜存在
						_isStoreExist = true;

						// Only the first matching row is used; any further rows are ignored.
						DataRow curRow = _storeData.Tables[tc_storeData.tc_storeRowName].Rows[0];

						_buyerId = curRow[tc_storeData.buyerIdFld].ToString();
						_storeName = curRow[tc_storeData.stNameFld].ToString();
                        _storebuyer = curRow["storebuyer"].ToString();
					}
				}
			}
		}

		/// <summary>
		/// 是否有查询错误
		/// </summary>
		public bool IsQueryError
		{
			get { return this._isQueryError; }
		}

		/// <summary>
		/// 专柜是否存在
		/// </summary>
		public bool IsStoreExist
		{
			get { return this._isStoreExist; }
		}

		/// <summary>
		/// 专柜数据
		/// </summary>
		public DataSet StoreData
		{
			get { return this._storeData; }
		}

		/// <summary>
		/// 柜台号
		/// </summary>
		public string StoreId
		{
			get { return this._storeId; }
		}

		/// <summary>
		/// 柜台名称
		/// </summary>
		public string StoreName
		{
			get { return this._storeName; }
		}

		/// <summary>
		/// 品牌
		/// </summary>
		public string BuyerId
		{
			get { return this._buyerId; }
		}
        public string Storebuyer
        {
            get { return this._storebuyer; }
        }
	}
}
