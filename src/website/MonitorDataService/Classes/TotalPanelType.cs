/*
 * Lists the panel totals: channel one, channel two, or both together.
 */
namespace Website.MonitorDataService.Classes
{
    public enum TotalPanelType
    {
        CH1,
        CH2,
        CH1CH2
    }
}
