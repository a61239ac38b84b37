// Stand-in for NodeEditorFramework's Node: a node asset with its rectangle and its input and output knobs; draws nothing.
using System.Collections.Generic;
using UnityEngine;

namespace NodeEditorFramework
{
    public abstract class Node : ScriptableObject
    {
        public Rect rect;
        public List<NodeInput> Inputs = new List<NodeInput>();
        public List<NodeOutput> Outputs = new List<NodeOutput>();

        public abstract string GetID { get; }

        public abstract Node Create(Vector2 pos, bool isDefault = false, GameObject fromObj = null);

        protected internal abstract void NodeGUI();

        public abstract bool Calculate();

        public NodeInput CreateInput(string inputName, string inputType, NodeSide nodeSide, float sidePosition)
        {
            NodeInput input = new NodeInput(inputName, inputType, nodeSide, sidePosition);
            Inputs.Add(input);
            return input;
        }

        public NodeOutput CreateOutput(string outputName, string outputType, NodeSide nodeSide, float sidePosition)
        {
            NodeOutput output = new NodeOutput(outputName, outputType, nodeSide, sidePosition);
            Outputs.Add(output);
            return output;
        }
    }
}
