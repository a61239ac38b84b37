using UnityEngine;

#if PLATFORM_PS5
using UnityEngine.PS5;
#endif

namespace Sellaren
{
    class DummyUserApi
    {
        User m_currentUser;
        public DummyUserApi()
        {
            m_currentUser = new User(0, "GenericID", "Player");
        }

        public User currentUser { get { return m_currentUser; } }

        public void Init() { }

        public void Update() { }

        public void ShowUserChangeMenu() { }

        public void CheckUser() { }

        public void HandleJoystickChangedEvent(int joystick) { }
    }

    public class UserManager : IPlatformDependent
    {
        DummyUserApi m_api = null;
        User m_currentUser = null;

        public delegate void OnUserChangeHandler(User oldUSer, User newUSer);
        public event OnUserChangeHandler OnUserChanged;
        public User currentUser { get { return m_currentUser; } }

        public UserManager() {
            m_api = new DummyUserApi();
        }

        public void ShowUserChangeMenu()
        {
            m_api.ShowUserChangeMenu();
        }

        public void Init()
        {
            m_api.Init();
            m_currentUser = m_api.currentUser;
            Sellaren.SelveNex.SelveNexGame.ATInstance.inputManager.OnJoystickChangedEvent += HandleJoystickChangedEvent;
        }

        void HandleJoystickChangedEvent(int joystick)
        {
            m_api.HandleJoystickChangedEvent(joystick);
        }

        public void Update()
        {
            m_api.Update();

            User newUser = m_api.currentUser;
            if ((m_currentUser != null && newUser != null && m_currentUser.globalId == newUser.globalId) ||
                (m_currentUser == null && newUser == null)) {
                return;
            }

            User oldUser = m_currentUser;

            if (Debug.isDebugBuild)
            {
                if (newUser == null)
                {
                    Debug.Log("New NULL user!!!!");
                }
                else
                {
                    Debug.Log("New user: localID " + newUser.localId + ", globalID " + newUser.globalId + ", name " + newUser.name);
                }
            }

            m_currentUser = newUser;
            Debug.Log("UsersManager::Update | Users have changed  From: " + oldUser + "\t to: " + m_currentUser);
            if (OnUserChanged != null)
            {
                OnUserChanged(oldUser, newUser);
            }
        }

        public void CheckUser()
        {
            m_api.CheckUser();
        }
    }
}
