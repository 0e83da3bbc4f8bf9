// Stand-in for UnityEngine.Material: a blank placeholder with the render queue that NGUI code sets.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();

        public int renderQueue { get; set; }

        /// <summary>
        /// This texture is kept apart from the values that SetTexture stores, while in Unity
        /// mainTexture is the shader's main texture property (usually _MainTex), so both reach the
        /// same texture.
        /// </summary>
        public Texture mainTexture { get; set; }

        public void SetFloat(string name, float value)
        {
            m_Values[name] = value;
        }

        public void SetTexture(string name, Texture value)
        {
            m_Values[name] = value;
        }

        public void SetTextureOffset(string name, Vector2 value)
        {
            m_Values[name + "_ST"] = value;
        }

        public Vector2 GetTextureOffset(string name)
        {
            object v;
            return m_Values.TryGetValue(name + "_ST", out v) ? (Vector2)v : Vector2.zero;
        }
    }
}
