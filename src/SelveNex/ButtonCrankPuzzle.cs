/*
 * Joins the cage, roof and bridge steps into one puzzle. Start registers each step with a false
 * flag and subscribes to its completed and aborted events. A completion sets that step's flag and
 * checks all three, while an abort clears only that step's flag. Once all three are true, or when
 * Trigger is called directly, CompletePuzzle starts the completed timed events and then calls
 * OnPuzzleComplete on each step, which detaches the steps from their buttons.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class ButtonCrankPuzzle : TimedEventTriggerBase
    {
        [SerializeField]
        private PuzzleSaveBMOStep m_cage;
        [SerializeField]
        private PuzzleSaveBMOStep m_roof;
        [SerializeField]
        private PuzzleSaveBMOStep m_bridge;

        [HideInInspector]
        [SerializeField]
        public List<TimedEvent.TimedTrigger> m_onCompletedEvents = new List<TimedEvent.TimedTrigger>();

        // infos whether steps are completed 
        private Dictionary<PuzzleSaveBMOStep, bool> m_stepsCompleted = new Dictionary<PuzzleSaveBMOStep, bool>();

        override protected void Start()
        {
            base.Start();
            InitializeStep(m_cage);
            InitializeStep(m_roof);
            InitializeStep(m_bridge);
        }

        private void InitializeStep(PuzzleSaveBMOStep step)
        {
            // Seeding a false entry is required because CheckStepsFinished indexes all three keys,
            // and a missing key would throw.
            m_stepsCompleted[step] = false;
            step.OnCompleted += StepCompleted;
            step.OnAborted += StepAborted;
        }

        private void StepAborted(PuzzleSaveBMOStep step)
        {
            m_stepsCompleted[step] = false;
        } 

        private void StepCompleted(PuzzleSaveBMOStep step)
        {
            m_stepsCompleted[step] = true;
            CheckStepsFinished();
        }

        private void CheckStepsFinished()
        {

            if (m_stepsCompleted[m_cage] && m_stepsCompleted[m_roof] && m_stepsCompleted[m_bridge])
            {
                CompletePuzzle(null);
            }
        }

        override public void Trigger(Collider collider, GameObject sender)
        {
            CompletePuzzle(collider);
        }

        // run through all steps and tell them..
        private void CompletePuzzle(Collider collider)
        {
            StartEvents(m_onCompletedEvents, collider);
            m_cage.OnPuzzleComplete();
            m_roof.OnPuzzleComplete();
            m_bridge.OnPuzzleComplete();
        }
    }
}
