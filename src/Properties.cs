/*
 * Empty component that ShipProperties derives from.
 */
using UnityEngine;

public class Properties : MonoBehaviour 
{
}
