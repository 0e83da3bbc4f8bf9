// Stand-in for UnityEngine.Texture: a blank image placeholder that only carries its name.
namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; } = 64;

        public virtual int height { get; set; } = 64;
    }
}
