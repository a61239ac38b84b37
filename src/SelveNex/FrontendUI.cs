using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;


namespace Sellaren.SelveNex
{
  /// <summary>
  /// This class manages the UI shown during the Frontend state. (Managing prompt messages, showing menus, etc)
  /// </summary>
  public class FrontendUI : Singleton<FrontendUI>, IUIEventHandler
  {
    [SerializeField]
    private InputBar m_inputBarPrefab      = null;
    [SerializeField]
    private Transform m_inputBarLocator    = null;

    [SerializeField]
    private SubtitlesUI m_subtitlesUI = null;

    private InputBar m_inputBar            = null;
    private MenuManager m_menuManager      = null;
    private UIEventBus m_UIEventBus        = null;

    public InputBar InputBar { get { return m_inputBar; } }

    protected override void Awake()
    {
      base.Awake();
      
      // Only one instance of this widget is needed
      if (FrontendUI.Instance != this)
        return;
      
      m_menuManager = MenuManager.Instance;

      m_inputBar = Instantiate(m_inputBarPrefab, m_inputBarLocator, false);
      m_inputBar.Init();

      StartCoroutine(Init());
    }

    protected override void OnDestroy()
    {
      base.OnDestroy();

      if (m_UIEventBus != null)
      {
        m_UIEventBus.UnregisterHandler<ATUIEvent.ShowPopupDialogEvent>(this);
        m_UIEventBus.UnregisterHandler<ATUIEvent.ShowSubtitleEvent>(this);
        m_UIEventBus.UnregisterHandler<ATUIEvent.HideSubtitleEvent>(this);
        m_UIEventBus = null;
      }
    }

    private IEnumerator Init()
    {
      PlayerProgress playerProgress = SelveNexGame.ATInstance.playerProgress;
      // Picking the scene depends on newGame, which is only valid after progress has loaded.
      while (!playerProgress.isLoaded)
        yield return null;            

      // *** Load initial scene (this is the first scene loaded before even initializing most managers, thus we can not use
      // the SceneManager to Queue the first scene.
      string initialSceneName = playerProgress.newGame ? "TreeHouse_Unflooded_Night" : "TreeHouse_Flooded";
      StreamDirector.Instance.OpenScene(initialSceneName);

      // Wait one frame to ensure the director has started loading the scene
      yield return null; 

      // Wait while director is loading our initial scene
      while (StreamDirector.Instance.IsLoading())
        yield return null;     
      
      Scene introScene = SceneManager.GetSceneByName("Intro");
      // Unloading a scene that is not loaded would fail, hence the check.
      if (introScene.isLoaded)
        SceneManager.UnloadSceneAsync(introScene);

      // Handlers register only after the first scene is up, so earlier popup or subtitle events
      // are not handled here.
      m_UIEventBus = SelveNexGame.ATInstance.uiEventBus;
      m_UIEventBus.RegisterHandler<ATUIEvent.ShowPopupDialogEvent>(this);
      m_UIEventBus.RegisterHandler<ATUIEvent.ShowSubtitleEvent>(this);
      m_UIEventBus.RegisterHandler<ATUIEvent.HideSubtitleEvent>(this);
      
      // A damaged settings file's popup takes the input until it is answered and the defaults load
      while (!SelveNexGame.ATInstance.playerConfig.isLoaded)
        yield return null;

      // When the loading of the scene is over, show main menu
      m_menuManager.PushMenu(typeof(MainMenu));
    }

    void IUIEventHandler.HandleEvent(UIEventBase uiEvent)
    {
      ATUIEvent atEvent = (ATUIEvent) uiEvent;
      switch (atEvent.eventType)
      {
        case ATUIEventType.ShowPopupDialog:
          ATUIEvent.ShowPopupDialogEvent popupEvent = (ATUIEvent.ShowPopupDialogEvent) uiEvent;
          PopUpDialogData data = popupEvent.dialogData;
          // Assumes MenuManager returns a PopupDialog; a null result would throw on Show.
          PopupDialog menu = m_menuManager.GetMenu(typeof(PopupDialog), false) as PopupDialog;
          menu.Show(data);
        break;
        case ATUIEventType.ShowSubtitle:
          ATUIEvent.ShowSubtitleEvent subtitleShow = (ATUIEvent.ShowSubtitleEvent)atEvent;
          m_subtitlesUI.Show(subtitleShow.text);
        break;
        case ATUIEventType.HideSubtitle:
          ATUIEvent.HideSubtitleEvent subtitleHide = (ATUIEvent.HideSubtitleEvent)atEvent;
          m_subtitlesUI.Hide(subtitleHide.text);
        break;
      }
    }
  }
}
