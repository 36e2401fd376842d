/*
 * Reads CSV files into one list of import items and sorts the list by surname. For each path,
 * PrepareCSVFile checks that the file is not empty, has at least two lines and starts with the
 * expected header. It then drops the header lines, lets the eZLA service check the firm and adds
 * the parsed rows. A problem is reported per file through a message box on the UI thread, and the
 * remaining files are still read.
 */
using DevExpress.Mvvm;
using PrilaDex.App.Interfaces;
using PrilaDex.Payroll.Common.ApplicationLayer.Properties;
using PrilaDex.Payroll.eZLA.Interfaces;
using PrilaDex.Payroll.Interfaces;
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows;

namespace PrilaDex.Payroll.eZLA.ApplicationLayer
{
    /// <summary>
    /// Odczyt danych z podanych plików
    /// </summary>
    public class EzlaFilesDataReader : IEzlaSourceDataReader
    {
        /// <summary>
        /// Paths in reading order. Results from all of them go into one list before sorting.
        /// </summary>
        private IList<string> filesToRead;

        /// <summary>
        /// Usługa eZLA
        /// </summary>
        protected IEzlaService EzlaService;
        /// <summary>
        /// Supplies the product name used as the message box caption.
        /// </summary>
        protected IApplicationInfo ApplicationInfo;
        /// <summary>
        /// Usługa wyświetlania komunikatów
        /// </summary>
        protected IMessageBoxService MessageBoxService;

        public EzlaFilesDataReader(IList<string> filesToRead, IEzlaService ezlaService, IApplicationInfo applicationInfo, IMessageBoxService messageBoxService)
        {
            this.filesToRead = filesToRead;
            ApplicationInfo = applicationInfo;
            this.EzlaService = ezlaService;
            this.MessageBoxService = messageBoxService;
        }

        public List<IEzlaDataToImport> ReadDataFromSource()
        {
            List<IEzlaDataToImport> ezlaDatasToImport = new List<IEzlaDataToImport>();
            // Every file appends to the same list. A failure is reported inside PrepareCSVFile,
            // and the loop continues with the next file.
            foreach (var file in this.filesToRead)
            {
                this.PrepareCSVFile(file, ezlaDatasToImport);
            }
            // The sort uses string.CompareTo, which compares under the current culture.
            ezlaDatasToImport.Sort((x, y) =>
                    x.EzlaEmployeeData.Surname.CompareTo(y.EzlaEmployeeData.Surname));
            return ezlaDatasToImport;
        }


        /// <summary>
        /// Czyta zawartość pojedynczego pliku CSV wprowadza dane do listy pracowników z raportu
        /// </summary>
        /// <param name="file">ścieżka do pliku</param>
        private void PrepareCSVFile(string file, List<IEzlaDataToImport> dataToImport)
        {
            try
            {
                // A zero-length file is rejected with the format error before it is split into
                // lines.
                if (File.ReadAllText(file).Length == 0)
                { 
                    string error = string.Format(PrilaDex.Payroll.Common.ApplicationLayer.Properties.EzlaResources.CSVFormatError, file);
                   ShowMessage(error, MessageIcon.Error);
                    return;
                }

                string[] strArray = File.ReadAllLines(file);

                // A single line cannot hold both the header and a data row, so it also gets the
                // format error.
                if (strArray.Length < 2)
                {
                    string error = string.Format(PrilaDex.Payroll.Common.ApplicationLayer.Properties.EzlaResources.CSVFormatError, file);
                    ShowMessage(error, MessageIcon.Error);
                    return;
                }
                
                // The first line must equal the header resource exactly, including case and
                // separators.
                if (strArray[0] != EzlaResources.CSVHeaderColumns)
                {
                    string error = string.Format(PrilaDex.Payroll.Common.ApplicationLayer.Properties.EzlaResources.CSVFormatError, file);
                    ShowMessage(error, MessageIcon.Error);
                    return;
                }

                // Removes every line equal to the header, not only the first one.
                strArray = strArray.Where(x => x != EzlaResources.CSVHeaderColumns).ToArray();

                // The count can be zero here only if every line was a header. Such a file is
                // skipped without a message.
                if (strArray.Count() > 0)
                {
                    // The firm check sees all data rows before any are added, so a file that fails
                    // it adds nothing.
                    if (!this.EzlaService.ValidateFirm(strArray))
                    {
                        string error = string.Format(PrilaDex.Payroll.Common.ApplicationLayer.Properties.EzlaResources.CSVInvaliFirm, file);
                        ShowMessage(error, MessageIcon.Error);
                        return;
                    }
                    
                    // Appends the parsed rows to the list passed in by ReadDataFromSource.
                    EzlaService.SetEzlaDataToImport(strArray, dataToImport);                    
                }
            }
            catch (System.IO.IOException ex)
            {
                // A missing or unreadable file lands here, because FileNotFoundException derives
                // from IOException.
                string error = string.Format(PrilaDex.Payroll.Common.ApplicationLayer.Properties.EzlaResources.CSVIOError, file);
                ShowMessage(error, MessageIcon.Error);
                return;
            }
            catch (IndexOutOfRangeException ex)
            {
                // An index out of range raised while the rows are handled gets its own message.
                string error = string.Format(PrilaDex.Payroll.Common.ApplicationLayer.Properties.EzlaResources.CSVOutOfRangeError, file);
                ShowMessage(error, MessageIcon.Error);
                return;
            }
            catch (Exception ex)
            {
                // Any other exception, from file access or from the eZLA service, gets the open
                // error.
                string error = string.Format(PrilaDex.Payroll.Common.ApplicationLayer.Properties.EzlaResources.CSVOpenError, file);
                ShowMessage(error, MessageIcon.Error);
                return;
            }
        }

        /// <summary>
        /// Wyświetla komunikat
        /// </summary>
        /// <param name="error">Tekst komunikatu</param>
        /// <param name="messageIcon">Ikona komunikatu</param>
        private void ShowMessage(string error, MessageIcon messageIcon = MessageIcon.Error)
        {
            // Without a message box service, errors are dropped without notice.
            if (MessageBoxService == null) return;
            // Invoke runs the message on the UI thread and waits for it to return, so this works
            // when reading runs on a worker thread.
            System.Windows.Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                new Action(() => { MessageBoxService.ShowMessage(error, ApplicationInfo.ProductName, MessageButton.OK, messageIcon); }
            ));
        }
    }
}
