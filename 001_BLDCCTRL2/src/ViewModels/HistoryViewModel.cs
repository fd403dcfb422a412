/*
 * Builds the version history list shown to the view from an XML file embedded in the assembly. The
 * constructor loads the entries once and publishes them through a property that raises change
 * notification. Each child of the root Body element becomes one entry.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Reflection;
using BLDC_CTRL2.Common;
using BLDC_CTRL2.Models;

namespace BLDC_CTRL2.ViewModels
{
    public class HistoryViewModel: NotifyBase
    {
        private List<HistoryDto> historyItems = new List<HistoryDto>();
        public HistoryViewModel()
        {
            // GetHistories fills the same list this property already holds and returns it, so the
            // setter here only raises the change notification.
            HistoryItems = GetHistories();
        }

        public List<HistoryDto> HistoryItems
        {
            get { return historyItems; }
            set
            {
                historyItems = value;
                DoNotify(nameof(HistoryItems));
            }
        }
        public List<HistoryDto> GetHistories()
        {

            string resource_name = Assembly.GetExecutingAssembly().GetName().Name + ".History.History.xml";
            System.IO.Stream rawStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resource_name);
            XmlReaderSettings xmlSettings = new XmlReaderSettings();
            xmlSettings.IgnoreComments = true;  // 주석 무시
            // Closing the reader at the end then also closes the resource stream.
            xmlSettings.CloseInput = true;
            XmlReader xmlReader = XmlReader.Create(rawStream, xmlSettings);
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(xmlReader);

            // Each child of Body is cast to XmlElement; comments never appear here because the
            // reader skips them.
            foreach (XmlElement xmlNode in xmlDoc.SelectSingleNode("Body").ChildNodes)
            {
                HistoryDto history = new HistoryDto();
                history.Version = xmlNode.GetAttribute("Version");
                history.Date = xmlNode.GetAttribute("Date");
                XmlNodeList xmlNodeChild = xmlNode.ChildNodes;
                // Keeps the text of the entry's first child node, dropping its first character and
                // any trailing whitespace.
                history.Content = xmlNodeChild.Item(0).InnerText.Substring(1).TrimEnd();                
                HistoryItems.Add(history);
            }
            xmlReader.Close();
            return HistoryItems;
        }
    }
}
