/*
 * Exposes a stat box's text fields. Once AssignRefObj gives it an object to track, it moves the
 * box every frame to follow that object on screen.
 */
using UnityEngine;

public class StatBox : MonoBehaviour {
	[SerializeField]
	private TextMesh m_name = null;

	[SerializeField]
	private TextMesh m_weapon = null;

	[SerializeField]
	private TextMesh m_armor = null;

	[SerializeField]
	private TextMesh m_sta = null;

	[SerializeField]
	private TextMesh m_knw = null;

	[SerializeField]
	private TextMesh m_abl = null;
	
	private GameObject m_refObj = null;

	/// <summary>
	/// Projects the tracked object's position through the game camera to screen space, then back
	/// through the UI camera to world space, so the box sits over the object in the UI view.
	/// CameraManager.Instance must exist while a reference is set.
	/// </summary>
	void Update() {
		if(m_refObj != null) {
			Vector3 point = m_refObj.transform.position;
			var worldspace = CameraManager.Instance.GameCamera.WorldToScreenPoint(point);
			Vector3 answer = UICamera.Instance.ScreenToWorldPoint(worldspace);
		
			transform.position = answer;
		}
	}
	
	public TextMesh Name {
		get {
			return m_name;
		}
	}
	
	public TextMesh Weapon {
		get {
			return m_weapon;
		}
	}
	
	public TextMesh Armor {
		get {
			return m_armor;
		}
	}
	
	public TextMesh Stamina {
		get {
			return m_sta;
		}
	}
	
	public TextMesh Knowledge {
		get {
			return m_knw;
		}
	}
	
	public TextMesh Ability {
		get {
			return m_abl;
		}
	}
	
	/// <summary>
	/// Passing null stops the following, leaving the box where it last was.
	/// </summary>
	public void AssignRefObj(GameObject refObj) {
		m_refObj = refObj;
	}
}
