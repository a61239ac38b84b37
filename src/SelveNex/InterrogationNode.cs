/*
 * Pairs a dialog node with an emotion; dialog stays null until it is assigned.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class InterrogationNode
    {
        public DialogNode dialog = null;
        public InterrogationEmotion emotion;

        public InterrogationNode()
        {
        }
    }
}
