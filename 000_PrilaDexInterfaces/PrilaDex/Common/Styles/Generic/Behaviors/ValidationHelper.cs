namespace PrilaDex.Common.Styles.Generic.Behaviors
{
    /// <summary>
    /// A view's validation helper, declared among the view's resources.
    /// </summary>
    public class ValidationHelper
    {
    }
}
