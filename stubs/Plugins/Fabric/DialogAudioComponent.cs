// Stand-in for Fabric's DialogAudioComponent: a component playing one dialog clip, named by AudioClipReference; no clip is loaded.
namespace Fabric
{
    public class DialogAudioComponent : Component
    {
        public string AudioClipReference { get; set; } = string.Empty;

        public DialogAudioLoadedFrom _dialogAudioLoadedFrom = DialogAudioLoadedFrom.Resources;

        protected virtual void StopAudioComponent(bool notifyParent)
        {
            _isComponentActive = false;
            CurrentState = AudioComponentState.Stopped;
        }

        /// <summary>
        /// Releases the clip; the stand-in loads none.
        /// </summary>
        public void UnLoad()
        {
        }
    }
}
