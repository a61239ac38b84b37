/*
 * Holds the player's saved game progress and stores it through the AtStorable base under the
 * "progress" name. The progress covers party and boat placement, hero levels and ability upgrades,
 * money, the quest log, tutorials, explored islands and the state of world objects by ID.
 * InitValues fills the defaults on construction, in LoadDefault and in Reset, and Load restores
 * the quest log only after the base reports a successful load. Saving is held back by a disable
 * counter and by the world not yet having loaded once. Reward grants group their saves inside a
 * ten second real-time window using coroutines run on SelveNexGame.ATInstance, while quest log
 * events, unlocks and explored islands save straight away.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using Google2u;


namespace Sellaren.SelveNex
{
	[Serializable]
	public class PlayerProgress : AtStorable<PlayerProgress>
	{
		/// <summary>
		/// Storage name handed to the base constructor, so it identifies this data set in the
		/// StorageManager.
		/// </summary>
		private const string DATA_NAME = "progress";

		/// <summary>
		/// Text IDs copied into the base m_dialogParam by the constructor, for the dialogs shown
		/// when loading or saving this data fails.
		/// </summary>
		private const string LOAD_CORRUPTED_TEXT_ID = "TID_CorruptData_SaveDelete";
		private const string SAVE_CORRUPTED_TEXT_ID = "TID_SaveCorruptData_Progress";
		private const string SAVE_NO_SPACE_TEXT_ID = "TID_SaveSpace_Progress";

		/// <summary>
		/// InitValues sets newGame to true, and every Save that gets past the world-loaded check
		/// clears it.
		/// </summary>
		[HideInInspector]
		public bool newGame;
		public bool marcelineUnlocked = false;
		public bool bmoUnlocked = false;
		public bool onBoat;
		public Vector3 playerPosition;
		public Quaternion playerRotation;
		public Vector3 playerLastCheckpointPosition;
		public Quaternion playerLastCheckpointRotation;
		public Vector3 cameraPosition;
		public Vector3 boatPosition;
		public Quaternion boatRotation;
		public List<SubPassengerType> boatPassengers;

		//Hero stats:
		[Range(1, 10)]
		public int finnLevel = 1;
		[Range(1, 10)]
		public int jakeLevel = 1;
		[Range(1, 10)]
		public int bmoLevel = 1;
		[Range(1, 10)]
		public int marcelineLevel = 1;

		/// <summary>
		/// Per-hero upgrade state: unlocked ability flags, current HP lost and ultimate bar fill,
		/// read and written through the per-PlayerType accessors further down.
		/// </summary>
		public HeroStatsUpgrades finnStats;
		public HeroStatsUpgrades jakeStats;
		public HeroStatsUpgrades bmoStats;
		public HeroStatsUpgrades marcelineStats;

		//Game Main Props
		public GameRegion gameRegion;
		/// <summary>
		/// additionalAP only grows, through APBarIncrease rewards, while currentAP starts at 2 in
		/// InitValues.
		/// </summary>
		public int additionalAP = 0;
		public int currentAP;
		public List<Tutorial.Type> finishedTutorials = new List<Tutorial.Type>();
		[HideInInspector]
		public BunkEffectType finishedBunkEffectsTutorials;
		public QuestLog questLog = new QuestLog();
		[HideInInspector]
		public List<KeyValue> variables = new List<KeyValue>();
		/// <summary>
		/// Item rewards go to ATItemsManager rather than this list; InitValues only clears it.
		/// </summary>
		[HideInInspector]
		public List<ItemValue> items = new List<ItemValue>();
		public List<GameRegion> exploredIslands = new List<GameRegion>();
		public int money = 0;
		/// <summary>
		/// The three state lists below each hold at most one entry per object ID, because their
		/// Save methods update a matching entry before they add a new one.
		/// </summary>
		public List<SavedObjectState> objectsState = new List<SavedObjectState>();
		public List<MaterialGroupState> materialGroupState = new List<MaterialGroupState>();
		public List<PirateLookoutSave> pirateLookoutsState = new List<PirateLookoutSave>();
		public bool ckBananaGuardsAreFriendly = false;
		public float krakenHealthLost = 0f;
		public List<string> multipleObjectivesQuestCompleted = new List<string>();

		[SerializeField]
		[Range(1, 20)]
		private int m_level = 1;
		/// <summary>
		/// Setting the level also pushes it to every current party member and copies each member's
		/// lostHealth into the stored stats. SelveNexGame.ATInstance.party must exist when
		/// this setter runs. Deserialization writes m_level directly, which skips this.
		/// </summary>
		public int level
		{
			get { return m_level; }
			set
			{
				m_level = value;
				List<ATPlayerPawn> playerPawns = SelveNexGame.ATInstance.party.members;
				for (int i = 0, cnt = playerPawns.Count; i < cnt; ++i)
				{
					playerPawns[i].info.SetLevel(m_level);
					SavePlayerStatsCurrentHPLost(playerPawns[i].playerType, playerPawns[i].info.lostHealth);
				}
			}
		}

		/// <summary>
		/// Reward events. The single-dosh event passes the amount and the totals before and after,
		/// and the Start and Complete events wrap one batch of Reward(Reward[]).
		/// </summary>
		public delegate void RewardReceivedOnlyDoshHandler(int rewardMoney, int prevTotalMoney, int currTotalMoney);
		public event RewardReceivedOnlyDoshHandler OnRewardReceivedOnlyDosh;

		public delegate void RewardReceivedOnlyItemHandler(ItemReward itemReward);
		public event RewardReceivedOnlyItemHandler OnRewardReceivedOnlyItemHandler;

		public delegate void RewardReceived(Reward reward);
		public event RewardReceived OnRewardReceived;

		public delegate void RewardsReceivedStart();
		public event RewardsReceivedStart OnRewardsReceivedStart;

		public delegate void RewardsReceivedComplete();
		public event RewardsReceivedComplete OnRewardsReceivedComplete;

		public delegate void PlayerProgressUnlockedPlayerHandler(ATPlayerPawn.PlayerType playerType);
		public delegate void PlayerProgressUnlockedIslandHandler(GameRegion island);

		public event PlayerProgressUnlockedPlayerHandler OnPlayerUnlockedChanged;
		public event PlayerProgressUnlockedIslandHandler OnIslandUnlockedChanged;

		/// <summary>
		/// InitValues runs before the quest log handlers are attached, so resetting the quest log
		/// during construction cannot reach the Save calls in those handlers.
		/// </summary>
		public PlayerProgress(
			StorageManager storageManager,
			bool corruptedDataDeletionEnabled,
			SystemDialogManager systemDialogManager)
			: base(DATA_NAME, storageManager, corruptedDataDeletionEnabled, systemDialogManager)
		{
			m_dialogParam.loadCorruptedTextId = LOAD_CORRUPTED_TEXT_ID;
			m_dialogParam.saveCorruptedTextId = SAVE_CORRUPTED_TEXT_ID;
			m_dialogParam.saveNoSpaceTextId = SAVE_NO_SPACE_TEXT_ID;

			InitValues();

			questLog.OnQuestStatusChanged += HandleQuestStatusChanged;
			questLog.OnSideQuestActivated += HandleSideQuestActivation;
			questLog.OnSideQuestDeactivated += HandleSideQuestDeactivation;
		}

		/// <summary>
		/// Detaches the same three quest log handlers that the constructor attached, then lets the
		/// base release its resources.
		/// </summary>
		public override void Dispose()
		{
			questLog.OnQuestStatusChanged -= HandleQuestStatusChanged;
			questLog.OnSideQuestActivated -= HandleSideQuestActivation;
			questLog.OnSideQuestDeactivated -= HandleSideQuestDeactivation;

			base.Dispose();
		}

		/// <summary>
		/// Save format version reported to the base, which calls UpdateFromOldSavedVersion when a
		/// stored version differs.
		/// </summary>
		protected override int version { get { return 1; } }

		protected override void UpdateFromOldSavedVersion(int oldSavedVersion)
		{
			base.UpdateFromOldSavedVersion(oldSavedVersion);
		}

		/// <summary>
		/// Defaults are written before the base load-default runs, so the base finishes with the
		/// fresh values in place.
		/// </summary>
		public override void LoadDefault(LoadComplete onLoadCompleteCallback = null)
		{
			InitValues();
			base.LoadDefault(onLoadCompleteCallback);
		}

		/// <summary>
		/// Save is enabled while this counter is zero or more. Disable and enable calls nest: two
		/// DisableSave calls give -2, the first EnableSave brings it to -1 and saving stays off,
		/// and the second returns it to 0.
		/// </summary>
		private int m_saveEnableCounter = 0;
		public void EnableSave()
		{
			m_saveEnableCounter++;
			// After the increment a positive value means EnableSave ran more often than
			// DisableSave; debug builds log this as a warning.
			if (UnityEngine.Debug.isDebugBuild && m_saveEnableCounter > 0)
			{
				UnityEngine.Debug.LogWarning("PlayerProgress.EnableSave: save was enabled without being disabled. COunter value: " + m_saveEnableCounter);
			}
		}

		public void DisableSave()
		{
			m_saveEnableCounter--;
		}

		private float m_lastSaveCallRealTime = 0f;
		/// <summary>
		/// A save blocked by the counter still reports Saved to the callback, so callers waiting on
		/// completion go on as if the write happened.
		/// </summary>
		public override void Save(SaveComplete onSaveComplete = null)
		{
			if (m_saveEnableCounter < 0)
			{
				if (null != onSaveComplete)
				{
					onSaveComplete.Invoke(new StorageResult(StorageResult.Type.Saved));
				}
				return;
			}
            
			// The timestamp is taken before the world check, so a call that ends early still
			// counts as a save in SaveForReward's window and in ScheduledSave_Coroutine's check.
			m_lastSaveCallRealTime = Time.realtimeSinceStartup;

			try
			{
				//To avoid saving before the trails are gathered and get a save in sequence, saving twice
				if (!SelveNexGame.ATInstance.worldLoadedFirstTime)
				{
					if (null != onSaveComplete)
					{
						onSaveComplete.Invoke(new StorageResult(StorageResult.Type.Saved));
					}
					return;
				}

				newGame = false; // not necessary but does not harm.

				if (null != questLog)
				{
					// The quest log saves its own state first, so the base save picks up the
					// current quest data.
					questLog.Save();
				}

				base.Save(onSaveComplete);
			}
			catch (System.Exception) { }
		}

		void HandleQuestStatusChanged(Quest quest)
		{
			// A null quest is ignored; any real status change triggers a full immediate Save
			// rather than the delayed reward save.
			if (quest == null)
				return;

			Save(null);
		}

		void HandleSideQuestActivation(Quest quest)
		{
			Save(null);
		}
		void HandleSideQuestDeactivation(Quest quest)
		{
			Save(null);
		}

		public bool HasFinishedTutorial(Tutorial.Type tutorialType)
		{
			return finishedTutorials.Contains(tutorialType);
		}

		public void FinishTutorial(Tutorial.Type tutorialType)
		{
			if (!finishedTutorials.Contains(tutorialType))
				finishedTutorials.Add(tutorialType);
		}

		public bool IsCombatTutorialComleted()
		{
			return false;
		}

		public bool CheckBunkEffectsTutorail(BunkEffectType effectType)
		{
			// Returns true and records the effect only when none of effectType's bits is already
			// set. Example: with A finished, asking for A|B returns false and leaves B unrecorded.
			// Asking for B alone then returns true and sets B.
			if ((finishedBunkEffectsTutorials & effectType) > 0)
			{
				return false;
			}
			finishedBunkEffectsTutorials |= effectType;
			return true;
		}


		public bool WasIslandExplored(GameRegion islandType)
		{
			return exploredIslands.Contains(islandType);
		}

		/// <summary>
		/// Adds the island without checking WasIslandExplored, raises OnIslandUnlockedChanged, then
		/// saves at once.
		/// </summary>
		public void ExploredIsland(GameRegion islandType)
		{
			exploredIslands.Add(islandType);
			if (OnIslandUnlockedChanged != null)
				OnIslandUnlockedChanged(islandType);
			Save();
		}

		/// <summary>
		/// Resets every field to a new-game state. Lists are cleared in place, except
		/// boatPassengers, which gets a new list.
		/// </summary>
		private void InitValues()
		{
			newGame = true;
			onBoat = true;
			bmoUnlocked = false;
			marcelineUnlocked = false;
			playerPosition = Vector3.zero;
			playerRotation = Quaternion.identity;

			playerLastCheckpointPosition = Vector3.zero;
			playerLastCheckpointRotation = Quaternion.identity;

			// Fixed starting pose of the boat, used for every new game.
			boatPosition = new Vector3(106.2151f, 0, 351.7729f);
			boatRotation = Quaternion.Euler(0.812f, -168.904f, -0.637f);
			boatPassengers = new List<SubPassengerType>();

			gameRegion = GameRegion.Ocean;
			additionalAP = 0;
			currentAP = 2;
			items.Clear();
			money = 0;
			// Writes the backing field directly so the level setter, and its access to the current
			// party, is not triggered here.
			m_level = 1;
			finishedBunkEffectsTutorials = BunkEffectType.None;

			ckBananaGuardsAreFriendly = false;

			// Starting hero levels come from the Google2u Entities table rows rather than
			// constants.
			Google2u.Entities gEnt = Google2u.Entities.Instance;

			//Hero Stats:
			finnLevel = gEnt.GetRow(Entities.rowIds.HERO_Finn).level;
			jakeLevel = gEnt.GetRow(Entities.rowIds.HERO_Jake).level;
			bmoLevel = gEnt.GetRow(Entities.rowIds.HERO_BMO).level;
			marcelineLevel = gEnt.GetRow(Entities.rowIds.HERO_Marceline).level;

			// Initial ability flags per hero; BMO starts with three sub-abilities of Ability1, the
			// others with one.
			finnStats = new HeroStatsUpgrades(AbilitiesList.Ability1 | AbilitiesList.Ability1_Sub1);
			jakeStats = new HeroStatsUpgrades(AbilitiesList.Ability1 | AbilitiesList.Ability1_Sub1);
			bmoStats = new HeroStatsUpgrades(AbilitiesList.Ability1 |
						AbilitiesList.Ability1_Sub1 |
						AbilitiesList.Ability1_Sub2 |
						AbilitiesList.Ability1_Sub3);
			marcelineStats = new HeroStatsUpgrades(AbilitiesList.Ability1 | AbilitiesList.Ability1_Sub1);

			finishedTutorials.Clear();

			questLog.ResetQuestLog();


			exploredIslands.Clear();
			objectsState.Clear();
			materialGroupState.Clear();
			pirateLookoutsState.Clear();
			variables.Clear();

			krakenHealthLost = 0f;
			multipleObjectivesQuestCompleted.Clear();
		}

		public void Reset(bool forceSaveNewGame = false)
		{
			InitValues();
		}

		public override void Load(LoadComplete onLoadCompleteCallback = null)
		{
			// Every load result is passed on to the caller's callback, but the quest log reloads
			// only when the base reports Loaded.
			base.Load((StorageResult result) =>
			{
				if (result.type == StorageResult.Type.Loaded)
				{
					questLog.Load();
				}

				if (null != onLoadCompleteCallback)
				{
					onLoadCompleteCallback(result);
				}
			});
		}
        
		public void RewardOnlyDosh(int amount, bool showUI = true)
		{
			// Amounts of zero or less are ignored. Otherwise, with money at 50 and amount 20 the
			// event gets (20, 50, 70). With showUI false the event is skipped but the save still
			// runs.
			if (amount > 0)
			{
				var oldMoney = money;
				InternalRewardDosh(amount);

				if (showUI && OnRewardReceivedOnlyDosh != null)
					OnRewardReceivedOnlyDosh(amount, oldMoney, money);

				SaveForReward();
			}
		}

		public void RewardItem(ItemReward item)
		{
			if (item.amount > 0)
			{
				// Goes through the private Reward switch with RewardType.Item, which adds the item
				// to ATItemsManager; the amount check above means the zero-amount error there is
				// never reached from here.
				Reward(RewardType.Item, item.amount, ATPlayerPawn.PlayerType.None, UpgradeType.None, item.type);

				if(OnRewardReceivedOnlyItemHandler != null)
					OnRewardReceivedOnlyItemHandler(item);

				SaveForReward();
			}
		}

		public void Reward(Reward[] rewards)
		{
			// An empty array grants nothing, raises no events and does not save.
			if (rewards.Length > 0)
			{
				if (OnRewardsReceivedStart != null)
					OnRewardsReceivedStart();

				for (int i = 0; i < rewards.Length; i++)
				{
					var reward = rewards[i];
					// Each reward is applied before its OnRewardReceived event, so listeners see
					// the updated values; the batch saves once at the end.
					Reward(reward.type, reward.intValue, reward.GetPlayerType(), reward.abilityValue, reward.itemValue);
					if (OnRewardReceived != null)
						OnRewardReceived(reward);
				}

				if (OnRewardsReceivedComplete != null)
					OnRewardsReceivedComplete();

				SaveForReward();
			}
		}

		/// <summary>
		/// In Fire Kingdom, Maximo alone drop some rewards when killed.
		/// Due to the fact that rewards, abilities and stuff like that are
		/// staggered in time we will delay saving for a bit only in order not to spawn a lot
		/// of coroutines for each reward. But only if the time spans join in the same delay. 
		/// </summary>
		private void SaveForReward()
		{
			// A disabled save counter drops the reward save entirely instead of scheduling it.
			if (m_saveEnableCounter < 0)
			{
				return;
			}

			var realTime = Time.realtimeSinceStartup;
			// If the last Save call was within k_saveForRewardDelayTimeDelta seconds, the save is
			// scheduled just after that window ends. Example: last save at 100.0, reward at 104.0,
			// and 100 > 94, so a coroutine targets 110.01. A reward at 111.0 saves immediately.
			if (m_lastSaveCallRealTime > realTime - k_saveForRewardDelayTimeDelta)
			{
				var nextScheduledSaveRealTime = m_lastSaveCallRealTime + k_saveForRewardDelayTimeDelta + 0.01f;
				SelveNexGame.ATInstance.StartCoroutine(ScheduledSave_Coroutine(nextScheduledSaveRealTime));
			}
			else
			{
				if (Debug.isDebugBuild)
				{
					Debug.Log("Rewards immediate save. Save time: " + realTime);
				}
				Save();
			}
		}

		private IEnumerator ScheduledSave_Coroutine(float nextScheduledSaveRealTime)
		{
			// The coroutine stops waiting when the target time passes or when any Save has run
			// since it started. Example: coroutines started at 104 and 105 both target 110.01. The
			// first to resume calls Save, moving the timestamp past 105, so the second finds a
			// later save and does nothing.
			var callRealTime = Time.realtimeSinceStartup;
			while (Time.realtimeSinceStartup < nextScheduledSaveRealTime && m_lastSaveCallRealTime < callRealTime)
			{
				yield return null;
			}

			if (m_lastSaveCallRealTime < callRealTime)
			{
				if (Debug.isDebugBuild)
				{
					Debug.Log("Scheduled save. Call time: " + callRealTime);
				}
				Save();
			}
		}

		/// <summary>
		/// Applies one reward by type. Ability rewards need both a player and an ability, otherwise
		/// they log an error and do nothing. Achievement does nothing, and types with no case fall
		/// through with no effect. PlayerUnlock saves at once through Unlock, in addition to the
		/// caller's reward save.
		/// </summary>
		private void Reward(RewardType type, int amount, ATPlayerPawn.PlayerType playerType = ATPlayerPawn.PlayerType.None, UpgradeType upgradeAbility = UpgradeType.None, ATItemsManager.ItemsList itemToAdd = ATItemsManager.ItemsList.None)
		{
			switch (type)
			{
				case RewardType.Money:
					InternalRewardDosh(amount);
					break;
				case RewardType.Ability:
					if (playerType == ATPlayerPawn.PlayerType.None || upgradeAbility == UpgradeType.None)
					{
						UnityEngine.Debug.LogError("Player or ability not set in PlayerProgress->Reward()!!!");
						return;
					}
					InternalRewardAbility(playerType, upgradeAbility);
					break;
				case RewardType.Achievement:
					break;
				case RewardType.Item:
					if (amount > 0)
					{
						InternalRewardItem(itemToAdd, amount);
					}
					else
					{
						UnityEngine.Debug.LogError("Addind an item with 0 amount in PlayerProgress->Reward()!!!");
					}	
					break;
				case RewardType.PlayerUnlock:
					InternalRewardPlayerUnlock(playerType);
					break;
				case RewardType.APBarIncrease:
					InternalRewardAP(amount);
                    break;
			}
		}

		private void InternalRewardAP(int amount)
		{
			additionalAP += amount;
		}

		private void InternalRewardDosh(int rewardMoney)
		{
			money += rewardMoney;
		}

		private void InternalRewardAbility(ATPlayerPawn.PlayerType playerType, UpgradeType upgradeAbility)
		{
			AbilitiesList ablToUnlock = AbilitiesList.None;
			// Upgrade types other than the three listed leave AbilitiesList.None, which is still
			// passed to UnlockAbility.
			switch (upgradeAbility)
			{
				case UpgradeType.Ability1:
					ablToUnlock = AbilitiesList.Ability1;
					break;
				case UpgradeType.Ability2:
					ablToUnlock = AbilitiesList.Ability2;
					break;
				case UpgradeType.Ability3:
					ablToUnlock = AbilitiesList.Ability3;
					break;
			}

			Singleton<UpgradeManager>.Instance.UnlockAbility(playerType, ablToUnlock);
			
			// Shows a "new ability" notice with input left enabled and starts a coroutine that
			// closes it after 5 seconds.
			DialogNode dialog = ScriptableObject.CreateInstance<DialogNode>();
			dialog.disableInput = false;
			dialog.text = "TID_New_Ability_Unlocked";
			Singleton<DialogUI>.Instance.ShowTutorial(dialog);
			SelveNexGame.ATInstance.StartCoroutine(DelayedCloseNotification(dialog, 5f));
		}

		private IEnumerator DelayedCloseNotification(DialogNode dialog, float duration)
		{
			// Waits on UpdateManager.time, then closes the dialog only if this same notice is
			// still showing, so a dialog opened later is not finished by it.
			var timeout = UpdateManager.time + duration;
			while (UpdateManager.time < timeout)
			{
				yield return null;
			}

			var dialogUI = Singleton<DialogUI>.Instance;
			if (dialogUI.IsShowing(dialog))
				dialogUI.Finish();
		}


		private void InternalRewardItem(ATItemsManager.ItemsList itemToAdd, int amount)
		{
			Singleton<ATItemsManager>.Instance.AddItem((int)itemToAdd, amount);
		}

		private void InternalRewardPlayerUnlock(ATPlayerPawn.PlayerType playerType)
		{
			Unlock (playerType);
		}

		/// <summary>
		/// Only BMO and Marceline have unlock flags; the event fires even when the hero was already
		/// unlocked. Every call saves, including for player types that change nothing.
		/// </summary>
		internal void Unlock(ATPlayerPawn.PlayerType playerType)
		{
			switch (playerType)
			{
				case ATPlayerPawn.PlayerType.BMO:
					bmoUnlocked = true;
					if (OnPlayerUnlockedChanged != null)
						OnPlayerUnlockedChanged(ATPlayerPawn.PlayerType.BMO);
					break;
				case ATPlayerPawn.PlayerType.Marceline:
					marcelineUnlocked = true;
					if (OnPlayerUnlockedChanged != null)
						OnPlayerUnlockedChanged(ATPlayerPawn.PlayerType.Marceline);
					break;
			}

			Save();
		}


		internal bool IsUnlocked(ATPlayerPawn.PlayerType playerType)
		{
			// Finn and Jake are always available; any other type not listed counts as locked.
			switch (playerType)
			{
				case ATPlayerPawn.PlayerType.Finn:
					return true;
				case ATPlayerPawn.PlayerType.Jake:
					return true;
				case ATPlayerPawn.PlayerType.BMO:
					return bmoUnlocked;
				case ATPlayerPawn.PlayerType.Marceline:
					return marcelineUnlocked;
			}

			return false;
		}

		/// <summary>
		/// These per-hero accessors fall back to a default for player types without a case: level
		/// 1, no abilities, null stats, 0 HP lost or 0 bar fill. The Save variants ignore such
		/// types.
		/// </summary>
		public int GetPlayerLevel(ATPlayerPawn.PlayerType playerType)
		{
			switch (playerType)
			{
				case ATPlayerPawn.PlayerType.Finn:
					{
						return finnLevel;
					}
				case ATPlayerPawn.PlayerType.Jake:
					{
						return jakeLevel;
					}
				case ATPlayerPawn.PlayerType.BMO:
					{
						return bmoLevel;
					}
				case ATPlayerPawn.PlayerType.Marceline:
					{
						return marcelineLevel;
					}
			}

			return 1;
		}

		public AbilitiesList GetAbilities(ATPlayerPawn.PlayerType playerType)
		{
			switch (playerType)
			{
				case ATPlayerPawn.PlayerType.Finn:
					{
						return finnStats.unlocledAbilities;
					}
				case ATPlayerPawn.PlayerType.Jake:
					{
						return jakeStats.unlocledAbilities;
					}
				case ATPlayerPawn.PlayerType.BMO:
					{
						return bmoStats.unlocledAbilities;
					}
				case ATPlayerPawn.PlayerType.Marceline:
					{
						return marcelineStats.unlocledAbilities;
					}
			}

			return AbilitiesList.None;
		}

		public HeroStatsUpgrades GetPlayerStatsUpgrades(ATPlayerPawn.PlayerType playerType)
		{
			switch (playerType)
			{
				case ATPlayerPawn.PlayerType.Finn:
					return finnStats;

				case ATPlayerPawn.PlayerType.Jake:
					return jakeStats;

				case ATPlayerPawn.PlayerType.BMO:
					return bmoStats;

				case ATPlayerPawn.PlayerType.Marceline:
					return marcelineStats;
			}

			return null;
		}

		public int GetPlayerStatsCurrentHPLost(ATPlayerPawn.PlayerType playerType)
		{
			switch (playerType)
			{
				case ATPlayerPawn.PlayerType.Finn:
					return finnStats.currentHPLost;

				case ATPlayerPawn.PlayerType.Jake:
					return jakeStats.currentHPLost;

				case ATPlayerPawn.PlayerType.BMO:
					return bmoStats.currentHPLost;

				case ATPlayerPawn.PlayerType.Marceline:
					return marcelineStats.currentHPLost;
			}

			return 0;
		}

		public void SavePlayerStatsCurrentHPLost(ATPlayerPawn.PlayerType playerType, int currentHPLost)
		{
			switch (playerType)
			{
				case ATPlayerPawn.PlayerType.Finn:
					finnStats.currentHPLost = currentHPLost;
					break;

				case ATPlayerPawn.PlayerType.Jake:
					jakeStats.currentHPLost = currentHPLost;
					break;

				case ATPlayerPawn.PlayerType.BMO:
					bmoStats.currentHPLost = currentHPLost;
					break;

				case ATPlayerPawn.PlayerType.Marceline:
					marcelineStats.currentHPLost = currentHPLost;
					break;
			}
		}

		public float GetPlayerStatsCurrentUltimateBar(ATPlayerPawn.PlayerType playerType)
		{
			switch (playerType)
			{
				case ATPlayerPawn.PlayerType.Finn:
					return finnStats.currentUltimateBarFill;

				case ATPlayerPawn.PlayerType.Jake:
					return jakeStats.currentUltimateBarFill;

				case ATPlayerPawn.PlayerType.BMO:
					return bmoStats.currentUltimateBarFill;

				case ATPlayerPawn.PlayerType.Marceline:
					return marcelineStats.currentUltimateBarFill;
			}

			return 0f;
		}

		public void SavePlayerStatsCurrentUltimateBar(ATPlayerPawn.PlayerType playerType, float currentultimateBar)
		{
			switch (playerType)
			{
				case ATPlayerPawn.PlayerType.Finn:
					finnStats.currentUltimateBarFill = currentultimateBar;
					break;

				case ATPlayerPawn.PlayerType.Jake:
					jakeStats.currentUltimateBarFill = currentultimateBar;
					break;

				case ATPlayerPawn.PlayerType.BMO:
					bmoStats.currentUltimateBarFill = currentultimateBar;
					break;

				case ATPlayerPawn.PlayerType.Marceline:
					marcelineStats.currentUltimateBarFill = currentultimateBar;
					break;
			}
		}

		/// <summary>
		/// Upserts by the object's ID with a linear search. On update, position and rotation are
		/// overwritten only when SaveOnlyObjectState is false, while a new entry always stores
		/// them. A null object only logs an error.
		/// </summary>
		public void SaveObjectState(SaveGameObjectState obj)
		{
			if (obj != null)
			{
				string objID = obj.GetID();
				var cnt = objectsState.Count;
				for (int i = 0; i < cnt; ++i)
				{
					if (objectsState[i].objectID == objID)
					{
						objectsState[i].activationState = obj.CurrentEnableState;
						if (obj.SaveOnlyObjectState == false)
						{
							objectsState[i].positionState = obj.CurrentPosition;
							objectsState[i].rotationState = obj.CurrentRotation;
						}
						objectsState[i].childsStates = obj.ChildsStates;
						return;
					}
				}
				objectsState.Add(new SavedObjectState(objID, obj.CurrentEnableState, obj.CurrentPosition, obj.CurrentRotation, obj.ChildsStates));
			}
			else
			{
				UnityEngine.Debug.LogError("Tried to save a null SaveGameObjectState");
			}
		}

		/// <summary>
		/// Returns the stored entry itself, or null when the ID has never been saved.
		/// </summary>
		public SavedObjectState GetSaveObjectState(string objID)
		{
			var cnt = objectsState.Count;
			for (int i = 0; i < cnt; ++i)
			{
				if (objectsState[i].objectID == objID)
				{
					return objectsState[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Same upsert-by-ID pattern, storing only the activated flag.
		/// </summary>
		public void SaveMaterialStateGroup(MaterialStateGroup group)
		{
			if (group != null)
			{
				string objID = group.GetID();
				var cnt = materialGroupState.Count;
				for (int i = 0; i < cnt; ++i)
				{
					if (materialGroupState[i].objectID == objID)
					{
						materialGroupState[i].activated = group.activated;
						return;
					}
				}
				materialGroupState.Add(new MaterialGroupState(objID, group.activated));
			}
			else
			{
				UnityEngine.Debug.LogError("Tried to save a null MaterialStateGroup");
			}
		}

		public MaterialGroupState GetMaterialGroupState(string objID)
		{
			var cnt = materialGroupState.Count;
			for (int i = 0; i < cnt; ++i)
			{
				if (materialGroupState[i].objectID == objID)
				{
					return materialGroupState[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Upserts by ID, storing the lookout's activation and the chest states taken from its
		/// m_lockedChestToMap.
		/// </summary>
		public void SavePirateLookoutAndChests(PirateLookout obj)
		{
			var cnt = pirateLookoutsState.Count;
			string objID = obj.GetID();
			for (int i = 0; i < cnt; ++i)
			{
				if (pirateLookoutsState[i].objectID == objID)
				{
					pirateLookoutsState[i].activationState = obj.IsLookoutActivated;
					pirateLookoutsState[i].SetChestStates(obj.m_lockedChestToMap);
					return;
				}
			}
			var save = new PirateLookoutSave(objID, obj.IsLookoutActivated);
			save.SetChestStates(obj.m_lockedChestToMap);
			pirateLookoutsState.Add(save);
		}

		public PirateLookoutSave GetSavePirateLookoutAndChests(string objID)
		{
			var cnt = pirateLookoutsState.Count;
			for (int i = 0; i < cnt; ++i)
			{
				if (pirateLookoutsState[i].objectID == objID)
				{
					return pirateLookoutsState[i];
				}
			}
			return null;
		}

		public bool CheckForMultipleMarkerCompletition(string objectiveName)
		{
			return multipleObjectivesQuestCompleted.Contains(objectiveName);
		}

		/// <summary>
		/// Names are stored once; a repeated name is ignored, so the check above stays a simple
		/// membership test.
		/// </summary>
		public void AddMultipleMarkerCompletition(string objectiveName)
		{
			if (!multipleObjectivesQuestCompleted.Contains(objectiveName))
			{
				multipleObjectivesQuestCompleted.Add(objectiveName);
			}
		}

		/// <summary>
		/// Length in seconds of the reward save window used by SaveForReward; the scheduled save
		/// targets 0.01 s past the window's end.
		/// </summary>
		private const float k_saveForRewardDelayTimeDelta = 10f;
		
		/// <summary>
		/// Passes the level start on to the quest log.
		/// </summary>
		public void OnLevelStart()
		{
			questLog.OnLevelStart();
		}
	}
}
