using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds references to the text, image and buy button of one shop row. It has no logic of its own.
/// </summary>
public class ItemHolder : MonoBehaviour
{
    /// <summary>
    /// The item sold text.
    /// number of solded item
    /// </summary>
    public Text itemSoldText;
    /// <summary>
    /// The item name.
    /// name of the item
    /// </summary>
    public Text itemName;
    /// <summary>
    /// The item discription.
    /// discription of the item
    /// </summary>
    public Text itemDiscription;
    /// <summary>
    /// The item price.
    /// cost of the item
    /// </summary>
    public Text itemPrice;
    /// <summary>
    /// The item image.
    /// Item icon
    /// </summary>
    public Image itemImage;
    /// <summary>
    /// The buy button.
    /// buy button-object
    /// </summary>
    public GameObject buyButton;
}
