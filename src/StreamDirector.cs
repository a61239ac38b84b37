/*
 * Streams named groups of Unity scenes in and out additively, one group at a time, driven by a
 * small state machine in Update. Callers such as trigger volumes call OpenScene or CloseScene,
 * which only edit a load queue and an unload queue. Update then dequeues one name while the state
 * is Idle, preferring unloads, and starts LoadScene or UnloadScene as a coroutine. A finished load
 * sets LoadingDone, and Update then starts WakeUpScene, which runs the staged PreAwake,
 * Initialize, activation and PostAwake calls on the group's StreamObjects before going back to
 * Idle. m_loadedScenes records which groups are resident, and every queue decision checks it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace Sellaren {
	public class StreamDirector : Singleton<StreamDirector> {
		/// <summary>
		/// The state only returns to Idle at the end of UnloadScene or WakeUpScene, or at their
		/// early exits. Update starts work only from Idle, so it never starts a second coroutine
		/// while one is running.
		/// </summary>
		private enum StreamState {
			Idle,
			Loading,
			LoadingDone,
			Awakening,
			Unloading
		}

		/// <summary>
		/// Pairs an asset bundle name with the ordered sub-scenes that make up one streamable
		/// group. LoadScene loads the sub-scenes in this order, and UnloadScene tears them down in
		/// reverse.
		/// </summary>
		public class ScenePacket {
			private string m_assetBundleName;
			private string[] m_scenes;

			public ScenePacket(string assetBundleName, string[] scenes) {
				m_assetBundleName = assetBundleName;
				m_scenes = scenes;
			}

			public string GetAssetBundleName() {
				return m_assetBundleName;
			}

			public string[] GetScenes() {
				return m_scenes;
			}
		}

		public delegate void SceneLoadedHandler(string sceneName);
		public delegate void QueueFinishedHandler();
		internal delegate void SceneClosedHandler();
		public delegate void LoadingScreenHandler(bool loading);
		public delegate void SceneLoadingBusy(bool busy);

		public event SceneLoadedHandler OnSceneLoaded;
		public event QueueFinishedHandler OnQueueFinished;
		public event QueueFinishedHandler OnUnloadQueueFinished;

		/// <summary>
		/// Raised from Update with the new isBusy value each time that value changes, not every
		/// frame.
		/// </summary>
		public event SceneLoadingBusy OnSceneLoadingBusy;
		public event LoadingScreenHandler OnLoadingScreen;

		/// <summary>
		/// Keyed by the group name that OpenScene and CloseScene receive; StreamVolume passes its
		/// GameObject name. A name missing here still gets queued, but LoadScene logs an error and
		/// WakeUpScene returns straight to Idle without loading anything or raising OnSceneLoaded.
		/// </summary>
		private static Dictionary<string, ScenePacket> m_worlds = new Dictionary<string, ScenePacket>() {
			{ "BattleScene3",						new ScenePacket("battlescene3"						, new string []{ "BattleScene3_Gameplay" }) },
			{ "BattleScene3_CandyKingdom",			new ScenePacket("battlescene3_candykingdom"			, new string []{ "BattleScene3_CandyKingdom_Gameplay" }) },
			{ "BattleScene4",						new ScenePacket("battlescene4"						, new string []{ "BattleScene4_Gameplay" }) },
			{ "BattleScene5",						new ScenePacket("battlescene5"						, new string []{ "BattleScene5_Gameplay" }) },
			{ "BattleScene6",						new ScenePacket("battlescene6"						, new string []{ "BattleScene6_Gameplay" }) },
			{ "BattleScene7",						new ScenePacket("battlescene7"						, new string []{ "BattleScene7_Gameplay" }) },
			{ "BattleScene8_Badlands",				new ScenePacket("battlescene8_badlands"				, new string []{ "BattleScene8_Badlands_Gameplay" }) },
			{ "BattleScene9_Mushroom",				new ScenePacket("battlescene9_mushroom"				, new string []{ "BattleScene9_Mushroom_Gameplay" }) },
			{ "BattleScene10_Sea_FireKingdom",		new ScenePacket("battlescene10_sea_firekingdom"		, new string []{ "BattleScene10_Sea_FireKingdom_Gameplay" }) },
			{ "BattleScene11_Sea_EvilForest",		new ScenePacket("battlescene11_sea_evilforest"		, new string []{ "BattleScene11_Sea_EvilForest_Gameplay" }) },
			{ "BattleScene12_GelatoIsland",			new ScenePacket("battlescene12_gelatoisland"		, new string []{ "BattleScene12_GelatoIsland_Gameplay" }) },
			{ "BattleScene13_Sea_Generic",			new ScenePacket("battlescene13_sea_generic"			, new string []{ "BattleScene13_Sea_Generic_Gameplay" }) },
			{ "BattleScene14_MatchBookIsland",		new ScenePacket("battlescene14_matchbookisland"		, new string []{ "BattleScene14_MatchBookIsland_Gameplay" }) },
			{ "BattleScene15_Firebreak",			new ScenePacket("battlescene15_firebreak"			, new string []{ "BattleScene15_Firebreak_Gameplay" }) },
			{ "BattleScene16_CandyKingdomSewers",	new ScenePacket("battlescene16_candykingdomsewers"	, new string []{ "BattleScene16_CandyKingdomSewers_Gameplay" }) },
			{ "BattleScene17_FireGiant",			new ScenePacket("battlescene17_firegiant_gameplay"	, new string []{ "BattleScene17_FireGiant_Gameplay" }) },
			{ "BattleScene18_MotherVarmint",		new ScenePacket("battlescene18_mothervarmint"		, new string []{ "BattleScene18_MotherVarmint_Gameplay" }) },
			{ "BattleScene19_Fern",					new ScenePacket("battlescene19_fern"				, new string []{ "BattleScene19_Fern_Gameplay" }) },
			{ "CandyKingdom",						new ScenePacket("candykingdom"						, new string []{ "CandyKingdom_P", "CandyKingdom_Geo", "CandyKingdom_Audio" }) },
			{ "CandyKingdomShell",					new ScenePacket("candykingdomshell"					, new string []{ "CandyKingdomShell_Geo" }) },
			{ "EvilForest",							new ScenePacket("evilforest"						, new string []{ "EvilForest_P", "EvilForest_Geo", "EvilForest_Audio" }) },
			{ "EvilForestShell",					new ScenePacket("evilforestshell"					, new string []{ "EvilForestShell_Geo" }) },
			{ "FireBreakIsland",					new ScenePacket("firebreakisland"					, new string []{ "FireBreakIsland_P", "FireBreakIsland_Geo", "FireBreakIsland_Audio" }) },
			{ "FireBreakIslandShell",				new ScenePacket("firebreakislandshell"				, new string []{ "FireBreakIslandShell_P", "FireBreakIslandShell_Geo" }) },
			{ "FireKingdom",						new ScenePacket("firekingdom"						, new string []{ "FireKingdom_P", "FireKingdom_Geo", "FireKingdom_Audio" }) },
			{ "FireKingdomShell",					new ScenePacket("firekingdomshell"					, new string []{ "FireKingdomShell_Geo" }) },
			{ "IceKingdom",							new ScenePacket("icekingdom"						, new string []{ "IceKingdom_P", "IceKingdom_Gameplay", "IceKingdom_Geo" ,"IceKingdom_Audio", "IceKingdom_VFX", }) }, 
			{ "IceKingdomShell",					new ScenePacket("icekingdomshell"					, new string []{ "IceKingdomShell_P", "IceKingdomShell_Geo" }) },
			{ "Overworld",							new ScenePacket("overworld"							, new string []{ "Overworld_P", "Overworld_Geo" }) },
			{ "SmallIslandBadlands",				new ScenePacket("smallislandbadlands"				, new string []{ "SmallIslandBadlands_P", "SmallIslandBadlands_Geo", "SmallIslandBadlands_Audio" }) },
			{ "SmallIslandBadlandsShell",			new ScenePacket("smallislandbadlandsshell"			, new string []{ "SmallIslandBadlandsShell_P", "SmallIslandBadlandsShell_Geo" }) },
			{ "SmallIslandGelato",					new ScenePacket("smallislandgelato"					, new string []{ "SmallIslandGelato_P", "SmallIslandGelato_Geo", "SmallIslandGelato_Audio" }) },
			{ "SmallIslandGelatoShell",				new ScenePacket("smallislandgelatoshell"			, new string []{ "SmallIslandGelatoShell_P", "SmallIslandGelatoShell_Geo" }) },
			{ "SmallIslandMatchbook",				new ScenePacket("smallislandmatchbook"				, new string []{ "SmallIslandMatchbook_P", "SmallIslandMatchbook_Geo", "SmallIslandMatchbook_Audio" }) },
			{ "SmallIslandMatchbookShell",			new ScenePacket("smallislandmatchbookshell"			, new string []{ "SmallIslandMatchbookShell_P", "SmallIslandMatchbookShell_Geo" }) },
			{ "SmallIslandMushroom",				new ScenePacket("smallislandmushroom"				, new string []{ "SmallIslandMushroom_P", "SmallIslandMushroom_Geo", "SmallIslandMushroom_Audio" }) },
			{ "SmallIslandMushroomShell",			new ScenePacket("smallislandmushroomshell"			, new string []{ "SmallIslandMushroomShell_P", "SmallIslandMushroomShell_Geo" }) },
			{ "TreeHouse",							new ScenePacket("treehouse"							, new string []{ "TreeHouse_P", "TreeHouse_Gameplay", "TreeHouse_Geo", "TreeHouse_Audio" }) }, 
			{ "TreehouseShell",						new ScenePacket("treehouseshell"					, new string []{ "TreehouseShell_Geo", "TreehouseShell_P" }) }, 
			{ "TrainingScene_Badlands",				new ScenePacket("trainingscene_badlands_gameplay"	, new string []{ "TrainingScene_Badlands_Gameplay" }) },
			{ "TrainingScene_CandyKingdom",			new ScenePacket("trainingscene_candykingdom_gameplay", new string []{ "TrainingScene_CandyKingdom_Gameplay" }) },
			{ "TrainingScene_CandyKingdomSewers",	new ScenePacket("trainingScene_candykingdomsewers_gameplay", new string []{ "TrainingScene_CandyKingdomSewers_Gameplay" }) },
			{ "TrainingScene_EvilForest",			new ScenePacket("trainingscene_evilforest_gameplay"	, new string []{ "TrainingScene_EvilForest_Gameplay" }) },
			{ "TrainingScene_FirebreakIsland",		new ScenePacket("trainingscene_firebreakisland_gameplay", new string []{ "TrainingScene_FirebreakIsland_Gameplay" }) },
			{ "TrainingScene_FireKingdom",			new ScenePacket("trainingscene_firekingdom_gameplay",	new string []{ "TrainingScene_FireKingdom_Gameplay" }) },
			{ "TrainingScene_GelatoIsland",			new ScenePacket("trainingscene_gelatoisland_gameplay",	new string []{ "TrainingScene_GelatoIsland_Gameplay" }) },
			{ "TrainingScene_Ocean",				new ScenePacket("trainingscene_ocean_gameplay"		, new string []{ "TrainingScene_Ocean_Gameplay" }) },
			{ "TrainingScene_IceKingdom",			new ScenePacket("trainingscene_icekingdom_gameplay"	, new string []{ "TrainingScene_IceKingdom_Gameplay" }) },
			{ "TrainingScene_MatchbookIsland",		new ScenePacket("trainingscene_matchbookisland_gameplay", new string []{ "TrainingScene_MatchbookIsland_Gameplay" }) },
			{ "TrainingScene_MushroomIsland",		new ScenePacket("trainingscene_mushroomisland_gameplay", new string []{ "TrainingScene_MushroomIsland_Gameplay" }) },
			{ "WorldTerrainMidE",					new ScenePacket("worldterrainmide_geo"				, new string []{ "WorldTerrainMidE_Geo" }) },
			{ "WorldTerrainMidW",					new ScenePacket("worldterrainmidw_geo"				, new string []{ "WorldTerrainMidW_Geo" }) },
			{ "WorldTerrainNE",						new ScenePacket("worldterrainne_geo"				, new string []{ "WorldTerrainNE_Geo" }) },
			{ "WorldTerrainNW",						new ScenePacket("worldterrainnw_geo"				, new string []{ "WorldTerrainNW_Geo" }) },
			{ "WorldTerrainSE",						new ScenePacket("worldterrainse_geo"				, new string []{ "WorldTerrainSE_Geo" }) },
			{ "WorldTerrainSW",						new ScenePacket("worldterrainsw_geo"				, new string []{ "WorldTerrainSW_Geo" }) },
			{ "TreeHouse_Unflooded_Night",			new ScenePacket("treehouse_unflooded_night"			, new string []{ "TreeHouse_Unflooded_Night" }) },
			{ "TreeHouse_Unflooded",				new ScenePacket("treehouse_unflooded"				, new string []{ "TreeHouse_Unflooded" }) },
			{ "TreeHouse_Flooded",					new ScenePacket("treehouse_flooded"					, new string []{ "TreeHouse_Flooded" }) },
			{ "Loading",							new ScenePacket("loading"							, new string []{ "Loading" }) },
			{ "Frontend",							new ScenePacket("frontend"							, new string []{ "Frontend" }) },
			{ "Sea",								new ScenePacket("sea"								, new string []{ "Sea_Audio" }) },
		};
		
		/// <summary>
		/// Returns the static table itself rather than a copy, so a caller that edits it changes
		/// every later load.
		/// </summary>
		public static Dictionary<string, ScenePacket> GetScenePackets() {
			return m_worlds;
		}
		
		/// <summary>
		/// Used as queues that also allow removal of any entry, so a pending request can be
		/// cancelled before Update dequeues it.
		/// </summary>
		private ListQueue<string>								m_loadSceneQueue			= new ListQueue<string>();
		private ListQueue<string>								m_unloadSceneQueue			= new ListQueue<string>();
		/// <summary>
		/// Maps a group name to the Scene handles of its sub-scenes. A key exists from the moment
		/// LoadScene registers the group's first sub-scene until UnloadScene finishes. Its presence
		/// is what IsLoaded and the queue checks mean by loaded.
		/// </summary>
		private Dictionary<string, List<Scene>>					m_loadedScenes				= new Dictionary<string, List<Scene>>();
		/// <summary>
		/// Name of the group Update dequeued most recently. OpenScene compares against it to detect
		/// a group that is being unloaded right now.
		/// </summary>
		private string											m_currentStreamingSceneName	= null;
		private string											m_dependecyString;

		private StreamState m_streamingState = StreamState.Idle;

		/// <summary>
		/// True only while names wait in the load queue. A load that Update has already dequeued
		/// and is running does not count, unlike IsLoading further down.
		/// </summary>
		public bool isLoading {
			get {
				return ( m_loadSceneQueue.Count > 0 );
			}
		}

		public bool isUnloading {
			get {
				return ( m_unloadSceneQueue.Count > 0 ) || ( m_streamingState == StreamState.Unloading );
			}
		}

		/// <summary>
		/// Covers every stage: queued work, the frame countdown before a load, and any non-Idle
		/// state, including the awakening pass.
		/// </summary>
		public bool isBusy {
			get {
				return ( m_unloadSceneQueue.Count > 0 || m_framesWaitedUntilLoading != 0 || m_loadSceneQueue.Count > 0 || m_streamingState != StreamState.Idle );
			}
		}

		/// <summary>
		/// Counts idle frames while loads are queued. Update starts a load only once this reaches
		/// FRAMES_UNTIL_LOAD, and any dequeue or cancelled load resets it to zero.
		/// </summary>
		private int m_framesWaitedUntilLoading = 0;
		private const int FRAMES_UNTIL_LOAD = 10;
		private bool m_wasBusy = false;

		private bool m_sceneStreamingEnabled = true;

		public bool isSceneStreamingEnabled {
			get {
				return m_sceneStreamingEnabled;
			}
		}

		/// <summary>
		/// Does nothing if the group is already resident. Otherwise it queues the group and, when a
		/// loading screen is shown, keeps it up until the director is fully idle, which includes
		/// any other queued loads or unloads, not just this group.
		/// </summary>
		internal IEnumerator OpenSceneWithLoadingScreen(string sceneName) {
			if(m_loadedScenes.ContainsKey( sceneName )){
				yield break;
			}

			OpenScene(sceneName);

			bool showLoadingScreen = isBusy && OnSceneLoadingBusy != null;

			if (showLoadingScreen) {
				OnLoadingScreen.Invoke(true);
			}

			// Wait for load queue to finish
			while (isBusy) {
				yield return null;
			}

			if (showLoadingScreen) {
				OnLoadingScreen.Invoke(false);
			}
		}

		/// <summary>
		/// Queues two groups; because of the load delay they load one after another in this order.
		/// </summary>
		internal void OpenMainScenes() {
			OpenScene("Overworld");
			OpenScene("Sea");
		}

		/// <summary>
		/// Enqueues if neither queued nor loaded, or if the area is being unloaded right now. If the
		/// area is already loaded and queued for unload, the pending unload is cancelled instead.
		/// </summary>
		internal void OpenScene(string sceneName) {
			if (!m_loadSceneQueue.Contains(sceneName) && !m_loadedScenes.ContainsKey(sceneName)) {
				m_loadSceneQueue.Enqueue(sceneName);
			} else if (m_streamingState == StreamState.Unloading && m_currentStreamingSceneName == sceneName && !m_loadSceneQueue.Contains(sceneName)) {
				m_loadSceneQueue.Enqueue(sceneName);
			} else if (m_unloadSceneQueue.Contains(sceneName)) {
				m_unloadSceneQueue.Remove(sceneName);
			}
		}

		/// <summary>
		/// Queues the close and, if that leaves unload work pending, shows the loading screen until
		/// the unload queue is empty and no unload is running. Pending loads are not waited for.
		/// </summary>
		internal IEnumerator CloseSceneWithLoadingScreen(string sceneName) {
			CloseScene(sceneName);
			bool showLoadingScreen = isUnloading && OnLoadingScreen != null;

			if (showLoadingScreen) {
				OnLoadingScreen.Invoke(true);
			}

			// Wait for unload queue to finish
			while (isUnloading) {
				yield return null;
			}

			if (showLoadingScreen) {
				OnLoadingScreen.Invoke(false);
			}
		}

		/// <summary>
		/// Drops every pending request but does not stop a load, unload or awakening coroutine
		/// already running. That coroutine still finishes and returns the state to Idle.
		/// </summary>
		internal void StopLoadingAndUnloadingScenes(){
			m_loadSceneQueue.Clear();
			m_unloadSceneQueue.Clear();
			m_framesWaitedUntilLoading = 0;
		}
	
		/// <summary>
		/// A group still waiting to load is simply cancelled. Otherwise the name is queued for
		/// unload even if it is not loaded or is already queued; Update discards any entry whose
		/// name m_loadedScenes does not hold.
		/// </summary>
		internal void CloseScene(string sceneName) {
			if ( m_loadSceneQueue.Contains( sceneName ) ) {
				m_loadSceneQueue.Remove( sceneName );
				m_framesWaitedUntilLoading = 0;
			} else {
				m_unloadSceneQueue.Enqueue(sceneName);
			}
		}

		/// <summary>
		/// Iterating m_loadedScenes here is possible because CloseScene only changes the queues,
		/// never this dictionary. The group keyed "Loading" is left resident.
		/// </summary>
		internal void CloseOpenScenes() {
			foreach (var scene in m_loadedScenes) {
				if (scene.Key != "Loading") {
					CloseScene(scene.Key);
				}
			}
		}

		/// <summary>
		/// While disabled, UnloadScene returns to Idle without unloading, and the close request it
		/// dequeued is lost. Loads are not affected by this flag.
		/// </summary>
		public void EnableSceneStreaming(bool enabled) {
			m_sceneStreamingEnabled = enabled;
		}

		/// <summary>
		/// Invokes OnSceneLoadingBusy listeners directly, outside the change detection in Update.
		/// </summary>
		internal void ShowLoadingScreen(bool show) {
			OnSceneLoadingBusy(show);
		}

		/// <summary>
		/// Runs the state machine once per frame: it reports busy changes, then takes at most one
		/// step. Unloads take priority over loads.
		/// </summary>
		private void Update() {
			if (isBusy!=m_wasBusy) {
				m_wasBusy = isBusy;
				if (OnSceneLoadingBusy != null) {
					OnSceneLoadingBusy.Invoke(isBusy);
				}
			}
			// Leaves Idle only if the name is actually resident. Otherwise the entry is dropped
			// and the next frame looks again.
			if (m_streamingState == StreamState.Idle && m_unloadSceneQueue.Count > 0) {
				m_currentStreamingSceneName = m_unloadSceneQueue.Dequeue();

				if (m_loadedScenes.ContainsKey(m_currentStreamingSceneName)) { // Make sure that scene is loaded
					m_streamingState = StreamState.Unloading;
					StartCoroutine(UnloadScene(m_currentStreamingSceneName));
				}

				// Dequeuing an unload also restarts the ten-frame wait for any pending load.
				m_framesWaitedUntilLoading = 0;

			} else if (m_streamingState == StreamState.Idle && m_loadSceneQueue.Count > 0 && m_framesWaitedUntilLoading >= FRAMES_UNTIL_LOAD) {
				m_currentStreamingSceneName = m_loadSceneQueue.Dequeue();

				if (!m_loadedScenes.ContainsKey(m_currentStreamingSceneName)) { // Make sure that scene is not already loaded
					m_streamingState = StreamState.Loading;
					StartCoroutine(LoadScene(m_currentStreamingSceneName));
				}

				m_framesWaitedUntilLoading = 0;

			} else if (m_streamingState == StreamState.LoadingDone) {
				m_streamingState = StreamState.Awakening;
				StartCoroutine(WakeUpScene(m_currentStreamingSceneName));

			} else if (m_streamingState == StreamState.Idle && m_loadSceneQueue.Count > 0 && m_framesWaitedUntilLoading <= FRAMES_UNTIL_LOAD) {
				m_framesWaitedUntilLoading++;
			}
		}

		/// <summary>
		/// Destroys the root objects of each sub-scene before unloading it, yielding after indices
		/// 0, 3, 6 and so on to spread the work over frames.
		/// </summary>
		private IEnumerator UnloadScene(string sceneName) {
			if (!m_sceneStreamingEnabled) {
				m_streamingState = StreamState.Idle;
				yield break;
			}
			// Cancels a load of the same group that was queued before this unload started. A load
			// queued later survives and runs afterwards.
			m_loadSceneQueue.Remove(sceneName);

			if (m_loadedScenes.ContainsKey(sceneName)) {
				var scenes = m_loadedScenes[sceneName];
				int sceneCount = scenes.Count;
				// Walks the sub-scenes in reverse of the order in which LoadScene registered them.
				for (int i = sceneCount - 1 ; i >= 0 ; i--) {
					GameObject[] rootGameobjects = scenes[i].GetRootGameObjects();
					int goCount = rootGameobjects.Length;
					for (int j = 0 ; j < goCount ; ++j) {
						Destroy(rootGameobjects[j]);
						rootGameobjects[j] = null;

						if (j % 3 == 0) {
							yield return null;
						}
					}
					
					yield return null;
					
					// Waits until Unity finishes unloading this sub-scene before starting the next
					// one.
					yield return SceneManager.UnloadSceneAsync(scenes[i]);
					
					yield return null;
				}
				scenes.Clear();

				m_loadedScenes.Remove(sceneName);

				yield return null;
			}

			// Raised only when no further unloads are queued. The state is still Unloading while
			// listeners run, so isUnloading and isBusy still read true inside the handler.
			if (m_unloadSceneQueue.Count <= 0 && OnUnloadQueueFinished != null) {
				OnUnloadQueueFinished();
			}

			m_streamingState = StreamState.Idle;
		}

		/// <summary>
		/// Loads the group's sub-scenes one at a time. Each load is held before activation, and
		/// Unity stops progress at 0.9 in that case, so the first wait loop ends there. The scene
		/// is then registered, and activation is allowed and awaited.
		/// </summary>
		private IEnumerator LoadScene(string sceneName) {
			m_streamingState = StreamState.Loading;

			List<AsyncOperation> asyncOperations = new List<AsyncOperation>();

			ScenePacket scenePacket;
			if ( m_worlds.TryGetValue( sceneName, out scenePacket ) ) {
				string [] scenes = scenePacket.GetScenes();
				for (int i = 0; i < scenes.Length; i++) {
					var loadAsync = SceneManager.LoadSceneAsync(scenes[i], LoadSceneMode.Additive);
					loadAsync.allowSceneActivation = false;

					asyncOperations.Add(loadAsync);

					// Logs a notice each time the load has stayed below 0.9 for more than another
					// five seconds, for example after about 5, 10 and 15 seconds.
					float loadingStartTime = UpdateManager.time;
					float lastLoadingTimestamp = loadingStartTime;

					while (loadAsync.progress < 0.9f) {
						if (UpdateManager.time - lastLoadingTimestamp > 5f) {
							lastLoadingTimestamp = UpdateManager.time;

							Debug.Log("Loading '" + scenes[i] + "' for more than " + (lastLoadingTimestamp - loadingStartTime) + " seconds, loading progress: " + loadAsync.progress);
						}

						yield return null;
					}

					Scene scene = SceneManager.GetSceneByName(scenes[i]);
					// Registering before activation makes the group count as loaded as soon as its
					// first sub-scene gets here, while its later sub-scenes are still loading.
					RegisterLoadedScene(sceneName, scene);
					
					// asyncOperations[i] is the same operation as loadAsync, because each
					// iteration adds exactly one entry.
					asyncOperations[i].allowSceneActivation = true;
					while (!(asyncOperations[i].isDone )) {
						yield return null;
					}
					
					yield return null;
				}

				yield return new WaitForSecondsRealtime(0.1f);
				// Update has already dequeued this name. This removes a copy that OpenScene may
				// have queued again before the first sub-scene was registered.
				m_loadSceneQueue.Remove( sceneName );
				m_streamingState = StreamState.LoadingDone;
			} else {
				// An unknown name still moves to LoadingDone so the state machine does not stall.
				// WakeUpScene then finds no packet and returns to Idle.
				m_streamingState = StreamState.LoadingDone;
				Debug.LogError("Scenes not found for: " + (sceneName.Length == 0 ? "EMPTY STRING" : sceneName));
			}
		}
		/// <summary>
		/// Groups several Scene handles under one name; the first call for a name creates its list.
		/// </summary>
		internal void RegisterLoadedScene(string sceneName, Scene loadedScene) {
			if ( !m_loadedScenes.ContainsKey( sceneName ) ) {
					m_loadedScenes.Add( sceneName, new List<Scene>() );
			}
			m_loadedScenes[ sceneName ].Add( loadedScene );
		}

		internal bool IsLoaded(string sceneName) {
			return (m_loadedScenes.ContainsKey(sceneName));
		}

		/// <summary>
		/// Waits 0.2 seconds of real time, then finds the StreamObjects whose scene is one of this
		/// group's sub-scenes and brings their objects up in stages spread over frames.
		/// StreamObjects already marked initialized are skipped in every stage.
		/// </summary>
		private IEnumerator WakeUpScene(string sceneName) {
			yield return new WaitForSecondsRealtime(0.2f);

			string [] sceneList = null;
			ScenePacket scenePacket;
			if ( !m_worlds.TryGetValue( sceneName, out scenePacket ) ) {
				m_streamingState = StreamState.Idle;
				yield break;
			}
			sceneList = scenePacket.GetScenes();

			// FindObjectsOfType without the include-inactive flag returns only components on
			// active GameObjects, so a StreamObjects must sit on an active object to be found.
			StreamObjects[] streamObjects = FindObjectsOfType<StreamObjects>();

			List<StreamObjects> streamObjectsToactivate = new List<StreamObjects>();
			
			int streamObjectsLength = streamObjects.Length;
			for (int i = 0; i < streamObjectsLength; i++) {
				for (int j = 0, sceneListLength = sceneList.Length; j < sceneListLength; j++) {
					if (sceneList[j] == streamObjects[i].gameObject.scene.name) {
						streamObjectsToactivate.Add(streamObjects[i]);
					}
				}
			}

			int streamObjectCount = streamObjectsToactivate.Count;
			int totalObjectCount = 0;
			int loadedThisFrame = 0;
			
			//First try and wake stream objects
			for (int preAwakeIdx = 0; preAwakeIdx < 3; ++preAwakeIdx) {
				for (int i = 0; i < streamObjectCount; ++i) {
					//if this SO hasn't been initialised, it will handle its own preawake
					if (!streamObjectsToactivate[i].initialized) {
						BaseObject[] objects = streamObjectsToactivate[i].streamObjects;

						int objectCount = objects.Length;
						totalObjectCount += objectCount;

						for (int j = 0; j < objectCount; ++j) {
							if (objects[j] && !objects[j].awoken) {
								if (objects[j].PreAwake(preAwakeIdx)) {
									objects[j].awoken = true;
								}
								
								if (++loadedThisFrame % 5 == 0) {
									yield return null;
								}
							}
						}
					}
				}
			}
			
			//Initialize and activate
			for (int i = 0; i < streamObjectCount; ++i) {
				if (!streamObjectsToactivate[i].initialized) {
					BaseObject[] objects = streamObjectsToactivate[i].streamObjects;
					
					//Initialize
					int objectCount = objects.Length;
					for (int j = 0; j < objectCount; ++j) {
						// Unity's object truth test skips unassigned or destroyed entries.
						if (objects[j]) {
							objects[j].Initialize();
						}
					}
					
					//Call SetActive on all objects of this StreamObjects
					GameObject[] gObjects = streamObjectsToactivate[i].gameObjects;
					
					yield return null;
					
					objectCount = gObjects.Length;
					for (int j = 0; j < objectCount; ++j) {
						if (gObjects[j]) {
							gObjects[j].SetActive(true);
						}
						
						// Yields at j = 0, 5, 10 and so on, so even the first activation is
						// followed by a frame break.
						if (j % 5 == 0) {
							yield return null;
						}
					}
				}
			}
			
			// Fires after activation but before PostAwake, so listeners see active objects that
			// have not yet had PostAwake.
			if (OnSceneLoaded != null) {
				OnSceneLoaded(sceneName);
			}
			
			//Post awake
			for (int i = 0; i < streamObjectCount; ++i) {
				if (!streamObjectsToactivate[i].initialized) {
					BaseObject[] objects = streamObjectsToactivate[i].streamObjects;
					
					int objectCount = objects.Length;
					for (int j = 0; j < objectCount; ++j) {
						if (objects[j]) {
							objects[j].PostAwake();
						}
						
						if (++loadedThisFrame % 5 == 0) {
							yield return null;
						}
					}

					// Set only after PostAwake has run; every stage above skips components that
					// carry this flag.
					streamObjectsToactivate[i].initialized = true;
				}
			}
			
			// Raised only when no further loads are queued, while the state is still Awakening.
			if (m_loadSceneQueue.Count <= 0 && OnQueueFinished != null) {
				OnQueueFinished.Invoke();
			}
			
			m_streamingState = StreamState.Idle;
			yield break;
		}

		/// <summary>
		/// True for queued loads and the Loading stage only. During LoadingDone and Awakening this
		/// reads false even though isBusy is still true.
		/// </summary>
		public bool IsLoading() {
			return (m_streamingState == StreamState.Loading || m_loadSceneQueue.Count > 0);
		}

		public static string[] levelTypes = { "_P", "_Gameplay", "_Geo", "_Lighting", "_Audio", "_GreyBox", "_VFX"};
	}
}
