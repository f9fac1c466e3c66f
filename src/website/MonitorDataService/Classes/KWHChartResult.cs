/*
 * Carries the URL of the image rendered by KWHChartBuilder.
 */
namespace Website.MonitorDataService.Classes
{
    public class KWHChartResult
    {
        public string ChartURL;

        public KWHChartResult()
        {
        }
    }
}
