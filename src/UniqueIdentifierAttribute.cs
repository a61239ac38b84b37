/*
 * Empty PropertyAttribute subclass that carries no data and only tags a field.
 */
using UnityEngine;

namespace Sellaren
{
    public class UniqueIdentifierAttribute : PropertyAttribute
    {
    }
}
