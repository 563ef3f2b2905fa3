/*
 * Looks up one user by code through sys_userBL when constructed, and exposes read-only flags for
 * query failure and existence. It also exposes the code, name and password taken from the first
 * returned row. The stored password passes through Decrypt before it is kept, so Password returns
 * the decoded text.
 */
using System;
using System.Data;
using pos.ClientConfig;
using pos.ClientLogic;
using pos.ClientDataModel;

namespace pos.ClientEntity
{
	/// <summary>
	/// 用户信息类
	/// </summary>
	public class UserInfo
	{
		private DataSet _userData = null;			//用户数据
		private bool _isQueryError = false;			//用户是否存在查询错误
		private bool _isUserExist = false;			//用户是否存在
		private string _userId = string.Empty;		//用户代码
		private string _password = string.Empty;	//当前密码
		private string _userName = string.Empty;	//用户名称
					
		

		/// <summary>
		/// 私有构造函数-阻止调用无参数构造函数
		/// </summary>
		private UserInfo()
		{
		}

		/// <summary>
		/// 公共构造函数
		/// </summary>
		/// <param name="userId">用户代码</param>
		public UserInfo(string userId)
		{
			_userId = userId;

			LoadData();
		}

		/// <summary>
		/// 从数据库读入用户数据
		/// </summary>
		private void LoadData()
		{
			// An empty code skips the query and leaves both flags false.
			if (_userId.Length != 0)
			{

				sys_userBL bll = new sys_userBL();

				//根据用户号查询用户数据
				_userData = bll.GetDataByUserId(_userId);


				// Both flags are reset before the result is examined, so a null data set reports
				// only a query error and an empty table reports a missing user.
				_isQueryError = false;
				_isUserExist = false;

				//如果查询出错
				if (_userData == null)
					_isQueryError = true;
				else
				{
					//查询正确
					_isQueryError = false;

					//如果用户不存在
					if (_userData.Tables[sys_userData.sys_userRowName].Rows.Count == 0)
						_isUserExist = false;
					else 
					{
						//用户存在
						_isUserExist = true;

						DataRow curRow = _userData.Tables[sys_userData.sys_userRowName].Rows[0];

						// The code is replaced by the value stored in the row, so UserId shows the
						// database value rather than the argument.
						_userId = curRow[sys_userData.user_idFld].ToString();
						_userName = curRow[sys_userData.user_nameFld].ToString();
						_password = Decrypt(curRow["password"].ToString());
					}
				}
			}
		}




		/// <summary>
		/// 解密过程
		/// </summary>
		/// <param name="pwd">待解密的字符串</param>
		/// <returns>返回解密后的字符串</returns>
		private string Decrypt(string pwd)
		{
			// Empty text is returned unchanged. Otherwise a first byte below 125 under the default
			// encoding means the text is not encoded and is returned as is. If not, byte 0 loses
			// 125 and each byte i from 1 to 48 changes by i+1-125; for example, byte 130 at i = 2
			// gives character 8. The 49 resulting characters are trimmed of surrounding
			// whitespace.
			if(pwd == "")
				return pwd;

			System.Text.Encoding ascii  = System.Text.Encoding.Default; 		
			byte[] byteArray = new byte[49];
			byteArray = ascii.GetBytes(pwd);
			string returnStr =  string.Empty; 
			string EncryptStr = string.Empty; 
			int p = 0;
			int dwSkt = 0;
				
			returnStr = "";
			dwSkt = 125;
				
			if (byteArray[0] < dwSkt) // 没有正确加密
			{               
				return pwd;
			}
            
			p = byteArray[0] - dwSkt;
			returnStr = returnStr + (char)p;
            
			for (int i = 1; i < 49; i++)
			{
				p = byteArray[i] - (dwSkt + i + 1) + (i + 1) * 2;
                
				returnStr = returnStr + (char)p;
			}

			returnStr = returnStr.Trim();
				
			return returnStr;
		}


		/// <summary>
		/// 将一个字符串加密后返回
		/// </summary>
		/// <param name="pwd"></param>
		/// <returns></returns>
		private string Encrypt(string pwd)
		{
			// Pads the text with spaces to 49 characters, adds 125 to character 0 and 125-(i+1) to
			// each character i, and keeps the low byte; Decrypt reverses these offsets. For
			// example, 'A' (65) at position 0 becomes byte 190.
			string password = pwd;
			string Encrypt = "";

			int space = 49 - password.Length;
			for (int i = 0 ; i < space; i++)
				password += " ";

			char ch;
			int p;
			int dwSkt = 125;
			byte[] by = new byte[49];
            
			ch = char.Parse(password.Substring(0, 1));
			p = (char)ch + dwSkt;
            
			by[0] = (byte)p;
            
			for (int i = 1; i < 49; i++)
			{
				ch = char.Parse(password.Substring(i, 1));
				p = ((char)ch + dwSkt + i + 1) - (i+1)  - (i+1);
				by[i] = (byte)p;
			}
            
			System.Text.Encoding ascii = System.Text.Encoding.Default;
			Encrypt = ascii.GetString(by);

			return Encrypt;
		}

		/// <summary>
		/// 是否有查询错误
		/// </summary>
		public bool IsQueryError
		{
			get { return this._isQueryError; }
		}

		/// <summary>
		/// 用户是否存在
		/// </summary>
		public bool IsUserExist
		{
			get { return this._isUserExist; }
		}

		/// <summary>
		/// 用户数据集
		/// </summary>
		public DataSet UserData
		{
			get { return this._userData; }
		}

		/// <summary>
		/// 用户代码
		/// </summary>
		public string UserId
		{
			get { return this._userId; }
		}

		/// <summary>
		/// 用户名称
		/// </summary>
		public string UserName
		{
			get { return this._userName; }
		}

		/// <summary>
		/// 当前密码
		/// </summary>
		public string Password
		{
			get { return this._password; }
		}

		
	}
}
