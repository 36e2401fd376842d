/*
 * Manages the list of additional salary components entered in the wizard. Each item picks an entry
 * from the parent's salary-components dictionary and may carry a value. Whether the value field is
 * shown depends on the employee templates. After each addition the list gets a fresh item from the
 * supplied factory.
 */
using System;
using PrilaDex.Payroll.BusinessLayer.ResourceHelpers;
using PrilaDex.Payroll.Common.ApplicationLayer.Properties;
using PrilaDex.Payroll.Common.ApplicationLayer.Validator;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Common.Styles.Generic;
using PrilaDex.Common.Styles.Generic.DI;
using PrilaDex.Common.Styles.Generic.MessageBox;

namespace PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard
{
    public class PaymentComponents : ItemsViewModel
    {
        private readonly Func<PaymentComponent> createItem;

        public PaymentComponents(Func<PaymentComponent> createItem)
        {
            this.createItem = createItem;
        }


        public override void OnAddedToCollection(VmItem item)
        {

            // PaymentComponent keeps the default Copy, which returns the same object, so the added
            // entry is the instance that was under edit. A new instance must replace it, or
            // further input would alter the added entry.
            ItemUnderEdit= createItem();
        }
    }

    public class PaymentComponent : VmItem
    {
        private readonly BaseVmAsDictAndDataStorage parentVM;
        private readonly IEmployeeTemplates empTemplates;

        public virtual System.Collections.ObjectModel.ObservableCollection<DictionaryElement> OtherPaymentComponents
        {
            // Fetched from the parent on every access, not stored by the item.
            get { return this.parentVM.GetDict(DictionaryName.SKładnikiWynagrodzenia); }
        }

        public virtual DictionaryElement SelectedOtherPaymentComponent { get; set; }

        public virtual double OtherPaymentComponentValue { get; set; }


        public virtual bool IsValueVisible { get; set; }
        
        public PaymentComponent(IEmployeeTemplates empTemplates, BaseVmAsDictAndDataStorage parentVm)
        {
            this.empTemplates = empTemplates;
            parentVM = parentVm;

          
        }

        

        protected void OnSelectedOtherPaymentComponentChanged()
        {
            // The value is shown when nothing is selected, when empTemplates is null (the ?.
            // yields null, which is not false), or when the templates report corresponding data.
            // It is hidden only when HasTemplateCorrespondingData returns false.
            IsValueVisible = SelectedOtherPaymentComponent == null || empTemplates?.HasTemplateCorrespondingData(SelectedOtherPaymentComponent.ValueId) != false;
        }


        public override bool CanAddItem()
        {
            // A component must be chosen. A shown value must also be non-zero: a selection with a
            // visible value of 0 cannot be added, while a hidden value needs no entry.
            return SelectedOtherPaymentComponent != null &&  (OtherPaymentComponentValue != 0 || !IsValueVisible);
        }

        /// <summary>
        /// Items are sorted by the selected component's display text, with an empty string when
        /// none is chosen.
        /// </summary>
        internal override string TextForOrder => SelectedOtherPaymentComponent?.Value ?? "";
    }
}
