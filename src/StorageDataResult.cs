/*
 * Storage result that also carries a payload of type T, the loaded or saved data, beside the
 * result type and optional info text.
 */
using UnityEngine;

namespace Sellaren
{
    public class StorageDataResult<T> : StorageResult
    {
        public T data;

        public StorageDataResult(StorageResult.Type parType, T parData) : base(parType)
        {
            data = parData;
        }

        public StorageDataResult(StorageResult.Type parType, T parData, string parInfo) :base(parType, parInfo)
        {
            data = parData;
        }
    }
}
