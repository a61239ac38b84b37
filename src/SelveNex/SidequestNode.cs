using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
    /// <summary>
    /// The lines a side quest character says at one step of the side quest, shown in the side
    /// quest box and voiced from the character set with SetFabricTarget; as they end, the trigger
    /// set to follow them fires.
    /// </summary>
    [CreateAssetMenu(menuName="SelveNex/SidequestNode")]
    public class SidequestNode : ScriptableObject
    {
        [SerializeField]
        private List<DialogNode> m_lines = new List<DialogNode>();

        /// <summary>
        /// Fired as the box has finished these lines, e.g. the level's SidequestEndDialogTrigger
        /// that ends a side quest's start dialog.
        /// </summary>
        [SerializeField]
        private TriggerEvent m_onLinesEnd;

        public void SetFabricTarget(GameObject fabricTarget)
        {
            for (int i = 0; i < m_lines.Count; i++)
            {
                m_lines[i].fabricTarget = fabricTarget;
            }
        }

        public void Show()
        {
            DialogUI dialogUI = Singleton<DialogUI>.Instance;
            if (m_onLinesEnd != null)
            {
                dialogUI.OnDialogFinished += HandleDialogFinished;
            }
            for (int i = 0; i < m_lines.Count; i++)
            {
                dialogUI.ShowSidequest(m_lines[i]);
            }
        }

        private void HandleDialogFinished()
        {
            Singleton<DialogUI>.Instance.OnDialogFinished -= HandleDialogFinished;
            m_onLinesEnd.Trigger(null, null);
        }

        /// <summary>
        /// Finishes the box's lines until none of these is left in it.
        /// </summary>
        public void Close()
        {
            DialogUI dialogUI = Singleton<DialogUI>.Instance;
            for (int i = m_lines.Count - 1; i >= 0; i--)
            {
                while (dialogUI.IsShowing(m_lines[i]))
                {
                    dialogUI.Finish();
                }
            }
        }
    }
}
