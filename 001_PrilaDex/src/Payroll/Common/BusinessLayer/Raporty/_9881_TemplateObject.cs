/*
 * A set of eight independent bool options, all false on a new object.
 */
using System;

namespace PrilaDex.Payroll.Common.BusinessLayer.Raporty
{
    public class _9881_TemplateObject
    {

        public Boolean ZaokrZdarz
        {
            get;
            set;
        }
        public Boolean UWGodz
        {
            get;
            set;
        }

        public Boolean CzasWGodziIMin
        {
            get;
            set;
        }

        /// <summary>
        /// The three Rodzaj flags are separate bools, and nothing here stops more than one of them
        /// from being true at once.
        /// </summary>
        public Boolean RodzajMiesieczna
        {
            get;
            set;
        }

        public Boolean RodzajRoczna
        {
            get;
            set;
        }

        public Boolean RodzajMiesiecznaIRoczna
        {
            get;
            set;
        }

        public Boolean Inne
        {
            get;
            set;
        }

        public Boolean Dyzur
        {
            get;
            set;
        }

    }
}
