using PrilaDex.Common.Wpf.ViewModel;
using PrilaDex.FK.Api.Interfaces;

namespace PrilaDex.FK.ManagedExtensions.Components
{
    /// <summary>
    /// Status-bar item with the year of the current posting date.
    /// </summary>
    public class YearComponent : ViewModelBase
    {
        private readonly IDateProvider dateProvider;

        public YearComponent(IDateProvider dateProvider)
        {
            this.dateProvider = dateProvider;
        }

        public int Year => dateProvider.GetCurrentPostingDate().Year;
    }
}
