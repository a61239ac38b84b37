/*
 * SimpleTaskManager runs queued tasks one after another, and the EventManager singleton fires
 * lists of TriggerEvents at once or after a delay. Tasks sit in pooled TaskWrappers that record
 * completion through a callback, and each Update moves on only after the current wrapper reports
 * complete. CallTriggers chooses between an immediate call and a coroutine that waits in scaled or
 * real time; both paths end in ExecuteCallTriggers, which calls Trigger on each non-null handler
 * in list order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren
{
    public class SimpleTaskManager
    {
        public delegate void OnComplete();

        /// <summary>
        /// A task returns true once it has started, and then invokes onComplete when it is done;
        /// on false it is run again on the next Update.
        /// </summary>
        public delegate bool Task(OnComplete onComplete);

        /// <summary>
        /// Pairs a task with the flag its completion callback sets; Reset clears both so a wrapper
        /// taken from the pool starts clean.
        /// </summary>
        private class TaskWrapper
        {
            private Task m_task;
            private bool m_complete;

            public bool complete
            {
                get
                {
                    return this.m_complete;
                }
            }

            public TaskWrapper()
            {
            }

            private void HandleOnComplete()
            {
                this.m_complete = true;
            }

            public void SetTask(Task task)
            {
                this.m_task = task;
            }

            /// <summary>
            /// Each run hands the task a new delegate bound to this wrapper, so a later onComplete
            /// call marks this wrapper and no other.
            /// </summary>
            public bool Run()
            {
                return this.m_task(new OnComplete(this.HandleOnComplete));
            }

            public void Reset()
            {
                this.m_task = null;
                this.m_complete = false;
            }
        }

        private ListQueue<TaskWrapper> m_tasks;
        private TaskWrapper m_currentTask;
        private SimplePool<TaskWrapper> s_taksWrappersPool = new SimplePool<TaskWrapper>(new System.Action<TaskWrapper>(ResetTaskWrapper));

        public SimpleTaskManager()
        {
            m_tasks = new ListQueue<TaskWrapper>();
        }

        /// <summary>
        /// A task returning true is dequeued and Update recurses at once: if the task already
        /// called onComplete inside Run, its wrapper goes back to the pool and the next task starts
        /// in the same call; otherwise the recursion stops at the incomplete check.
        /// </summary>
        public void Update()
        {
            if (m_currentTask != null)
            {
                if (!m_currentTask.complete)
                {
                    return;
                }

                s_taksWrappersPool.ReturnItem(m_currentTask);
                m_currentTask = null;
            }

            if (m_tasks.Count == 0)
            {
                return;
            }

            m_currentTask = m_tasks.Peek();
            var taskCompleted = m_currentTask.Run();
            if (taskCompleted)
            {
                m_tasks.Dequeue();
                Update();
            }
            else
            {
                m_currentTask = null;
            }
        }

        public void AddTask(Task task)
        {
            var taskWrapper = this.s_taksWrappersPool.GetItem();
            taskWrapper.SetTask(task);

            m_tasks.Enqueue(taskWrapper);
        }

        private static void ResetTaskWrapper(TaskWrapper taskWrapper)
        {
            taskWrapper.Reset();
        }
    }

	public class EventManager : Singleton<EventManager>
	{
        public EventManager()
		{
		}

        /// <summary>
        /// A delay of zero or less calls the handlers synchronously; a positive delay runs them
        /// from a coroutine on this singleton.
        /// </summary>
        public void CallTriggers(float delay, List<TriggerEvent> eventHandlers, Collider collider, GameObject sender, bool ignorePause = false)
        {
            if (delay > 0f)
            {
                this.StartCoroutine(EventManager.Instance.CallDelayedTriggers(delay, eventHandlers, collider, sender, ignorePause));
            }
            else
            {
                ExecuteCallTriggers(collider, sender, eventHandlers);
            }
        }

        /// <summary>
        /// An empty list ends the coroutine without waiting. WaitForSeconds follows scaled time, so
        /// ignorePause switches to Utils.WaitForRealSeconds. The list is read only after the wait,
        /// so entries changed meanwhile are reflected.
        /// </summary>
        IEnumerator CallDelayedTriggers(float delay, List<TriggerEvent> eventHandlers, Collider collider, GameObject sender, bool ignorePause)
        {
            if (eventHandlers.Count > 0)
            {
                if (ignorePause)
                {
                    yield return this.StartCoroutine(Utils.WaitForRealSeconds(delay));
                }
                else
                {
                    yield return new WaitForSeconds(delay);
                }
                ExecuteCallTriggers(collider, sender, eventHandlers);
            }
        }

        void ExecuteCallTriggers(Collider collider, GameObject sender, List<TriggerEvent> eventHandlers)
        {
            for (int i = 0; i < eventHandlers.Count; i++)
            {
                if (eventHandlers[i] != null)
                {
                    eventHandlers[i].Trigger(collider, sender);
                }
            }
        }
	}
}
