/*
 * Declares an empty Start, so the component adds no behaviour to its GameObject.
 */
using UnityEngine;

public class SampleSound : MonoBehaviour {

	void Start () {
    }
}
