/*
 * Wraps the base Storable load and save with recovery for failed storage results. Load passes
 * ordinary results to the caller and falls back to LoadDefault on LoadNotFound. On LoadError it
 * either deletes the saved data and then loads defaults, or only loads defaults when deletion is
 * disabled. Save deletes a corrupted save and retries, and on SaveNoSpace shows a dialog and
 * retries. Dialogs appear only when a SystemDialogManager was supplied, and they use the text ids
 * in DialogParam.
 */
using System;
using UnityEngine;

namespace Sellaren.SelveNex
{
    /// Specialization of base game "Storable" that incorporates trainhears specific logic.
    public class AtStorable<MyType> : Storable<MyType> where MyType : AtStorable<MyType>
    {
        /// <summary>
        /// Optional; when it is null every recovery path runs without asking the player.
        /// </summary>
        private SystemDialogManager m_systemDialogManager = null;
        /// <summary>
        /// The constructor guarantees a non-null value by substituting a DialogParam whose text ids
        /// are all empty.
        /// </summary>
        protected DialogParam m_dialogParam = null;

        /// <summary>
        /// When false, a LoadError keeps the saved data and just loads defaults.
        /// </summary>
        private bool m_corruptedDataDeletionEnabled = true;

        public AtStorable(string dataName,
                          StorageManager storageManager,
                          bool corruptedDataDeletionEnabled,
                          SystemDialogManager systemDialogManager = null,
                          DialogParam dialogParam = null)
            : base(dataName, storageManager, true)
        {
            this.m_corruptedDataDeletionEnabled = corruptedDataDeletionEnabled;
            this.m_systemDialogManager = systemDialogManager;
            this.m_dialogParam = dialogParam != null ? dialogParam : new DialogParam();
        }

        public override void Load(LoadComplete onLoadCompleteCallback = null)
        {
            base.Load
            (
                (result) =>
                {
                    if (result.type == StorageResult.Type.LoadError)
                    {
                        if (m_corruptedDataDeletionEnabled == true)
                        {
                            if (m_systemDialogManager != null)
                            {
                                // Deletion and the default load wait until the player dismisses
                                // the dialog.
                                m_systemDialogManager.OpenOkDialog(string.Empty, m_dialogParam.loadCorruptedTextId, () =>
                                {
                                    DeleteSaved((deleteRes) =>
                                    {
                                        // The caller's callback receives the default load result
                                        // rather than the LoadError; the delete result is ignored.
                                        LoadDefault(onLoadCompleteCallback);
                                    });
                                });
                            }
                            else
                            {
                                DeleteSaved((deleteRes) =>
                                {
                                    LoadDefault(onLoadCompleteCallback);
                                });
                            }
                        }
                        else
                        {
                            LoadDefault(onLoadCompleteCallback);
                        }
                    }
                    else if (result.type == StorageResult.Type.LoadNotFound)
                    {
                        LoadDefault(onLoadCompleteCallback);
                    }
                    else
                    {
                        // The callback is optional; results other than LoadError and LoadNotFound
                        // are forwarded unchanged.
                        if (onLoadCompleteCallback != null)
                        {
                            onLoadCompleteCallback(result);
                        }
                    }
                }
            );
        }

        public override void Save(SaveComplete onSaveComplete = null)
        {
            base.Save((result) =>
            {
                if(result.type == StorageResult.Type.SaveCorrupted)
                {
                    if (m_systemDialogManager != null)
                    {
                        m_systemDialogManager.OpenOkDialog(string.Empty, m_dialogParam.saveCorruptedTextId, () =>
                        {
                            DeleteSaved((deleteRes) =>
                            {
                                // Retries through this override, so another SaveCorrupted result
                                // prompts again. The branch without a dialog retries through
                                // base.Save instead, and that result goes straight to the caller.
                                Save(onSaveComplete);
                            });
                        });
                    }
                    else
                    {
                        DeleteSaved((deleteRes) =>
                        {
                            base.Save(onSaveComplete);
                        });
                    }
                }
                else if (result.type == StorageResult.Type.SaveNoSpace)
                {
                    if (m_systemDialogManager != null)
                    {
                        m_systemDialogManager.OpenOkDialog(string.Empty, m_dialogParam.saveNoSpaceTextId, () =>
                        {
                            // Retries through this override after dismissal, so storage that is
                            // still full shows the dialog again. Without a dialog manager the
                            // SaveNoSpace result is returned to the caller instead.
                            Save(onSaveComplete);
                        });
                    }
                    else
                    {
                        if (onSaveComplete != null)
                        {
                            onSaveComplete(result);
                        }
                    }
                }
                else
                {
                    if (onSaveComplete != null)
                    {
                        onSaveComplete(result);
                    }
                }
            });
        }

        /// <summary>
        /// Text ids for the three recovery dialogs; each one defaults to an empty string.
        /// </summary>
        public class DialogParam
        {
            public string loadCorruptedTextId = string.Empty;
            public string saveNoSpaceTextId = string.Empty;
            public string saveCorruptedTextId = string.Empty;
        }
    }
}
