using System;

namespace pos.ClientEntity.MultiPolicy
{
    /// <summary>
    /// MyString 的摘要说明。
    /// </summary>
    public class MyString
    {
        #region protected core function
        private static char _splitChar = ' ';
        protected MyString() {
        }
        protected static int MyIndexOf( string sourceString, string findString ) 
        {
            // A case-insensitive prefix match returns 0. Otherwise the search falls back to a
            // case-sensitive IndexOf.
            if( sourceString.ToUpper().StartsWith( findString.ToUpper() ))
                return 0;
            
            return sourceString.IndexOf( findString );
        }



        protected static int [] MyIndexes(string sourceString, string findString)
        {

            return null;
        }
        #endregion




        /// <summary>
        /// count the space-separated words of source string that equal find string, ignoring case
        /// </summary>
        /// <param name="sourceString">source string</param>
        /// <param name="findString">find string</param>
        /// <returns>number of matching words</returns>
        public static int FindStringCount( string sourceString, string findString )
        { 
            // Only single spaces separate words, so tabs or runs of spaces yield empty or combined
            // pieces. Empty pieces never match a non-empty findString.
            string[] arrString = sourceString.Split( _splitChar );
            int count=0;
            for( int i=0; i<arrString.Length;i++)
            {
                string tmp = arrString[i].Trim().ToUpper();
                if( tmp == findString.ToUpper () ) count ++;
            }
            return count;
        }

        /// <summary>
        /// format SQL
        /// </summary>
        public static string MyFormat(string sourceString, string findString)
        {
            string formatstring = sourceString.Trim();
            string targetstring = string.Empty;
            string[] formatarray = formatstring.Split(_splitChar);
            
            formatstring = string.Empty;

            for (int i = 0; i < formatarray.Length; i++)
            {
                // All spaces are removed by joining the pieces. Spaces are then put back only
                // around findString, the word "not" and "[in]", and "?" becomes a comma.
                formatstring += formatarray[i] == "not" ? "[not]" : formatarray[i].ToString();
                formatstring = formatstring.Trim();
            }
            
            targetstring = formatstring.Replace(findString, " " + findString + " ");

            targetstring = targetstring.Replace("[not]", " not ");

            targetstring = targetstring.Replace("[in]", " in ");

            targetstring = targetstring.Replace("?", ",");


            return targetstring;
        }

        /// <summary>
        /// split a formatted item on " and ": [0] the part that starts with key string, [1] the
        /// other parts joined by " and "; null when no part starts with key string
        /// </summary>
        public static string[] MySplit(string sourceString, string keyString)
        {
            string[] parts = sourceString.Split(new string[] { " and " }, StringSplitOptions.RemoveEmptyEntries);
            string keyPart = null;
            string others = string.Empty;
            foreach (string part in parts)
            {
                if (keyPart == null && MyIndexOf(part.Trim(), keyString) == 0)
                    keyPart = part.Trim();
                else
                    others += (others.Length == 0 ? "" : " and ") + part.Trim();
            }
            if (keyPart == null)
                return null;
            return new string[] { keyPart, others };
        }
    }
}
