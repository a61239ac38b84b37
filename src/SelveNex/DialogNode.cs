using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
    /// <summary>
    /// One line of dialog as DialogUI shows it: who speaks to whom, the text id, the voice event
    /// and its target, and the animators posed while it is spoken.
    /// </summary>
    [CreateAssetMenu(menuName="SelveNex/DialogNode")]
    public class DialogNode : ScriptableObject
    {
        public InterrogationActor speaker;
        [Tooltip("Localized ID")]
        public string text = string.Empty;
        /// <summary>
        /// Fabric event of the voice line; empty for a line with no voice.
        /// </summary>
        public string fabricID = string.Empty;
        public GameObject fabricTarget;
        public float startDelay;
        public float endDelay;
        public bool disableInput = true;
        public InterrogationActor speakingToward;
        public InterrogationEmotion animEmotion;
        public int specialCamera;
        public int specialLightSetup;

        [NonSerialized]
        public Animator animator;
        [NonSerialized]
        public Animator speakingTowardAnimator;
        [NonSerialized]
        public List<Animator> animatorsToMakeIdle = new List<Animator>();
        [NonSerialized]
        public InterrogationActor lastCharacterToSpeak;

        /// <summary>
        /// Raised when the dialog box has finished the lines it was showing with this one.
        /// </summary>
        public event Action OnInteractionFinished;

        /// <summary>
        /// Takes the line's data from an interrogation page; the speaker is set by the caller.
        /// </summary>
        public void Initialize(InterrogationDialog.ConversationPage page)
        {
            text = page.text;
            fabricID = page.fabricID;
            startDelay = page.startDelay;
            endDelay = page.endDelay;
            speakingToward = page.speakingToward;
            animEmotion = page.animEmotion;
            specialCamera = page.specialCamera;
            specialLightSetup = page.specialLightsetup;
        }

        public virtual void Show()
        {
            DialogUI dialogUI = Singleton<DialogUI>.Instance;
            dialogUI.OnDialogFinished += HandleDialogFinished;
            dialogUI.Show(this);
        }

        private void HandleDialogFinished()
        {
            Singleton<DialogUI>.Instance.OnDialogFinished -= HandleDialogFinished;

            if (OnInteractionFinished != null)
            {
                OnInteractionFinished();
            }
        }
    }
}
