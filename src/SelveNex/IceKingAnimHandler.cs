/*
 * Drives a character's Animator crying flag and crown visibility from quest completion in the
 * saved player progress. At Start it applies that state at once if progress is loaded; otherwise
 * it subscribes to the load event and applies it when the event fires. Tear particle emission is
 * switched off at Start whatever the quest state.
 */
using UnityEngine;

namespace Sellaren.SelveNex {
	public class IceKingAnimHandler : MonoBehaviour, IAIAnimationHandler {

		[SerializeField]
		private Quest m_stopCryingOnQuestComplete;

		[SerializeField]
		private ParticleSystem[] m_tearVFX;

        [SerializeField] 
		private Quest m_showCrownOnQuestComplete;

		[SerializeField]
		private GameObject m_crown;

		/// <summary>
		/// Hashed once so SetBool skips a string lookup on each call.
		/// </summary>
		private int m_animIsCryingID = Animator.StringToHash("IsCrying");
		private Animator m_animator;

		private void Awake(){
			m_animator = GetComponent<Animator>();
		}

		private void Start(){
			PlayerProgress playerProgress = SelveNexGame.ATInstance.playerProgress;
			if( !playerProgress.isLoaded ){
				playerProgress.OnLoadComplete += HandlePlayerProgressLoaded;
			}
			else {
				UpdateAnimations();
			}
			DisableTears();
		}

		private void HandlePlayerProgressLoaded() {
			// Unsubscribing first keeps this handler from running again on any later load.
			SelveNexGame.ATInstance.playerProgress.OnLoadComplete -= HandlePlayerProgressLoaded;
			UpdateAnimations();
		}

		public void UpdateAnimations(){
			QuestLog questLog = SelveNexGame.ATInstance.playerProgress.questLog;
            
            bool hasQuestComplete = questLog.HasCompletedQuest(m_stopCryingOnQuestComplete);
            // Crying stays true until the stop-crying quest is completed.
            m_animator.SetBool(m_animIsCryingID, !hasQuestComplete);
			
			m_crown.SetActive( questLog.HasCompletedQuest( m_showCrownOnQuestComplete ) );
		}

		private void EnableTears(){
			int count = m_tearVFX.Length;
			ParticleSystem.EmissionModule emission;
			for (int i = 0; i < count; i++) {
				// EmissionModule is a struct, but it writes through to its particle system, so
				// setting enabled on this copy takes effect.
				emission = m_tearVFX[i].emission;
				emission.enabled = true;
			}
		}

		private void DisableTears(){
			int count = m_tearVFX.Length;
			ParticleSystem.EmissionModule emission;
			for (int i = 0; i < count; i++) {
				emission = m_tearVFX[i].emission;
				emission.enabled = false;
			}
		}
	}
}
