/*
 * Data for interrogation scenes: the speaker, the good or bad cop choice, emotions, line kinds,
 * and the result and reward records. The result and reward structs are Unity-serialized, and their
 * FormerlySerializedAs attributes let data saved under the listed names load into the current
 * fields.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;

namespace Sellaren.SelveNex
{
    /// <summary>
    /// Other = 0 is listed last yet is what an unassigned field holds; None is 11 and LastSpoken is
    /// 14.
    /// </summary>
    public enum InterrogationActor
    {
        Finn = 1,
        Jake = 2,
        NPC = 3,
        Ice_King = 4,
        ColonelCandycorn = 5,
        PeppermintButler = 6,
        CinnamonBun = 7,
        Todd = 8,
        BMO = 9,
        Marceline = 10,
        None = 11,
        DetectiveFinn = 12,
        DetectiveJake = 13,
        LastSpoken = 14,
        Other = 0,
    }

    public enum InterrogationAnswer
    {
        GoodCop,
        BadCop,
        None
    }

    /// <summary>
    /// None is 0, so an unassigned emotion is None; the rest run from 1 to 12.
    /// </summary>
    public enum InterrogationEmotion
    {
        Happy = 1,
        Angry = 2,
        Sad = 3,
        Confused = 4,
        Intro = 5,
        Surprised = 6,
        Winning = 7,
        Lossing = 8,
        Aggressive = 9,
        Daydream = 10,
        Fart = 11,
        Sleeping = 12,
        None = 0,
    }

    public enum InterrogationLineType
    {
        NPCLine,
        GoodCopFinn,
        GoodCopJake,
        BadCopFinn,
        BadCopJake,
        RepeatFinn,
        RepeatJake,
        RepeatNPC,
        HintFinn,
        HintJake,
        WrongReply,
        CorrectReply,
        Fail,
        Pass,
        None
    }

    [Serializable]
    public struct InterrogationResultData
    {
        [FormerlySerializedAs("Title")]
        public string title;
        [FormerlySerializedAs("SuccessReward")]
        public InterrogationReward successReward;
        [FormerlySerializedAs("FailureReward")]
        public InterrogationReward failureReward;
    }

    [Serializable]
    public struct InterrogationReward
    {
        [FormerlySerializedAs("Dosh")]
        public int dosh;
        [FormerlySerializedAs("Item")]
        public ATItemsManager.ItemsList item;
        /// <summary>
        /// Data stored under the name with a space loads here; Range limits only the inspector
        /// value, to 1-20.
        /// </summary>
        [FormerlySerializedAs("Item Amount")]
        [Range(1, 20)]
        public int itemAmount;
        [FormerlySerializedAs("EncounterResults")]
        public string[] encounterResults;
        public GameObject mapMarkerToShow;
    }
}
