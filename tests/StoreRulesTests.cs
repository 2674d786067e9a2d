/*
 * Checks the store rules straight on the StoreData resource, with no scene loaded: one item in use
 * per category, the reset, and the encrypted save of purchases.
 */
using System.Linq;
using Belranix.Store;
using UnityEngine;
using Xunit;

public class StoreRulesTests : SceneTest
{
    [Fact]
    public void OneProductOfACategoryIsInUseAndResetClearsThem()
    {
        bl_Category colors = StoreData.GetCategory(0);
        colors.SetActualProduct(1);
        colors.SetActualProduct(2);
        // Item 2 replaces item 1 as the one in use, and its name is Blue.
        Assert.Equal(new[] { "Blue" }, colors.Items.Where(i => i.isUsed).Select(i => i.Name));
        Assert.Equal("Blue", colors.ActualMaterial.name);

        colors.GetItem(1).isPurchase = true;
        colors.ResetProducts();
        Assert.DoesNotContain(colors.Items, i => i.isUsed || i.isPurchase);
        Assert.Null(colors.ActualMaterial);
    }

    [Fact]
    public void SavedPurchasesAreEncryptedAndComeBack()
    {
        bl_StoreData data = StoreData;
        data.Initializate();
        data.GetCategory(1).GetItem(2).isPurchase = true;
        data.Compile();

        string saved = PlayerPrefs.GetString(data.GetPurchasesKey);
        Assert.DoesNotContain("|", saved);
        // The saved string has one digit per item and a bar after each category; the single 1 is
        // item 2 of category 1.
        Assert.Equal("0-0-0-0-|0-0-1-|0-0-0-|", bl_Cripto.Decrypt(saved, data.GetPurchasesKey));

        data.GetCategory(1).GetItem(2).isPurchase = false;
        data.Initializate();
        Assert.True(data.GetCategory(1).GetItem(2).isPurchase);
    }
}
