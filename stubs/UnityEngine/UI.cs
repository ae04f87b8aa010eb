// A plain stand-in for Unity's UI components: Text, Image, Button, Slider, ColorBlock, CanvasScaler, GraphicRaycaster.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
    /// <summary>
    /// UI components here are bare fields that ToString prints: Button has no onClick, and Slider
    /// reports changes through a plain C# event, where Unity's Slider uses a UnityEvent subscribed
    /// with AddListener.
    /// </summary>
    public class Text : UIBehaviour {
        public string text = "";
        public int fontSize = 14;
        public Color color = Color.white;

        public override string ToString() {
            return $"{base.ToString()} \"{text}\" size {fontSize} {color}";
        }
    }

    public class Image : UIBehaviour {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1;

        public override string ToString() {
            return $"{base.ToString()} sprite {sprite} {color} fill {fillAmount}";
        }
    }

    public struct ColorBlock {
        public Color normalColor, highlightedColor, pressedColor, disabledColor;
        public float colorMultiplier;

        // Unity's starting colours: a button stays visible in every state.
        public static ColorBlock defaultColorBlock => new ColorBlock {
            normalColor = Color.white, highlightedColor = new Color(0.96f, 0.96f, 0.96f),
            pressedColor = new Color(0.78f, 0.78f, 0.78f), disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f),
            colorMultiplier = 1
        };
    }

    public class Button : UIBehaviour {
        public ColorBlock colors = ColorBlock.defaultColorBlock;

        public override string ToString() {
            return $"{base.ToString()} normal {colors.normalColor}";
        }
    }

    /// <summary>Setting a new value raises onValueChanged; the value is not clamped.</summary>
    public class Slider : UIBehaviour {
        float current;
        public event Action<float> onValueChanged;

        public float value {
            get { return current; }
            set {
                if (current != value) {
                    current = value;
                    onValueChanged?.Invoke(value);
                }
            }
        }

        public override string ToString() {
            return $"{base.ToString()} value {value}";
        }
    }

    public class CanvasScaler : UIBehaviour {}

    public class GraphicRaycaster : UIBehaviour {}
}
