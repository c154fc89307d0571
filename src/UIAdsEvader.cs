/*
 * Moves this object by minus Delta from its original local position while enabled and ads are
 * shown, restoring that position on disable.
 */
using UnityEngine;

public class UIAdsEvader : MonoBehaviour {
	private Vector3 defaultPosition;
	private Transform _transform;
	public Vector3 Delta = new Vector3(0, 55, 0);
	
	// Use this for initialization
	void Awake () {
		_transform = transform;
		defaultPosition = _transform.localPosition;
	}
	
	void OnEnable () {
		if (ProductInfo.Instance.IsShowAd) {
			_transform.localPosition -= Delta;
		}
	}
	
	void OnDisable () {
		_transform.localPosition = defaultPosition;
	}
}
