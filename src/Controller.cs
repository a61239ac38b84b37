/*
 * Abstract base whose subclasses report ground acquiring, ground maintaining and travel velocity.
 */
using UnityEngine;
using UnityEngine.Rendering;

namespace Sellaren
{
    public abstract class Controller : BaseObject
    {
        public abstract bool AcquiringGround();
        public abstract bool MaintainingGround();
        public abstract Vector3 GetTravelVelocity();
    }
}
