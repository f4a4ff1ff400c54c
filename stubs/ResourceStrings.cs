// Stand-in for the string store that the plug-in hides its own strings in. That store is not part of
// this repository, and this class decodes nothing: every call returns its id as invariant decimal text.
using System.Globalization;

namespace Resources
{
    internal static class ResourceStrings
    {
        internal static string eHJNYN113(int id)
        {
            return id.ToString(CultureInfo.InvariantCulture);
        }

        internal static string GetString(int id)
        {
            return id.ToString(CultureInfo.InvariantCulture);
        }
    }
}
