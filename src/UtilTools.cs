/*
 * Joins the given strings in order, with no separator.
 */
namespace Utility
{
    public static class UtilTools
    {
        public static string CombineString(string[] strs)
        {
            return string.Concat(strs);
        }
    }
}
