/*
 * Abstract storage backend. Subclasses supply byte loading and saving, and the default string
 * methods go through them by copying the string's UTF-16 chars straight into bytes and back.
 * Results arrive through the delegate types declared here. The MonoBehaviour passed in is kept for
 * subclasses that need to start coroutines.
 */
using System;
using UnityEngine;

namespace Sellaren
{
    public abstract class Storage : IDisposable
    {
        public delegate void ApplyChangesComplete(StorageResult result);
        public delegate void DeleteComplete(StorageResult result);
        public delegate void LoadBytesComplete(StorageDataResult<byte[]> result);
        public delegate void LoadStringComplete(StorageStringResult result);
        public delegate void SaveBytesComplete(StorageDataResult<byte[]> result);
        public delegate void SaveStringComplete(StorageStringResult result);

        protected MonoBehaviour m_coroutineStarter;

        virtual public void LoadString(User user, string bufferName, LoadStringComplete onLoadComplete = null)
        {
            LoadBytes(user, bufferName, (StorageDataResult<byte[]> bytesResult) =>
            {
                if (onLoadComplete != null)
                {
                    // Bytes are decoded only for Loaded results; any other type gives an empty
                    // string along with the original info.
                    string loadStr = (bytesResult.type == StorageResult.Type.Loaded) ? BytesToString(bytesResult.data) : string.Empty;
                    StorageStringResult result = new StorageStringResult(bytesResult.type, loadStr, bytesResult.info);
                    onLoadComplete(result);
                }
            });
        }

        virtual public void SaveString(User user, string bufferName, string parString, SaveStringComplete onSaveComplete = null)
        {
            byte[] bytes = StringToBytes(parString);
            SaveBytes(user, bufferName, bytes, (StorageDataResult<byte[]> bytesResult) =>
            {
                if (onSaveComplete != null)
                {
                    // The callback gets the original string rather than a decoding of the saved
                    // bytes.
                    StorageStringResult result = new StorageStringResult(bytesResult.type, parString, bytesResult.info);
                    onSaveComplete(result);
                }
            });
        }

        private static byte[] StringToBytes(string str)
        {
            // Two bytes per char in the machine's byte order, with no encoding header; e.g. "ab"
            // becomes 4 bytes.
            byte[] bytes = new byte[str.Length * sizeof(char)];
            System.Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
            return bytes;
        }

        private static string BytesToString(byte[] bytes)
        {
            // Example: 4 bytes give 2 chars.
            char[] chars = new char[bytes.Length / sizeof(char)];
            System.Buffer.BlockCopy(bytes, 0, chars, 0, bytes.Length);
            return new string(chars);
        }

        public Storage(MonoBehaviour coroutineStarter)
        {
            m_coroutineStarter = coroutineStarter;
        }

        virtual public void Dispose() { }

        abstract public void LoadBytes(User user, string bufferName, LoadBytesComplete onLoadComplete = null);

        abstract public void SaveBytes(User user, string bufferName, byte[] data, SaveBytesComplete onSaveComplete = null);
	}
}
