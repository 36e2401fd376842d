using System;
using System.Linq;
using System.Reflection;
using DevExpress.Mvvm.POCO;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Common.Styles.Generic.Validations;

namespace PrilaDex.Common.Styles.Generic.ViewModels
{
    /// <summary>
    /// A page of a wizard: whether it shows, whether the user may go on, and the work done when
    /// he does (NextBackgroundOperation).
    /// </summary>
    public abstract class WizardPageViewModel
    {
        protected WizardPageViewModel(ISageMessageBoxService sageMessageBoxService, bool isVisible = true, bool saveEnable = false)
        {
            SageMessageBoxService = sageMessageBoxService;
            IsVisible = isVisible;
            SaveEnable = saveEnable;
            BackButtonVisibility = true;
            CancelButtonVisibility = true;
        }

        protected ISageMessageBoxService SageMessageBoxService { get; private set; }

        public WizardViewModel Wizard { get; internal set; }

        protected WizardViewModel wizardViewModel => Wizard;

        /// <summary>
        /// Whether the page offers saving its data before the wizard ends.
        /// </summary>
        public virtual bool SaveEnable { get; set; }

        /// <summary>
        /// Set by the wizard on the page it shows.
        /// </summary>
        public virtual bool IsCurrent { get; set; }

        /// <summary>
        /// A page that may be left without its DoGoNext step.
        /// </summary>
        public virtual bool CanSkip => false;

        public virtual string BackButtonText { get; set; }

        public virtual bool IsVisible { get; set; }

        public virtual bool IsFirstVisiblePage { get; set; }

        public virtual string TitleString { get; set; }

        public virtual string Title => TitleString;

        public virtual string NextButtonText { get; set; }

        public virtual bool BackButtonVisibility { get; set; }

        public virtual bool CancelButtonVisibility { get; set; }

        public virtual bool? CanClose => true;

        public virtual bool CanGoBack => true;

        public virtual bool CanGoNext => true;

        public virtual bool CanCancel => true;

        /// <summary>
        /// Called when the user goes on; false keeps him on the page.
        /// </summary>
        public virtual bool DoGoNext()
        {
            return true;
        }

        public void GoToNextPage()
        {
            Wizard?.GoToNextPage();
        }

        /// <summary>
        /// Runs the page's work before the next page (NextBackgroundOperation); false keeps the
        /// user on the page.
        /// </summary>
        public bool RunNextOperation()
        {
            Func<bool> operation = null;
            string message = null;
            NextBackgroundOperation(ref operation, ref message);
            return operation == null || operation();
        }

        internal void InitializePage()
        {
            Initialize();
        }

        internal void SavePage()
        {
            Save();
        }

        /// <summary>
        /// Validates the page's values; false when a validated property holds an error text.
        /// </summary>
        internal bool IsValid()
        {
            ValidateProperties();
            return !GetType().GetProperties()
                .Where(p => p.GetCustomAttribute<ValidationByPropertyAttribute>(true) != null)
                .Any(p => !string.IsNullOrEmpty(GetType().GetProperty(p.Name + "Error")?.GetValue(this) as string));
        }

        /// <summary>
        /// Puts the page's values into the wizard's data, before the page's work runs.
        /// </summary>
        protected virtual void Save()
        {
        }

        /// <summary>
        /// Sets the error texts of the page's validated properties.
        /// </summary>
        public virtual void ValidateProperties()
        {
        }

        /// <summary>
        /// Runs a long piece of the page's work; the message tells what it does.
        /// </summary>
        protected void StartLongOperation(string message, Action action)
        {
            action();
        }

        protected virtual void Initialize()
        {
        }

        protected virtual void NextBackgroundOperation(ref Func<bool> func, ref string msg)
        {
        }

        protected void UpdatePagesVisibility(object data)
        {
            Wizard?.UpdatePagesVisibility(data);
        }

        protected void SetHeaderTitle(string title)
        {
            if (Wizard != null)
            {
                Wizard.Title = title;
            }
        }

        protected void SetConfirmCloseText(string text)
        {
            if (Wizard != null)
            {
                Wizard.ConfirmCloseText = text;
            }
        }

        /// <summary>
        /// Shows the page's errors again (its views re-read every property).
        /// </summary>
        public void Validate()
        {
            this.RaisePropertiesChanged();
        }
    }
}
