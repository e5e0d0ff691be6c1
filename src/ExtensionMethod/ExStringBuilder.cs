/*
 * Appends every argument to the StringBuilder, returns the joined text, then empties the builder
 * so it can be reused.
 */
using System.Linq;
using System.Text;

namespace ExtensionMethod
{
    public static class ExStringBuilder
    {
        public static string Concat(this StringBuilder sb, params object[] args)
        {
            int i = 0;
            for (i = 0; i < args.Length; i++)
                sb.Append(args[i]);
            string result = sb.ToString();
            sb.Length = 0;
            return result;
        }
    }
}
