/*
 * Two view models for previewing e-ZLA data. The text preview exposes the record's raw original
 * data, optionally with a CSV header, and copies it to the clipboard. The graphic preview loads an
 * event's original data through IEzlaService and renders its XML content as HTML with an XSLT
 * stylesheet held in resources. In the text model, the header visibility properties are derived
 * from EzlaOriginalData.Type and from IsCsvHeaderVisible. In the graphic model,
 * OpenEZLASourceWindow needs a positive EventId, and UpdateAndGetViewEZLA is the only shown method
 * that sets one.
 */
using DevExpress.Mvvm;
using PrilaDex.App.Interfaces;
using PrilaDex.Payroll.Common.ApplicationLayer.Properties;
using PrilaDex.Payroll.Common.ApplicationLayer.eZLA.Resources;
using PrilaDex.Payroll.eZLA.Interfaces;
using System;
using System.Windows;
using System.Xml;
using System.IO;
using System.Xml.Xsl;
using System.Windows.Controls;

namespace PrilaDex.Payroll.eZLA.ApplicationLayer.ViewModels
{
    #region eZLAPreviewViewModel tekstowy

    public class EzlaDataPreviewViewModel : IDisposable
    {
        protected IEzlaService iEzlaService;
        private bool disposedValue;

        /// <summary>
        /// CopyToClipboard reads OriginalData from this without a null check, so it must be set
        /// before copying.
        /// </summary>
        public virtual IEzlaOriginalData EzlaOriginalData { get; set; }

        public virtual string CsvHeaderColumns
        {
            get
            {
                // The header text comes from resources, so the preview and the clipboard use the
                // same string.
                return EzlaResources.CSVHeaderColumns;
            }
        }

        public virtual bool IsCsvHeaderVisible { get; set; }

        /// <summary>
        /// The header checkbox is only offered for certificates read from CSV.
        /// </summary>
        public virtual bool IsCheckHeaderVisible
        {
            get
            {
                // The null-conditional makes this false while no data is set, and true only when
                // Type is AccidentReport.
                return EzlaOriginalData?.Type == Interfaces.Enums.EzlaEntityType.AccidentReport;
            }
        }

        public virtual bool IsTextblockHeaderVisible
        {
            get
            {
                // Both conditions must hold: an AccidentReport record with the user's switch
                // turned off gives false, and so does any other type with the switch on.
                return EzlaOriginalData?.Type == Interfaces.Enums.EzlaEntityType.AccidentReport && IsCsvHeaderVisible;
            }
        }

        public EzlaDataPreviewViewModel(IEzlaService iEzlaService)
        {
            this.iEzlaService = iEzlaService;
            // The switch starts on, so a qualifying record shows and copies the header until the
            // user turns it off.
            IsCsvHeaderVisible = true;
        }

        /// <summary>
        /// The header is copied only for certificates read from CSV with the header switched on, so
        /// the clipboard matches what the preview shows.
        /// </summary>
        public void CopyToClipboard()
        {
            string clipboard = string.Empty;
            // The header and a "\n" are placed before the raw data, e.g. header "A;B" and data
            // "1;2" give "A;B\n1;2".
            if (IsCsvHeaderVisible && IsCheckHeaderVisible)
            {
                clipboard += CsvHeaderColumns + "\n";
            }
            clipboard += EzlaOriginalData.OriginalData;
            System.Windows.Clipboard.SetText(clipboard);
        }

        #region IDisposable

        /// <summary>
        /// Only marks the object as disposed; nothing is released, and repeated calls do nothing
        /// further.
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
            Dispose(disposing: true);
        }

        #endregion IDisposable
    }

    #endregion

    #region EzlaGraphicPreviewViewModel

    public class EzlaGraphicPreviewViewModel : IDisposable
    {
        protected IEzlaService iEzlaService;
        protected IEzlaUIService iEzlaUIService;
        protected IHelpOnline helpOnline;
        private bool disposedValue;

        public virtual IEzlaOriginalData EzlaOriginalData { get; set; }

        public long EventId { get; set; }

        public EzlaGraphicPreviewViewModel(IEzlaService iEzlaService,
            IEzlaUIService iEzlaUIService,
            IHelpOnline helpOnline)
        {
            this.EventId = 0;
            this.iEzlaService = iEzlaService;
            this.iEzlaUIService = iEzlaUIService;
            this.helpOnline = helpOnline;
        }

        /// <summary>
        /// The id is stored before loading, so OpenEZLASourceWindow can use it even when the loaded
        /// data has no XML. The result is an empty string when the data is null or XmlContent is
        /// empty.
        /// </summary>
        public string UpdateAndGetViewEZLA(long idZdarzenia)
        {
            string html = string.Empty;
            EventId = idZdarzenia;
            this.EzlaOriginalData = iEzlaService.GetEzlaOriginalDataForEvent(EventId);

            if (!string.IsNullOrEmpty(EzlaOriginalData?.XmlContent))
            {
                html = TransformXMLToHTML(EzlaOriginalData.XmlContent);
            }
            return html;
        }

        /// <summary>
        /// Applies the resource stylesheet to the XML. Any exception is swallowed and an empty
        /// string returned, so callers get the same result for a failed transform and for an empty
        /// one.
        /// </summary>
        private string TransformXMLToHTML(string inputXmlData)
        {
            string htmlData = string.Empty;
            try
            {
                XslCompiledTransform myXslTransform = new XslCompiledTransform();
                XmlReader reader = XmlReader.Create(new System.IO.StringReader(inputXmlData));
                XmlReader xslReader = XmlReader.Create(new System.IO.StringReader(eZLAResource.styl));

                myXslTransform.Load(xslReader);
                using (StringWriter stream = new StringWriter())
                {
                    // A null argument list means no XSLT parameters are passed; the output
                    // collects in the StringWriter.
                    myXslTransform.Transform(reader, null, stream);
                    htmlData = stream.ToString();
                }
            }
            catch (Exception)
            {
            }
            return htmlData;
        }

        public void OpenEZLASourceWindow()
        {
            // Does nothing for the initial EventId of 0, for a negative id, or when no UI service
            // was supplied.
            if (EventId > 0 && iEzlaUIService != null)
            {
                iEzlaUIService.ShowEzlaDataViewDialog(EventId);
            }
        }

        public void UserControlLoaded(object sender)
        {
            // A sender that is not a UserControl reaches SetHelpID as null; the help ID is a fixed
            // value.
            helpOnline.SetHelpID(sender as UserControl, 133122);
        }

        #region IDisposable

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
        }

        #endregion IDisposable
    }

    #endregion
}
