/*
 * A ranged ability that adds nothing to BmoRangedAbility's behaviour.
 */
namespace Sellaren.SelveNex{

	public class BmoGameChanger : BmoRangedAbility {

	}
}
