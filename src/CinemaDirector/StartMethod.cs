namespace CinemaDirector
{
	/// <summary>
	/// Defines the different ways a <see cref="CinemaDirector.Cutscene"/> can be started.
	/// </summary>
	public enum StartMethod
	{
		/// <summary>
		/// <see cref="CinemaDirector.Cutscene"/> will Play immediately upon the script's
		/// <see cref="UnityEngine.MonoBehaviour"/> Start() call.
		/// </summary>
		OnStart,
		/// <summary>
		/// <see cref="CinemaDirector.Cutscene"/> will Play when another event causes a call to its Play() Method.
		/// </summary>
		OnTrigger,
		/// <summary>
		/// <see cref="CinemaDirector.Cutscene"/> will Play when a user aims at it and hits the action key.
		/// </summary>
		OnTriggerStayAndButtonDown,
		/// <summary>
		/// <see cref="CinemaDirector.Cutscene"/> will not Play under any circumstance.
		/// </summary>
		None
	}
}
