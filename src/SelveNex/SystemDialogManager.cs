/*
 * Keeps system dialogs one at a time. An Open call runs at once if no dialog is open; otherwise it
 * is added to a task manager that is only updated while none is open, and each task refuses to
 * start while a dialog is open. When a dialog closes, Unpause and the caller's callback are queued
 * and run at the start of the next Update rather than inside the dialog's result callback. Init
 * creates the queue, task manager and API, so it must run before any other call.
 */
using System;
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class SystemDialogManager : IPlatformDependent
    {
        public interface IPauser
        {
            void Pause();
            void Unpause();
        }

        AtSystemDialogApi m_api;
        SimpleTaskManager m_taskManager;
        /// <summary>
        /// Work deferred from dialog result callbacks; drained fully at the start of each Update.
        /// </summary>
        ListQueue<Action> m_callbacks;
        IPauser m_pauser;

        public SystemDialogManager(IPauser pauser = null)
        {
            m_pauser = pauser;
        }

        public void Init()
        {
            m_taskManager = new SimpleTaskManager();
            m_callbacks = new ListQueue<Action>();
            m_api = new AtSystemDialogApi();
            m_api.Init();
        }

        public void Update()
        {
            ExecuteAndClearCallbacks();
            m_api.Update();
            if (!m_api.dialogOpen)
            {
                // Queued dialog tasks only advance while no dialog is open.
                m_taskManager.Update();
            }
        }

        public void OpenYesNoDialog(string titleTextId, string bodyTextId, Action<SystemDialogResult> callback = null)
        {
            var task = new SimpleTaskManager.Task((onComplete) =>
            {
                if (m_api.dialogOpen)
                {
                    // Returns false without opening anything while another dialog is open, and
                    // true once it has opened one.
                    return false;
                }
                Pause();
                m_api.OpenYesNoDialog(titleTextId, bodyTextId, (SystemDialogResult result) =>
                {
                    if (callback != null)
                    {
                        // Unpause runs before the callback; with no callback it is queued alone.
                        m_callbacks.Enqueue(() =>
                        {
                            Unpause();
                            callback(result);
                        });
                    }
                    else
                    {
                        m_callbacks.Enqueue(Unpause);
                    }
                    if (onComplete != null)
                    {
                        onComplete();
                    }
                });
                return true;
            });
            if (!m_api.dialogOpen)
            {
                // Run directly with a null completion callback, so onComplete is skipped on this
                // path.
                task(null);
            }
            else
            {
                m_taskManager.AddTask(task);
            }
        }

        public void OpenOkDialog(string titleTextId, string bodyTextId, Action callback = null)
        {
            var task = new SimpleTaskManager.Task((onComplete) =>
            {
                if (m_api.dialogOpen)
                {
                    return false;
                }
                Pause();
                m_api.OpenOkDialog(titleTextId, bodyTextId, () =>
                {
                    if (callback != null)
                    {
                        m_callbacks.Enqueue(() =>
                        {
                            Unpause();
                            callback();
                        });
                    }
                    else
                    {
                        m_callbacks.Enqueue(Unpause);
                    }
                    if (onComplete != null)
                    {
                        onComplete();
                    }
                });
                return true;
            });
            if (!m_api.dialogOpen)
            {
                task(null);
            }
            else
            {
                m_taskManager.AddTask(task);
            }
        }

        private void ExecuteAndClearCallbacks()
        {
            // Loops until the queue is empty, so a callback enqueued by another callback also runs
            // in this same Update.
            while (m_callbacks.Count > 0)
            {
                var cb = m_callbacks.Dequeue();
                cb();
            }
        }

        private void Pause()
        {
            // The pauser is called only when the API lacks pause support; with AtSystemDialogApi
            // always reporting true, it is never called.
            if (!m_api.pauseSupported && m_pauser != null)
            {
                m_pauser.Pause();
            }
        }

        private void Unpause()
        {
            if (!m_api.pauseSupported && m_pauser != null)
            {
                m_pauser.Unpause();
            }
        }
    }
}
