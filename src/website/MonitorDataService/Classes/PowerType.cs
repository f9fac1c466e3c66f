/*
 * Chooses between watt and kWh columns, as DataSummarizer uses them.
 */
namespace Website.MonitorDataService.Classes
{
    public enum PowerType
    {
        Watt,
        KWH
    }
}
