/*
 * Marker PropertyAttribute with no data, applied to serialized fields.
 */
using UnityEngine;

namespace Sellaren
{
	public class EnumFlags : PropertyAttribute
	{ 
		public EnumFlags()
		{
			return;
		}
	}
}
