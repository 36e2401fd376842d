// Stands in for the FK program's window opener (IFkNavigator): it opens nothing.
using PrilaDex.FK.Api.Interfaces;

namespace Stubs.Host
{
    public class FkNavigator : IFkNavigator
    {
        public void OpenCurrenciesCardIndex()
        {
        }
    }
}
