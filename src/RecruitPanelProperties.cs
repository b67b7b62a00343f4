/*
 * Holds Inspector-assigned Transform references for a recruit dialog: the recruit and cancel
 * buttons, one requirement's icon, name and amount, and a label and body. Each is exposed through
 * a read-only getter that returns null if the slot is unassigned.
 */
using UnityEngine;

public class RecruitPanelProperties : MonoBehaviour
{
	[SerializeField] private Transform m_centerTransform;
	[SerializeField] private Transform m_recruitButtonTransform;
	[SerializeField] private Transform m_cancelButtonTransform;
	/// <summary>
	/// The three requirement fields are spelled Transfrom. Unity matches saved data by these names,
	/// so renaming them would lose the Inspector links unless FormerlySerializedAs is added.
	/// </summary>
	[SerializeField] private Transform m_reqIconTransfrom;
	[SerializeField] private Transform m_reqNameTransfrom;
	[SerializeField] private Transform m_reqAmountTransfrom;
	[SerializeField] private Transform m_labelTransform;
	[SerializeField] private Transform m_bodyTransform;

	public Transform CenterTransform
	{
		get { return this.m_centerTransform; }
	}

	public Transform RecruitButtonTransform
	{
		get { return this.m_recruitButtonTransform; }
	}

	public Transform CancelButtonTransform
	{
		get { return this.m_cancelButtonTransform; }
	}

	public Transform ReqIconTransform
	{
		get { return this.m_reqIconTransfrom; }
	}

	public Transform ReqNameTransform
	{
		get { return this.m_reqNameTransfrom; }
	}

	public Transform ReqAmountTransform
	{
		get { return this.m_reqAmountTransfrom; }
	}

	public Transform LabelTransform
	{
		get { return this.m_labelTransform; }
	}

	public Transform BodyTransform
	{
		get { return this.m_bodyTransform; }
	}
}
