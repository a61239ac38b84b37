/*
 * Serializable data for one collision sphere: an offset and the isFeet and isHead flags, all set
 * by its constructor.
 */
using UnityEngine;
using System;

using TinyTween;

namespace Sellaren
{
    [Serializable]
    public class CollisionSphere
    {
        public float offset;
        public bool isFeet;
        public bool isHead;

        public CollisionSphere(float offset, bool isFeet, bool isHead)
        {
            this.offset = offset;
            this.isFeet = isFeet;
            this.isHead = isHead;
        }
    }
}
