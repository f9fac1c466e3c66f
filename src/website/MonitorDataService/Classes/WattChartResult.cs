/*
 * XML-serialized result of GetChart under a WattChartResult root; GetChart fills only ChartURL.
 */
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Xml.Serialization;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace Website.MonitorDataService.Classes
{
    [XmlRoot("WattChartResult")]
    public class WattChartResult
    {
        public string ChartURL;
        public string LegendURL;
    }
}
