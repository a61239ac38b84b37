/*
 * Composite analyze element that forwards initialize, setup, clean and entry-animation calls to
 * its child elements in array order, so a whole panel can be driven through one element.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    [System.Serializable]
    public class AnalyzeElementContainer : AnalyzeElement
    {
        //Child elements
        [SerializeField]
        protected AnalyzeElement[] m_elements;

        //PRIVATE
        //Delegate for all children
        private delegate void AnalyzeAction(AnalyzeElement element, object data);

        //INITIALIZE
        public override void InitializeElement(object data = null)
        {
            base.InitializeElement(data);

            ExecuteForAll(m_elements, data, (element ,objectData)=>element.InitializeElement(objectData));
        }

        //SETUP
        //Setup
        public override void Setup(IBattlePawn enemy, object data = null)
        {
            // Setup does not call base, which is abstract; the enemy is captured by the lambda and
            // handed to each child.
            ExecuteForAll(m_elements, data, (element, objectData) => element.Setup(enemy, objectData));
        }

        //Clean
        public override void Clean()
        {
            // Clean and entry animation take no data, so null is passed through.
            ExecuteForAll(m_elements, null, (element, objectData) => element.Clean());
        }

        //ENTRY
        //Animate
        public override void AnimateEntry()
        {
            ExecuteForAll(m_elements, null, (element, objectData) => element.AnimateEntry());
        }

        //Execute action for all
        private void ExecuteForAll(AnalyzeElement[] elements,object data ,AnalyzeAction action)
        {
            // Null entries in the serialized array are skipped rather than called.
            for (int i = 0; i < m_elements.Length; i++)
            {
                if (elements[i] != null)
                {
                    action(elements[i],i);
                }
            }
        }

    }
}
