/*
 * Static helpers that create manager and scene objects on demand, destroy and dispose with null
 * checks, and adjust renderer sorting and TextMesh text or shader. The Create methods take the
 * caller's GameObject field by ref: an empty field gets a new named GameObject carrying component
 * T, while a filled field is reused as it is.
 */
using UnityEngine;

public class ResourceLib
{
    public static Manager CreateManager<T>(ref GameObject managerObj, string name, Transform parent) where T : Manager
    {
        if (managerObj != null)
        {
            // Returns whatever Manager component is on the existing object, which need not be of
            // type T; name and parent are ignored in this case.
            return managerObj.GetComponent<Manager>();
        }

        managerObj = new GameObject(name);
        if (parent != null)
        {
            managerObj.transform.parent = parent;
        }

        if (managerObj != null)
        {
            return managerObj.AddComponent<T>();
        }

        return null;
    }

    public static Manager CreateManager<T>(ref GameObject managerObj, string name) where T : Manager
    {
        if (managerObj != null)
        {
            return managerObj.GetComponent<Manager>();
        }

        managerObj = new GameObject(name);

        if (managerObj != null)
        {
            return managerObj.AddComponent<T>();
        }

        return null;
    }

    public static Scene CreateScene<T>(ref GameObject sceneObj) where T : Scene
    {
        if (sceneObj != null)
        {
            return sceneObj.GetComponent<Scene>();
        }

        // The GameObject takes the scene type's class name, so CreateScene<SplashScene> yields an
        // object named SplashScene.
        sceneObj = new GameObject(typeof(T).Name);

        if (sceneObj != null)
        {
            return sceneObj.AddComponent<T>();
        }

        return null;
    }

    public static void SafeDestroy(GameObject gameObj)
    {
        if (gameObj != null)
        {
            // Unity defers the actual destruction to the end of the current frame.
            Object.Destroy(gameObj);
        }
    }

    public static void SafeDispose<T>(ref T obj) where T : System.IDisposable
    {
        if (obj != null)
        {
            obj.Dispose();
        }
    }

    public static void ChangeSortingLayer(Transform rendererTransform, string sortingLayerName, int sortingOrder)
    {
        if (rendererTransform == null)
        {
            Debug.LogWarning("Transform is null");
            return;
        }

        // Renderer < Mesh Renderer, Particle Renderer, Skinned Mesh Renderer, etc...
        Renderer renderer = rendererTransform.GetComponent<Renderer>();
        if (renderer != null)
        {
            renderer.sortingLayerName = sortingLayerName;
            renderer.sortingOrder = sortingOrder;
        }

        // Text objects additionally have their material's shader replaced with one loaded from
        // Resources; transforms without a TextMesh skip this step.
        TextMesh textMesh = rendererTransform.GetComponent<TextMesh>();
        if (textMesh != null)
        {
            MeshRenderer meshRenderer = rendererTransform.GetComponent<MeshRenderer>();
            // Reading material gives this renderer its own material instance, so the shader swap
            // does not affect other objects that share the asset.
            meshRenderer.material.shader = Resources.Load<Shader>("Test/MaskedText");
        }
    }

    public static void ChangeText(Transform textRoot, string newText)
    {
        if (textRoot == null)
        {
            return;
        }

        TextMesh textMesh = textRoot.GetComponent<TextMesh>();
        if (textMesh != null)
        {
            textMesh.text = newText;
        }
    }

    public static void ChangeTextShader(Transform textRoot, Shader newShader)
    {
        if (textRoot == null || newShader == null)
        {
            return;
        }

        MeshRenderer meshRenderer = textRoot.GetComponent<MeshRenderer>();
        if (meshRenderer != null && meshRenderer.material != null)
        {
            meshRenderer.material.shader = newShader;
        }
    }
};
