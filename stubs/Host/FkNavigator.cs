// Stands in for the FK program's window opener (IFkNavigator): it opens nothing and counts the
// requests.
using PrilaDex.FK.Api.Interfaces;

namespace Stubs.Host
{
    public class FkNavigator : IFkNavigator
    {
        public int CurrenciesCardIndexOpened { get; private set; }

        public void OpenCurrenciesCardIndex()
        {
            CurrenciesCardIndexOpened++;
        }
    }
}
