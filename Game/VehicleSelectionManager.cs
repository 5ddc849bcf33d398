/*
 * Runs the hangar vehicle selection screen. Index i ties together ButtonContainer child i, whose
 * PurchaseMeta holds the price and name and whose "Lock" child marks it locked, with
 * VehicleShowModels[i] and Vehicles.VehiclesPrefabs[i]. Unlock states persist as one bool per
 * button under "CraftLocks". ChangeModel selects a vehicle, and OnPurchase pays for it from
 * profile cash. OnDone fades out, spawns the chosen prefab at the airport spawn point in place of
 * the old Player vehicle, and fades back in.
 */
using UnityEngine;
using UnityEngine.UI;
using com.ootii.Messages;
using Unibill;

public class VehicleSelectionManager : MonoBehaviour {
    /// <summary>
    /// LastSelected is the preview model now shown, and LastSelectedValue is its index.
    /// </summary>
    private GameObject LastSelected = null;
    private int LastSelectedValue;

    public GameObject[] VehicleShowModels;
    public Transform ButtonContainer;
    public Button Confirm;
    public Text Price;
    public Button PurchaseButton;
    public GameObject Owned;
    private Vehicles vehicles;
    private HideShowGroup hsg;
    private LockData lockData;
    private bool init = false;
    private GameObject LastVehicle;
    

    void Start() {
        hsg = GetComponent<HideShowGroup>();
        // UdateConfirmButton does nothing until init is set here.
        init = true;
        LoadData();
        // Vehicle 0 is shown first, and fresh lock data always marks it unlocked.
        ChangeModel(0);
        PurchaseButton.onClick.AddListener(OnPurchase);
        Confirm.onClick.AddListener(OnDone);
        // Fetched after ChangeModel, which does not need it. ChangeVehicle does need it.
        vehicles = GetComponent<Vehicles>();
        
        CheckLock();
    }

    void OnDone() {
        Debug.Log("Confirmed");
        // ChangeVehicle and FadeIn are added in this order before FadeOut begins, and a multicast
        // delegate invokes them in the order they were added.
        FaderPanel.Instance.CallBacks += ChangeVehicle;
        FaderPanel.Instance.CallBacks += FadeIn;
        FaderPanel.Instance.FadeOut();
    }

    public void ShowHangar() {
        FaderPanel.Instance.CallBacks += OnShow;
        FaderPanel.Instance.FadeOut();
        MessageDispatcher.SendMessage("hide_all");
    }

    void OnShow() {
        if (hsg == null) {
            hsg = GetComponent<HideShowGroup>();
        }
        hsg.Show();
        FaderPanel.Instance.FadeIn();
        // The "show_all" broadcast is sent only in free roam.
        if (GameHandler.State == PlayState.FreeRoam)
            MessageDispatcher.SendMessage("show_all");
    }

    void FadeIn() {
        hsg.Hide();
        FaderPanel.Instance.FadeIn(1);
    }

    public void OnPurchase() {
        PlayerProfile pp = GameHandler.Profile;

        int p = ButtonContainer.GetChild(LastSelectedValue).GetComponent<PurchaseMeta>().Price;

        // Example: with 12000 cash and a price of 10000, the vehicle unlocks and 2000 cash
        // remains. Cash equal to the price is enough.
        if (pp.Cash >= p) {
            // Unlock saves the lock data before the profile's cash change is saved.
            Unlock(LastSelectedValue);
            pp.Cash -= p;
            Data.SaveProgress(pp);
            MessageDispatcher.SendMessage("update_cash");
            MessageDispatcher.SendMessage("purchase");
            ShowStatus(LastSelectedValue);
            if (Analytics.gua != null) {
                Analytics.gua.sendEventHit("Vehicle Purchase", ButtonContainer.GetChild(LastSelectedValue).GetComponent<PurchaseMeta>().ItemName);
            }
            
        } else {
            MessageDispatcher.SendMessage("no_cash");
        }
    }

    void OnEnable() {
        CheckLock();
    }

