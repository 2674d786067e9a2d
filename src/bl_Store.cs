/*
 * Drives the store screen. On Awake it loads bl_StoreData, creates one button per category and per
 * coin pack, and fills ItemsPanel with the first category's items. RequestPurchase and UseProduct
 * update the data, then refresh the coin counter or the item UIs. Coin packs move through three
 * windows: PurchaseCoins hands the pack to bl_PaypalIPN and shows the waiting window,
 * CheckPurchase shows the checking window, and CheckCallback credits the coins and shows the
 * finish window. cacheLastList holds the item objects currently shown, and sorting, refreshing and
 * Clean all work on it.
 */
using Belranix.Store;
using Belranix.Store.Paypal;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class bl_Store : bl_MonoBehaviour
{
    [Separator("References")]
    [SerializeField] Animator Content = null;
    [SerializeField] Animator BuyCoinsWindow = null;
    [SerializeField] GameObject WaitingUI = null;
    [SerializeField] GameObject WaitingWindow = null;
    [SerializeField] GameObject ChekingWindow = null;
    [SerializeField] GameObject FinishWindow = null;
    [SerializeField] GameObject ItemPrefab = null;
    [SerializeField] GameObject CategoryPrefab = null;
    [SerializeField] GameObject CoinsPrefab = null;
    [SerializeField] Transform CoinsPanel = null;
    [SerializeField] Transform ItemsPanel = null;
    [SerializeField] Transform CategoryPanel = null;
    [SerializeField] Text CoinsText = null;
    [SerializeField] Text FinalText = null;
    [SerializeField] InputField TxnInput = null;
    [SerializeField] Button PurchaseCoinsButton = null;
    [SerializeField] GameObject[] Windows = null;

    bl_StoreData Data;
    bl_PaypalIPN Paypal;

    [Separator("Settings")]
    [SerializeField, CustomToggle]
    private bool CanPurchaseCoins = true;
    private List<GameObject> cacheLastList = new List<GameObject>();
    private List<Button> CategoryButtons = new List<Button>();
    private int LastCoinsID;

    void Awake()
    {
        // If StoreData yields nothing, the method returns before building any UI, and later calls
        // that check Data do nothing.
        Data = StoreData;
        Paypal = GetComponent<bl_PaypalIPN>();

        if (Data == null)
        {
            Debug.LogError("Store Data was not found!");
            return;
        }

        // Saved purchases and in-use choices are loaded before any UI is built, so the first item
        // objects already reflect them.
        Data.Initializate();
        InstanceCategorys();
        InstanceCoins();
        UpdateUI();

        if (cacheLastList.Count <= 0)
        {
            ShowCategory(0);
        }

        Content.gameObject.SetActive(false);
        PurchaseCoinsButton.interactable = CanPurchaseCoins;
    }

    public bool RequestPurchase(bl_StoreItem product)
    {
        if (Data == null)
            return false;

        // Example: with 500 coins, a 300-coin item passes and leaves 200, while a 600-coin item
        // returns false and changes nothing.
        if (CanPurchase(product))
        {
            product.isPurchase = Data.MakePurchase(product);
            UpdateUI();
            // product.isPurchase is overwritten with MakePurchase's return value, which is the
            // result of saving the purchase flags.
            return product.isPurchase;
        }
        return false;
    }

    public void PurchaseCoins(bl_CoinsOption product, int id)
    {
        if (Paypal == null)
            return;

        if (Paypal.Process(product, id))
        {
            // Remembered for CheckCallback, which credits the pack at this index; starting another
            // purchase before the callback replaces it.
            LastCoinsID = id;
            WaitingUI.SetActive(true);
            WaitingWindow.SetActive(true);
            ChekingWindow.SetActive(false);
            FinishWindow.SetActive(false);
        }
        else
        {
            Debug.Log("Can't process purchase by paypal");
        }
    }

    public void CheckPurchase()
    {
        WaitingWindow.SetActive(false);
        ChekingWindow.SetActive(true);
        FinishWindow.SetActive(false);
        Paypal.CheckPurchase(CheckCallback);
    }

    /// <summary>
    /// Receives the transaction id and status from Paypal, credits the pack's coins and switches to
    /// the finish window.
    /// </summary>
    public void CheckCallback(string txn, string status)
    {
        Data.MakeCoinPurchase(LastCoinsID);
        UpdateUI();
        FinalText.text = string.Format("YOUR PURCHASE WAS SUCESSFULLY PROCESSED WITH STATUS: {0}!\n<size=10>YOU TRANSACTION ID IS:</size>", status);
        TxnInput.text = txn;
        WaitingWindow.SetActive(false);
        ChekingWindow.SetActive(false);
        FinishWindow.SetActive(true);
    }

    /// <summary>
    /// Show category and instance items of this category
    /// </summary>
    public void ShowCategory(int id)
    {
        if (Data == null)
            return;

        // Ids past the last category are rejected; with no categories even 0 is rejected, since
        // the bound is then -1.
        if (id > Data.AllProductsCount - 1)
        {
            Debug.LogWarning("This category is over list!");
            return;
        }

        InstanceProducts(id);
        // Re-enables every category button; bl_CategoryButton.OnSelect disables the chosen one
        // after this returns.
        foreach (Button but in CategoryButtons)
        {
            but.interactable = true;
        }
    }

    public void ShowWindow(int id)
    {
        foreach (GameObject o in Windows)
        {
            o.SetActive(false);
        }
        // Every window is hidden first, so at most one stays active; an id outside Windows throws
        // after all of them are hidden.
        Windows[id].SetActive(true);
    }

    public void TermsOfUse()
    {
        bl_Utils.OpenWebLink(bl_Utils.GetSecureURL("https://www.gamestudio.example/page/terms-of-service/", true),true);
    }

    public void Show()
    {
        // Rebuilds the first category's items only if Clean emptied the list; otherwise the last
        // shown category stays.
        if (cacheLastList.Count <= 0)
        {
            InstanceProducts(0);
        }

        Content.gameObject.SetActive(true);
        Content.SetBool("show", true);
    }

    public void Close()
    {
        Content.SetBool("show", false);
        // The object stays active here so the hide animation can play, and deactivation is left to
        // the coroutine.
        StartCoroutine(bl_Utils.AnimatorUtils.WaitAnimationLenghtForDesactive(Content));
    }

    /// <summary>
    /// Remembers the last sort so pressing the same option again flips its direction: 0 and 1 are
    /// price orders, 2 and 3 are status orders.
    /// </summary>
    int LastSortID = -1;

    public void OrderBy(int id)
    {
        if (cacheLastList.Count <= 0)
            return;

        // The sort works on a new list, so cacheLastList keeps its creation order; only the index
        // passed to each item UI reflects the sort.
        List<bl_StoreProductUI> list = cacheLastList.Select(s => s.GetComponent<bl_StoreProductUI>()).ToList();

        switch (id)
        {
            case 0:
                // Example: from -1, option 0 sorts highest price first and stores 0; pressing 0
                // again sorts lowest first and stores 1; a third press returns to highest first.
                if (LastSortID == 0)
                {
                    list.Sort(GetSortPriceReverse);
                    LastSortID = 1;
                }
                else
                {
                    list.Sort(GetSortPrice);
                    LastSortID = 0;
                }
                break;
            case 1:
                // Option 1 sorts lowest price first, unless that is already the current order, in
                // which case it switches to highest first.
                if (LastSortID != 1)
                {
                    list.Sort(GetSortPriceReverse);
                    LastSortID = 1;
                }
                else
                {
                    list.Sort(GetSortPrice);
                    LastSortID = 0;
                }
                break;
            case 2:
                if(LastSortID == 2)
                {
                    list.Sort(GetSortStatusReverse);
                    LastSortID = 3;
                }
                else
                {
                    list.Sort(GetSortStatus);
                    LastSortID = 2;
                }
                break;
            case 3:
                if(LastSortID != 3)
                {
                    list.Sort(GetSortStatusReverse);
                    LastSortID = 3;
                }
                else
                {
                    list.Sort(GetSortStatus);
                    LastSortID = 2;
                }
                break;
        }

        for (int i = 0; i < list.Count; i++)
        {
            list[i].SetIndexe(i);
        }
    }

    public bool UseProduct(int category, int id)
    {
        // Updates the in-memory category first, then saves the choice, then refreshes every shown
        // item so its in-use state redraws.
        GetCategory(category).SetActualProduct(id);
        bool b = Data.SetInUse(category, id);

        foreach (GameObject o in cacheLastList)
        {
            o.GetComponent<bl_StoreProductUI>().RefreshInfo();
        }
        return b;
    }

    void InstanceCategorys()
    {
        for (int i = 0; i < Data.AllProductsCount; i++)
        {
            GameObject inst = Instantiate(CategoryPrefab);
            // Each button receives its loop index, which later comes back to ShowCategory.
            inst.GetComponent<bl_CategoryButton>().Set(Data.GetCategory(i), i, this);
            inst.transform.SetParent(CategoryPanel, false);
            CategoryButtons.Add(inst.GetComponent<Button>());
        }
    }

    void InstanceCoins()
    {
        for (int i = 0; i < Data.CoinsProducts.Count; i++)
        {
            GameObject inst = Instantiate(CoinsPrefab);
            // Passes the pack's index in CoinsProducts, the same index MakeCoinPurchase uses to
            // look the pack up.
            inst.GetComponent<bl_CoinsOptionUI>().Set(Data.CoinsProducts[i], i, this);
            inst.transform.SetParent(CoinsPanel, false);
        }
    }

    #region Events
    void InstanceProducts(int id)
    {
        // Destroys the previously shown items first, so ItemsPanel and cacheLastList hold only one
        // category's items.
        Clean();
        bl_Category category = Data.GetCategory(id);
        for (int i = 0; i < category.Items.Count; i++)
        {
            GameObject inst = Instantiate(ItemPrefab);
            // Each item UI receives its item and category indices, which match the (category, id)
            // arguments of UseProduct and GetProduct.
            inst.GetComponent<bl_StoreProductUI>().Set(category.GetItem(i), i, id, this);
            inst.transform.SetParent(ItemsPanel, false);
            cacheLastList.Add(inst);
        }
    }

    public void UpdateUI()
    {
        CoinsText.text = Data.Coins.ToString();
    }

    public void SetBuyCoinsWindow(bool active)
    {
        if (active)
        {
            BuyCoinsWindow.gameObject.SetActive(true);
            BuyCoinsWindow.SetBool("show", true);
        }
        else
        {
            BuyCoinsWindow.SetBool("show", false);
            StartCoroutine(bl_Utils.AnimatorUtils.WaitAnimationLenghtForDesactive(BuyCoinsWindow));
        }
    }

    public void Clean()
    {
        if (cacheLastList.Count > 0)
        {
            for (int i = 0; i < cacheLastList.Count; i++)
            {
                // Entries destroyed elsewhere compare equal to null under Unity's object equality,
                // so they are skipped.
                if (cacheLastList[i] != null)
                    Destroy(cacheLastList[i]);
            }
            cacheLastList.Clear();
        }
    }

    /// <summary>
    /// Subtraction comparers; GetSortPrice puts higher prices first, since it returns product2 minus
    /// product1.
    /// </summary>
    private static int GetSortPrice(bl_StoreProductUI product1, bl_StoreProductUI product2)
    {
        return product2.GetInfo.Price - product1.GetInfo.Price;
    }
    private static int GetSortPriceReverse(bl_StoreProductUI product1, bl_StoreProductUI product2)
    {
        return product1.GetInfo.Price - product2.GetInfo.Price;
    }
    private static int GetSortStatus(bl_StoreProductUI product1, bl_StoreProductUI product2)
    {
        return product1.GetInfo.GetStatusID - product2.GetInfo.GetStatusID;
    }
    private static int GetSortStatusReverse(bl_StoreProductUI product1, bl_StoreProductUI product2)
    {
        return product2.GetInfo.GetStatusID - product1.GetInfo.GetStatusID;
    }
    #endregion

    #region Public Methods
    public bool CanPurchase(bl_StoreItem product)
    {
        return product.Price <= Data.Coins;
    }

    public bl_StoreItem GetProduct(int category, int id)
    {
        return Data.GetCategory(category).GetItem(id);
    }

    public bl_Category GetCategory(int id)
    {
        return Data.GetCategory(id);
    }
    #endregion
}
