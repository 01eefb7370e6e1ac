/*
 * The stages of a sending run.
 */
namespace WASender.enums
{
    public enum CampaignStatusEnum
    {
        Starting,
        Running,
        Paused,
        Finished
    }
}
