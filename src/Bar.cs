/*
 * Shows an integer fill level as a bar in one of two ways: it turns on the first fill child
 * objects and turns off the rest, or it scales an image's width to fill out of total. Start stores
 * the image's starting size in Tiled mode before it sets the fill to zero, so the width math has a
 * base.
 */
using UnityEngine;
using UnityEngine.UI;

public class Bar : MonoBehaviour
{
    public enum Type
    {
        LayoutGroup,
        Tiled
    }

    public Type type;
    public int total = 10;

    [SerializeField] int fill;
    public int Fill
    {
        get
        {
            return fill;
        }
        set
        {
            fill = value;
            switch (type)
            {
                case Type.LayoutGroup:
                    for (int i = 0; i < childsBgs.Length; i++)
                    {
                        childsBgs[i].SetActive(i < fill);
                    }
                    break;
                case Type.Tiled:
                    Vector2 size;
                    size = originSize;
                    // For example, with a width of 200, a fill of 3 and a total of 10, the width
                    // becomes 200 * 3 / 10 = 60.
                    size.x = originSize.x * fill / total;
                    onTiles.rectTransform.sizeDelta = size;
                    break;
            }
        }
    }

    public GameObject[] childsBgs;

    public Image onTiles;
    Vector2 originSize;
    Rect originRect;

    void Start()
    {
        if (type == Type.Tiled)
        {
            originSize = onTiles.rectTransform.sizeDelta;
        }
        Fill = 0;
    }

    void Update()
    {

    }
}
