/*
 * Drives one decoy figure placed in front of a hero pawn. SetUp links it to the hero's battle
 * position. Show scales it up from zero, positions it, and subscribes to the hero's death and to
 * battle-state changes. Hide drops the Show flag, deactivates the figure a second later and
 * unlinks it. While shown, the Show flag is cleared on the hero's own turn and set on the turns of
 * pawns other than the hero and jake.
 */
using System.Collections;
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class Decoy : MonoBehaviour
	{
		[SerializeField]
		private Animator m_animator;

		private IBattlePawn m_hero;
		private IBattlePawn m_jake;

		private void OnValidate()
		{
		}

		private void Awake()
		{
			if (m_animator == null)
			{
				// Falls back to the first child's Animator when none is assigned in the inspector.
				m_animator = transform.GetChild(0).GetComponent<Animator>();
			}
		}

		public void SetUp(IBattlePawn jake, IBattlePawn hero)
		{
			m_hero = hero;
			m_jake = jake;
			m_hero.battlePosition.decoy = this;
		}

		private int m_showID = Animator.StringToHash("Show");
		private int m_flinchID = Animator.StringToHash("Flinch");

		public void Flich()
		{
			m_animator.SetTrigger(m_flinchID);
		}

		public void Show()
		{
			m_animator.gameObject.SetActive(true);
			m_animator.transform.localScale = Vector3.zero;
			m_animator.SetBool(m_showID, true);

			Vector3 textLine = m_jake.pos - m_hero.pos;
			float lineMagnitude = Vector3.Magnitude(textLine);
			float dotProduct = Vector3.Dot(m_hero.go.transform.forward, textLine.normalized);

			// Projects the hero-to-jake vector onto the hero's forward axis, so the decoy sits
			// level with jake along the hero's facing. For example, forward (0,0,1) and offset
			// (2,0,3) give a length of 3.
			float lineLength = dotProduct * lineMagnitude; 

			transform.position = m_hero.pos + m_hero.go.transform.forward * lineLength;
			m_hero.OnDeath += OnDeath;
			SelveNexGame.ATInstance.battleController.OnBattleStateChanged += OnBattleStateChanged;
		}

		public void Hide()
		{
			// Only acts while the figure is active, so a repeated Hide starts no second coroutine.
			if (m_animator.gameObject.activeSelf)
			{
				StartCoroutine(HideWithDelay());
				m_hero.battlePosition.decoy = null;
				SelveNexGame.ATInstance.battleController.OnBattleStateChanged -= OnBattleStateChanged;
			}
		}

		private IEnumerator HideWithDelay()
		{
			m_animator.SetBool(m_showID, false);
			yield return new WaitForSeconds(1f);
			m_animator.gameObject.SetActive(false);
		}

		private void OnBattleStateChanged(BattleController.States newState, BattleController.States lastState, IBattlePawn currentPawn)
		{
			if (newState == BattleController.States.SelectAction)
			{
				if (currentPawn == m_hero)
				{
					m_animator.SetBool(m_showID, false);
				}
				else if (currentPawn != m_jake)
				{
					m_animator.SetBool(m_showID, true);
				}
			}
		}

		private void OnDeath(IBattlePawn instigator, IBattlePawn pawn, bool overskronked)
		{
			Hide();
		}
	}
}
