/*
 * Unity asset holding one dialog line's text and its speaker.
 */
using UnityEngine;

[System.Serializable]
public class DialogAsset : ScriptableObject
{
	public enum Speaker
	{
		Hero,
		Enemy
	}

	public Speaker	speakerType;
	public int	speakerId;

	public string text = string.Empty;
}
