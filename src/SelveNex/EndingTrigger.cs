/*
 * Marks the world as loaded for the first time, then fires a cutscene trigger once any loading
 * screen has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class EndingTrigger : MonoBehaviour
	{
		[SerializeField] private ATEventTrigger cutsceneTrigger;
		private LoadingScreen m_loadingScreen;

		void Start()
		{	
			m_loadingScreen = FindObjectOfType<LoadingScreen>();
			SelveNexGame.ATInstance.worldLoadedFirstTime = true;
			StartCoroutine(DelayedCutsceneTrigger());
		}

		private IEnumerator DelayedCutsceneTrigger()
		{
			// Polls every frame. If no LoadingScreen was found, the loop is skipped and the
			// trigger fires at once.
			while (m_loadingScreen && m_loadingScreen.IsActive)
			{
				yield return null;
			}
			cutsceneTrigger.Trigger(null, gameObject);
		}
	}
}
