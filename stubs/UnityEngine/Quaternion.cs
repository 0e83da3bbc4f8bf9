// Stand-in for UnityEngine.Quaternion: a rotation kept as Euler angles, with no maths behind it. A turn about
// an axis is exact for the main axes (a 2-D UI only turns about z).
namespace UnityEngine
{
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion identity { get { return new Quaternion(); } }

        public static Quaternion Euler(Vector3 euler)
        {
            return new Quaternion { eulerAngles = euler };
        }

        public static Quaternion Euler(float x, float y, float z)
        {
            return Euler(new Vector3(x, y, z));
        }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            float length = axis.magnitude;
            return Euler(length > 0f ? axis * (angle / length) : Vector3.zero);
        }
    }
}
