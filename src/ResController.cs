/*
 * In Awake, when a GameManager exists, plays the telescope, level-up and smoke effect prefabs once
 * into m_Container with the float arguments shown.
 */
using UnityEngine;

public class ResController : SSController
{
	[SerializeField] private Transform m_Container;
	[SerializeField] private GameObject m_LevelUpEffectPrefab;
	[SerializeField] private GameObject m_TelescopeEffectPrefab;
	[SerializeField] private GameObject m_SmokeEffectPrefab;

	private bool m_FirstUpdate = false;

	public override void Awake()
	{
		base.Awake();
		if (GameManager.Instance != null)
		{
			GameManager.Instance.PlayEffect(m_TelescopeEffectPrefab, m_Container, 2.0f, 0.0f);
			GameManager.Instance.PlayEffect(m_LevelUpEffectPrefab,   m_Container, 0.3f, 0.0f);
			GameManager.Instance.PlayEffect(m_SmokeEffectPrefab,     m_Container, 0.3f, 0.0f);
		}
	}
}
