/*
 * Extension form of string.IsNullOrWhiteSpace, which can also be called on a null string.
 */
namespace Assets.Scripts.Tools
{
    public static class StringExtensions
    {
        public static bool IsNullOrWhiteSpace(this string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }
    }
}
