/*
 * Enemy pool keyed by AIType. The inspector array is handed to GenericObjectPool before its Awake
 * prewarms the stacks. Each pawn handed out is initialized and marked as taken from the pool.
 */
using Sellaren.SelveNex;
using UnityEngine;
using UnityEngine.Serialization;

namespace Sellaren {
	[System.Serializable]
	public class EnemyPoolObject : GenericPoolObject<AIPawn, AIType> {}

	[System.Serializable]
    public class EnemiesPool : GenericObjectPool<AIPawn, AIType, EnemiesPool> {

		[UnityEngine.SerializeField]
		public EnemyPoolObject[] m_enemiesPool;

		#region init
        protected override void Awake() {
			// Must come before base.Awake, which iterates m_objectPoolArray to build the stacks.
			m_objectPoolArray = m_enemiesPool;
            base.Awake();
        }
        #endregion

        #region pooling
		public override AIPawn GetFromPool( int cloneType, Vector3 position, bool activate = true ) {
			AIPawn newObj = base.GetFromPool( cloneType, position, activate );

			newObj.Initialize();
            newObj.fromPool = true;

			return newObj;
		}
		#endregion


    }
}
