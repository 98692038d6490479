/*
 * Gives six clarity codes fixed ascending sort ranks. Any other name ranks 9999 and sorts after
 * them.
 */
using System.Collections.Generic;

namespace Obmevex.Util.Sort
{
    public static class ClaritysSort
    {
        private static readonly Dictionary<string, int> sortDic;

        static ClaritysSort()
        {
            // count++ hands out 1 through 6 in listed order, from IF = 1 to SI = 6.
            int count = 1;
            sortDic = new Dictionary<string, int>()
            {
                { "IF",count++ },{"VVS1",count++ },
                 { "VVS2",count++ },{"VS1",count++ },
                 { "VS2",count++ },{"SI",count++ }

            };

        }

        public static int GetSortCode(string name)
        {
            // The lookup is exact and case-sensitive; a null name throws from ContainsKey.
            if (sortDic.ContainsKey(name))
            {
                return sortDic[name];
            }
            else {
                return 9999;
            }
        }
    }
}
