/*
 * Waypoint node whose Awake sets its next node's previous link back to itself, so a chain can be
 * walked both ways.
 */
using UnityEngine;

namespace Sellaren {
	public class Waypoint: MonoBehaviour {

		#region Inspector Variables

		public Waypoint next;

		#endregion

		#region Non Inspector Variables
		internal Waypoint previous;

		#endregion

		#region MonoBehaviour Methods
		void Awake() {
			if( next != null ) {
				next.previous = this;
			}
		}
		#endregion
	}
}
