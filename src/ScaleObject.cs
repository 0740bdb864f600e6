/*
 * Changes the uniform local scale linearly from scaleFrom to scaleTo at 1/time units per second,
 * either on enable or when Scale is called, then snaps to scaleTo.
 */
using UnityEngine;

public class ScaleObject : MonoBehaviour
{

	public int scaleFrom;
	public int scaleTo = 1;
	public float time = 0.5f;

	public bool scaleOnEnable = true;

	private Transform myTransform;
	private bool isScaling = false;

	private float currentScale;

	void Awake()
	{
		myTransform = transform;
		currentScale = scaleFrom;
	}

	void OnEnable()
	{
		if (scaleOnEnable)
		{
			myTransform.localScale = Vector3.one * scaleFrom;
			currentScale = scaleFrom;
			isScaling = true;
		}
	}

	void Update()
	{
		if (isScaling)
		{
			currentScale = scaleFrom < scaleTo ? currentScale + Time.deltaTime / time : currentScale - Time.deltaTime / time;
			myTransform.localScale = Vector3.one * currentScale;
			// Example: 0 to 1 with time 0.5 finishes after about 0.5 seconds. When scaleFrom
			// equals scaleTo, the decreasing branch is taken and it snaps on the first frame.
			if (scaleFrom < scaleTo ? currentScale >= scaleTo : currentScale <= scaleTo)
			{
				myTransform.localScale = Vector3.one * scaleTo;
				isScaling = false;
			}
		}
	}

	public void Scale(float time = -1)
	{
		// A negative argument keeps the current duration.
		if (time >= 0) this.time = time;
		myTransform.localScale = Vector3.one * scaleFrom;
		currentScale = scaleFrom;
		isScaling = true;
	}
}
