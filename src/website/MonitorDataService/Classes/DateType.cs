/*
 * Lists time granularities, from seconds up to yearly.
 */
namespace Website.MonitorDataService.Classes
{
    public enum DateType
    {
     Seconds,
        Hourly,
        Daily,
        Weekly,
        Monthly,
        Yearly
    }
}
