/*
 * String form of StorageDataResult used by the string load and save calls, with the same optional
 * info text as its base.
 */
using UnityEngine;

namespace Sellaren
{
    public class StorageStringResult : StorageDataResult<string>
    {
        public StorageStringResult(StorageResult.Type parType, string parData) : base(parType, parData)
        {
            data = parData;
        }

        public StorageStringResult(StorageResult.Type parType, string parData, string parInfo)
            : base(parType, parData, parInfo)
        {
            data = parData;
        }
    }
}
