using System;

namespace Sellaren
{
    /// <summary>
    /// Serializable reference to an object by its id string rather than by the object itself.
    /// </summary>
    [Serializable]
    public class GUID
    {
        public string value;
    }
}
