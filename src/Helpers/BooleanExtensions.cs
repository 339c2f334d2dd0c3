/*
 * Converts a bool to "1" for true and "0" for false.
 */
namespace LANVETEC.Helpers
{
    public static class BooleanExtensions
    {
        public static string ToStringValue(this bool value)
        {
            return value == false ? "0" : "1";
        }
    }
}
