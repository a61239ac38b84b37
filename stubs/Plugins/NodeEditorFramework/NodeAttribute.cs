// Stand-in for NodeEditorFramework's NodeAttribute: whether a node class is hidden and the menu path it is listed under.
using System;

namespace NodeEditorFramework
{
    [AttributeUsage(AttributeTargets.Class)]
    public class NodeAttribute : Attribute
    {
        private readonly bool m_hide;
        private readonly string m_contextText;

        public NodeAttribute(bool hide, string contextText)
        {
            m_hide = hide;
            m_contextText = contextText;
        }
    }
}
