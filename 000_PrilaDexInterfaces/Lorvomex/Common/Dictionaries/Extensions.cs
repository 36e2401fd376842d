namespace Lorvomex.Common.Dictionaries
{
    /// <summary>
    /// Extension methods of the dictionaries library.
    /// </summary>
    public static class Extensions
    {
    }
}
