/*
 * Loops three animations on this object every frame: image alpha from curves, a Z rotation shake
 * and an X/Y scale pulse, each with its own 0-to-1 phase.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonAnimation : MonoBehaviour
{
	public Image[] images;
	/// <summary>
	/// Indexed alongside images, so it needs at least as many entries.
	/// </summary>
	public AnimationCurve[] curves;
	public AnimationCurve shakeZ;
	public AnimationCurve scale;
	public float speed;
	public float speedShake;
	public float speedScale;

	private float t;
	private float s;
	private float sc;

	private Transform myTransform;

	void Start ()
	{
		myTransform = transform;
	}

	void Update ()
	{

		for (int i = 0; i < images.Length; i++)
		{
			Color tempColor = images[i].color;
			tempColor.a = curves[i].Evaluate(t);
			images[i].color = tempColor;
		}

		// speed is seconds per cycle: with 2, t gains 0.5 each second.
		t += Time.deltaTime / speed;
		if (t > 1) { t = 0.0f; }

		myTransform.localRotation = Quaternion.Euler(0, 0, shakeZ.Evaluate(s));
		s += Time.deltaTime / speedShake;
		if (s > 1) { s = 0.0f; }

		myTransform.localScale = new Vector3(scale.Evaluate(sc), scale.Evaluate(sc), 1);
		sc += Time.deltaTime / speedScale;
		if (sc > 1) { sc = 0.0f; }
    }
}
