/*
 * Eight mixer snapshot kinds, numbered implicitly from Default at 0 to Shop at 7.
 */
namespace Sellaren
{
	public enum MixerSnapshotType
	{
		Default,
		Pause,
		Cutscene,
		Battle,
		Interrogation,
		Loading,
		Map,
		Shop,
	}
}
