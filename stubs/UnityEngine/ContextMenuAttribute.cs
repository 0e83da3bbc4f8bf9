// Stand-in for UnityEngine.ContextMenuAttribute: marks an editor menu command; nothing calls it at run time.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenuAttribute : Attribute
    {
        public ContextMenuAttribute(string itemName)
        {
        }
    }
}
