/*
 * Turns Unibill store purchases into game rewards. Start makes sure the inventory resource exists;
 * if it is missing, Start logs an error and turns the object off. Otherwise it subscribes to
 * purchase completion, initialises the store and caches the item list. OnPurchased matches the
 * bought item by Id. Items 0 to 2 add cash, save the profile, broadcast "update_cash" and log
 * analytics. Later items broadcast "pack-<index>". BuyPack buys by index in the same cached list.
 */
using UnityEngine;
using Unibill;
using com.ootii.Messages;

public class UniPurchase : MonoBehaviour
{
    private PurchasableItem[] items;

    // Use this for initialization
    void Start()
    {

        // Returning here happens before the subscription, so OnPurchased never runs on this
        // object.
        if ( Resources.Load ( "unibillInventory.json" ) == null )
        {
            Debug.LogError ( "You must define your purchasable inventory within the inventory editor!" );
            gameObject.SetActive ( false );
            return;
        }
        Unibiller.onPurchaseCompleteEvent += OnPurchased;

        Unibiller.Initialise ( null );

        items = Unibiller.AllPurchasableItems;
    }

    // The purchase event is static: a store left behind by a level reload must not grant again.
    void OnDestroy()
    {
        Unibiller.onPurchaseCompleteEvent -= OnPurchased;
    }

    void OnPurchased ( PurchaseEvent obj )
    {
        
        // Cash per item: index 0 adds 50000, index 1 adds 100000, and index 2 adds 1000000.
        if(obj.PurchasedItem.Id==items[0].Id) {
            GameHandler.Profile.Cash += 50000;
            Data.SaveProgress(GameHandler.Profile);
            MessageDispatcher.SendMessage("update_cash");
            if (Analytics.gua != null) {
                Analytics.gua.sendEventHit("IAP", "50000 cash pack");
            }
        }

        if (obj.PurchasedItem.Id == items[1].Id) {
            GameHandler.Profile.Cash += 100000;
            Data.SaveProgress(GameHandler.Profile);
            MessageDispatcher.SendMessage("update_cash");

            if (Analytics.gua != null) {
                Analytics.gua.sendEventHit("IAP", "100000 cash pack");
            }
        }

        if (obj.PurchasedItem.Id == items[2].Id) {
            GameHandler.Profile.Cash += 1000000;
            Data.SaveProgress(GameHandler.Profile);
            MessageDispatcher.SendMessage("update_cash");

            if (Analytics.gua != null) {
                Analytics.gua.sendEventHit("IAP", "1000000 cash pack");
            }
        }

        // FindIndex returns -1 for an unknown Id. Only indices above 2 send a pack message; for
        // example, index 4 sends "pack-4".
        int i = System.Array.FindIndex(items, x => x.Id == obj.PurchasedItem.Id);
        if (i>2) {
            MessageDispatcher.SendMessage("pack-" + i);

            if (Analytics.gua != null) {
                Analytics.gua.sendEventHit("IAP", "pack: " + i);
            }
        }

        
    }

    public void BuyPack(int i) {
       // i indexes the cached items array, the same order OnPurchased uses to choose the reward.
       Unibiller.initiatePurchase(items[i],string.Empty);
    }
}
