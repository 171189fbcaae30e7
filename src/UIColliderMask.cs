/*
 * Limits which UI points accept raycast hits to those inside the attached 2D collider.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIColliderMask : MonoBehaviour, ICanvasRaycastFilter {

	private Collider2D coll;

	void Awake(){
		coll=GetComponent<Collider2D>();
	}

	public bool IsRaycastLocationValid(Vector2 screenPosition, Camera raycastEventCamera){  
		// Without a collider every point is rejected.
		if(coll==null){ return false; }
		Debug.Log("test over");
		return coll.OverlapPoint(screenPosition);
	}

	public void OnClick(){
		Debug.Log("click");
	}
}
