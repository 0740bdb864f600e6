/*
 * A Button that tints every Graphic found by GetComponentsInChildren from targetGraphic's
 * transform, not just targetGraphic itself. Only the ColorTint transition is handled; any other
 * throws while the object is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiImageButton : Button 
{
	
	private Graphic[] m_graphics = null;
	protected Graphic[] Graphics 
	{
		get 
		{
			// Collected once on first use, so Graphics added to the hierarchy later are not
			// tinted.
			if (m_graphics == null) 
			{
				m_graphics = targetGraphic.transform.GetComponentsInChildren<Graphic>();
			}
			return m_graphics;
		}
	}

	protected override void DoStateTransition(SelectionState state, bool instant) 
	{
		Color tintColor;
		switch (state) 
		{
		case SelectionState.Normal:
			tintColor = colors.normalColor;
			break;
		case SelectionState.Highlighted:
			tintColor = colors.highlightedColor;
			break;
		case SelectionState.Pressed:
			tintColor = colors.pressedColor;
			break;
		case SelectionState.Disabled:
			tintColor = colors.disabledColor;
			break;
		default:
			tintColor = Color.black;
			break;
		}
		
		if (gameObject.activeInHierarchy) 
		{
			switch (transition) 
			{
			case Transition.ColorTint:
				ColorTween(tintColor * colors.colorMultiplier, instant);
				break;
			default:
				throw new System.NotSupportedException();
			}
		}
	}

	private void ColorTween(Color targetColor, bool instant) 
	{
		if (targetGraphic == null) 
		{
			return;
		}
		foreach (Graphic graphic in Graphics) 
		{
			// Fade time is zero when instant. Both flags ignore time scale and include alpha.
			graphic.CrossFadeColor(targetColor, instant ? 0f : colors.fadeDuration, true, true);
		}
	}
}
