/*
 * Lists chart selections: all channels, the main channels alone or together, and the auxiliary
 * channels alone or together.
 */
namespace Website.MonitorDataService.Classes
{
    public enum ChartType
    {
        All,
        Ch1Ch2,
        Ch1,
        Ch2,              
        AllAux,
        Aux1,
        Aux2,
        Aux3,
        Aux4,
        Aux5
    }
}
