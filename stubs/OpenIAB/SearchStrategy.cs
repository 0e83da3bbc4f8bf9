// Stand-in for OpenIAB's SearchStrategy: how OpenIAB picks the store on the device.
namespace OnePF
{
    public enum SearchStrategy
    {
        INSTALLER_THEN_BEST_FIT
    }
}
