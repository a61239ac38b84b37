/*
 * Event kinds for this namespace's UI events, grouped by comments into general, cutscene and
 * subtitle entries. Every value is implicit and follows declaration order, starting from 0.
 */
namespace Sellaren.SelveNex
{
	/// <summary>
	/// AT specific UI Events.
	/// </summary>
	public enum ATUIEventType
	{
		/// <summary>
		/// Values depend on position: GameRegionUnlocked is 0, PauseMenuContainerActive is 19 and
		/// ShowCutscene is 20, so inserting or reordering a member shifts every member after it.
		/// </summary>
		GameRegionUnlocked,
		LetterBoxVisible,
        LetterBoxInvisible,
        SelectedMapChanged,
        RegisterTrackedObject,
        RemoveTrackedObject,
        ObjectivePanelVisibilityChanged,
        GameRegionExplored,
        ShopOpen,
        ToggleTrainingStats,
        ToggleTrainingAbilities,
        ShowPopupDialog,
        PauseMenuPageVisibility,
        ExitPauseMenu,
        PauseMenuClosed,
        OpenPauseMenu,
        DoublePage,
        StartHeroHealing,
        StopHeroHealing,
        PauseMenuContainerActive,

        // Cutscenes
        ShowCutscene,
        IntroCutsceneEnd,
        ChangeTrackedObjectTransform,

        // Subtitles
        ShowSubtitle,
        HideSubtitle,
        ActivateSideQuestButtonAvailable,
        DeactivateSideQuestButtonAvailable,
        SideQuestButtonSwitch,
    }
}
