using UnityEngine;

public class ScoreMessage : MonoBehaviour {

	float step = 0.01f;
	float scale = 1f;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// The scale grows by 0.01 per frame up to 1.5, then shrinks, and the object is destroyed
		// once it drops below 1 again.
		scale += step;
		if (scale > 1.5) step *= -1;
		if (scale < 1) 
		{
			step *= -1;
			Destroy(this.gameObject);
		}

		transform.localScale = new Vector3 (scale,scale,scale);
	}
}
