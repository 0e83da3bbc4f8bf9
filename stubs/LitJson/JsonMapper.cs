// Stand-in for LitJson's JsonMapper. The game only names the namespace (using LitJson) and calls no member of
// it, so the mapper has none; the game's JSON work goes through Newtonsoft.Json.
namespace LitJson
{
    public static class JsonMapper
    {
    }
}
