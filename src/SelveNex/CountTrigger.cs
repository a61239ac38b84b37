/*
 * Serializable pairing of an integer count with a TriggerEvent handler.
 */
using System;
using UnityEngine;

namespace Sellaren.SelveNex
{
	[Serializable]
	public struct CountTrigger
	{
		public int count;
		public TriggerEvent handler;
	}
}
