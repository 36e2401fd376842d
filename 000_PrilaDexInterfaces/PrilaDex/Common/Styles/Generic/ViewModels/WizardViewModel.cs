using System;
using System.Collections.ObjectModel;
using System.Linq;
using PrilaDex.Common.Styles.Generic.Services;
using Unity;

namespace PrilaDex.Common.Styles.Generic.ViewModels
{
    /// <summary>
    /// A wizard: its pages, the page shown, and going on or back over the visible pages.
    /// </summary>
    public abstract class WizardViewModel
    {
        protected WizardViewModel(ISageMessageBoxService sageMessageBoxService, IUnityContainer container)
        {
            SageMessageBoxService = sageMessageBoxService;
        }

        protected ISageMessageBoxService SageMessageBoxService { get; private set; }

        public abstract string ProductName { get; }

        public abstract string ProductVersion { get; }

        public virtual string Title { get; set; }

        public virtual string ConfirmCloseText { get; set; }

        public virtual bool IsLeftPanelVisible { get; set; }

        public virtual bool IsHeaderVisible { get; set; }

        public virtual ObservableCollection<WizardPageViewModel> Pages { get; set; }

        public virtual WizardPageViewModel CurrentPage { get; set; }

        /// <summary>
        /// Joins the pages to the wizard, initializes them and shows the first visible one.
        /// </summary>
        protected virtual void Init()
        {
            foreach (var page in Pages)
            {
                page.Wizard = this;
                page.InitializePage();
            }
            CurrentPage = Pages.FirstOrDefault(p => p.IsVisible);
        }

        /// <summary>
        /// Lets the wizard show or hide its pages by type from what a page passes (data).
        /// </summary>
        protected virtual void UpdatePagesVisibility(object data, Action<Type, bool> show)
        {
        }

        internal void UpdatePagesVisibility(object data)
        {
            UpdatePagesVisibility(data, (type, visible) =>
            {
                foreach (var page in Pages.Where(type.IsInstanceOfType))
                {
                    page.IsVisible = visible;
                }
            });
        }

        /// <summary>
        /// Goes on when the page allows it and its work succeeds; false when the user stays.
        /// </summary>
        public bool Next()
        {
            if (CurrentPage == null || !CurrentPage.CanGoNext || !CurrentPage.DoGoNext() || !CurrentPage.RunNextOperation())
            {
                return false;
            }
            GoToNextPage();
            return true;
        }

        public void GoToNextPage()
        {
            var next = Pages.Skip(Pages.IndexOf(CurrentPage) + 1).FirstOrDefault(p => p.IsVisible);
            if (next != null)
            {
                CurrentPage = next;
            }
        }

        /// <summary>
        /// The user's Next: goes on (Next).
        /// </summary>
        public virtual void GoNext()
        {
            Next();
        }

        /// <summary>
        /// Next given by the keyboard (Enter): as GoNext.
        /// </summary>
        public virtual void GoNextFromKey()
        {
            GoNext();
        }

        /// <summary>
        /// The user's Back (Back).
        /// </summary>
        public virtual void GoBack()
        {
            Back();
        }

        public void Back()
        {
            if (CurrentPage != null && CurrentPage.CanGoBack)
            {
                CurrentPage = Pages.Take(Pages.IndexOf(CurrentPage)).LastOrDefault(p => p.IsVisible) ?? CurrentPage;
            }
        }
    }
}
