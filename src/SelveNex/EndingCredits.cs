using UnityEngine;

namespace Sellaren.SelveNex
{
    /// <summary>
    /// The credits QuitGameEvent shows at the end of the game. Its animator rolls them when
    /// Visible is set; the animation calls OnCreditsFinished at its end, which quits to the title
    /// menu.
    /// </summary>
    public class EndingCredits : MonoBehaviour
    {
        private bool m_finished;

        /// <summary>
        /// Called by the animation when the credits have rolled. Quits only once.
        /// </summary>
        public void OnCreditsFinished()
        {
            if (m_finished)
            {
                return;
            }

            m_finished = true;
            SelveNexGame.ATInstance.QuitGame();
        }
    }
}
