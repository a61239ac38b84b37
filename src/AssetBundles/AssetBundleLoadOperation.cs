/*
 * Wraps asset bundle loading as an IEnumerator so a Unity coroutine can yield on it until the
 * subclass's IsDone reports true, with Current always null. The simulation subclass is finished at
 * once and hands back a stored object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace AssetBundles
{
  public abstract class AssetBundleLoadOperation : IEnumerator
  {
    public object Current { get { return null; } }

    /// <summary>
    /// Iteration continues while the load is still running.
    /// </summary>
    public bool MoveNext() { return !IsDone(); }

    public void Reset() { }

    public abstract bool Update();

    public abstract bool IsDone();

    public abstract AsyncOperation GetAsyncOp();
  }

  public abstract class AssetBundleLoadAssetOperation : AssetBundleLoadOperation
  {
    public abstract T GetAsset<T>() where T : UnityEngine.Object;
  }

  public class AssetBundleLoadAssetOperationSimulation : AssetBundleLoadAssetOperation
  {
    object m_simulatedObject;

    public AssetBundleLoadAssetOperationSimulation(object simulatedObject)
    {
      m_simulatedObject = simulatedObject;
    }

    public override T GetAsset<T>()
    {
      // The as cast gives null when the stored object is not a T.
      return m_simulatedObject as T;
    }

    public override bool Update()
    {
      return true;
    }

    public override bool IsDone()
    {
      return true;
    }

    public override AsyncOperation GetAsyncOp()
    {
      return null;
    }
  }
}
