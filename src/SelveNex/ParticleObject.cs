/*
 * Exposes a ParticleSystem on a pooled object so NavBeacon can play and stop it.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class ParticleObject : MonoBehaviour
    {
        public ParticleSystem particles;
    }
}
