/*
 * Empty component that runs in edit mode and requires a Renderer.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Renderer))]

public class SortingLayer : MonoBehaviour
{
}
