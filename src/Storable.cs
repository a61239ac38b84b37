/*
 * Base class for an object that saves and loads its own serialized fields through a
 * StorageManager, under a fixed data name for the user given to Init. MyType is the concrete
 * subclass, so results can hand back this object as that type. Load uses the in-memory JSON cache
 * when caching is on and it is filled; otherwise it loads from storage, or keeps the current field
 * values as defaults when there is no user. Save and DeleteSaved skip storage for a null user but
 * still report success. After each successful load, savedVersion is compared with version so
 * subclasses can upgrade old saves.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;

namespace Sellaren
{
    public abstract class Storable<MyType> : IDisposable where MyType : Storable<MyType>
    {
        [SerializeField]
        private int savedVersion;

        /// <summary>
        /// Subclasses raise this when their layout changes; UpdateFromOldSavedVersion then receives
        /// the older number.
        /// </summary>
        virtual protected int version { get { return 1; } }

        public bool isLoaded { get; protected set; }

        public delegate void BeforeSaveHandler();
        public delegate void DeleteSavedComplete(StorageResult result);
        public delegate void LoadComplete(StorageResult result);
        public delegate void LoadCompleteHandler();
        public delegate void SaveComplete(StorageResult result);

        public event LoadCompleteHandler OnLoadComplete;

        public event BeforeSaveHandler OnBeforeSave;

        protected StorageManager m_storageManager;
        private User m_user;
        private string m_dataName;
        private bool m_cacheEnabled;
        /// <summary>
        /// JSON snapshot of this object; null or empty means there is nothing cached.
        /// </summary>
        private String m_cache;

        public Storable(string dataName, StorageManager storageManager, bool cacheEnabled)
        {
            m_dataName = dataName;
            m_storageManager = storageManager;
            m_cacheEnabled = cacheEnabled;
            isLoaded = false;
        }

        public void Init(User user)
        {
            m_user = user;
            // Changing user drops the cache so the previous user's data is not served from memory.
            m_cache = null;
        }

        public virtual void Dispose()
        { }

        public virtual void Load(LoadComplete onLoadCompleteCallback = null)
        {
            // Reset first so isLoaded reads false until a Loaded result arrives.
            isLoaded = false;
            if (m_cacheEnabled && !string.IsNullOrEmpty(m_cache))
            {
                // Even a cached load goes through EnqueueExternalTask instead of calling back
                // directly.
                m_storageManager.EnqueueExternalTask(()=> 
                    {
                        StorageManager.LoadResult<MyType> loadRes = new StorageManager.LoadResult<MyType>(StorageResult.Type.Loaded, (MyType)this, "Loaded from cache");
                        bool success;
                        CopyFromCache(out success);
                        if (success)
                        {
                            HandleOnLoadComplete(loadRes);
                            if (onLoadCompleteCallback != null)
                                onLoadCompleteCallback(loadRes);
                        }
                        else
                        {
                            //cache was corrupted? reload from source.
                            m_cache = null;
                            // With the cache cleared, this second Load skips the cache branch, so
                            // it recurses at most once.
                            Load(onLoadCompleteCallback);
                        }
                    });
                return;
            }

            if (m_user == null)
            {
                m_storageManager.EnqueueExternalTask(() => { LoadDefault(onLoadCompleteCallback); });
                return;
            }

            // Loaded data is written onto this instance rather than into a new object.
            m_storageManager.LoadSerializableOverwrite(m_user, m_dataName, (MyType)this,
                (StorageManager.LoadResult<MyType> loadRes) =>
                {
                    // Only a successful storage load refreshes the cache.
                    if (m_cacheEnabled && loadRes.type == StorageResult.Type.Loaded)
                        CopyToCache();

                    HandleOnLoadComplete(loadRes);
                    if (onLoadCompleteCallback != null)
                        onLoadCompleteCallback(loadRes);
                });
        }

        public virtual void LoadDefault(LoadComplete onLoadCompleteCallback = null)
        {
            // Reports Loaded with whatever values the fields hold now, so version handling runs on
            // them too; e.g. a fresh object with savedVersion 0 and version 1 gets
            // UpdateFromOldSavedVersion(0).
            StorageManager.LoadResult<MyType> loadRes = new StorageManager.LoadResult<MyType>(StorageResult.Type.Loaded, (MyType)this, "Default");
            HandleOnLoadComplete(loadRes);
            if (onLoadCompleteCallback != null)
                onLoadCompleteCallback(loadRes);
        }

        public virtual void Save(SaveComplete onSaveComplete = null)
        {
            // Stamped before serialization so the saved data carries the current version.
            savedVersion = version;
            // Handlers run before the cache copy and the storage save, so any changes they make
            // are included in both.
            if (OnBeforeSave != null)
                OnBeforeSave();

            // The cache is filled even for a null user, so with caching on a later Load returns
            // these values from memory.
            if (m_cacheEnabled)
                CopyToCache();

            if (m_user == null)
            {
                if (onSaveComplete != null)
                    m_storageManager.EnqueueExternalTask(() => { onSaveComplete(new StorageManager.SaveResult(StorageResult.Type.Saved, "Save disabled for the null user.")); });
                return;
            }

            m_storageManager.SaveSerializable(m_user, m_dataName, this, (StorageManager.SaveResult saveRes) =>
                {
                    if (onSaveComplete != null)
                        onSaveComplete(saveRes);
                });
        }

        public virtual void DeleteSaved(DeleteSavedComplete onDeleteSavedCompleteCallback = null)
        {
            // Cleared first so a later Load cannot return the deleted data from memory.
            m_cache = null;

            if (m_user == null)
            {
                if (onDeleteSavedCompleteCallback != null)
                    m_storageManager.EnqueueExternalTask(() => { onDeleteSavedCompleteCallback(new StorageManager.DeleteResult(StorageResult.Type.Deleted, "Delete disabled for the null user.")); });
                return;
            }
            m_storageManager.Delete(m_user, m_dataName,
                    (StorageManager.DeleteResult deleteRes) =>
                    {
                        if (onDeleteSavedCompleteCallback != null)
                            onDeleteSavedCompleteCallback(deleteRes);
                    });
        }

        virtual protected void UpdateFromOldSavedVersion(int oldSavedVersion)
        {
            if (Debug.isDebugBuild)
            {
                Debug.Log("Updated " + GetType().ToString() + " from version " + oldSavedVersion + " to version " + version);
            }
        }

        void HandleOnLoadComplete(StorageManager.LoadResult<MyType> result)
        {
            if (result.type == StorageResult.Type.Loaded)
            {
                this.isLoaded = true;
                if (savedVersion < version)
                {
                    int oldVersion = savedVersion;
                    savedVersion = version;
                    UpdateFromOldSavedVersion(oldVersion);
                }
                else if (savedVersion > version)
                {
                    Debug.LogWarning("Loaded " + GetType().ToString() + " from saved version " + savedVersion + " which is greater than current version " + version);
                }
                // The event fires only for Loaded results; other result types still reach the
                // per-call callback.
                if (OnLoadComplete != null)
                    OnLoadComplete();
            }
        }

        void CopyToCache()
        {
            bool isDebugBuild = false;
#pragma warning disable CS0162
            isDebugBuild = Debug.isDebugBuild;
#pragma warning restore CS0162
            try
            {
                // Pretty-printed only in debug builds.
                m_cache = JsonUtility.ToJson(this, isDebugBuild);
            }
            catch (Exception error)
            {
                // A failed conversion leaves no cache, so the next Load goes back to storage.
                m_cache = null;
                Debug.LogWarning("Storable.CopyToCache: object " + this + " failed to be converted to string by Json for cache. Error: " + error.Message);
            }
        }

        void CopyFromCache(out bool success)
        {
            try
            {
                // Overwrites this instance's fields in place; on an exception, success is false
                // and Load falls back to storage.
                JsonUtility.FromJsonOverwrite(m_cache, this);
                success = true;
            }
            catch (Exception error)
            {
                success = false;
                Debug.LogWarning("Storable.CopyFromCache: Json conversion from cached failed. Reloading from disk. Error: " + error.Message);
            }
        }
    }
}
