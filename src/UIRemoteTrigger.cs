/*
 * Forwards taps on this object's collider to another object. While target is active, each frame
 * checks for a mouse release or a single ended touch. It then raycasts from cam and sends
 * fireMethod to target when the hit collider is this one.
 */
using UnityEngine;
using System.Collections;

public class UIRemoteTrigger : MonoBehaviour
{
	public GameObject target;
	public string fireMethod;
	public Camera cam;

	protected  void Awake()
	{
		useGUILayout = false;
	}
	
	protected void OnEnable()
	{
		StartCoroutine(checkTouch());
	}
	
	IEnumerator checkTouch()
	{
		while (true)
		{
			// The coroutine waits frame by frame while target is inactive, so input is ignored
			// until it becomes active.
			while (!target.activeInHierarchy)
				yield return null;

			if (Input.GetMouseButtonUp(0))
			{
				handleInput(Input.mousePosition);
			}
			
			// Only single touches count, on release, as the mouse does.
			if (Input.touchCount == 1 && Input.touches[0].phase == TouchPhase.Ended)
			{
				handleInput(Input.touches[0].position);
			}
			yield return null;
		}
	}
	
	void handleInput(Vector3 pos)
	{
		Ray ray = cam.ScreenPointToRay(pos);
		RaycastHit hit;
		Physics.Raycast(ray, out hit);
		if (hit.collider == collider)
		{
			target.SendMessage(fireMethod);
		}
	}
}
