/*
 * Walks a linked chain of tree nodes: Init starts at the serialized first node, and each
 * SetNextNode call follows the current node's nextNode link.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    [System.Serializable]
    public class InterrogationDialogTree
    {
        [SerializeField]
        private InterrogationTreeNode m_firstTreeNode;

        private InterrogationTreeNode m_currentNode;

        public InterrogationTreeNode currentNode
        {
            get { return m_currentNode; }
        }
        

        public void Init()
        {
            m_currentNode = m_firstTreeNode;
        }

        public void SetNextNode()
        {
            m_currentNode = m_currentNode.nextNode;
        }
    }
}