    void LoadData() {

        lockData = Data.LoadObject<LockData>("CraftLocks");

        if (lockData != null) {
            // When more buttons exist than saved flags, the array grows and the new entries
            // default to false (locked). A longer saved array is left as it is.
            if (ButtonContainer.childCount > lockData.Data.Length) {
                System.Array.Resize<bool>(ref lockData.Data, ButtonContainer.childCount);
            }

            // lockData is set by this point, so CheckLock does not call LoadData again.
            CheckLock();
        } else {
            // With no saved data, only vehicle 0 is unlocked, and this is saved at once.
            lockData = new LockData();
            lockData.Data = new bool[ButtonContainer.childCount];
            lockData.Data[0] = true;
            SaveData();
        }
    }

    void SaveData() {
        Data.SaveObject(lockData, "CraftLocks");
    }

    public void Unlock(int id) {

        if (lockData==null) {
            LoadData();
        }

        lockData.Data[id] = true;
        // id must be a valid child index; its lock icon is hidden immediately.
        ButtonContainer.GetChild(id).FindChild("Lock").gameObject.SetActive(false);
        SaveData();
    }

    public bool IsUnlocked(int id) {
        return lockData.Data[id];
    }

    void CheckLock() {
        if (lockData == null) {
            LoadData();
        }

        for(int i=0; i<ButtonContainer.childCount;i++) {
            // The lock icon is shown for each vehicle still locked.
            ButtonContainer.GetChild(i).FindChild("Lock").gameObject.SetActive(!lockData.Data[i]);
        }
    }

    void ShowStatus(int value) {
        bool unLock = IsUnlocked(value);
        // Once the vehicle is owned, the purchase button's parent hides and Owned and Confirm
        // show.
        PurchaseButton.transform.parent.gameObject.SetActive(!unLock);
        Owned.SetActive(unLock);
        Confirm.gameObject.SetActive(unLock);
        Confirm.interactable = unLock;
    }

    public void UdateConfirmButton() {
        if (init) {
            Confirm.interactable = IsUnlocked(LastSelectedValue);
        }
    }

    public void ChangeModel(int value) {
        if (VehicleShowModels == null) {
            Debug.LogWarning("No selection set in " + gameObject.name);
            return;
        }

        ShowStatus(value);
        
        // "D8" pads the price to eight digits, so 25000 shows as "00025000".
        Price.text = ButtonContainer.GetChild(value).GetComponent<PurchaseMeta>().Price.ToString("D8");

        // The previous preview is hidden first, so only one model is visible.
        if (LastSelected != null) {
            LastSelected.SetActive(false);
        }
        LastSelected = VehicleShowModels[value];
        LastSelected.SetActive(true);

        LastSelectedValue = value;
    }

    /// <summary>
    /// Set by ChangeVehicle so that LateUpdate destroys the replaced vehicle.
    /// </summary>
    bool changed;

    public void ChangeVehicle() {
        LastVehicle = GameObject.FindGameObjectWithTag("Player");
        if (LastVehicle != null) {
            // The old vehicle is deactivated first. FindGameObjectWithTag only returns active
            // objects, so "vehicle_set" listeners find the new Player.
            LastVehicle.SetActive(false);
        }
        GameObject g = Instantiate(vehicles.VehiclesPrefabs[LastSelectedValue]);
        g.transform.position = GameHandler.CurrentAirport.transform.FindChild("SpawnPoint").position;
        g.transform.rotation = GameHandler.CurrentAirport.transform.FindChild("SpawnPoint").rotation;
        MessageDispatcher.SendMessage("update_nitro");
        MessageDispatcher.SendMessage("vehicle_set");
        changed = true;
        // Calling LateUpdate directly destroys the old vehicle right away instead of waiting for
        // the frame's LateUpdate.
        LateUpdate();
    }

    public void LateUpdate() {
        if(changed) {
            if (LastVehicle != null) {
                Destroy(LastVehicle);
            }
            changed = false;
        }
    }

}
