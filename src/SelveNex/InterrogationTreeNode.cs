/*
 * A ScriptableObject node in an interrogation tree, tagged as dialog or choice and linked onward
 * through nextNode.
 */
using UnityEngine;
namespace Sellaren.SelveNex
{
    public class InterrogationTreeNode : ScriptableObject
    {
        public enum InterrogationNodeType
        {
            Dialog,
            Choice
        }

        public InterrogationNodeType nodeType;

        public InterrogationTreeNode nextNode;

        public InterrogationTreeNode(InterrogationNodeType type)
        {
            nodeType = type;
        }
    }
}
