/*
 * An empty BaseObject subclass with no members of its own.
 */
namespace Sellaren.SelveNex {
    public class UltimateAbilityProgress : BaseObject {
    }
}
