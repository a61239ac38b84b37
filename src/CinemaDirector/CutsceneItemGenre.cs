/*
 * Nine cutscene item categories, numbered implicitly from 0 for ActorItem to 8 for ComponentItem.
 */
namespace CinemaDirector
{
	public enum CutsceneItemGenre
	{
		ActorItem,
		AudioClipItem,
		CameraShot,
		CurveClipItem,
		GlobalItem,
		MecanimItem,
		MultiActorCurveClipItem,
		TransformItem,
		ComponentItem
	}
}
