// Stand-in for MyBox's ReadOnlyAttribute: marks a field shown read-only in the inspector; changes nothing at run time.
using UnityEngine;

namespace MyBox
{
    public class ReadOnlyAttribute : PropertyAttribute
    {
    }
}
