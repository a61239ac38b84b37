/*
 * A choice node keeps a list of candidate next nodes, and ChooseNextNode copies the selected one
 * into the inherited nextNode.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
    [CreateAssetMenu(menuName = "SelveNex/Interrogation/Choice Tree Node")]
    public class InterrogationChoiceNode : InterrogationTreeNode
    {
        public List<InterrogationTreeNode> nextNodes = new List<InterrogationTreeNode>();

        public InterrogationChoiceNode() : base(InterrogationNodeType.Choice)
        {

        }

        public void AddNode(InterrogationTreeNode node)
        {
            nextNodes.Add(node);
        }

        public void ChooseNextNode(int nextNodeIndex)
        {
            // The index must lie within nextNodes, or the List indexer throws.
            nextNode = nextNodes[nextNodeIndex];
        }
    }
}
