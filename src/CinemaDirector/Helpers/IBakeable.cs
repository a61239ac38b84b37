namespace CinemaDirector.Helpers
{
    /// <summary>
    /// A interface which defines an object as being able to bake its data
    /// </summary>
    internal interface IBakeable
    {
        /// <summary>
        /// Bakes the object's data; the interface is internal to this assembly.
        /// </summary>
        void Bake();
    }
}
