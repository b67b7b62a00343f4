/*
 * Places a tutorial pointer, taken from ResourceLoader, beside a target point and returns it, or
 * null when that resource is missing. The second overload can also swap the sprite on the
 * pointer's first child SpriteRenderer.
 */
using UnityEngine;

public class TutorialPointer
{
    private TutorialPointer()
    {
        //Do nothing
    }

    public static GameObject CreatePointer(Vector3 targetPos, float offset, float rotationDegree)
    {
        GameObject pointer = ResourceLoader.GetResource(PrefabID.TutorialPointer);
        if (pointer != null)
        {
            var pos = targetPos;
            pos.y += offset;
            pointer.transform.position = pos;

            // The pointer is first moved offset units up y, then orbits the target about the z
            // axis by rotationDegree, so the angle chooses from which side it points.
            pointer.transform.RotateAround(targetPos, Vector3.forward, rotationDegree);

            return pointer;
        }

        return null;
    }

    public static GameObject CreatePointer(Vector3 targetPos, float offset, float rotationDegree, Sprite pointerSprite)
    {
        GameObject pointer = ResourceLoader.GetResource(PrefabID.TutorialPointer);
        if (pointer != null)
        {
            var pos = targetPos;
            pos.y += offset;
            pointer.transform.position = pos;

            pointer.transform.RotateAround(targetPos, Vector3.forward, rotationDegree);
            
            if (pointerSprite != null)
            {
                pointer.GetComponentInChildren<SpriteRenderer>().sprite = pointerSprite;
            }

            return pointer;
        }

        return null;
    }
}
