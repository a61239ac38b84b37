/*
 * Defines the payloads sent over the UI event bus. ATUIEvent passes UIEventType.Derived to
 * UIEventBase and carries its own ATUIEventType tag. Each nested class fixes that tag in its
 * constructor and adds public fields for its data. A handler such as EndingUI reads eventType and
 * then casts to the nested class that matches the tag, so each tag and its class have to stay
 * paired. The events only hold data and have no behaviour of their own.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class ATUIEvent : UIEventBase
    {
        /// <summary>
        /// Handlers switch on this field. It is public and writable, so changing it after
        /// construction would make a handler cast the event to the wrong nested class.
        /// </summary>
        public ATUIEventType eventType;

        /// <summary>
        /// Every event reports UIEventType.Derived to the base, so the base type alone cannot tell
        /// the events apart; eventType is what does.
        /// </summary>
        public ATUIEvent(ATUIEventType eventType) : base(UIEventType.Derived)
        {
            this.eventType = eventType;
        }

        /// <summary>
        /// Carries the GameRegion value of the region that was unlocked.
        /// </summary>
        public class GameRegionUnlockedEvent : ATUIEvent
        {
            public GameRegion regionType;

            public GameRegionUnlockedEvent(GameRegion regionType) : base(ATUIEventType.GameRegionUnlocked)
            {
                this.regionType = regionType;
            }
        }


        /// <summary>
        /// Tagged SideQuestButtonSwitch; activate holds the requested on or off state exactly as
        /// the sender passed it.
        /// </summary>
        public class SideQuestButtonSwitch : ATUIEvent
        {
            public bool activate;

            public SideQuestButtonSwitch(bool activate) : base(ATUIEventType.SideQuestButtonSwitch)
            {
                this.activate = activate;
            }
        }



        /// <summary>
        /// The activate and deactivate variants share the same single show field and differ only in
        /// their tag, so a handler must check eventType rather than the field to tell them apart.
        /// </summary>
        public class ActivateSideQuestButtonAvailableEvent : ATUIEvent
        {
            public bool show;

            public ActivateSideQuestButtonAvailableEvent(bool show) : base(ATUIEventType.ActivateSideQuestButtonAvailable)
            {
                this.show = show;
            }
        }

        public class DeactivateSideQuestButtonAvailableEvent : ATUIEvent
        {
            public bool show;

            public DeactivateSideQuestButtonAvailableEvent(bool show) : base(ATUIEventType.DeactivateSideQuestButtonAvailable)
            {
                this.show = show;
            }
        }


        /// <summary>
        /// Carries a whole GameRegionBannerEntry rather than just the region value.
        /// </summary>
        public class GameRegionExploredEvent : ATUIEvent
        {
            public GameRegionBannerEntry regionBanner;

            public GameRegionExploredEvent(GameRegionBannerEntry regionBanner) : base(ATUIEventType.GameRegionExplored)
            {
                this.regionBanner = regionBanner;
            }
        }

        /// <summary>
        /// The letterbox pair has no payload; the tag alone says whether the letterbox becomes
        /// visible or invisible.
        /// </summary>
        public class LetterBoxVisibileEvent : ATUIEvent
        {
            public LetterBoxVisibileEvent() : base(ATUIEventType.LetterBoxVisible) { }
        }

        public class LetterBoxInvisibileEvent : ATUIEvent
        {
            public LetterBoxInvisibileEvent() : base(ATUIEventType.LetterBoxInvisible) { }
        }

        /// <summary>
        /// Carries the MapColliderDef that is now selected.
        /// </summary>
        public class SelectedMapChangedEvent : ATUIEvent
        {
            public MapColliderDef mapColliderDef;

            public SelectedMapChangedEvent(MapColliderDef mapColliderDef) : base(ATUIEventType.SelectedMapChanged)
            {
                this.mapColliderDef = mapColliderDef;
            }
        }

        /// <summary>
        /// Carries what is needed to start tracking one object: the id it will be known by, its
        /// transform, a last position, the marker type, the tracking phase, the region and the
        /// isOnSecondLevelOnMap flag.
        /// </summary>
        public class RegisterTrackedObjectEvent : ATUIEvent
        {
            public string objectUniqueId;
            public Transform objectTransform;
            public Vector3 objectlastPos;
            public ObjectMarkerType markerType;
            public ObjectTrackingPhase trackingPhase;
            public GameRegion gameRegion;
            public bool isOnSecondLevelOnMap;

            /// <summary>
            /// The lastPos parameter is stored in objectlastPos; every other parameter goes to the
            /// field of the same name.
            /// </summary>
            public RegisterTrackedObjectEvent(string objectUniqueId, Transform objectTransform, Vector3 lastPos, ObjectMarkerType markerType, ObjectTrackingPhase trackingPhase, GameRegion gameRegion, bool isOnSecondLevelOnMap)
                : base(ATUIEventType.RegisterTrackedObject)
            {
                this.objectUniqueId = objectUniqueId;
                this.objectTransform = objectTransform;
                this.objectlastPos = lastPos;
                this.markerType = markerType;
                this.trackingPhase = trackingPhase;
                this.gameRegion = gameRegion;
                this.isOnSecondLevelOnMap = isOnSecondLevelOnMap;
            }
        }

        /// <summary>
        /// Identifies the tracked object only by objectUniqueId, so the id must match the one sent
        /// in RegisterTrackedObjectEvent.
        /// </summary>
        public class RemoveTrackedObjectEvent : ATUIEvent
        {
            public string objectUniqueId;

            public RemoveTrackedObjectEvent(string objectUniqueId) : base(ATUIEventType.RemoveTrackedObject)
            {
                this.objectUniqueId = objectUniqueId;
            }
        }

        /// <summary>
        /// This class is tagged ChangeTrackedObjectTransform, and a handler matches it by that tag
        /// rather than by the class name.
        /// </summary>
        public class ChangeTrackedObjectStatusEvent : ATUIEvent
        {
            public string objectUniqueId;
            public Transform objectTransform;
            public Vector3 objectPosition;

            public ChangeTrackedObjectStatusEvent(string objectUniqueId, Transform objectTransform, Vector3 objectPosition)
                : base(ATUIEventType.ChangeTrackedObjectTransform)
            {
                this.objectUniqueId = objectUniqueId;
                this.objectTransform = objectTransform;
                this.objectPosition = objectPosition;
            }

        }

        /// <summary>
        /// Pairs a quest with whether its objective panel is now visible.
        /// </summary>
        public class ObjectivePanelVisibilityChangedEvent : ATUIEvent
        {
            public Quest quest;
            public bool isVisible;


            public ObjectivePanelVisibilityChangedEvent(Quest quest, bool isVisible)
                : base(ATUIEventType.ObjectivePanelVisibilityChanged)
            {
                this.quest = quest;
                this.isVisible = isVisible;
            }
        }

        /// <summary>
        /// The two training toggles carry no payload; the tag alone is the request.
        /// </summary>
        public class ToggleTrainingStatsEvent : ATUIEvent
        {
            public ToggleTrainingStatsEvent() : base(ATUIEventType.ToggleTrainingStats) { }
        }

        public class ToggleTrainingAbilitiesEvent : ATUIEvent
        {
            public ToggleTrainingAbilitiesEvent() : base(ATUIEventType.ToggleTrainingAbilities) { }
        }

        public class ShopOpenEvent : ATUIEvent
        {
            public ATShop shop;

            public ShopOpenEvent(ATShop shop) : base(ATUIEventType.ShopOpen)
            {
                this.shop = shop;
            }
        }

        public class ShowPopupDialogEvent : ATUIEvent
        {
            public PopUpDialogData dialogData;

            public ShowPopupDialogEvent(PopUpDialogData dialogData) : base (ATUIEventType.ShowPopupDialog)
            {
                this.dialogData = dialogData;
            }
        }

        /// <summary>
        /// Addresses one pause menu page type with a visible flag.
        /// </summary>
        public class PauseMenuPageVisibilityEvent : ATUIEvent
        {
            public PauseMenuPageType pageType;
            public bool visible;

            public PauseMenuPageVisibilityEvent(PauseMenuPageType pageType, bool visible) : base(ATUIEventType.PauseMenuPageVisibility)
            {
                this.pageType = pageType;
                this.visible = visible;
            }
        }

        /// <summary>
        /// Carries the OnPauseContainerClosedAction for whichever handler processes the exit.
        /// </summary>
        public class ExitPauseMenuEvent : ATUIEvent
        {
            public OnPauseContainerClosedAction onCloseAction;

            public ExitPauseMenuEvent(OnPauseContainerClosedAction onCloseAction)
                : base(ATUIEventType.ExitPauseMenu)
            {
                this.onCloseAction = onCloseAction;
            }
        }

        /// <summary>
        /// PauseMenuClosedEvent and OpenPauseMenuEvent below carry no payload.
        /// </summary>
        public class PauseMenuClosedEvent : ATUIEvent
        {
            public PauseMenuClosedEvent() : base(ATUIEventType.PauseMenuClosed) { }
        }

        public class OpenPauseMenuEvent : ATUIEvent
        {
            public OpenPauseMenuEvent() : base(ATUIEventType.OpenPauseMenu) { }
        }



        /// <summary>
        /// This class is tagged DoublePage, not a tag named after the class.
        /// </summary>
        public class PauseMenuDoublePageEvent : ATUIEvent
        {
            public bool active;

            public PauseMenuDoublePageEvent(bool active) : base(ATUIEventType.DoublePage)
            {
                this.active = active;
            }
        }

        /// <summary>
        /// The start event carries the healing item in use; the matching stop event carries
        /// nothing.
        /// </summary>
        public class StartHeroHealingEvent : ATUIEvent
        {
            public ATHealingItem healingItem;

            public StartHeroHealingEvent(ATHealingItem healingItem) : base(ATUIEventType.StartHeroHealing)
			{
                this.healingItem = healingItem;
			}
        }

        public class StopHeroHealingEvent : ATUIEvent
		{
            public StopHeroHealingEvent() : base(ATUIEventType.StopHeroHealing) { }
        }

        /// <summary>
        /// selectedTab is a plain int stored without any range check.
        /// </summary>
        public class PauseMenuContainerActiveEvent : ATUIEvent
		{
            public bool active;
            public int selectedTab;

            public PauseMenuContainerActiveEvent(bool active, int selectedTab) : base(ATUIEventType.PauseMenuContainerActive)
			{
                this.active = active;
                this.selectedTab = selectedTab;
			}
        }


        public class ShowCutsceneEvent : ATUIEvent
        {
            public CutsceneType cutsceneType;

            public ShowCutsceneEvent(CutsceneType cutsceneType) : base(ATUIEventType.ShowCutscene)
            {
                this.cutsceneType = cutsceneType;
            }
        }

        public class IntroCutsceneEndedEvent : ATUIEvent
        {
            public IntroCutsceneEndedEvent() : base(ATUIEventType.IntroCutsceneEnd) { }
        }

        /// <summary>
        /// ShowSubtitleEvent and HideSubtitleEvent each carry a text, which EndingUI passes
        /// unchanged to SubtitlesUI.Show or Hide.
        /// </summary>
        public class ShowSubtitleEvent : ATUIEvent
        {
            public string text;

            public ShowSubtitleEvent(string text) : base(ATUIEventType.ShowSubtitle)
            {
                this.text = text;
            }
        }

        public class HideSubtitleEvent : ATUIEvent
        {
            public string text;

            public HideSubtitleEvent(string text) : base(ATUIEventType.HideSubtitle)
            {
                this.text = text;
            }
        }
    }
}
