/*
 * Orders list items by their Name text using string.CompareTo, and a failure such as a null x
 * makes two items compare as equal.
 */
using System.Collections;
using System.Windows.Forms;

namespace melsario
{
    public class ListeC : IComparer
    {
        public int Compare(object x, object y)
        {
            try
            {
                string astr = ((ListViewItem)x).Name;
                string bstr = ((ListViewItem)y).Name;
                // Names are compared as text, not as numbers. For example, "12" sorts before "9".
                return astr.CompareTo(bstr);
            }
            catch
            {
                return 0;
            }
        }
    }
}
