/*
 * On Awake, gives this renderer's materials the listed render queues in order, then sets mesh
 * sorting only while the splash scene is current.
 */
using UnityEngine;

/// <summary>
/// Set Render order
/// </summary>
[AddComponentMenu ("Rendering/SetRenderQueue")]
public class SetRenderQueue : MonoBehaviour {
    [SerializeField]
    protected int[] m_queues = new int[] { 3000 };

    protected void Awake() {
        Material[] materials = renderer.materials;
        int loop;
        // Materials beyond the queue list keep their render queue, and extra queue entries without
        // a material are ignored.
        for (loop = 0; loop < materials.Length && loop < m_queues.Length; loop++) {
			materials[loop].renderQueue = m_queues[loop];
		}

        if (SceneManager.Instance != null && !(SceneManager.Instance.CurrentScene is SplashScene)) return;
		MeshRenderer meshRenderer = gameObject.GetComponent<MeshRenderer>();
		if ( meshRenderer != null ) {
		    meshRenderer.sortingLayerName = "3-GUI";
		    meshRenderer.sortingLayerName = "6-Splash Screen";
		    meshRenderer.sortingOrder = 5;
		    meshRenderer.sortingOrder = 50;
		}
    }
}
