/*
 * Defines the store's catalog types: bl_Category groups bl_StoreItem entries and tracks which one
 * is in use, bl_CoinsOption describes a coin pack for sale, and bl_CategoryButton is the button
 * that asks bl_Store to show its category.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Belranix.Store
{
    public class bl_CategoryButton : MonoBehaviour
    {
        [SerializeField] Text m_Text = null;

        private bl_Category Category;
        private int ID;
        private bl_Store Store;
        private Button m_Button;

        /// <summary>
        /// Must run before OnSelect, because this is the only place m_Button is fetched; id is the
        /// index passed back to ShowCategory.
        /// </summary>
        public void Set(bl_Category cat, int id, bl_Store sto)
        {
            Category = cat;
            ID = id;
            Store = sto;
            m_Text.text = Category.Name.ToUpper();
            m_Button = GetComponent<Button>();
        }

        public void OnSelect()
        {
            // ShowCategory makes every category button interactable first, so disabling this one
            // afterwards greys out only the selected category.
            Store.ShowCategory(ID);
            m_Button.interactable = false;
        }
    }

    [System.Serializable]
    public class bl_CoinsOption
    {
        [System.Serializable]
        public enum Type { Normal, Hot, Premium }
        public Type m_Type = Type.Normal;
        public string Name = "+100 LS-COINS";
        public int Amount = 100;
        public float Price = 0.99f;
    }

    /// <summary>
    /// A store category: its items, and the one in use.
    /// </summary>
    [System.Serializable]
    public class bl_Category
    {
        public string Name;
        public List<bl_StoreItem> Items = new List<bl_StoreItem>();

        public bl_StoreItem GetItem(int id)
        {
            // Indexes the list directly, so an id outside Items throws.
            return Items[id];
        }

        public void ResetProducts()
        {
            foreach (bl_StoreItem item in Items)
            {
                item.isPurchase = false;
                item.isUsed = false;
            }
        }

        /// <summary>
        /// Item id becomes the one in use; the others are not.
        /// </summary>
        public void SetActualProduct(int id)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                // Example: with three items and id 1, isUsed becomes false, true, false; an id
                // outside the range clears all of them.
                Items[i].isUsed = (i == id);
            }
        }

        /// <summary>
        /// Returns the first item flagged in use, or null; the Actual properties below then return
        /// null too.
        /// </summary>
        bl_StoreItem ActualProduct { get { return Items.Find(i => i.isUsed); } }
        public Material ActualMaterial { get { return ActualProduct?.Material; } }
        public Texture ActualTexture { get { return ActualProduct?.Texture; } }
        public Sprite ActualSprite { get { return ActualProduct?.Sprite; } }
    }
}
