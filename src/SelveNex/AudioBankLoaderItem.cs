namespace Sellaren.SelveNex
{
	/// <summary>
	/// An audio bank to load through Fabric, with the identifier of the object it belongs to (for
	/// a character's voice bank, the character's voice identifier).
	/// </summary>
	[System.Serializable]
	public class AudioBankLoaderItem : Fabric.AssetLoaderItem
	{
		public string objectIdentifier;
	}
}
