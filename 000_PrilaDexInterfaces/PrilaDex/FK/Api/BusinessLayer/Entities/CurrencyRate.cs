using System;
using System.ComponentModel;

namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// A stored exchange rate of one currency on one date. The average rate is the midpoint of
    /// the buying and the selling rate.
    /// </summary>
    public class CurrencyRate : INotifyPropertyChanged
    {
        private int id;
        private DateTime date;
        private string currency;
        private string tableName;
        private decimal buyingRate;
        private decimal sellingRate;
        private string remarks;
        private bool isUsed;

        public event PropertyChangedEventHandler PropertyChanged;

        public int Id { get { return id; } set { id = value; OnPropertyChanged(nameof(Id)); } }

        public DateTime Date { get { return date; } set { date = value; OnPropertyChanged(nameof(Date)); } }

        public string Currency { get { return currency; } set { currency = value; OnPropertyChanged(nameof(Currency)); } }

        public string TableName { get { return tableName; } set { tableName = value; OnPropertyChanged(nameof(TableName)); } }

        public decimal BuyingRate { get { return buyingRate; } set { buyingRate = value; OnPropertyChanged(nameof(BuyingRate)); } }

        public decimal SellingRate { get { return sellingRate; } set { sellingRate = value; OnPropertyChanged(nameof(SellingRate)); } }

        public decimal AverageRate => (BuyingRate + SellingRate) / 2;

        public string Remarks { get { return remarks; } set { remarks = value; OnPropertyChanged(nameof(Remarks)); } }

        /// <summary>
        /// Set once a document uses the rate; a used rate is not deleted.
        /// </summary>
        public bool IsUsed { get { return isUsed; } set { isUsed = value; OnPropertyChanged(nameof(IsUsed)); } }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
