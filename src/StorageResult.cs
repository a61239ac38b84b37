/*
 * Pairs an outcome kind, covering load, save and delete results plus ChangesApplied, with an info
 * line that the one-argument constructor leaves empty.
 */
namespace Sellaren
{
    /// <summary>
    /// What a storage operation ended with, and a line telling where and why.
    /// </summary>
    public class StorageResult
    {
        #region Types

        // --- Types ---

        public enum Type
        {
            /// <summary>
            /// StorageManager passes the storage's kind through unchanged, except that a Loaded
            /// buffer whose JSON fails to parse becomes LoadError.
            /// </summary>
            Loaded,
            LoadNotFound,
            LoadError,
            Saved,
            SaveCorrupted,
            SaveNoSpace,
            Deleted,
            DeleteNotFound,
            DeleteError,
            ChangesApplied
        }

        #endregion


        #region Properties

        // --- Properties ---

        public Type type;
        public string info;

        #endregion


        #region Constructors

        // --- Constructors ---

        public StorageResult(Type parType)
        {
            type = parType;
            // Empty rather than null, so info from this constructor can be appended to directly.
            info = string.Empty;
        }

        public StorageResult(Type parType, string parInfo)
        {
            type = parType;
            info = parInfo;
        }

        #endregion
    }
}
