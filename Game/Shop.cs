/*
 * Sells nitro for in-game cash and shows which packs are unlocked, saving the pack flags under the
 * PackData key. On Start it listens for "update_nitro" and loads the flags, then sets each pack's
 * button. When no flags are stored, it creates and saves one flag for each child of Packs'
 * "Container". The nitro UI refreshes on enable and on each "update_nitro" message. The fill price
 * is the base price times the empty slots, counted as NitroContainer's children minus current
 * nitro. Buying takes cash, adds nitro, broadcasts update messages and saves the profile, and
 * FillNitro uses the slot count from the last refresh.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using com.ootii.Messages;
using DG.Tweening;

[Serializable]
public class PackData
{
    /// <summary>
    /// There is one flag per pack, matched by index to the children of Packs' "Container", and true
    /// means unlocked.
    /// </summary>
    public bool[] Data;
}


public class Shop : MonoBehaviour
{
    public Text NitroFillPrice;
    public GameObject NitroContainer,Packs,NitroBanner;

    public Button NitroFive, NitroTen;
    public int NitroBasePrice = 200;
    public const string PACK_DATA = "PackData";

    /// <summary>
    /// This is set by OnNitroUpdate only when empty slots exist, and FillNitro buys this many
    /// units.
    /// </summary>
    private int nitrofill;
    PackData packData;

    void Start()
    {
        MessageDispatcher.AddListener("update_nitro", OnNitroUpdate);
        loadPackData();

    }

    void OnDestroy()
    {
        MessageDispatcher.RemoveListener("update_nitro", OnNitroUpdate);
    }
                                                                                           
    void loadPackData()
    {
        packData = Data.LoadObject<PackData>(PACK_DATA);

        if(packData == null)
        {
            packData = new PackData();
            // New bool arrays start all false, so a first run saves every pack as locked.
            packData.Data = new bool[Packs.transform.FindChild("Container").childCount];
            
            Data.SaveObject(packData, PACK_DATA);
        }

        for(int i = 0; i < packData.Data.Length;i++)
        {
            ChangePackState(i);
        }
    }
    public void ChangePackState(int i)
    {
        Transform container = Packs.transform.FindChild("Container").GetChild(i);
        // An unlocked pack gets a disabled button and a visible banner.
        container.GetComponent<Button>().interactable = !packData.Data[i];
        container.FindChild("Banner").gameObject.SetActive(packData.Data[i]);
    }

    public void UnlockPack(int i)
    {
        packData.Data[i] = true;
        Data.SaveObject(packData, PACK_DATA);
        ChangePackState(i);
    }



    void OnEnable()
    {
        OnNitroUpdate(null);
    }
    void OnNitroUpdate(IMessage rMessage)
    {

        // With 20 slot children and 14 nitro, rest is 6, so the fill price is 200 * 6 = 1200.
        int rest = NitroContainer.transform.childCount - GameHandler.Profile.Nitro;

        if(rest == 0)
        {
            NitroFillPrice.text = "N/A";
        }
        else
        {
            NitroFillPrice.text = (NitroBasePrice * rest).ToString();
            nitrofill = rest;
        }
        // The five-unit button works only at 15 nitro or less, so a purchase cannot pass 20, and
        // the ten-unit button only at 10 or less.
        NitroFive.interactable = GameHandler.Profile.Nitro <= 15;
        NitroTen.interactable = GameHandler.Profile.Nitro <= 10;

        NitroFillPrice.transform.parent.GetComponent<Button>().interactable = rest > 0;

        NitroFive.GetComponent<CanvasGroup>().alpha = NitroFive.interactable ? 1 : 0.5f;
        NitroTen.GetComponent<CanvasGroup>().alpha = NitroTen.interactable ? 1 : 0.5f;

		NitroFillPrice.transform.parent.GetComponent<CanvasGroup>().alpha = rest > 0 ? 1 : 0.5f;
        // The banner shows when no slot is empty.
        NitroBanner.SetActive(rest <= 0);
    }

    public void BuyNitro(int Amount)
    {



        // Any purchase is refused while nitro is exactly 20.
        if(GameHandler.Profile.Nitro == 20)
        {
            return;
        }

        // At base 200, five units cost 1000.
        int price = NitroBasePrice * Amount;


        // Cash equal to the price is enough.
        if (price <= GameHandler.Profile.Cash)
        {
			if ( Analytics.gua != null )
			{
				if ( Amount == 5 )
					Analytics.gua.sendEventHit("Nitro", "Fill 5", null, -1);
				else if ( Amount == 10 ) 
					Analytics.gua.sendEventHit("Nitro", "Fill 10", null, -1);
				else
					Analytics.gua.sendEventHit("Nitro", "Fill", null, -1);
			}

            GameHandler.Profile.Nitro += Amount;
            GameHandler.Profile.Cash -= price;

            MessageDispatcher.SendMessage("update_cash");
            // This message also reaches this shop's own OnNitroUpdate, which refreshes prices and
            // buttons before the profile is saved.
            MessageDispatcher.SendMessage("update_nitro");

            SaveData();
        }
        else
        {
            // Nothing changes here, and other listeners react to the lack of cash.
            MessageDispatcher.SendMessage("no_cash");
        }
    }


    void SaveData()
    {
        Data.SaveProgress(GameHandler.Profile);
    }

    public void FillNitro()
    {
        // Before any refresh has found an empty slot, nitrofill is 0 and nothing is bought.
        if (nitrofill == 0)
            return;

        BuyNitro(nitrofill);
    }

   

}
