using UnityEngine;

/// <summary>
/// Since unity doesn't handle serializing the active states correctly, when opening scenes their active states will be all reset to match their parent.
/// 
/// Children that are active themselves but inactive in the hierarchy are toggled off and on again on Awake.
/// </summary>
[ExecuteInEditMode]
public class CorruptedActiveFix : MonoBehaviour {

    void Awake ()
    {
        int childCount = transform.childCount;

        for (int i = 0; i < childCount; i++) {
            
            GameObject go = transform.GetChild (i).gameObject;

            // Only children that want to be active but are hidden by an inactive ancestor are
            // cycled; already visible or disabled children are left alone.
            if (go.activeSelf && !go.activeInHierarchy) {
                // Turning off then on again makes Unity re-apply the stored active flag.
                go.SetActive (false);
                go.SetActive (true);
            }
        }

    }
}
