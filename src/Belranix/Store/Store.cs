using UnityEngine;
using UnityEngine.UI;

namespace Belranix.Store
{
    /// <summary>
    /// Category tab that tells the store to show its category and disables itself as the selected
    /// one.
    /// </summary>
    public class bl_CategoryButton : MonoBehaviour
    {
        [SerializeField] Text m_Text = null;

        private bl_Category Category;
        private int ID;
        private bl_Store Store;
        private Button m_Button;

        /// <summary>
        /// Set must run before OnSelect, since it sets the store and the button that OnSelect uses.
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
}
