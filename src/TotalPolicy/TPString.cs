/*
 * Splits a condition string around a keyword such as ">=", "<=" or "-" into the values between the
 * keywords, after normalising its spacing through MyString.
 */
using System;
using pos.ClientEntity.MultiPolicy;

namespace pos.ClientEntity.TotalPolicy
{
    /// <summary>
    /// 带条件的字符串处理类
    /// </summary>
    public class TPString
    {
        public TPString()
        {
        }//default
        static char SPLITCHAR = ' ';//分离字符 单空格
        //<summary>
        // 格式化 ("-" ">=" "<=") 收尾去空格 只有一个空格的 
        //<summary>
        public static string TPFormat(string sourceString, string findString)
        {
            return MyString.MyFormat(sourceString, findString);
        }
        //<summary>
        // 计算 带条件的关键字串长度 
        //<summary>
        public static int TPFindStringCount(string sourceString, string findString)
        {
            return MyString.FindStringCount(sourceString, findString);
        }
        //<summary>
        //TPSpilt 把 ">=" "<=" "-" 中只计算1次
        //<summary>
        public static string[] TPSplit(string sourceString, string keyString)
        {
            // The even-index pick below relies on exactly one space between each value and
            // keyword; for instance "10 - 20" with a count of 1 splits into "10", "-", "20" and
            // returns "10" and "20".
            sourceString = TPFormat(sourceString, keyString);
            //把 ">=" "<=" "-" 中只计算1次
            int split_length = TPFindStringCount(sourceString, keyString);
            string[] strInfo = new string[split_length + 1];
            string[] subStr;
            int split_cnt;
            subStr = sourceString.Split(new char[1] { SPLITCHAR });
            for (split_cnt = 0; split_cnt <= split_length; split_cnt++)
            {
                // Slots with no matching token stay null instead of throwing.
                if (split_cnt * 2 < subStr.Length)
                    strInfo[split_cnt] = subStr[split_cnt * 2];
            }
            return strInfo;
        }

    }

}
