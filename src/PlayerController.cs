using UnityEngine;

/// <summary>
/// Holds the player's round state in statics, read and written by the mobs, pickups, the bow and
/// the screens. The statics outlive a scene reload, so Start begins each round afresh.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public static bool isAlive;
    public static int hearts;
    public static int killsInARow;
    public static int superArrow;
    public static bool frostArrow;
    public static bool Immortality;

    void Start()
    {
        isAlive = true;
        hearts = 3;
        killsInARow = 0;
        superArrow = 0;
        frostArrow = false;
    }

    void Update()
    {
        // Bites, the explosive mob and the boss only take hearts; the death is noticed here.
        if (isAlive && hearts <= 0)
        {
            isAlive = false;
        }
    }
}
