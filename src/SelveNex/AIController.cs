namespace Sellaren.SelveNex
{
    /// <summary>
    /// Base of the controllers of characters the game drives; it takes part in the update loop
    /// as a BaseObject, and its subclasses animate and place their pawn.
    /// </summary>
    public class AIController : BaseObject
    {
    }
}
