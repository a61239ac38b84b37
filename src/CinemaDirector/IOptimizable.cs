using System.Runtime.Remoting;

namespace CinemaDirector
{
    
    /// <summary>
    /// An interface which defines allows optimizing for Active Cutscene
    /// </summary>
    /// <remarks>These calls are used to remove parts that aren't needed during runtime to help reduce the file size and memory used</remarks>
    internal interface IOptimizable
    {
        /// <summary>
        /// Flag paired with Optimize, which strips parts not needed at runtime.
        /// </summary>
        bool CanOptimize { get; set; }

        void Optimize();
    }
}
