using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
    /// <summary>
    /// A talk of several lines, available while all its quest conditions hold. Show queues every
    /// line in DialogUI; the dialog is finished when the dialog box has shown them all or when it
    /// is closed.
    /// </summary>
    [CreateAssetMenu(menuName="SelveNex/Dialog")]
    public class Dialog : ScriptableObject
    {
        [SerializeField]
        private List<DialogNode> m_lines = new List<DialogNode>();

        [SerializeField]
        private QuestCondition[] m_questConditions = new QuestCondition[0];

        [SerializeField]
        [Tooltip("Shown in the tutorial box, without portrait and title.")]
        private bool m_isTutorial;

        [NonSerialized]
        public bool showing;

        public event Action OnDialogFinished;

        /// <summary>
        /// Index of the first line still in the dialog box, or the line count when none is.
        /// </summary>
        public int idx
        {
            get
            {
                DialogUI dialogUI = Singleton<DialogUI>.Instance;
                for (int i = 0; i < m_lines.Count; i++)
                {
                    if (dialogUI.IsShowing(m_lines[i]))
                    {
                        return i;
                    }
                }
                return m_lines.Count;
            }
        }

        /// <summary>
        /// True when every condition is valid, including when there is none.
        /// </summary>
        public bool CanActivate()
        {
            for (int i = 0; i < m_questConditions.Length; i++)
            {
                if (!m_questConditions[i].IsValid())
                {
                    return false;
                }
            }

            return true;
        }

        public void Show()
        {
            DialogUI dialogUI = Singleton<DialogUI>.Instance;
            showing = true;
            dialogUI.OnDialogFinished += HandleDialogFinished;

            for (int i = 0; i < m_lines.Count; i++)
            {
                if (m_isTutorial)
                {
                    dialogUI.ShowTutorial(m_lines[i]);
                }
                else
                {
                    dialogUI.Show(m_lines[i]);
                }
            }
        }

        /// <summary>
        /// Finishes the box's lines up to and including this dialog's last one still showing.
        /// </summary>
        public void Close()
        {
            DialogUI dialogUI = Singleton<DialogUI>.Instance;
            while (idx < m_lines.Count)
            {
                dialogUI.Finish();
            }

            Finished();
        }

        private void HandleDialogFinished()
        {
            Finished();
        }

        private void Finished()
        {
            if (!showing)
            {
                return;
            }

            showing = false;
            Singleton<DialogUI>.Instance.OnDialogFinished -= HandleDialogFinished;

            if (OnDialogFinished != null)
            {
                OnDialogFinished();
            }
        }
    }
}
