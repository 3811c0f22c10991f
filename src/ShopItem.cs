/*
 * A serializable record for one shop entry: name, description, id, price, both sprites and a
 * bought flag.
 */
using System;
using UnityEngine;

[Serializable]
public class ShopItem
{
    public string itemName;
    public string itemDiscription;
    public int itemID;
    public Sprite unboughtSprite;
    public Sprite boughtSprite;
    public int itemPrice;
    public bool bought;
}
