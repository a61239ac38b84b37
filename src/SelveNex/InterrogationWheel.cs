/*
 * Drives a spinning arrow over a four-quarter wheel and turns where it stops into an answer and a
 * character. Move starts the spin and shows the wheel, DoUpdate turns the arrow by m_rotationSpeed
 * each frame and feeds the current quarter to the animator, and StopAndHighLight stops it, hides
 * it and writes the chosen answer into the banner. GetSelectedAnswer and GetSelectedCharacter both
 * read the quarter from GetSelectedQuarter, so quarters pair up as 0 Jake good, 1 Finn bad, 2 Jake
 * bad and 3 Finn good.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

namespace Sellaren.SelveNex
{
    public class InterrogationWheel : BaseObject
    {
        [SerializeField]
        private Transform m_arrow;

        [SerializeField]
        private Animator m_animator;

        [SerializeField]
        private TextMeshProUGUI m_banner;

        [SerializeField]
        private GameObject m_jakeImageGroup;

        [SerializeField]
        private GameObject m_finnImageGroup;
        
        [SerializeField]
        private Image JakeGoodImage;

        [SerializeField]
        private Image FinnBadImage;

        [SerializeField]
        private Image JakeBadImage;

        [SerializeField]
        private Image FinnGoodImage;

        /// <summary>
        /// Degrees per second; DoUpdate negates it, so a positive value makes the z angle fall and
        /// the quarter number count up.
        /// </summary>
        public float m_rotationSpeed;
        
        private int m_animHashVisible = Animator.StringToHash("Visible");
        private int m_animHashHighlight = Animator.StringToHash("Highlight");

        private bool m_isRotating;

        protected override void Awake()
        {
            base.Awake();

            // Starts disabled; StartInterrogation turns the component back on.
            this.enabled = false;
        }
        
        public void StartInterrogation()
        {
            this.enabled = true;
        }

        public void Stop()
        {
            m_isRotating = false;

            Hide();
        }

        public void StopAndHighLight()
        {
            Stop();

            // The banner's parent object is shown here and hidden again by Move, so the answer
            // text is only visible after a stop.
            m_banner.transform.parent.gameObject.SetActive(true);

            m_animator.SetBool(m_animHashHighlight, true);

            if (GetSelectedAnswer() == InterrogationAnswer.BadCop)
            {
                m_banner.text = "Bad Cop";
            }
            else
            {
                m_banner.text = "Good Cop";
            }
        }

        private int GetSelectedQuarter()
        {
            // World z angle, which Unity reports in 0 to 360, truncated to whole degrees.
            int rotationZ = (int)m_arrow.rotation.eulerAngles.z; 

            // Rotate to start point. 
            rotationZ = 360 - (rotationZ - 90) % 360;
            // The remainder keeps the sign of a negative left side, so the shift can reach 450 and
            // this wraps it back. Examples: z 90 gives 0 and quarter 0, z 0 gives 90 and quarter
            // 1, z 270 gives 180 and quarter 2, z 180 gives 270 and quarter 3; z 91 gives 359, so
            // quarter 0 covers 1 to 90.
            rotationZ %= 360;

            // Integer division splits 0 to 359 into quarters 0 to 3.
            return rotationZ / 90;
        }
        
        public void Move()
        {
            m_isRotating = true;

            m_banner.transform.parent.gameObject.SetActive(false);
            
            Show();

            m_animator.SetBool(m_animHashHighlight, false);

            m_banner.text = String.Empty;
        }
        
        public override void DoUpdate()
        {
            if (m_isRotating)
            {
                // Rotates about the local z axis by a frame-rate-independent step; SelectedQuarter
                // is refreshed right after so the animator follows the arrow.
                m_arrow.Rotate(0.0f, 0.0f, -m_rotationSpeed * Time.deltaTime);

                m_animator.SetInteger("SelectedQuarter", GetSelectedQuarter());
            }
        }

        public void Show()
        {
            m_animator.SetBool(m_animHashVisible, true);
        }

        public void Hide()
        {
            m_animator.SetBool(m_animHashVisible, false);
        }

        public InterrogationAnswer GetSelectedAnswer()
        {
            int quarter = GetSelectedQuarter();

            switch (quarter)
            {
                case 0:
                case 3:
                    return InterrogationAnswer.GoodCop;
                case 1:
                case 2:
                    return InterrogationAnswer.BadCop;
            }

            return InterrogationAnswer.GoodCop;
        }

        public InterrogationActor GetSelectedCharacter()
        {
            int quarter = GetSelectedQuarter();

            switch (quarter)
            {
                case 0:
                case 2:
                    return InterrogationActor.Jake;
                case 1:
                case 3:
                    return InterrogationActor.Finn;
            }

            return InterrogationActor.Jake;
        }

        private float GetNormalizedAngle(float angle)
        {
            // Normalize the angle so it is in the range (0-360 degrees).
            while (angle > 360)
                angle -= 360;
            while (angle < 0)
                angle += 360;

            return angle;
        }

        public void AddVelocity(float angularSpeed)
        {
            // Accumulates; a negative value slows or reverses the spin, as nothing clamps the sum.
            m_rotationSpeed = m_rotationSpeed + angularSpeed;
        }

        public void ClearCharacterImages()
        {
            FinnGoodImage.color = Color.white;
            FinnBadImage.color = Color.white;
            JakeGoodImage.color = Color.white;
            JakeBadImage.color = Color.white;

            var scale1 = new Vector3(1.0f, 1.0f, 1.0f);

            m_finnImageGroup.transform.localScale = scale1;
            m_jakeImageGroup.transform.localScale = scale1;
        }

        public void ShadeImages(bool Finn, bool Jake)
        {
            // Dims both images of each flagged character to half brightness and shrinks its group
            // to 80%; unflagged characters keep their look, and ClearCharacterImages restores
            // white and unit scale.
            var darkColour = new Color(0.5f, 0.5f, 0.5f);
            var smallerScale = new Vector3(0.8f, 0.8f, 0.8f);

            if(Finn)
            {
                FinnGoodImage.color = darkColour;
                FinnBadImage.color = darkColour;

                m_finnImageGroup.transform.localScale = smallerScale;
            }

            if (Jake)
            {
                JakeGoodImage.color = darkColour;
                JakeBadImage.color = darkColour;

                m_jakeImageGroup.transform.localScale = smallerScale;
            }
        }
    }
}
