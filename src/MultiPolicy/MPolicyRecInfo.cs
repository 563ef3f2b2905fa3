using System;
using System.Collections;
using System.Data;
namespace pos.ClientEntity.MultiPolicy
{

	/// <summary>
	/// Summary description for MPolicyRecInfo.
	/// </summary>
	public class MPolicyRecInfo
	{
		#region myVariables...
		private DataSet _skudtdata=null;
		/// <summary>
		/// "0" means a conflict group; any other value is a combined-policy id.
		/// </summary>
		private string _mpid="0";
		private ArrayList _skual=new ArrayList();
		private bool _isvalid=false;
		#endregion

		/// <summary>
		/// private 无参构造函数
		/// </summary>
		private MPolicyRecInfo()
		{ }

		/// <summary>
		/// 多销售策略信息结构构造函数
		/// </summary>
		///<param name="mpid">组合销售策略：0-冲突组合,非零－组合策略ID</param>
		public MPolicyRecInfo(string mpid)
		{
			this._mpid=mpid;
		}


		/// <summary>
		/// 添加Sku公共方法
		/// </summary>
		///<param name="sline">销售条码序号</param>
		public void AddSku(string sline)
		{
			// A line is added only once; a repeated line is ignored.
			if(!_skual.Contains(sline))_skual.Add(sline);
		}

		/// <summary>
		/// 清空Sku集合
		/// </summary>
		public void ClearSku()
		{
			_skual.Clear();
		}

		/// <summary>
		/// 添加SkuAL的方法
		/// </summary>
		/// <param name="alsku">Sku集合</param>
		public void AddSkuAL(ArrayList alsku)
		{
			// Unlike AddSku, duplicates are not filtered. Items are added after any existing ones,
			// so call ClearSku first to replace the list.
			for(int i=0;i<alsku.Count;i++) this._skual.Add(alsku[i]);
		}
		#region check&set properties..
		///<summary>
		/// 多销售策略信息结构SkuDtDtata公共访问属性读/写
		///</summary>
		public DataSet SkuDtData
		{
			get
			{
				return this._skudtdata;
			}
			set
			{
				this._skudtdata=value;
			}
		}

		///<summary>
		/// 多销售策略信息结构MPId公共访问属性只读
		///</summary>
		public string MPId
		{
			get
			{
				return this._mpid;
			}
		}

		///<summary>
		/// 多销售策略信息结构SkuAL公共访问属性只读
		///</summary>
		public ArrayList SkuAL
		{
			get
			{
				// The live list is returned, so callers can change it directly.
				return this._skual;
			}
		}

		///<summary>
		/// 多销售策略信息结构IsMPValid公共访问属性只读/写
		///</summary>
		public bool IsMPValid
		{
			get
			{
				return this._isvalid;
			}
			set
			{
				this._isvalid=value;
			}
		}
		#endregion
	}
}
