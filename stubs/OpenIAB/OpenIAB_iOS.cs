// Stand-in for OpenIAB's OpenIAB_iOS: the iOS store name.
namespace OnePF
{
    public static class OpenIAB_iOS
    {
        public const string STORE = "appstore";
    }
}
