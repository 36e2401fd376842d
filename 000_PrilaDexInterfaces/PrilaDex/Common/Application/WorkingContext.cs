namespace PrilaDex.Common.Application
{
    /// <summary>
    /// The data context a repository query runs in; a view model keeps one for its queries.
    /// </summary>
    public class WorkingContext
    {
    }
}
