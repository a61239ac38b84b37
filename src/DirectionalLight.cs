/*
 * Directional light that registers with LightManager on Start and unregisters on destroy, but only
 * while a LightManager instance exists.
 */
namespace Sellaren {
	public class DirectionalLight : CxLight {
		protected override void RegisterToLightManager() {
			LightManager.Instance.RegisterDirectionalLight( this );
		}

		protected override void UnregisterFromLightManager() {
			if( Singleton<LightManager>.HasInstance ) {
				LightManager.Instance.UnregisterDirectionalLight( this );
			}
		}
	}
}
