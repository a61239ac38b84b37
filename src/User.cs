namespace Sellaren
{
    /// <summary>
    /// A player signed in on the platform: the index of the local user, the platform's id for
    /// them and the name to show.
    /// </summary>
    public class User
    {
        #region Properties

        // --- Properties ---

        public int localId;
        public string globalId;
        public string name;

        #endregion


        #region Constructors

        // --- Constructors ---

        public User(int localId, string globalId, string name)
        {
            this.localId = localId;
            this.globalId = globalId;
            this.name = name;
        }

        #endregion


        public override string ToString()
        {
            return name + " (" + globalId + ")";
        }
    }
}
