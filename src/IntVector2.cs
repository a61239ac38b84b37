/*
 * Integer 2D coordinate value type with component-wise equality and a matching hash.
 */
namespace Sellaren
{
	struct IntVector2
	{
		public int x;
		public int y;

		public IntVector2(int x, int y)
		{
			this.x = x;
			this.y = y;
		}

		public static bool operator !=(IntVector2 a, IntVector2 b)
		{
			return a.x != b.x || a.y != b.y;
		}

		public static bool operator ==(IntVector2 a, IntVector2 b)
		{
			return a.x == b.x && a.y == b.y;
		}

		public override bool Equals(object other)
		{
			if (!(other is IntVector2))
			{
				return false;
			}

			return this == (IntVector2)other;
		}

		public bool Equals(IntVector2 other)
		{
			return this == other;
		}

		public override int GetHashCode()
		{
			// Shifts x left six bits and XORs in y; for example, (1,2) gives 64 ^ 2 = 66.
			return x.GetHashCode() << 6 ^ y.GetHashCode();
		}

		public override string ToString()
		{
			return "(" + x + ", " + y + ")";
		}
	}
}
