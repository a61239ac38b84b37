/*
 * Kinds of menu sound: select, back, highlight and error, numbered 0 to 3.
 */
using UnityEngine;

namespace Sellaren
{
    public enum MenuSoundType
    {
        Select,
        Back,
        Highlight,
        Error
    }
}
