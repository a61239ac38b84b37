using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex{
    /// <summary>
    /// Defines a full preset (meaning combination of the full set of possibilities).
    /// </summary>
	[System.Serializable]
    public class CustomizationPreset {
        /// <summary>
        /// Name of this combination within the enemy in question
        /// </summary>
        [UnityEngine.Serialization.FormerlySerializedAs("m_presetName")]
        public string presetName;
        /// <summary>
        /// Active state of each customizable object, by index
        /// </summary>
        [UnityEngine.Serialization.FormerlySerializedAs("m_states")]
        [HideInInspector]
        public List<bool> states;
        /// <summary>
        /// Skin material, if applicable (Bugs, Penguin). Hat, Clubs and Grenades not applicable.
        /// </summary>
        [UnityEngine.Serialization.FormerlySerializedAs("m_material")]
        public Material material;
        /// <summary>
		/// Avatar the animator should be switched with (For enemies with same skeleton, but skinned animation will be off without using a different avatar per model)
		/// </summary>
        [UnityEngine.Serialization.FormerlySerializedAs("m_avatar")]
        public Avatar avatar;

        [UnityEngine.Serialization.FormerlySerializedAs("m_scale")]
        public float scale;

        /// <summary>
        /// Records the active state of the object at the given index.
        /// </summary>
        public void SetActive(int index, bool active) {
            // The index must be within states; states must be as long as customizableObjects.
            states[index] = active;
        }
    }

    /// <summary>
    /// Basic Customization script for pawns (penguin, the Bugman).
    /// Supports a level of random visuals when the prefabs don't come in multiple different kinds.
    /// </summary>
    public class PawnCustomization : MonoBehaviour {
        /// <summary>
        /// Skinned Mesh Renderer used for changing material (Penguin and Bug)
        /// </summary>
        [SerializeField] private SkinnedMeshRenderer m_renderer;

        /// <summary>
        /// Animator used to change avatar (Penguin and Bug)
        /// </summary>
        [SerializeField] private Animator m_animator;

        [UnityEngine.Serialization.FormerlySerializedAs("m_customizableObjects")]
        public List<GameObject> customizableObjects;
        [UnityEngine.Serialization.FormerlySerializedAs("m_customizationPresets")]
        public List<CustomizationPreset> customizationPresets;

        [SerializeField][HideInInspector][UnityEngine.Serialization.FormerlySerializedAs("m_id")]
        private string id;
        /// <summary>
        /// Property for accessing and changing (more importantly) ID
        /// </summary>
        public string ID {
            get { return id; }
            set { id = value;}
        }
        public GameObject satchel;

        /// <summary>
        /// An array of VFX that is added to the special weapon
        /// </summary>
        public GameObject[] specialWeaponVFX = new GameObject[] {};
        /// <summary>
        /// Each VFX prefab is handed to the special weapon in list order.
        /// </summary>
        public void InjectWeapon(SpecialWeapon weapon) {
            for(int i=0;i<specialWeaponVFX.Length;i++) {
                weapon.AddVFX(specialWeaponVFX[i]);
            }
        }
        /// <summary>
        /// Finds the preset whose name matches the ID and applies it.
        /// </summary>
        public void Customize() {
            // When no preset name matches the ID, preset is null and nothing changes.
            CustomizationPreset preset = customizationPresets.Find(a => a.presetName == ID);
            Customize(preset);
        }

        /// <summary>
        /// Picks a random preset, sets the ID to its name and applies it
        /// </summary>
        public void SetRandom() {
            // With Range assumed exclusive of the upper bound, index runs from 0 to Count-1; an
            // empty preset list would make the lookup fail.
            int index = SelveNexGame.ATInstance.random.Range(0, customizationPresets.Count);
            CustomizationPreset preset = customizationPresets[index];
            ID = preset.presetName;
            Customize(preset);
        }

        /// <summary>
        /// Sets ID and applies the matching preset.
        /// </summary>
        /// <param name="id">ID</param>
        public void SetID(string id) {
            ID = id;
            Customize();
        }

        /// <summary>
        /// Given a preset turns objects on or off and sets material, avatar and scale.
        /// </summary>
        protected virtual void Customize(CustomizationPreset preset) {
            int length;
            if(preset!=null) {
                length = customizableObjects.Count;
                for(int i = 0; i<length;i++) {
                    if(customizableObjects[i] != null) {
                        // states is read with the same index as customizableObjects, so the two
                        // lists must line up.
                        customizableObjects[i].SetActive(preset.states[i]);
                    }
                }
                if(m_renderer) {
                    // Assigning .material gives this renderer its own material instance.
                    m_renderer.material = preset.material;
                }
                if(m_animator) {
                    m_animator.avatar = preset.avatar;
                }
                // A scale of 0 or less leaves the current scale as it is, so presets without a
                // scale do not shrink the pawn.
                if(preset.scale > 0f) {
                    transform.localScale = new Vector3(preset.scale,preset.scale,preset.scale);
                }
            }
        }
    }
}
