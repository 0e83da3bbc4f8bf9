// Stand-in for UnityEngine.Font: a blank font placeholder that only carries its name.
namespace UnityEngine
{
    public class Font : Object
    {
    }
}
