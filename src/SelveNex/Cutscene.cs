/*
 * Plays a Unity Timeline PlayableDirector cutscene for party members. Play activates the object,
 * pauses game control, puts the controller of each mapped member's playerType into cutscene mode
 * and starts the director. A coroutine then waits the timeline's duration before taking those same
 * controllers out of cutscene mode, resuming control and deactivating the object.
 */
namespace Sellaren.SelveNex
{
    using System.Collections;
    using UnityEngine;
    using UnityEngine.Playables;

    [HelpURL("http://docs.example/mediawiki/SelveNex/WikiDocs/SelveNex/Cutscenes/Cutscene")]
    [RequireComponent(typeof(PlayableDirector))]
    public class Cutscene : BaseObject
    {
        [System.Serializable]
        public struct Mapping
        {
            public string key;
            public ATPlayerPawn.PlayerType playerType;
            public bool dynamic;
            public string uniqueID;
        }
        
        private PlayableDirector m_director;
        [SerializeField]
        public Mapping[] mapping = new Mapping[0];
        
        protected override void Awake()
        {
            base.Awake();
            m_director = GetComponent<PlayableDirector>();
        }

        public void Play()
        {
            var game = SelveNexGame.ATInstance;
            gameObject.SetActive(true);
            game.PauseControl();

            for (var i = 0; i < mapping.Length; i++)
            {
                var pawn = game.party.GetMember(mapping[i].playerType);
                (pawn.GetController() as ATPlayerController).StartCutscene();
            }

            m_director.Play();
            StartCoroutine(StopCutsceneAfterDelay());
        }

        private IEnumerator StopCutsceneAfterDelay()
        {
            // The wait is measured in scaled game seconds from the moment Play ran, independent of
            // the director's own state. For example, a 12.5-second timeline restores control after
            // 12.5 scaled seconds.
            yield return new WaitForSeconds(duration);
            var game = SelveNexGame.ATInstance;
            var outputs = m_director.playableAsset.outputs;

            for (var i = 0; i < mapping.Length; i++)
            {
                var pawn = game.party.GetMember(mapping[i].playerType);
                var controller = pawn.GetController() as ATPlayerController;
                controller.StopCutscene();
            }

            game.ResumeControl();
            gameObject.SetActive(false);
        }

        /// <summary>
        /// The playable asset's length in seconds, converted from double to float.
        /// </summary>
        public float duration
        {
            get { return (float)m_director.playableAsset.duration; }
        }
    }
}
