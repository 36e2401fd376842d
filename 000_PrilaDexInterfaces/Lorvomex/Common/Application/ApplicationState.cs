/*
 * NotMounted is zero, so FApplication.State starts as NotMounted.
 */
namespace Lorvomex.Common.Application
{
    public enum ApplicationState
    {
        NotMounted,
        Mounted
    }
}
