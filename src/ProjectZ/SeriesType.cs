/*
 * Series kinds: hunting, contract killing, trophy and tutorial.
 */
namespace Cynora.ProjectZ
{
    public enum SeriesType
    {
        HuntingSeries,
        ContractKillingSeries,
        TrophySeries,
        TutorialSeries
    }
}
