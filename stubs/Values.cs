// Plain stand-ins for Unity's small value types: Color, Rect, Bounds, LayerMask.
namespace UnityEngine
{
    public struct Color
    {
        public float a;

        public Color(float r, float g, float b, float a = 1)
        {
            // r, g and b are not stored; Unity's Color keeps all four channels.
            this.a = a;
        }

        public static Color white => new Color(1, 1, 1, 1);
    }

    public struct Rect
    {
    }

    public struct Bounds
    {
        public Bounds(Vector3 center, Vector3 size)
        {
            this.size = size;
        }

        public Vector3 size { get; set; }
    }

    public struct LayerMask
    {
        public int value { get; set; }

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }
}
