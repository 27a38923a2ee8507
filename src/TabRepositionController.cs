/*
 * Keeps this object aligned with target: every frame it copies target's world x and/or y, as set
 * by the flags, and keeps its own remaining coordinates.
 */
using UnityEngine;

public class TabRepositionController : MonoBehaviour
{
	[SerializeField] private Transform target;
	[SerializeField] private bool repositionY = true;
	[SerializeField] private bool repositionX = false;
	[SerializeField] private bool isMenu = true;
	[SerializeField] private Transform targetIOS;

	private Transform _trf;
	private Vector3 tmpPos;
	private float adScale = 1.0f;

	// Use this for initialization
	void Start()
	{
		_trf = transform;
		tmpPos = _trf.position;
		if (repositionX) tmpPos.x = target.position.x;
		if (repositionY) tmpPos.y = target.position.y;
		_trf.position = tmpPos;
	}

	// Update is called once per frame
	void Update()
	{
		// The object's own position is reread each frame, so movement on the axes that are not
		// copied persists.
		tmpPos = _trf.position;
		if (repositionX) tmpPos.x = target.position.x;
		if (repositionY) tmpPos.y = target.position.y;
		_trf.position = tmpPos;
	}
}
