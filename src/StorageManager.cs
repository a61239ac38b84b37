using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren
{
    /// <summary>
    /// Saves, loads and deletes serializable objects as JSON buffers of the platform's storage.
    /// Every operation and every external task waits in one queue, run in order by Update once
    /// the platform is initialized, so callbacks always come after the call that asked for them.
    /// </summary>
    public class StorageManager : IPlatformDependent, IDisposable
    {
        #region Types

        // --- Types ---

        public class LoadResult<T> : StorageDataResult<T>
        {
            public LoadResult(StorageResult.Type parType, T parData, string parInfo)
                : base(parType, parData, parInfo)
            {
            }
        }

        public class SaveResult : StorageResult
        {
            public SaveResult(StorageResult.Type parType, string parInfo)
                : base(parType, parInfo)
            {
            }
        }

        public class DeleteResult : StorageResult
        {
            public DeleteResult(StorageResult.Type parType, string parInfo)
                : base(parType, parInfo)
            {
            }
        }

        #endregion


        #region Variables

        // --- Variables ---

        private MonoBehaviour m_owner;
        private StandaloneStorage m_storage;
        private Queue<Action> m_tasks = new Queue<Action>();

        #endregion


        #region Constructors

        // --- Constructors ---

        /// <summary>
        /// The owner runs the storage's callbacks, so it must stay active.
        /// </summary>
        public StorageManager(MonoBehaviour owner)
        {
            m_owner = owner;
        }

        #endregion


        #region IPlatformDependent

        // --- IPlatformDependent ---

        public void Init()
        {
            m_storage = new StandaloneStorage(m_owner);
        }

        /// <summary>
        /// Runs every queued task, including the ones queued while running.
        /// </summary>
        public void Update()
        {
            while (m_storage != null && m_tasks.Count > 0)
            {
                Action task = m_tasks.Dequeue();
                task();
            }
        }

        #endregion


        #region Public Methods

        // --- Public Methods ---

        public void EnqueueExternalTask(Action task)
        {
            m_tasks.Enqueue(task);
        }

        /// <summary>
        /// Reads the buffer into the fields of obj. Unreadable data answers LoadError and leaves
        /// no data in the result.
        /// </summary>
        public void LoadSerializableOverwrite<T>(User user, string bufferName, T obj, Action<LoadResult<T>> onLoadComplete)
        {
            m_tasks.Enqueue(() =>
            {
                m_storage.LoadString(user, bufferName, (StorageStringResult stringResult) =>
                {
                    LoadResult<T> result;

                    if (stringResult.type == StorageResult.Type.Loaded)
                    {
                        try
                        {
                            JsonUtility.FromJsonOverwrite(stringResult.data, obj);
                            result = new LoadResult<T>(StorageResult.Type.Loaded, obj, stringResult.info);
                        }
                        catch (Exception e)
                        {
                            result = new LoadResult<T>(StorageResult.Type.LoadError, default(T), stringResult.info + " Json error: " + e.Message);
                        }
                    }
                    else
                    {
                        result = new LoadResult<T>(stringResult.type, default(T), stringResult.info);
                    }

                    if (onLoadComplete != null)
                    {
                        onLoadComplete(result);
                    }
                });
            });
        }

        public void SaveSerializable<T>(User user, string bufferName, T obj, Action<SaveResult> onSaveComplete)
        {
            m_tasks.Enqueue(() =>
            {
                string json = JsonUtility.ToJson(obj);

                m_storage.SaveString(user, bufferName, json, (StorageStringResult stringResult) =>
                {
                    if (onSaveComplete != null)
                    {
                        onSaveComplete(new SaveResult(stringResult.type, stringResult.info));
                    }
                });
            });
        }

        public void Delete(User user, string bufferName, Action<DeleteResult> onDeleteComplete)
        {
            m_tasks.Enqueue(() =>
            {
                m_storage.Delete(user, bufferName, (StorageResult deleteResult) =>
                {
                    if (onDeleteComplete != null)
                    {
                        onDeleteComplete(new DeleteResult(deleteResult.type, deleteResult.info));
                    }
                });
            });
        }

        public void Dispose()
        {
            m_tasks.Clear();

            if (m_storage != null)
            {
                m_storage.Dispose();
                m_storage = null;
            }
        }

        #endregion
    }
}
