/*
 * Status-bar view model that reads the posting date from the injected provider.
 */
using System;
using PrilaDex.Common.Wpf.ViewModel;
using PrilaDex.FK.Api.Interfaces;

namespace PrilaDex.FK.ManagedExtensions.Components
{
    /// <summary>
    /// Status-bar item with the current posting date.
    /// </summary>
    public class DateComponent : ViewModelBase
    {
        private readonly IDateProvider dateProvider;

        public DateComponent(IDateProvider dateProvider)
        {
            this.dateProvider = dateProvider;
        }

        /// <summary>
        /// The date is asked for anew on each read, and nothing raises a change notification for
        /// it.
        /// </summary>
        public DateTime Date => dateProvider.GetCurrentPostingDate();
    }
}
