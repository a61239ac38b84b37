/*
 * A serializable bundle for one interrogation: its participants, id, music settings and
 * controller.
 */
using System;
using UnityEngine;

namespace Sellaren.SelveNex
{
    [Serializable]
    public class InterrogationInfo
    {
        public ATAIPawn[] npcs;
        public InterrogationActor[] npcIds;

        public int interrogationID;
        public bool shouldRestoreMusic;
        public string interrogationMusic;
        public InterrogationController controller;
    }
}
