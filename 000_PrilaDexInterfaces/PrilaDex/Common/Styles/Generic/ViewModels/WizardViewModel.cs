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

        protected WizardViewModel(ISageMessageBoxService sageMessageBoxService)
            : this(sageMessageBoxService, null)
        {
        }

        protected ISageMessageBoxService SageMessageBoxService { get; private set; }

        public abstract string ProductName { get; }

        public abstract string ProductVersion { get; }

        public virtual string Title { get; set; }

        public virtual string ConfirmCloseText { get; set; }

        public virtual bool IsLeftPanelVisible { get; set; }

        public virtual bool IsHeaderVisible { get; set; }

        public virtual string HeaderTitle { get; set; }

        /// <summary>
        /// Text shown in the header beside the title.
        /// </summary>
        public virtual string HeaderAdditionalInfo { get; set; }

        /// <summary>
        /// Set by the view: makes the current page show its validation errors.
        /// </summary>
        public virtual Action<bool> ForceShowErrors { get; set; }

        public virtual ObservableCollection<WizardPageViewModel> Pages { get; set; }

        public virtual WizardPageViewModel CurrentPage { get; set; }

        /// <summary>
        /// Joins the pages to the wizard and shows the first visible one.
        /// </summary>
        protected virtual void Init()
        {
            foreach (var page in Pages)
            {
                page.Wizard = this;
            }
            Show(Pages.FirstOrDefault(p => p.IsVisible));
        }

        /// <summary>
        /// Makes the page the current one; a page is initialized each time it is shown.
        /// </summary>
        private void Show(WizardPageViewModel page)
        {
            if (page != null)
            {
                CurrentPage = page;
                page.InitializePage();
            }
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
        /// Goes on when the page allows it, its values are valid and its work succeeds (the page
        /// saves its values before the work); false when the user stays.
        /// </summary>
        public bool Next()
        {
            if (CurrentPage == null || !CurrentPage.CanGoNext || !CurrentPage.IsValid() || !CurrentPage.DoGoNext())
            {
                return false;
            }
            CurrentPage.SavePage();
            if (!CurrentPage.RunNextOperation())
            {
                return false;
            }
            GoToNextPage();
            return true;
        }

        public void GoToNextPage()
        {
            var next = Pages.Skip(Pages.IndexOf(CurrentPage) + 1).FirstOrDefault(p => p.IsVisible);
            Show(next);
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
                Show(Pages.Take(Pages.IndexOf(CurrentPage)).LastOrDefault(p => p.IsVisible));
            }
        }
    }
}
