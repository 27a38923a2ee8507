/*
 * Keeps this object's position matched to the reference transform, from Start and every frame.
 */
using UnityEngine;

public class AutoPosition : MonoBehaviour
{
	[SerializeField]
	private Transform m_TranRef;

	private Transform m_Tran;

	private void Start()
	{
		m_Tran = base.transform;
		// m_TranRef must be assigned in the inspector; the position is copied without any offset.
		m_Tran.position = m_TranRef.position;
	}

	private void Update()
	{
		m_Tran.position = m_TranRef.position;
	}
}
