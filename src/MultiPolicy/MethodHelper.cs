/*
 * Static helpers that replace a target's contents with an ArrayList's items, in order.
 * CopyArraylist fills another ArrayList and SetLBFromAL fills a ListBox, and both clear the target
 * first.
 */
using System.Collections;
using System.Windows.Forms;
namespace pos.ClientEntity.MultiPolicy
{
	/// <summary>
	/// MethodHelper 的摘要说明。
	/// 此类的主要用途是放置一些公共的静态方法.
	/// </summary>
	public class MethodHelper
	{
		static public void CopyArraylist(ArrayList alorig, ArrayList aldest)
		{
			aldest.Clear();
			for(int i =0;i<alorig.Count;i++)
				aldest.Add(alorig[i]);
		}
		static public void SetLBFromAL(ArrayList al, ListBox lb)
		{
			lb.Items.Clear();
			for(int i = 0;i<al.Count;i++)
				lb.Items.Add(al[i]);
		}
	}
}
