// Stand-in for NodeEditorFramework's NodeOutput: an output knob of a node, kept with its name, type and place; draws nothing.
namespace NodeEditorFramework
{
    public class NodeOutput
    {
        private readonly string m_name;
        private readonly string m_type;
        private readonly NodeSide m_side;
        private readonly float m_sidePosition;

        public NodeOutput(string name, string type, NodeSide side, float sidePosition)
        {
            m_name = name;
            m_type = type;
            m_side = side;
            m_sidePosition = sidePosition;
        }

        public void DisplayLayout()
        {
        }
    }
}
