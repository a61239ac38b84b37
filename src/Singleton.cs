/*
 * Gives each type T one shared component through Instance, which looks for an active and enabled
 * object, falls back to any found object, and otherwise builds a new GameObject unless the
 * application is quitting. Awake keeps the first instance, destroys the GameObject of any later
 * one, and with isPersistant moves it to the scene root and keeps it across scene loads. Statics
 * exist per closed type, so instance and applicationIsQuitting are separate for each T.
 */
using UnityEngine;

namespace Sellaren
{
    public class Singleton<T> : BaseObject where T : BaseObject
    {
        #region Properties

        // --- Properties ---

        public static bool HasInstance
        {
            get { return instance != null; }
        }

        public static T Instance
        {
            get
            {
                // Cache the instance.
                if (instance == null)
                {
                    // FindObjectsOfType skips inactive objects, and the loop below also skips
                    // disabled components.
                    T[] results = FindObjectsOfType<T>();

                    foreach (T result in results)
                    {
                        if (result.isActiveAndEnabled)
                        {
                            instance = result;
                            break;
                        }
                    }
                    if (instance == null)
                    {
                        Debug.Log("Found instance that was not active and enabled?");
                        instance = FindObjectOfType<T>();
                    }

                    if (instance == null && !applicationIsQuitting)
                    {
                        GameObject go = new GameObject("_" + typeof(T));
                        go.name = typeof(T).Name;
                        // AddComponent runs Awake at once, which registers the new component
                        // before this line stores it too.
                        instance = go.AddComponent<T>();
                    }
                }

                return instance;
            }
        }

        public static bool applicationIsQuitting = false;                // Bool to check if the application is quitting so we dont instansiate a new singleton

        [SerializeField]
        protected bool isPersistant = false;                             // Bool to set our singleton to persistant

        protected static T instance;                                       // Reference to singleton instance

        #endregion


        #region Unity Methods

        // --- Unity Methods ---

        protected override void Awake()
        {
            base.Awake();

            // this is a duplicate.
            if ((instance != null) && (instance != (T)(object)this))
            {
                // Destroying the whole GameObject also removes any other components on the
                // duplicate.
                Destroy(gameObject);
                return;
            }
            instance = (T)(object)this;

            if (isPersistant)
            {
                // Reparent this singleton
                gameObject.transform.parent = gameObject.transform.root.parent;
                DontDestroyOnLoad(gameObject);
            }
        }


        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Only the registered non-persistent instance clears the reference, so a destroyed
            // duplicate leaves the real one in place.
            if (!isPersistant && instance == (T)(object)this)
            {
                instance = null;
            }
        }


        protected virtual void OnApplicationQuit()
        {
            // flag that the application is quitting
            applicationIsQuitting = true;
        }

        #endregion

    }
}
