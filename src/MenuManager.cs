/*
 * Singleton that instantiates every configured menu at Start and keeps a stack of open menus whose
 * top is index 0. Container menus have their submenus instantiated recursively. PushMenu inserts a
 * menu at the front, takes focus from the previous top when needed, opens the menu and notifies
 * the Game. PopMenu removes the front and either returns focus to the new top or, during a
 * PopChildren chain, closes that top as well. Menus are found by exact runtime type, and
 * OnMenuManagerInitialized fires once all menus exist.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Sellaren
{
    public class MenuManager : Singleton<MenuManager>
    {
        [SerializeField]
        private List<FrontendMenuDef> menuDefs;

        private bool m_initialized = false;

        private Game m_game;

        /// <summary>
        /// Holds every instantiated menu, submenus included. GetMenu returns the first match, so
        /// duplicate types resolve to the one instantiated earliest.
        /// </summary>
        private List<FrontendMenu> m_menuInstances = new List<FrontendMenu>();
        /// <summary>
        /// GameObjects of open menus, with the newest at index 0.
        /// </summary>
        private List<GameObject> m_menuStack = new List<GameObject>();
        /// <summary>
        /// Container whose children PopChildren is closing. It is non-null only while
        /// m_poppingChildren is set.
        /// </summary>
        private FrontendMenu m_parentMenuContainerOnPop;
        private MenuAudioManager m_menuAudioManager;
        private bool m_poppingChildren = false;

        public event MenuManagerInitializedHandler OnMenuManagerInitialized;

        public bool IsInitialized { get { return m_initialized; } }
        public GameObject CurrentMenuObject { get { return GetCurrentMenuObject(); } }
        public FrontendMenu CurrentMenu { get { return GetMenuStackTop(); } }
        public MenuAudioManager MenuAudioManager { get { return m_menuAudioManager; } }

        protected override void Start()
        {
            base.Start();
            m_game = Singleton<Game>.Instance;
            m_menuAudioManager = new MenuAudioManager();
            m_menuAudioManager.Init();

            InstantiateMenus();

            // The flag and event come only after every menu has been instantiated and received
            // OnMenuInstantiated.
            m_initialized = true;

            if (OnMenuManagerInitialized != null)
            {
                OnMenuManagerInitialized();
            }
        }

        private void InstantiateMenus()
        {
            if (menuDefs == null)
            {
                Debug.LogError("MenuManager definitions null. Is MenuManager.Instance being called before being initialised?");
                return;
            }

            int menuDefCount = menuDefs.Count;
            for (int i = 0; i < menuDefCount; ++i)
            {
                InstantiateMenu(menuDefs[i]);
            }
        }

        private void InstantiateMenu(FrontendMenuDef menuDef)
        {
            // The menu is parented under the definition's locator without keeping its world
            // position.
            FrontendMenu instance = Instantiate(menuDef.prefab, menuDef.locator, false);

            instance.OnMenuInstantiated();

            m_menuInstances.Add(instance);

            // Depth-first: a container is added before its submenus, and each submenu before the
            // container's later entries.
            if (instance.IsContainer)
            {
                List<FrontendMenuDef> subMenuDefs = instance.GetSubMenuDefs();

                int subMenuDefsCount = subMenuDefs.Count;
                for (int i = 0; i < subMenuDefsCount; ++i)
                {
                    InstantiateMenu(subMenuDefs[i]);
                }
            }
        }

        private GameObject GetCurrentMenuObject()
        {
            return m_menuStack.Count > 0 ? m_menuStack[0] : null;
        }

        private FrontendMenu GetMenuStackTop()
        {
            if (m_menuStack.Count > 0)
            {
                return m_menuStack[0].GetComponent<FrontendMenu>();
            }
            return null;
        }

        public FrontendMenu GetMenu(System.Type menuType, bool failureOk = false)
        {
            // Matches the exact runtime type, so asking for a base class does not find a subclass
            // instance.
            int index = m_menuInstances.FindIndex(x => x.GetType() == menuType);

            if (index < 0)
            {
                if (!failureOk)
                {
                    Debug.LogError("Menu instance for " + menuType + " not found.");
                }
                return null;
            }

            return m_menuInstances[index];
        }

        public FrontendMenu PushMenu(System.Type menuType)
        {
            FrontendMenu menu = GetMenu(menuType);
            if (menu != null)
            {
                FrontendMenu container = null;
                if (m_menuStack.Count > 0)
                {
                    container = GetMenuStackTop();
                    // The previous top keeps focus only when it is a container and the new menu is
                    // not exclusive. For example, a container with a non-exclusive child stays
                    // focused.
                    if (container.IsContainer == false || menu.IsExclusive)
                    {
                        container.OnLostFocus();
                    }
                }

                m_menuStack.Insert(0, menu.gameObject);

                // The parent is simply the previous top, or null for the first push, whether or
                // not it is a container.
                menu.SetParentMenu(container);
                menu.OpenMenu();

                m_game.OnMenuOpen();
            }

            return menu;
        }

        /// <summary>
        /// Starts a chain of closes that stops at the container. Each close is expected to lead
        /// back to PopMenu, which closes the next menu until the container is on top. The flags are
        /// cleared again on the early return.
        /// </summary>
        public void PopChildren(FrontendMenu menu)
        {
            if (!menu.IsContainer)
            {
                Debug.LogError("Only menu containers can pop children.");
                return;
            }

            m_parentMenuContainerOnPop = menu;

            m_poppingChildren = true;

            FrontendMenu currentMenu = GetMenuStackTop();
            if (currentMenu == null || currentMenu == menu)
            {
                Debug.LogError("Error popping menu children");
                m_poppingChildren = false;
                m_parentMenuContainerOnPop = null;
                return;
            }

            currentMenu.CloseMenu();
        }

        public void PopMenu()
        {
            if (m_menuStack.Count == 0)
            {
                Debug.LogError("Trying to pop empty menu stack.");
                return;
            }

            // The front entry is removed before the new top is inspected.
            m_menuStack.RemoveAt(0);
            if (m_menuStack.Count > 0)
            {
                FrontendMenu menu = GetMenuStackTop();
                // During a PopChildren chain, each new top gets CloseMenu, the container included.
                // Reaching the container clears the flags first, so any PopMenu that follows takes
                // the ordinary focus path.
                if (m_poppingChildren && m_parentMenuContainerOnPop != null)
                {
                    if (menu == m_parentMenuContainerOnPop)
                    {
                        m_poppingChildren = false;
                        m_parentMenuContainerOnPop = null;
                    }

                    menu.CloseMenu();
                    return;
                }
                else
                {
                    menu.OnGotFocus();
                }
            }

            // Chain steps return before this, so the Game is notified only on an ordinary pop.
            m_game.OnMenuClosed();
        }

        public bool IsMenuActive(System.Type menuType)
        {
            FrontendMenu menu = GetMenu(menuType);

            // Uses GetMenu with logging enabled, so an unknown type logs an error and reports
            // false.
            return menu != null ? menu.IsActive : false;
        }
    }
}
