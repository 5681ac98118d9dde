/*
 * Lists three log categories with fixed numeric values, zero through two.
 */
namespace DarkLogger
{
    public enum LogType
    {
        Log = 0, 
        Error = 1, 
        Warning = 2
    }
}
