/*
 * Backs a dialog for choosing a declaration status: the constructor presets the radio choice and
 * footer text from isSent, and the OK and cancel commands set DialogResult to true or false.
 * Create wraps it in a DevExpress POCO proxy so the virtual properties notify on change.
 */
using System;
using PrilaDex.PIT.Interfaces.Enums;
using Microsoft.Practices.Unity;
using DevExpress.Mvvm.POCO;


namespace PrilaDex.PIT.ApplicationLayer.ViewModels
{
    public class ShowDeclarationStatusViewModel : IDisposable
    {
        protected IUnityContainer container;
        private bool disposedValue;

        public virtual PrilaDex.PIT.Interfaces.Enums.DeclarationEventEnum DeclarationEventRadioButton { get; set; }
        public virtual bool? DialogResult { get; set; }

        string title = string.Empty;
        public virtual string Title
        {
            get
            {
                return title;
            }
            set
            {
                title = value;
            }
        }

        string footer = string.Empty;
        public virtual string Footer
        {
            get
            {
                return footer;
            }
            set
            {
                footer = value;
            }
        }

        bool setForAllDeclaration = false;
        public virtual bool SetForAllDeclaration
        {
            get
            {
                return setForAllDeclaration;
            }
            set
            {
                setForAllDeclaration = value;
            }
        }

        bool isKorekta = false;
        public virtual bool IsKorekta
        {
            get
            {
                return isKorekta;
            }
            set
            {
                isKorekta = value;
            }
        }

        bool isSent = false;
        public virtual bool IsSent
        {
            get
            {
                return isSent;
            }
            set
            {
                isSent = value;
            }
        }
        /// <summary>
        /// The constructor writes the backing fields directly and so bypasses the property setters;
        /// only DeclarationEventRadioButton is set through its property.
        /// </summary>
        public ShowDeclarationStatusViewModel(IUnityContainer container, string title, bool isKorekta, bool isSent)
        {
            this.container = container;
            this.title = title;
            this.isKorekta = isKorekta;
            this.isSent = isSent;
            // A sent declaration defaults to the confirmed status, with a footer naming the
            // signed, sent or confirmed statuses; otherwise the exported status and its footer are
            // preselected.
            if (isSent == true)
            {
                DeclarationEventRadioButton = Interfaces.Enums.DeclarationEventEnum.DeclarationConfirmed;
                footer = "Zastosuj dla wszystkich ze statusem podpisana, wysłana lub potwierdzona";
            }
            else
            {
                DeclarationEventRadioButton = Interfaces.Enums.DeclarationEventEnum.DeclarationExported;
                footer = "Zastosuj dla wszystkich ze statusem wyeksportowana";
            }
        }

        /// <summary>
        /// Creates the view model with change notification.
        /// </summary>
        public static ShowDeclarationStatusViewModel Create(IUnityContainer container, string title, bool isKorekta, bool isSent)
        {
            return ViewModelSource.Create(() => new ShowDeclarationStatusViewModel(container, title, isKorekta, isSent));
        }

        /// <summary>
        /// OK and both cancel paths only set DialogResult; the chosen status stays in
        /// DeclarationEventRadioButton and SetForAllDeclaration.
        /// </summary>
        public void OkButton()
        {
            DialogResult = true;
        }

        public void CancelWindow()
        {
            DialogResult = false;
        }

        public void CancelButton()
        {
            DialogResult = false;
        }
        #region IDisposable Support
        /// <summary>
        /// Only records that Dispose ran; the container is not released.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
