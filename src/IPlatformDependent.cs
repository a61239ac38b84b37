namespace Sellaren
{
	/// <summary>
	/// Interface which define a class which should have some specific behaviour based on the platform it runs in
	/// </summary>
	public interface IPlatformDependent
	{
		void Init();
		/// <summary>
		/// On a MonoBehaviour, Unity also calls this Update itself every frame.
		/// </summary>
		void Update();
	}
}
