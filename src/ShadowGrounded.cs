/*
 * Detaches from its hierarchy and follows the former root each frame, keeping y at or below height
 * and scaling with it; it destroys itself once the root is gone.
 */
using UnityEngine;

public class ShadowGrounded : MonoBehaviour {

	public float height;

	private Transform myTransform;
	private Transform myParent;
	private float myScale;

	void Awake () 
	{
		myTransform = transform;
		myParent = transform.root;

		myTransform.parent = null;
		myScale = myTransform.localScale.x;
	}
	
	void Update () 
	{
		if (myParent)
		{
			Vector3 parentPosition = myParent.position;
			// Example: with height 0.5, a root at y 3 gives 0.5 and a root at y 0.2 gives 0.2.
			parentPosition.y = parentPosition.y < height ? parentPosition.y : height;
			myTransform.position = parentPosition;

			myTransform.localScale = myParent.localScale * myScale;
		} else
		{
			Destroy(gameObject);
		}
	}
}
