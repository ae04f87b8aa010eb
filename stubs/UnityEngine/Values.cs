// A plain stand-in for Unity's values and rendering components: Vector3, Quaternion, Color, Sprite, Material, renderers, Canvas.
namespace UnityEngine {
    /// <summary>
    /// Vector3 and Color carry only fields, with no arithmetic operators, and Quaternion is empty,
    /// unlike Unity's four-component rotation with its identity value.
    /// </summary>
    public struct Vector3 {
        public float x, y, z;

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Quaternion {}

    public struct Color {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1) {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red => new Color(1, 0, 0);
        public static Color gray => new Color(0.5f, 0.5f, 0.5f);
        public static Color white => new Color(1, 1, 1);

        public override string ToString() {
            return $"RGBA({r}, {g}, {b}, {a})";
        }
    }

    public class Sprite : Object {
        public override string ToString() {
            return name;
        }
    }

    public class Material : Object {
        public Color color = Color.white;
    }

    public class MeshRenderer : Behaviour {
        public Material material = new Material();
    }

    public class Camera : Behaviour {}

    public class Canvas : Behaviour {}

    public class CanvasGroup : Component {
        public float alpha = 1;

        public override string ToString() {
            return "CanvasGroup alpha " + alpha;
        }
    }
}
