/*
 * Turns four Fabric event names into numeric ids once, in Init, and then posts a play action for
 * the id that a MenuSoundType selects on a given GameObject. Init must run before PlaySound,
 * because until then the id array is null and PlaySound returns without posting anything.
 */
using UnityEngine;

namespace Sellaren
{
    /// <summary>
    /// Plays the menu sounds through Fabric, one event per MenuSoundType.
    /// </summary>
    public class MenuAudioManager
    {
        private const string SND_SELECT_EVENT = "sfx/gui/battle/gen/menu_hlight_lock";
        private const string SND_BACK_EVENT = "sfx/gui/battle/gen/menu_back";
        private const string SND_HIGHLIGHT_EVENT = "sfx/gui/battle/gen/menu_hlight";
        private const string SND_ERROR_EVENT = "sfx/gui/battle/gen/menu_error";

        /// <summary>
        /// Indexed by MenuSoundType.
        /// </summary>
        private int[] m_soundEventIds;

        public void Init()
        {
            // The array is indexed by each enum value's int, so it holds four slots, one for each
            // type filled in below.
            m_soundEventIds = new int[4];
            m_soundEventIds[(int)MenuSoundType.Select] = Fabric.EventManager.GetIDFromEventName(SND_SELECT_EVENT);
            m_soundEventIds[(int)MenuSoundType.Back] = Fabric.EventManager.GetIDFromEventName(SND_BACK_EVENT);
            m_soundEventIds[(int)MenuSoundType.Highlight] = Fabric.EventManager.GetIDFromEventName(SND_HIGHLIGHT_EVENT);
            m_soundEventIds[(int)MenuSoundType.Error] = Fabric.EventManager.GetIDFromEventName(SND_ERROR_EVENT);
        }

        /// <summary>
        /// Nothing plays before Init.
        /// </summary>
        public void PlaySound(MenuSoundType soundType, GameObject target)
        {
            if (m_soundEventIds == null)
            {
                return;
            }

            Fabric.EventManager.Instance.PostEvent(m_soundEventIds[(int)soundType], Fabric.EventAction.PlaySound, target);
        }
    }
}
