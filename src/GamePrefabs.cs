/*
 * Spawns configured prefabs at scene start: Awake runs each GameItem, which instantiates random
 * prefabs from its list at the child points of a points container and parents them under a
 * container. Instance finds the scene object lazily, so GameItem can reach it even while this
 * Awake is still running.
 */
using UnityEngine;

public class GamePrefabs : MonoBehaviour
{
    private static GamePrefabs instance;
    public static GamePrefabs Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<GamePrefabs>();
            }

            return instance;
        }
    }

    public GameItem[] items;
    public GameObject[] bots;
    public GameObject[] flyingBots;
    public GameObject[] allys;
    public GameObject[] bosses;

    public GameObject poisonParticle;

    public GameObject makeChildParticles;

    public GameObject egg;
    public GameObject childBot;

    public GameObject childGrowUpParticles;

    public GameObject mapMark;

    private void Awake()
    {
        foreach (GameItem item in items)
        {
            item.Spawn();
        }
    }

    [System.Serializable]
    public class GameItem
    {
        public string name;
        public string tag;
        public GameObject[] items;
        public Transform pointsContainer;
        public Transform container;
        public Transform[] points;
        public bool randomSpawn;
        public int spawnCount;

        public bool spawnAll = true;
        public bool randomYRotation = true;

        public void Spawn()
        {
            // Without an assigned container, a new one named after the item is created under this
            // object.
            if (container == null)
            {
                container = new GameObject(name).transform;
                container.parent = GamePrefabs.Instance.transform;
            }

            if (pointsContainer != null)
            {
                points = pointsContainer.GetComponentsInChildren<Transform>();

                // When spawnAll is false, nothing is spawned here.
                if (spawnAll)
                {
                    // GetComponentsInChildren includes the pointsContainer itself at index 0, so
                    // starting at 1 spawns only at its children.
                    for (int i = 1; i < points.Length; i++)
                    {
                        SpawnItem(points[i]);
                    }
                }

            }
        }

        private void SpawnItem(Transform point)
        {
            Quaternion rotation = !randomYRotation ? point.rotation : QuaternionExtensions.RandomYRotation();
            GameObject go = Instantiate(items.RandomItem(), point.position, rotation);
            go.transform.parent = container;

            // An empty tag leaves the prefab's own tag in place.
            if (!string.Equals(tag, string.Empty))
            {
                go.tag = tag;
            }
        }
    }
}
