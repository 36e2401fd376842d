/*
 * Backs a dialog that asks how to handle an import conflict: the view binds Overwrite, Skip and
 * UseForAll. UseCommand sets DialogResult to true and raises the close handler given to the
 * constructor, so the caller can then read the choices.
 */
using System;
using RelayCommand = PrilaDex.Common.Wpf.Commands.RelayCommand;

namespace PrilaDex.Payroll.Common.ApplicationLayer.ImportExcel.ViewModels
{
    public class ResolveConflictViewModel
    {
        public event EventHandler CloseRequest;

        public bool Overwrite { get; set; }
        public bool Skip { get; set; }
        public virtual bool DialogResult { get; set; }
        public string Message { get; set; }
        public bool UseForAll { get; set; }

        public RelayCommand UseCommand { get; }

        public ResolveConflictViewModel() { }
        public ResolveConflictViewModel(string Message, EventHandler CloseWindow)
        {
            this.CloseRequest = CloseWindow;
            this.Message = Message;
            // The defaults select Skip with UseForAll off, and DialogResult stays false until
            // UseCommand runs; the parameterless constructor leaves UseCommand null.
            this.Overwrite = false;
            this.Skip = true;
            this.UseForAll = false;
            this.DialogResult = false;

            UseCommand = new RelayCommand(p => Use(), p => CanUse());
        }

        private bool CanUse()
        {
            return true;
        }

        private void Use()
        {
            this.DialogResult = true;
            CloseRequest?.Invoke(this, null);
        }
    }
}
