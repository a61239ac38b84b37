/*
 * Attack kinds, numbered implicitly from None at 0 to Ultimate at 9.
 */
namespace Sellaren.SelveNex
{
	public enum AttackType
	{
		None,
		Physical,
		Ice,
		Flames,
		Electro,
		Speedy,
		Righteousness,
		Jinx,
		Support,
		Ultimate
	}
}
