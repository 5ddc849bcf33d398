// Stand-in for the Unibill billing library: the items come from the inventory resource
// unibillInventory.json; the store answers unpaid, so a purchase completes only when a test has
// approved it with ApproveNextPurchaseForTest.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Unibill
{
    public class PurchasableItem
    {
        public string Id;
        public string Name;
        public string Description;
        public string Price;
    }

    public class PurchaseEvent
    {
        public PurchasableItem PurchasedItem { get; private set; }

        public PurchaseEvent(PurchasableItem item)
        {
            PurchasedItem = item;
        }
    }

    public static class Unibiller
    {
        public static event Action<PurchaseEvent> onPurchaseCompleteEvent;

        public static PurchasableItem[] AllPurchasableItems = new PurchasableItem[0];

        static bool approveNext;

        /// <summary>
        /// Reads every { "key": "value", ... } object of the inventory file as one item, in file order.
        /// </summary>
        public static void Initialise(object runtimeProducts = null)
        {
            // runtimeProducts is ignored, and the list is ready when this returns. No biller-ready
            // event is raised, as Unibill raises one once it has initialised.
            List<PurchasableItem> items = new List<PurchasableItem>();
            TextAsset inventory = Resources.Load("unibillInventory.json") as TextAsset;
            if (inventory != null)
            {
                foreach (Match item in Regex.Matches(inventory.text, @"\{[^{}]*\}"))
                {
                    Dictionary<string, string> fields = new Dictionary<string, string>();
                    foreach (Match field in Regex.Matches(item.Value, "\"(\\w+)\"\\s*:\\s*\"([^\"]*)\""))
                    {
                        fields[field.Groups[1].Value] = field.Groups[2].Value;
                    }
                    items.Add(new PurchasableItem
                    {
                        Id = Field(fields, "id"),
                        Name = Field(fields, "name"),
                        Description = Field(fields, "description"),
                        Price = Field(fields, "price")
                    });
                }
            }
            AllPurchasableItems = items.ToArray();
        }

        static string Field(Dictionary<string, string> fields, string key)
        {
            string value;
            return fields.TryGetValue(key, out value) ? value : null;
        }

        public static void initiatePurchase(PurchasableItem item, string developerPayload = "")
        {
            // An unapproved purchase only logs and returns, with no event at all, where Unibill
            // reports a failure or cancellation through its own events.
            if (!approveNext)
            {
                Debug.Log("Unibill: purchase of " + item.Id + " not paid");
                return;
            }
            approveNext = false;
            if (onPurchaseCompleteEvent != null)
            {
                onPurchaseCompleteEvent(new PurchaseEvent(item));
            }
        }

        /// <summary>
        /// Stand-in only: the next initiatePurchase is paid and completes.
        /// </summary>
        public static void ApproveNextPurchaseForTest()
        {
            approveNext = true;
        }

        internal static void ResetForHost()
        {
            onPurchaseCompleteEvent = null;
            approveNext = false;
            AllPurchasableItems = new PurchasableItem[0];
        }
    }
}
