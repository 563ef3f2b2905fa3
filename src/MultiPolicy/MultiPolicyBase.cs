/*
 * An abstract base holding only a store id, read and written through the overridable StoreId
 * property; subclasses construct it through the protected constructor.
 */
using System.Data.OleDb;
using pos.ClientLogic;
using pos.ClientDataModel;
using pos.ClientConfig;

namespace pos.ClientEntity.MultiPolicy
{
	public abstract class MultiPolicyBase
	{
		#region myvariables...
		protected string							_store=string.Empty;
		#endregion


		#region Constructors...
		protected MultiPolicyBase(){}
		#endregion

		#region checkProp...
		public virtual string StoreId
		{
			get{ return this._store;	}
			set{this._store=value;		}
		}
		#endregion
	}
}
