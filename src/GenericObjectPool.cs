/*
 * Singleton pool of components keyed by the integer value of an enum-like type. Awake prewarms one
 * stack of inactive children per loaded entry. GetFromPool pops from that stack, or instantiates
 * the prefab when the stack is empty or missing. ReturnToPool deactivates and reparents at once
 * but defers the push until UpdateManager has unregistered the object and one more frame has
 * passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;


namespace Sellaren {
	public abstract class GenericObjectPool<T, TType, PType> : Singleton<PType> where T : MonoBehaviour where TType : struct, System.IConvertible where PType : BaseObject {

		#region Init
		protected GenericPoolObject<T, TType>[] m_objectPoolArray;

		#region Pooling Init
		Dictionary<int , Stack<T>> m_pool = new Dictionary<int, Stack<T>>();

        protected override void Awake() {
			base.Awake();
			// Duplicate singleton instances stop here and build no stacks.
			if( instance != this ) { return; }

			for( int i = 0; i < m_objectPoolArray.Length; i++ ) {
				if( m_objectPoolArray[i].m_load ) {
					Stack<T> newStack = new Stack<T>();
					// Entries without a prefab get no dictionary key. A startingPoolSize of 0
					// still adds an empty stack for the key.
					if ( m_objectPoolArray[i].defaultPrefab ) {
						for( int j = 0; j < m_objectPoolArray[i].startingPoolSize; j++ ) {
							T newObj = Instantiate( m_objectPoolArray[i].defaultPrefab, transform );
					        newObj.gameObject.SetActive( false );
							newObj.name = m_objectPoolArray[i].defaultPrefab.name + " #" + j;
							newStack.Push( newObj );
						}
						int type = System.Convert.ToInt32( m_objectPoolArray[i].type ) ;

						// Dictionary.Add throws if two loaded entries convert to the same integer
						// key.
						m_pool.Add( type, newStack );
					}
				}
			}
		}

		#endregion

		#endregion

		#region Pooling
		public virtual void ReturnToPool( int key, T obj ) {
			obj.gameObject.SetActive( false );
			obj.transform.SetParent( transform );
			// Runs as a coroutine on the pool, so the pool's GameObject must be active for the
			// push to happen.
			StartCoroutine( PushToPool( key, obj ) );
		}

		IEnumerator PushToPool( int key, T obj ){
			IUpdateObject thisObj = obj as IUpdateObject;
			// Objects that are not IUpdateObject skip the wait. The extra frame after the loop
			// means a returned object is never handed out in the same frame it was released.
			while( thisObj != null && !UpdateManager.Instance.AlreadyUnregisteredUpdate( obj as IUpdateObject ) ) {
				yield return null;
			}
			yield return null;
			m_pool[key].Push( obj );
		}

        /// <summary>
        /// When falling back to Instantiate, the new object is not renamed and no stack is created.
        /// Returns null when no entry with a prefab matches the key.
        /// </summary>
        public virtual T GetFromPool( int key, Vector3 position, bool activate = true ) {
			T newObj = null;

			Stack<T> stack;
			if( m_pool.TryGetValue( key, out stack ) && stack.Count > 0 ) {
				newObj = stack.Pop();
			} else {
				for( int i = 0; i < m_objectPoolArray.Length; i++ ) {
					TType type = m_objectPoolArray[i].type;
					if( System.Convert.ToInt32( type ) == key && m_objectPoolArray[i].defaultPrefab ) {
						newObj = Instantiate( m_objectPoolArray[i].defaultPrefab, transform );
						break;
					}
				}
			}

			if( newObj ) {
				newObj.transform.position = position;
                // With activate false, a popped object stays inactive, while a fresh instance
                // keeps the prefab's active state.
                if( activate ) {
                    newObj.gameObject.SetActive( true );
                }
			}

			return newObj;

		}

        public virtual T MultiGetFromPool( int key, Vector3 position, int amount = 0 ) {
            return null;
        }
        #endregion

    }

    [System.Serializable]
	public class GenericPoolObject<T, TType> where T: MonoBehaviour where TType : struct, System.IConvertible {
		[FormerlySerializedAs( "m_type" )]
		public TType		type;
		[FormerlySerializedAs( "m_defaultPrefab" )]
		public T			defaultPrefab;
		[FormerlySerializedAs( "m_startingPoolSize" )]
        public int			startingPoolSize = 10;
		/// <summary>
		/// Not serialized, so it is true after loading unless code clears it; Awake skips entries
		/// where it is false.
		/// </summary>
		[System.NonSerialized] public bool m_load = true;
	}

}
