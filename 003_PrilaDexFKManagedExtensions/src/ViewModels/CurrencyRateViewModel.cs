/*
 * Represents one editable currency-rate row for data binding. Each setter raises PropertyChanged
 * only when the value actually changes. Setting BuyingRate or SellingRate also recomputes
 * AverageRate as the mean of the two rates. Validation attributes require a currency and rates
 * strictly above zero, and the add and edit dialogs call IsValid on every row before saving and
 * copy the fields into CurrencyRate entities.
 */
using System;
using PrilaDex.Common.Wpf.ViewModel;
using PrilaDex.Common.Wpf.Validation.ErrorInformation;
using PrilaDex.Common.Wpf.Validation.Attributes;

namespace PrilaDex.FK.ManagedExtensions.ViewModels
{
    public class CurrencyRateViewModel : ViewModelBase
    {
        private int id;
        /// <summary>
        /// New rows start at today's date with the time part removed.
        /// </summary>
        private DateTime date = DateTime.Now.Date;
        private string currency;
        private string tableName;
        private decimal buyingRate;
        private decimal sellingRate;
        private decimal averageRate;
        private string remarks;
        private bool isUsed;

        public CurrencyRateViewModel()
        {
            
        }

        public int Id
        {
            get { return id; }
            set
            {
                if (id != value)
                {
                    id = value;
                    OnPropertyChanged("Id");
                }
            }
        }

        public DateTime Date
        {
            get { return date; }
            set
            {
                if (date != value)
                {
                    date = value;
                    OnPropertyChanged("Date");
                }
            }
        }

        /// <summary>
        /// The Required attribute makes an empty currency an invalid row, which keeps CanSave false
        /// in both dialogs.
        /// </summary>
        [Required(ErrorMessage = "Waluta jest wymagana.")]
        public string Currency
        {
            get { return currency; }
            set
            {
                if (currency != value)
                {
                    currency = value;
                    OnPropertyChanged("Currency");
                }
            }
        }

        public string TableName
        {
            get { return tableName; }
            set
            {
                if (tableName != value)
                {
                    tableName = value;
                    OnPropertyChanged("TableName");
                }
            }
        }

        /// <summary>
        /// With Value 0 and CanEqual false, the rate must be strictly greater than 0, so a fresh
        /// row holding the default 0 is invalid until a rate is entered.
        /// </summary>
        [MinValue(ErrorMessage = "Wartość kursu zakupu musi być większa od 0." , CanEqual = false, Value = 0)]
        public decimal BuyingRate
        {
            get { return buyingRate; }
            set
            {
                if (buyingRate != value)
                {
                    buyingRate = value;
                    OnPropertyChanged("BuyingRate");

                    // Recalculate averageRate

                    CalculateAverageRate();
                }
            }
        }

        [MinValue(ErrorMessage = "Wartość kursu sprzedaży musi być większa od 0.", CanEqual = false, Value = 0)]
        public decimal SellingRate
        {
            get { return sellingRate; }
            set
            {
                if (sellingRate != value)
                {
                    sellingRate = value;
                    OnPropertyChanged("SellingRate");

                    // Recalculate averageRate
                 
                    CalculateAverageRate();
                }
            }
        }

        /// <summary>
        /// A derived value: it is written only through CalculateAverageRate, which sets the field
        /// directly and raises its own notification.
        /// </summary>
        public decimal AverageRate
        {
            get { return averageRate; }
            private set
            {
                if (averageRate != value)
                {
                    averageRate = value;
                    OnPropertyChanged("AverageRate");
                }
            }
        }

        public string Remarks
        {
            get { return remarks; }
            set
            {
                if (remarks != value)
                {
                    remarks = value;
                    OnPropertyChanged("Remarks");
                }
            }
        }

        public bool IsUsed
        {
            get { return isUsed; }
            set
            {
                if (isUsed != value)
                {
                    isUsed = value;
                    OnPropertyChanged("IsUsed");
                }
            }
        }

        /// <summary>
        /// Takes the mean of the two rates in decimal arithmetic; for example, buying 4.20 and
        /// selling 4.30 give 4.25. When a row is filled by an object initializer, the first
        /// assignment briefly gives half the buying rate, and the second assignment corrects it.
        /// </summary>
        private void CalculateAverageRate()
        {
            var calculated = (BuyingRate + SellingRate) / 2;
            if (averageRate != calculated)
            {
                averageRate = calculated;
                OnPropertyChanged("AverageRate");
            }
        }
    }
}
