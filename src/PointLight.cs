/*
 * Point light that registers with LightManager on Start and unregisters on destroy, but only while
 * a LightManager instance exists.
 */
namespace Sellaren {
    public class PointLight : CxLight {

        #region Methods

        protected override void RegisterToLightManager() {
            LightManager.Instance.RegisterPointLight( this );
        }

        protected override void UnregisterFromLightManager() {
            if( Singleton<LightManager>.HasInstance ) {
                LightManager.Instance.UnregisterPointLight( this );
            }
        }

        #endregion
    }

}
