/*
 * Last-in-first-out pool of objects with parameterless constructors. GetItem reuses the most
 * recently returned item or allocates a new one. ReturnItem runs the optional reset before storing
 * the item.
 */
using System.Collections.Generic;


namespace Sellaren {

	public class SimplePool<T> where T: new () {
		System.Action<T> m_resetFunc;
		List<T>	m_items = new List<T>();

		public SimplePool( System.Action<T> resetFunc = null ) {
			m_resetFunc = resetFunc;
		}

		public T GetItem() {
			if( m_items.Count > 0 ) {
				int index = m_items.Count-1;
				T temp = m_items[index];
				m_items.RemoveAt( index );
				return temp;
			} else {
				return new T();
			}
		}

		/// <summary>
		/// No duplicate check is made, so an item returned twice can be handed out twice.
		/// </summary>
		public void ReturnItem( T item ) {
			if( m_resetFunc != null ) {
				m_resetFunc( item );
			}
			m_items.Add( item );
		}
	}
}
