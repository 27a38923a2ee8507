/*
 * Greys out and raises its sprite while selected and turns off its collider, so a selected tab
 * can't be tapped again. Deselecting restores the color, depth and collider.
 */
using UnityEngine;

public class MenuTab : SSTab
{
	[SerializeField] private UISprite m_Sprite;
	private Vector3 _pos;
	private Transform _trf;

	private void OnDisable()
	{
		_trf = transform;
		_pos = _trf.position;
	}

	private void SetPos()
	{
		_trf.position = _pos;
	}

	public override void OnTabSelect()
	{
		m_Sprite.color = new Color(0.5f, 0.5f, 0.5f);
		m_Sprite.depth = 2;
		collider.enabled = false;
	}

	public override void OnTabDeselect()
	{
		m_Sprite.color = new Color(1.0f, 1.0f, 1.0f);
		m_Sprite.depth = 1;
		collider.enabled = true;
	}
}
