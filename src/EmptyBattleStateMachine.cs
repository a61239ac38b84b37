/*
 * Holds two handlers, HandleBattleAnimationEvent and StartBunkEffect, each taking a string and
 * doing nothing.
 */
using UnityEngine;

public class EmptyBattleStateMachine : MonoBehaviour
{
    void HandleBattleAnimationEvent(string param)
    {
    }

    void StartBunkEffect(string param)
    {
    }
}
