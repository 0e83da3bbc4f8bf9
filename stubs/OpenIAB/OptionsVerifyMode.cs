// Stand-in for OpenIAB's OptionsVerifyMode: whether purchases are checked against the store keys.
namespace OnePF
{
    public enum OptionsVerifyMode
    {
        VERIFY_SKIP
    }
}
