using System;
using UnityEngine;

namespace Sellaren
{
    /// <summary>
    /// Names the component types a GUID field may refer to.
    /// </summary>
    public class AcceptedClassesAttribute : PropertyAttribute
    {
        public Type[] types;

        public AcceptedClassesAttribute(params Type[] types)
        {
            this.types = types;
        }
    }
}
