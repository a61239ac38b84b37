/*
 * Stores each buffer as a file named bufferName plus ".dat" under Application.persistentDataPath.
 * Strings use the text file calls and byte arrays use the byte calls, in place of the base class
 * conversion. Every operation does its file work inside the call and turns any exception into an
 * error result type, with the system message in the info text. The result then goes to the
 * caller's callback through ExecuteCallback. A missing file gives LoadNotFound with empty data, or
 * DeleteNotFound for Delete.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

namespace Sellaren
{
    public class StandaloneStorage : Storage
    {
        delegate void Callback();
        /// <summary>
        /// Read once, when the type is first initialised.
        /// </summary>
        static string dataFolderPath = Application.persistentDataPath;

        override public void LoadString(User user, string bufferName, LoadStringComplete onLoadComplete = null)
        {
            StorageStringResult result;
            string path = GetFilePath(bufferName);
            if (File.Exists(path))
            {
                try
                {
                    string loadStr = File.ReadAllText(path);
                    result = new StorageStringResult(StorageResult.Type.Loaded, loadStr, "Loaded " + path);
                }
                catch (Exception e)
                {
                    // Failed and not-found loads carry empty text, so callers must check the
                    // result type rather than the data.
                    result = new StorageStringResult(StorageResult.Type.LoadError, string.Empty, "Load failed " + path + " System error: " + e.Message);
                }
            }
            else
            {
                result = new StorageStringResult(StorageResult.Type.LoadNotFound, string.Empty, "Load not found " + path);
            }
            ExecuteCallback(() => { if (onLoadComplete != null) onLoadComplete(result); });
        }

        override public void SaveString(User user, string bufferName, string parString, SaveStringComplete onSaveComplete = null)
        {
            StorageStringResult result;
            string path = GetFilePath(bufferName);
            // Creates any missing parent folders, so a bufferName may include subfolder parts.
            CheckAndFixFileRequirements(path);
            try
            {
                File.WriteAllText(path, parString);
                // The result carries the string that was passed in, not a re-read of the file.
                result = new StorageStringResult(StorageResult.Type.Saved, parString, "Saved " + path);
            }
            catch (Exception e)
            {
                result = new StorageStringResult(StorageResult.Type.SaveCorrupted, parString, "Save failed " + path + " System error: " + e.Message);
            }
            ExecuteCallback(() => { if (onSaveComplete != null) onSaveComplete(result); });
        }

        override public void LoadBytes(User user, string bufferName, LoadBytesComplete onLoadComplete = null)
        {
            StorageDataResult<byte[]> result;
            string path = GetFilePath(bufferName);
            if (File.Exists(path))
            {
                try
                {
                    byte[] loadBytes = File.ReadAllBytes(path);
                    result = new StorageDataResult<byte[]>(StorageResult.Type.Loaded, loadBytes, "Loaded " + path);
                }
                catch (Exception e)
                {
                    // Byte results carry null data on error or when not found.
                    result = new StorageDataResult<byte[]>(StorageResult.Type.LoadError, null, "Load failed " + path + " System error: " + e.Message);
                }
            }
            else
            {
                result = new StorageDataResult<byte[]>(StorageResult.Type.LoadNotFound, null, "Load not found " + path);
            }
            ExecuteCallback(() => { if (onLoadComplete != null) onLoadComplete(result); });
        }

        override public void SaveBytes(User user, string bufferName, byte[] data, SaveBytesComplete onSaveComplete = null)
        {
            StorageDataResult<byte[]> result;
            string path = GetFilePath(bufferName);
            CheckAndFixFileRequirements(path);
            try
            {
                File.WriteAllBytes(path, data);
                result = new StorageDataResult<byte[]>(StorageResult.Type.Saved, data, "Saved " + path);
            }
            catch (Exception e)
            {
                result = new StorageDataResult<byte[]>(StorageResult.Type.SaveCorrupted, data, "Save failed " + path + " System error: " + e.Message);
            }
            ExecuteCallback(() => { if (onSaveComplete != null) onSaveComplete(result); });
        }

        public void Delete(User user, string bufferName, DeleteComplete onDeleteComplete = null)
        {
            StorageResult result;
            string path = GetFilePath(bufferName);
            try
            {
                if (File.Exists(path))
                {
                    File.Delete(path);
                    result = new StorageResult(StorageResult.Type.Deleted, "Deleted " + path);
                }
                else
                {
                    result = new StorageResult(StorageResult.Type.DeleteNotFound, "Delete not found " + path);
                }
            }
            catch (Exception e)
            {
                result = new StorageResult(StorageResult.Type.DeleteError, "Delete failed " + path + " System error: " + e.Message);
            }
            ExecuteCallback(() => { if (onDeleteComplete != null) onDeleteComplete(result); });
        }

        public void ApplyChanges(ApplyChangesComplete onApplyChangesComplete = null)
        {
            // Each save writes its file directly, so there is nothing pending; this only reports
            // ChangesApplied through the same callback route.
            ExecuteCallback(() => { if (onApplyChangesComplete != null) onApplyChangesComplete(new StorageResult(StorageResult.Type.ChangesApplied)); });
        }

        /// <summary>
        /// Each operation finishes inside its call, so nothing is ever left in progress.
        /// </summary>
        public bool busy { get { return false; } }

        public StandaloneStorage(MonoBehaviour coroutineStarter) : base(coroutineStarter) { }

        string GetFilePath(string fileName)
        {
            // Example: bufferName "profile" maps to profile.dat inside dataFolderPath.
            return Path.Combine(dataFolderPath, fileName + ".dat");
        }

        static void CheckAndFixFileRequirements(string fileAbsolutePath)
        {
            System.String dirpath = System.IO.Path.GetDirectoryName(fileAbsolutePath);

            if (!System.IO.Directory.Exists(dirpath))
            {
                System.IO.Directory.CreateDirectory(dirpath);
            }
        }

        void ExecuteCallback(Callback callback)
        {
            // StartCoroutine runs the iterator at once up to its first yield, and this one has
            // none after the callback, so the callback runs before the storage method returns; the
            // coroutine starter must be active for it to run.
            m_coroutineStarter.StartCoroutine(ExecuteCallback_Coroutine(callback));
        }

        static IEnumerator ExecuteCallback_Coroutine(Callback callback)
        {
            // A null callback ends the coroutine at once.
            if (callback == null) yield break;
            callback();
        }
    }
}
