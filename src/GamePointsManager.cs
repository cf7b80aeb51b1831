/*
 * Gives global access to the scene's GamePointsManager, looked up once when first requested, and
 * holds the boss spawn point transforms.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GamePointsManager : MonoBehaviour
{
    private static GamePointsManager instance;

    public static GamePointsManager Instance
    {
        get {
            if (instance == null) {
                instance = FindObjectOfType<GamePointsManager>();
            }
            return instance;
        }
    }

    public Transform [] bossSpawns;
}
