// Stand-in for OpenIAB's OpenIAB_Android: the Android store names.
namespace OnePF
{
    public static class OpenIAB_Android
    {
        public const string STORE_GOOGLE = "com.google.play";
    }
}
