// Stand-in for the program's hidden string table. The strings are not decoded here: every lookup
// returns the empty string, so the parts that need a hidden string fail through their own error
// paths (see README).
namespace App.Common
{
    internal static class StringTable
    {
        public static string Get(int id)
        {
            return string.Empty;
        }

        public static string GetString(int id)
        {
            return string.Empty;
        }
    }
}
