/*
 * Runs one battle action through a delay, an animation and an end callback. Init binds the
 * executor to a BattleAction and the battle controller. ExecuteAction stores the end callback and
 * starts the Execute coroutine. Execute waits the first delay component, tells the owner's state
 * machine to play the action, then waits while m_blocked is set. Animation events drive the rest:
 * "Start" clears the block, and "End" runs EndAction, which ends the state machine action, resets
 * the camera, waits the second delay component and then calls the stored callback. When the
 * owner's battle count is above one, team members that have a current action are started half a
 * second later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Sellaren.SelveNex
{
	public class ActionExecutor : MonoBehaviour
	{
		#region Serialized Variables
		[SerializeField]
		protected Vector2 m_executeActionDelay;

		[SerializeField]
		private BattleAbilityType m_abilityID;

        [SerializeField]
        private string m_sndSelectAbility;
        [SerializeField]
        public int sndSelectAbilityEventID;

		[SerializeField]
		private float m_rotationSpeed = 10;

		
		#endregion

		#region Member Variables
		protected BattleAction m_action;
		/// <summary>
		/// Keeps Execute looping until the "Start" animation event clears it; subclasses such as
		/// WhirlwindSpinSlap set it before calling base.Execute.
		/// </summary>
		protected bool m_blocked;
		protected bool m_needsCharging;
		protected Vector2 m_actionDelay;
		protected BattleController m_battle;
		protected EndActionCallBack ActionCallback;

		[System.NonSerialized]
		public List<IBattlePawn> currentTargets = new List<IBattlePawn>();
		#endregion

		#region Properties
		public BattleAbilityType id
		{
			get { return m_abilityID; }
		}

		public virtual bool isAvailable
		{
			get { return true; }
		}

		public virtual float rotationSpeed
		{
			get { return m_rotationSpeed; }
		}
		#endregion

		#region Pulic Member Functions
		private void Awake()
		{
            // Turns the sound event name into its ID once, when the component wakes.
            sndSelectAbilityEventID = Fabric.EventManager.GetIDFromEventName(m_sndSelectAbility);
        }

		public virtual void Init(BattleAction action)
		{
			m_action = action;
			m_actionDelay = m_executeActionDelay;
            m_battle = SelveNexGame.ATInstance.battleController;
		}

		public virtual bool PreSelectAction()
		{
			return false;
		}

		public virtual void ExecuteAction(EndActionCallBack endAction)
		{
			ActionCallback = endAction;
			StartCoroutine(Execute());
            // Team members go through the internal ExecuteAction overload, which staggers them by
            // 0.5 seconds and does not set a callback of its own.
            if (m_action.owner.info.battleCount > 1)
            {
                List<IBattlePawn> teamMembers = (m_action.owner.info as AIPawnInfo).teamMembers;
                for (int i = 0; i < teamMembers.Count; ++i)
                {
                    if (teamMembers[i].battleActions.currentAction != null)
                    {
                        StartCoroutine(teamMembers[i].battleActions.currentAction.executor.ExecuteAction());
                    }
                }
            }
		}

        internal IEnumerator ExecuteAction()
        {
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(Execute());
        }

		protected virtual IEnumerator EndAction()
		{
			m_action.owner.bsm.EndAction();
			if (ActionCallback != null)
			{
                EndActionCallBack savedActionCallback = ActionCallback;   // need to do this for the multiple actions case.
                // Because the field is cleared before the wait, a second "End" event during the
                // delay finds no callback and cannot report the action twice.
                ActionCallback = null;
                SelveNexGame.ATInstance.battleController.battleCamera.SwitchToDefaultCamera();
                if (m_actionDelay.y > 0)
                {
                    yield return new WaitForSeconds(m_actionDelay.y);
                }
                savedActionCallback();
			}
		}

		protected virtual IEnumerator Execute()
		{
			if (m_actionDelay.x > 0)
			{
				yield return new WaitForSeconds(m_actionDelay.x);
			}
			var bsm = m_action.owner.bsm;
			bsm.ExecuteAction(m_action, m_needsCharging);
			while (m_blocked)
			{
				yield return null;
			}
		}
		#endregion

		#region Callbacks
		public virtual void HandleAnimationEvent(string key)
		{
			if (key == "Start")
			{
				m_blocked = false;
			}
			else if (key == "End")
			{
				StartCoroutine(EndAction());
			}
		}
		#endregion
	}
}
