// Stand-in for UnityEngine.RequireComponentAttribute: names a component that the class needs beside it;
// AddComponent adds that one first where it is missing.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponentAttribute : Attribute
    {
        internal readonly Type m_Type;

        public RequireComponentAttribute(Type requiredComponent)
        {
            m_Type = requiredComponent;
        }
    }
}
