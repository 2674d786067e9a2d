/*
 * Holds the catalog, the coin packs, the coin balance and each category's in-use choice, and saves
 * purchase flags and in-use choices to PlayerPrefs as encrypted text. Initializate loads coins
 * from bl_GameData, then the in-use list, then the purchase flags, and finally marks the in-use
 * items on their categories. Compile saves purchases as one flag per item, grouped by category,
 * and SaveInUse saves category-product pairs. Both keys combine the GameData user name, a constant
 * and Application.productName, so each user and product keeps separate saves.
 */
using Belranix.Store;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class bl_StoreData : ScriptableObject
{
    const string PURCHASES_KEY = "belranix.purchases";
    const string INUSE_KEY = "belranix.inuse";

    [Separator("Products")]
    public List<bl_Category> Products = new List<bl_Category>();
    public List<bl_CoinsOption> CoinsProducts = new List<bl_CoinsOption>();

    [Separator("Information")]
    public string CoinName = "LS-Coin";
    public List<InUseInfo> InUseList = new List<InUseInfo>();

    [System.Serializable]
    public class InUseInfo
    {
        public int Category;
        public int Product;
    }
    public int Coins = 0;

    [InspectorButton("DeleteKeys")]
    public bool DeleteKeysHelper;

    public void Initializate()
    {
        if(Time.time < 5)//Just once and is a custom condition for know when the game just loaded 
        {
            for (int i = 0; i < Products.Count; i++)
            {
                Products[i].ResetProducts();
            }
        }

        Coins = GameData.GetCoins;
        string lines = GetPurchases;
        LoadInUse();
        if (!string.IsNullOrEmpty(lines))
        {
            Decompile(lines);
        }
        ApplyInUses();
    }

    void Decompile(string line)
    {
        // The PlayerPrefs key also serves as the decryption key, matching the key Compile used to
        // encrypt.
        line = bl_Cripto.Decrypt(line, GetPurchasesKey);
        string[] categories = line.Split("|"[0]);
       
        // Position in the string gives the indices: the i-th '|' group is category i and the a-th
        // '-' value is item a; the empty piece after the final separator is skipped.
        for (int i = 0; i < categories.Length; i++)
        {
            if (!string.IsNullOrEmpty(categories[i]))
            {
                string[] items = categories[i].Split("-"[0]);

                for (int a = 0; a < items.Length; a++)
                {
                    if (!string.IsNullOrEmpty(items[a]))
                    {
                        bool s = bl_Extensions.IsTrue(bl_Extensions.ParseToInt(items[a]));
                        // GetCategory falls back to category 0 for an index past the end, while
                        // GetItem throws if a saved group has more values than the category has
                        // items.
                        GetCategory(i).GetItem(a).isPurchase = s;
                    }
                }
            }
        }
        Debug.Log("Loaded Purchases: " + line);
    }

    void ApplyInUses()
    {
        if (InUseList == null || InUseList.Count <= 0)
            return;

        for (int i = 0; i < InUseList.Count; i++)
        {
            var cat = GetCategory(InUseList[i].Category);
            cat.GetItem(InUseList[i].Product).isUsed = true;
            // SetActualProduct also clears isUsed on the category's other items, leaving one item
            // in use per category.
            cat.SetActualProduct(InUseList[i].Product);
        }
    }

    public bool Compile()
    {
        string lines = string.Empty;

        for (int i = 0; i < Products.Count; i++)
        {
            for (int b = 0; b < Products[i].Items.Count; b++)
            {
                // Example: two categories with two items and one item give 'x-y-|z-|', where each
                // letter is that item's ToIntBool value.
                lines += Products[i].Items[b].isPurchase.ToIntBool() + "-";
            }
            lines += "|";
        }
        lines = bl_Cripto.Encrypt(lines, GetPurchasesKey);
        PlayerPrefs.SetString(GetPurchasesKey, lines);
        Debug.Log("Compile Purchases: " + lines);
        return true;
    }

    public bool SetInUse(int category, int id)
    {
        // Keeps at most one entry per category: choosing again replaces the stored product instead
        // of adding a second pair.
        if (InUseList.Exists(i => i.Category == category))
        {
            InUseList.Find(i => i.Category == category).Product = id;
        }
        else
        {
            InUseInfo info = new InUseInfo();
            info.Category = category;
            info.Product = id;
            InUseList.Add(info);
        }
        SaveInUse();
        return true;
    }

    public void SaveInUse()
    {
        string line = string.Empty;
        for (int i = 0; i < InUseList.Count; i++)
        {
            // Example: the pairs (0,2) and (3,1) become '0-2|3-1|' before encryption.
            line += string.Format("{0}-{1}|", InUseList[i].Category, InUseList[i].Product);
        }
        Debug.Log("Save in Use: " + line);
        line = bl_Cripto.Encrypt(line, GetInUseKey);
        PlayerPrefs.SetString(GetInUseKey, line);
    }

    void DeleteKeys()
    {
        PlayerPrefs.DeleteKey(GetInUseKey);
        PlayerPrefs.DeleteKey(GetPurchasesKey);
    }

    public void LoadInUse()
    {
        // Cleared first so repeated loads don't append duplicates.
        InUseList.Clear();
        string line = PlayerPrefs.GetString(GetInUseKey, string.Empty);
        if (!string.IsNullOrEmpty(line))
        {
            line = bl_Cripto.Decrypt(line, GetInUseKey);
            if (!string.IsNullOrEmpty(line))
            {
                string[] entries = line.Split("|"[0]);
                for (int i = 0; i < entries.Length; i++)
                {
                    if(!string.IsNullOrEmpty(entries[i]))
                    {
                        string[] parts = entries[i].Split("-"[0]);
                        InUseInfo info = new InUseInfo();
                        // Each entry needs a '-'; a group without one leaves parts with one element
                        // and parts[1] throws.
                        info.Category = parts[0].ParseToInt();
                        info.Product = parts[1].ParseToInt();
                        InUseList.Add(info);
                    }
                }
            }
            Debug.Log("Load in Use: " + line);
        }
    }

    bl_GameData m_GameData;
    public bl_GameData GameData
    {
        get
        {
            // Loaded from Resources on first access, then cached.
            if(m_GameData == null)
                m_GameData = Resources.Load("GameData", typeof(bl_GameData)) as bl_GameData;
            return m_GameData;
        }
    }

    public bool MakePurchase(bl_StoreItem product)
    {
        // Does no balance check itself; bl_Store.CanPurchase runs first. Example: 500 coins minus
        // a price of 300 leaves 200, written to GameData before the flags are saved.
        Coins -= product.Price;
        GameData.UpdateCoins(Coins);
        product.isPurchase = true;
        return Compile();
    }

    public void MakeCoinPurchase(int id)
    {
        // Example: a balance of 200 plus a pack Amount of 100 gives 300; id must index
        // CoinsProducts.
        Coins += CoinsProducts[id].Amount;
        GameData.UpdateCoins(Coins);
    }

    public bl_Category GetCategory(int id)
    {
        // An id past the end logs a message and returns the first category; with an empty list
        // that access throws.
        if (id > Products.Count - 1)
        {
            Debug.Log(string.Format("Category {0} is over head of list!", id));
            return Products[0];
        }
        return Products[id];
    }

    public int AllProductsCount
    {
        get
        {
            return Products.Count;
        }
    }

    public string GetPurchasesKey
    {
        get
        {
            // Joins the user name, the constant and the product name with dots.
            return string.Format("{0}.{1}.{2}", GameData.UserName, PURCHASES_KEY, Application.productName);
        }
    }

    public string GetInUseKey
    {
        get
        {
            return string.Format("{0}.{1}.{2}", GameData.UserName, INUSE_KEY, Application.productName);
        }
    }

    public string GetPurchases
    {
        get
        {
            return PlayerPrefs.GetString(GetPurchasesKey, string.Empty);
        }
    }

}
