/*
 * Inspector data giving a purchasable item's name and price.
 */
using UnityEngine;

public class PurchaseMeta : MonoBehaviour
{
    public string ItemName;
    public int Price;
}
