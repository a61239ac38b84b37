/*
 * Does nothing: a public HandleBattleAnimationEvent that ignores its string, and a private
 * StartBunkEffect with no parameters and an empty body.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class DummyBattleAnimationReceiver : MonoBehaviour
    {
        public void HandleBattleAnimationEvent(string param)
        {
        }

        void StartBunkEffect()
        {
        }
    }
}
