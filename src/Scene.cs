using UnityEngine;

/// <summary>
/// Base of every scene. SceneManager creates, stacks and disposes scenes through Manager's API;
/// a scene that plays animations keeps its AnimationManager here, so AnimateClass can reach the
/// current scene's one.
/// </summary>
public class Scene : Manager
{
	/// <summary>
	/// Typed Manager because the scenes assign ResourceLib.CreateManager's result to it directly.
	/// </summary>
	protected Manager		m_animManager;
	protected GameObject	m_aniManagerObj;

	/// <summary>
	/// The scene's animation manager, or null for a scene that made none.
	/// </summary>
	public AnimationManager AnimManager { get { return m_animManager as AnimationManager; } }
}
