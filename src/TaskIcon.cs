/*
 * Shows a task's action icon, animated through a sprite set, and holds a unit icon under an anchor
 * transform. The animation advances each frame only after sprites have been set, while the game
 * scene is current and animating is switched on.
 */
using UnityEngine;

public class TaskIcon : MonoBehaviour {
	[SerializeField]
	private Transform 		m_unitIconTransform;
	private UnitIcon		m_unitIcon;

	[SerializeField]
	private SpriteRenderer 	m_actionIcon;
	private AnimateClass	m_actionAnimClass;
	[SerializeField]
	private SpriteID[]		m_actionIconSprites;

	private const float ANIM_DURATION = 0.5f;

	private bool m_isAnimating = true;


	public Transform UnitIconTransform
	{
		get { return m_unitIconTransform; }
	}
	public SpriteRenderer ActionIcon {
		get { return m_actionIcon; }
	}
	public SpriteID[] ActionIconSprites {
		get { return m_actionIconSprites; }
	}


	void Update () {
		_AnimateActionIcon();
	}

	public bool IsAnimating { get { return m_isAnimating; } }
	public void SetIsAnimating(bool isAnimating) {
		m_isAnimating = isAnimating;
	}
	private void CheckIfHoveredOver() {

	}
	
	private void _AnimateActionIcon()
	{
		if (m_actionAnimClass == null)
			return;
		if (!(SceneManager.Instance.CurrentScene is GameScene))
			return;
		if(!m_isAnimating)
		   return;
		m_actionAnimClass.Update(Time.deltaTime);
	}
	
	public void AttachUnitIcon(UnitIcon icon)
	{
		m_unitIcon = icon;
		m_unitIcon.gameObject.SetActive(true);
		// Reparents the icon under the anchor and snaps it to the anchor's position, so it follows
		// the task icon.
		icon.transform.parent = m_unitIconTransform;
		icon.transform.position = m_unitIconTransform.position;
	}
	public void DetachUnitIcon()
	{
		// Expects a unit icon to be attached; the icon is hidden rather than destroyed.
		m_unitIcon.gameObject.SetActive(false);
		m_unitIcon = null;
	}

	public void ChangeActionIconSprites(SpriteID[] actionIconSprites)
	{
		if(actionIconSprites == null || actionIconSprites.Length <= 0)
			return;
		m_actionIconSprites = actionIconSprites;
		// Each frame lasts ANIM_DURATION divided by the sprite count, so 4 sprites give 0.125
		// seconds each; an empty or null set keeps the previous animation.
		m_actionAnimClass = new AnimateClass(m_actionIcon, m_actionIconSprites, AnimateClass.Behavior.CycleSprite, ANIM_DURATION / m_actionIconSprites.Length);
		m_actionIcon.sprite = ResourceLoader.GetResource(m_actionIconSprites[0]);
	}
}
