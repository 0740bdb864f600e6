// Stand-in for Unity's UI (UnityEngine.UI): Graphic, Image, Text, Selectable and Button, with
// nothing drawn.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;

        /// <summary>Nothing is drawn, so the fade ends at once on the colour it fades to.</summary>
        public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            color = targetColor;
        }
    }

    public class Image : Graphic
    {
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, disabledColor;
        public float colorMultiplier, fadeDuration;
    }

    /// <summary>Goes to Normal when enabled, Disabled when interactable turns false and Normal when it turns back.</summary>
    public class Selectable : Behaviour
    {
        public enum Transition { None, ColorTint }

        protected enum SelectionState { Normal, Highlighted, Pressed, Disabled }

        public ColorBlock colors = new ColorBlock
        {
            normalColor = Color.white,
            highlightedColor = new Color(0.96f, 0.96f, 0.96f),
            pressedColor = new Color(0.78f, 0.78f, 0.78f),
            disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f),
            colorMultiplier = 1f,
            fadeDuration = 0.1f
        };
        public Transition transition = Transition.ColorTint;
        public Graphic targetGraphic;
        private bool isInteractable = true;

        public bool interactable
        {
            get { return isInteractable; }
            set
            {
                isInteractable = value;
                DoStateTransition(value ? SelectionState.Normal : SelectionState.Disabled, false);
            }
        }

        protected virtual void OnEnable()
        {
            DoStateTransition(SelectionState.Normal, true);
        }

        protected virtual void DoStateTransition(SelectionState state, bool instant)
        {
        }
    }

    public class Button : Selectable
    {
    }
}
