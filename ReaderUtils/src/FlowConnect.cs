using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using MineRia;

namespace ReaderUtils
{
    /// <summary>
    /// Reads the preferences a Flow server publishes at {flowURL}/preferences.xml, as
    /// &lt;preference name="..." value="..."/&gt; elements. A URL without a scheme gets "http://".
    /// </summary>
    public class FlowConnect
    {
        private readonly string flowURL;

        public FlowConnect(string flowURL)
        {
            this.flowURL = flowURL;
        }

        /// <summary>
        /// Empty when the address does not answer or gives no preferences.
        /// </summary>
        public ICollection<FlowPreferenceItem> GetPreferences()
        {
            var items = new List<FlowPreferenceItem>();
            try
            {
                string url = (flowURL.Contains("://") ? flowURL : "http://" + flowURL).TrimEnd('/') + "/preferences.xml";
                WebRequest request = WebRequest.Create(url);
                request.Timeout = 10000;
                using (WebResponse response = request.GetResponse())
                {
                    XDocument document = XDocument.Load(response.GetResponseStream());
                    items.AddRange(document.Descendants("preference").Select(e =>
                        new FlowPreferenceItem { Name = (string)e.Attribute("name"), Value = (string)e.Attribute("value") }));
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Log("Failed reading the Flow preferences from " + flowURL + ".", ex);
            }
            return items;
        }
    }

    public class FlowPreferenceItem
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }

    public static class FlowPreferenceItemExtension
    {
        /// <summary>
        /// The value of the first preference of that name, or null.
        /// </summary>
        public static string GetValue(this ICollection<FlowPreferenceItem> items, string name)
        {
            return items.FirstOrDefault(item => item.Name == name)?.Value;
        }
    }
}
