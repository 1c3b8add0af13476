/*
 * Bundles an upper-bound Entry, an integer result and two flags about skipping name and
 * entry-number searches into one struct.
 */
using System.ComponentModel.DataAnnotations;
using System.Dynamic;

namespace Garredex
{
    partial class Universe
    {
        public struct PopulateSearchRtns
        {
            public Entry UpperBounds;
            public int rtn;
            public bool dont_search_names;
            public bool dont_search_entry_nos;
        }
    }

}
