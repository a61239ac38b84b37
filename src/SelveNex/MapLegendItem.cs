/*
 * A legend row holding an icon and a localized name. It hides itself in Awake and is then shown or
 * hidden only by switching its whole GameObject through SetActive.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Sellaren.SelveNex
{
    public class MapLegendItem : UnscaledUpdateObject
    {
        [SerializeField]
        public Image iconImage;

        [SerializeField]
        public Localizable iconName;

        protected override void Awake()
        {
            base.Awake();

            SetActive(false);
        }

        public void SetActive(bool active)
        {
            if (gameObject)
            {
                gameObject.SetActive(active);
            }
        }
    }
}
