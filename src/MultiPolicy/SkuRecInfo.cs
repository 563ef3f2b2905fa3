/*
 * Holds one scanned code with its line number and a list of ids added through AddMP. The private
 * constructor forces callers to supply both the code and the line.
 */
using System.Collections ;

namespace pos.ClientEntity.MultiPolicy
{
	/// <summary>
	/// 记录商品信息
	/// </summary>
	public class SkuRecInfo
	{
		private int		_line = -1 ;
		private string	_skuText = string.Empty ;
		/// <summary>
		/// Ids keep their insertion order, duplicates included. MPAL returns this same list.
		/// </summary>
		private ArrayList _mpal = new ArrayList() ;

		private SkuRecInfo()
		{
		}
		public SkuRecInfo(string sku , int line)
		{
			_skuText = sku ;
			_line = line ;
		}		

		public void AddMP(string mpid){
			_mpal.Add(mpid) ;
		}

		public void ClearMP(){
			_mpal.Clear() ;
		}
		
		public string SkuText{
			get{return _skuText ;}
		}

		public ArrayList MPAL{
			get{return _mpal ;}
		}

		public int SkuLine{
			get{return _line; }
		}
	}
}
