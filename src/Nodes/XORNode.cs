/*
 * A node for a node-editor graph, listed as Logic/XOR Node, with two Flow inputs on the left and
 * one Flow output on the right.
 */
namespace Sellaren.Nodes
{
    using UnityEngine;
    using NodeEditorFramework;

    [Node(false, "Logic/XOR Node")]
    public class XORNode : Node
    {
        public const string ID = "xorNode";
        public override string GetID { get { return ID; } }

        public override Node Create(Vector2 pos, bool isDefault = false, GameObject fromObj = null)
        {
            // Builds a new ScriptableObject instance, 200 by 180 at pos, and leaves the instance
            // it was called on unchanged.
            XORNode node = ScriptableObject.CreateInstance<XORNode>();
            node.rect = new Rect(pos.x, pos.y, 200f, 180f);
            node.name = "XOR Node";

            node.CreateInput("Flow", "Flow", NodeSide.Left, 10f);
            node.CreateInput("Flow", "Flow", NodeSide.Left, 20f);
            node.CreateOutput("Flow", "Flow", NodeSide.Right, 10f);

            return node;
        }

        protected internal override void NodeGUI()
        {
            // Both loops start at index 1, so the first input and the first output are not drawn
            // by them.
            for (int i = 1; i < Inputs.Count; i++)
            {
               Inputs[i].DisplayLayout();
            }

            for (int i = 1; i < Outputs.Count; i++)
            {
                Outputs[i].DisplayLayout();
            }
        }

        public override bool Calculate()
        {
            return true;
        }
    }
}
