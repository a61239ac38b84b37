/*
 * Shows and hides the interrogation wheel object and forwards start, stop, move and speed changes
 * to its InterrogationWheel.
 */
namespace Sellaren.SelveNex
{
    using UnityEngine;

    public class InterrogationHUD : BaseObject
    {
        [SerializeField]
        private InterrogationWheel m_wheel;

        public void StartInterrogation(float initialSpeed = 360f)
        {
            base.gameObject.SetActive(true);
            this.m_wheel.StartInterrogation();
            // Speed is assigned after the wheel's own start call, so the passed value (360 by
            // default) is what it runs with; SpeedUpRotation adds to it, e.g. 360 plus 90 gives
            // 450.
            this.m_wheel.m_rotationSpeed = initialSpeed;
        }

        public void SpeedUpRotation(float speed)
        {
            this.m_wheel.m_rotationSpeed += speed;
        }

        public void StopWheel()
        {
            this.m_wheel.Stop();
        }

        public void MoveWheel()
        {
            this.m_wheel.Move();
        }

        public void EndInterrogation()
        {
            base.gameObject.SetActive(false);
        }

        public InterrogationWheel GetWheel()
        {
            return this.m_wheel;
        }
    }
}
