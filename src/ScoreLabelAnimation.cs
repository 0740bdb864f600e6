/*
 * Moves its RectTransform up one unit each frame and destroys the object after 1.75 seconds.
 */
using UnityEngine;

public class ScoreLabelAnimation : MonoBehaviour 
{

	RectTransform mT;

	void Awake () 
	{
		Destroy(gameObject, 1.75f);
		mT = GetComponent<RectTransform>();
	}

	void Update () 
	{
		Vector3 e = mT.position;
		e.y++;
		mT.position = e;
	}
}
