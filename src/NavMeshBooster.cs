/*
 * Creates OffMeshLink objects under this transform and tracks them. Each link is a start object
 * carrying the component and a child target object placed at the end point. Clear destroys every
 * tracked link and empties the list.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.AI;

using Sellaren.SelveNex;

namespace Sellaren {
	public class NavMeshBooster : MonoBehaviour {
		public List<OffMeshLink> offMeshLinks = new List<OffMeshLink>();

		#region Public Methods
		public void Clear() {
			// Iterates backwards so RemoveAt does not shift entries that have not been visited
			// yet. DestroyImmediate also works outside play mode.
			for( int i = offMeshLinks.Count-1; i >= 0; i-- ) {
				DestroyImmediate( offMeshLinks[i].gameObject );
				offMeshLinks.RemoveAt( i );
			}
		}

		public void AddOffMeshLink( Vector3 startPos, Vector3 endPos ) {
			GameObject link1 = new GameObject();
			link1.transform.parent = transform;
			link1.name = "[Auto] OffMeshLink";
			link1.transform.position = startPos;

			GameObject link2 = new GameObject();
			// The target is parented to the start object, so destroying the start in Clear removes
			// both.
			link2.transform.parent = link1.transform;
			link2.name = "[Auto] OffMeshLink Target";
			link2.transform.position = endPos;
			
			OffMeshLink offMeshLink = link1.AddComponent<OffMeshLink>();
			offMeshLink.startTransform = link1.transform;
			offMeshLink.endTransform = link2.transform;
			offMeshLinks.Add( offMeshLink );   
		}
		#endregion
	}
}
