using UnityEngine;

/// <summary>
/// Special arrows on the HUD. The pickups fill the statics, the buttons arm the arrows and Bow
/// spends them.
/// </summary>
public class bufController : MonoBehaviour
{
    public static int frostArrowCount;
    public static bool haveFrostArrow;
    public static bool haveSuperArrow;
    public static bool superArrowActivated;

    public GameObject frostButton;
    public GameObject superButton;

    void Start()
    {
        // A new round starts with no special arrows.
        frostArrowCount = 0;
        haveFrostArrow = false;
        haveSuperArrow = false;
        superArrowActivated = false;
    }

    void Update()
    {
        frostButton.SetActive(haveFrostArrow);
        superButton.SetActive(haveSuperArrow);
    }

    /// <summary>
    /// Frost stays armed until Bow has shot the last frost arrow.
    /// </summary>
    public void ActivateFrostArrow()
    {
        PlayerController.frostArrow = true;
    }

    /// <summary>
    /// Arms the next shot only; Bow clears the flag when it fires the super arrow.
    /// </summary>
    public void ActivateSuperArrow()
    {
        superArrowActivated = true;
    }
}
