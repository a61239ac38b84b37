using UnityEngine;

namespace Sellaren.SelveNex
{
    /// <summary>
    /// The credits QuitGameEvent shows at the end of the game; its AnimatorWrapper rolls them when
    /// Visible is set.
    /// </summary>
    public class EndingCredits : MonoBehaviour
    {
    }
}
