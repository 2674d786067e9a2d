/*
 * Drives the store through clicks and checks the shown tree, the coin balance and the encrypted
 * saves. Entry and Tab find the i-th cloned item or category tab. Equip clicks an item twice: the
 * first click buys it and the second equips it. EquipAndRelaunch loads a second time over the
 * saves of the first.
 */
using System.Linq;
using Belranix.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoreTests : SceneTest
{
    const string Items = "Canvas/Store/Content/ItemsWindow/Items/ItemPrefab(Clone)";

    static bl_StoreProductUI Entry(int i) { return Scene.Find("ItemPrefab(Clone)", i).GetComponent<bl_StoreProductUI>(); }
    static Button Tab(int i) { return Scene.Find("CategoryPrefab(Clone)", i).GetComponent<Button>(); }

    static string[] Order()
    {
        // Names come in the order of the panel's children, which is the order the sort buttons
        // leave.
        Transform panel = Entry(0).transform.parent;
        return Enumerable.Range(0, panel.childCount).Select(i => panel.GetChild(i).GetComponent<bl_StoreProductUI>().GetInfo.Name).ToArray();
    }

    /// <summary>
    /// Buys and equips item id of the category (the store open).
    /// </summary>
    static void Equip(int category, int id)
    {
        Run($"click CategoryPrefab(Clone)#{category}\nclick ItemPrefab(Clone)#{id}\nclick ItemPrefab(Clone)#{id}");
    }

    /// <summary>
    /// Signed in as userName (none if null), buys and equips each (category, item), then loads the
    /// scenes afresh, signed in as the same name.
    /// </summary>
    static void EquipAndRelaunch(string userName, params (int Category, int Id)[] items)
    {
        Scene.Load(Services, userName, "1");
        Run("click OpenStore");
        foreach ((int Category, int Id) item in items)
            Equip(item.Category, item.Id);
        // The engine is reset without deleting the preferences file, so saved coins, purchases and
        // items in use carry into the second load.
        EngineHost.Reset();
        Scene.Load(Services, userName, "1");
    }

    [Fact]
    public void StoreIsBuiltHiddenThenOpensAndCloses()
    {
        Scene.Load(Services);
        // The store does not show until OpenStore is clicked.
        Assert.DoesNotContain("Canvas/Store/Content", EngineHost.Show());

        string shown = Run("click OpenStore");
        Assert.Contains("Canvas/Store/Content/Coins | Text \"100\"", shown);
        Assert.Contains("Categories/CategoryPrefab(Clone)/Text | Text \"AVATARS\"", shown);
        Assert.Contains(Items + "/Name | Text \"GOLD\"", shown);

        // Closing takes time: the content is still there 0.4 s after Close and gone 0.2 s later.
        Assert.Contains("Canvas/Store/Content", Run("click Close\nwait 0.4"));
        Assert.DoesNotContain("Canvas/Store/Content", Run("wait 0.2"));
    }

    [Fact]
    public void CategoryTabListsItsItemsAndDisablesItself()
    {
        Scene.Load(Services);
        string shown = Run("click OpenStore\nclick CategoryPrefab(Clone)#1");
        Assert.Contains(Items + "/Name | Text \"WOOD\"", shown);
        Assert.DoesNotContain("\"WHITE\"", shown);
        // The selected tab disables itself, and choosing another re-enables it.
        Assert.False(Tab(1).interactable);

        Run("click CategoryPrefab(Clone)#2");
        Assert.True(Tab(1).interactable);
        Assert.False(Tab(2).interactable);
        Assert.Equal(new[] { "Pilot", "Knight", "Dragon" }, Order());
    }

    [Fact]
    public void BuyingTakesThePriceAndSavesEncrypted()
    {
        Scene.Load(Services);
        Run("click OpenStore\nclick ItemPrefab(Clone)#1");
        // Item 1 of the first category costs 40: the balance goes from 100 to 60, and the save
        // marks the second digit of the first category.
        Assert.Contains("Canvas/Store/Content/Coins | Text \"60\"", EngineHost.Show());
        Assert.Equal(("PURCHASED", "SELECT"), (Entry(1).PriceText.text, Entry(1).ButtonText.text));
        string saved = PlayerPrefs.GetString(StoreData.GetPurchasesKey);
        Assert.Equal("0-1-0-0-|0-0-0-|0-0-0-|", bl_Cripto.Decrypt(saved, StoreData.GetPurchasesKey));

        Run("click ItemPrefab(Clone)#3");
        // Item 3 costs more than the 60 left, so the purchase is refused with a log and nothing
        // changes.
        Assert.Contains("Can't purchase, not have enough t coins!", EngineHost.Logs);
        Assert.False(Entry(3).GetInfo.isPurchase);
        Assert.Equal(60, StoreData.Coins);

        Run("click ItemPrefab(Clone)#0");
        Assert.True(Entry(0).GetInfo.isPurchase);
        // Item 0 is bought with the balance still at 60, so it costs nothing.
        Assert.Equal(60, bl_GameData.Get.GetCoins);
    }

    [Fact]
    public void EquippingMarksOneItemInUseAndSavesIt()
    {
        Scene.Load(Services);
        Run("click OpenStore");
        Equip(0, 1);
        Assert.Equal("IN-USE", Entry(1).ButtonText.text);
        Assert.Contains(Items + "/InUse", EngineHost.Show());

        Equip(0, 2);
        Assert.Equal(("SELECT", "IN-USE"), (Entry(1).ButtonText.text, Entry(2).ButtonText.text));
        Assert.Equal(new[] { "Blue" }, StoreData.GetCategory(0).Items.Where(i => i.isUsed).Select(i => i.Name));
        // Only the replacing item is saved as in use: category 0 with item 2.
        Assert.Equal("0-2|", bl_Cripto.Decrypt(PlayerPrefs.GetString(StoreData.GetInUseKey), StoreData.GetInUseKey));
    }

    [Fact]
    public void RelaunchShowsTheSignedInPlayersSavedCoinsPurchasesAndItemsInUse()
    {
        EquipAndRelaunch("Ada", (0, 1), (1, 1));
        string shown = Run("click OpenStore");
        // Ada paid 40 for colour 1, so the category-1 item cost 30: 100 − 40 − 30 = 30.
        Assert.Contains("Canvas/Store/Content/Coins | Text \"30\"", shown);
        Assert.Equal(("PURCHASED", "IN-USE"), (Entry(1).PriceText.text, Entry(1).ButtonText.text));
        Run("click CategoryPrefab(Clone)#1");
        Assert.Equal("IN-USE", Entry(1).ButtonText.text);
        // Only the equipped item of category 1 was bought; item 2 stays unpurchased after the
        // relaunch.
        Assert.False(Entry(2).GetInfo.isPurchase);
    }

    [Fact]
    public void SortButtonsReorderAndPressingAgainReverses()
    {
        Scene.Load(Services);
        Run("click OpenStore");
        Equip(0, 1);

        // With Red (item 1) in use, pressing a sort again reverses its order, and StatusSort moves
        // the equipped Red from the front to the back.
        Run("click PriceSort");
        Assert.Equal(new[] { "Gold", "Blue", "Red", "White" }, Order());
        Run("click PriceSort");
        Assert.Equal(new[] { "White", "Red", "Blue", "Gold" }, Order());
        Run("click PriceSortReverse");
        Assert.Equal(new[] { "Gold", "Blue", "Red", "White" }, Order());
        Run("click StatusSort");
        Assert.Equal("Red", Order().First());
        Run("click StatusSort");
        Assert.Equal("Red", Order().Last());
        Run("click StatusSortReverse");
        Assert.Equal("Red", Order().First());
    }

    [Fact]
    public void WindowsSwitchAndTermsLinkOpens()
    {
        Scene.Load(Services);
        string shown = Run("click OpenStore\nclick InfoTab\nclick Terms");
        Assert.Contains("Canvas/Store/Content/InfoWindow", shown);
        Assert.DoesNotContain("ItemsWindow", shown);
        Assert.Contains("OpenURL: https://www.gamestudio.example/page/terms-of-service/", EngineHost.Logs);
        Assert.DoesNotContain("InfoWindow", Run("click ItemsTab"));

        shown = Run("click BuyCoins");
        // The pack name is shown with its size tag and line break inside the text.
        Assert.Contains("Packs/CoinsPrefab(Clone)/Name | Text \"<size=15>+550\\n</size> COINS\"", shown);
        Assert.Contains("Packs/CoinsPrefab(Clone)/PREMIUM", shown);
        // Closing the coins window takes up to 0.6 s before it leaves the tree.
        Assert.DoesNotContain("BuyCoinsWindow", Run("click CloseCoins\nwait 0.6"));
    }

    [Fact]
    public void ApplicatorsWearTheEquippedProductsAtStart()
    {
        // Equips colour 1, skin 1 and avatar 0 with no user name, then reloads; at start the cube,
        // skin and avatar wear them.
        EquipAndRelaunch(null, (0, 1), (1, 1), (2, 0));
        string shown = Run("wait 0.1");
        Assert.Contains("Cube | Renderer [Red]", shown);
        Assert.Contains("Skin | Renderer [SkinMaterial Wood]", shown);
        Assert.Contains("Avatar | SpriteRenderer Pilot", shown);
    }
}
