using System;
using UnityEngine;

namespace Sellaren
{
	/// Attribute that gives a field minimum and maximum limits.
	public class MinMaxLimitAttribute : PropertyAttribute
	{
		public readonly float min;
		public readonly float max;
		public MinMaxLimitAttribute(float min, float max)
		{
			this.min = min;
			this.max = max;
		}
	}

	/// <summary>
	/// Serializable structure that holds values for a Minimum/Maximum value.
	/// </summary>
	[Serializable]
	public struct MinMax
	{
		public float min;
		public float max;

		public MinMax(float min, float max)
		{
			this.min = min;
			this.max = max;
		}

		/// <summary>
		/// Negative when min is greater than max; nothing enforces the order.
		/// </summary>
		public float delta
		{
			get { return max - min; }
		}
	}
}
