/// <summary>
/// Product UI Holder.
/// </summary>
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace Belranix.Store
{
    public class bl_StoreProductUI : MonoBehaviour
    {
        public Text NameText;
        public Image PreviewImage;
        public Text PriceText;
        public Text ButtonText;
        [SerializeField]private GameObject InUseUI;
        private bl_StoreItem Item;
        private int ID;
        private int CategoryID;
        private bl_Store Store;
        private CanvasGroup Alpha;

        /// <summary>
        /// Labels follow a precedence: purchased, then free, then the coin price, and isUsed
        /// overrides the button text with IN-USE. In the price branch ButtonText keeps whatever
        /// text it already had.
        /// </summary>
        public void Set(bl_StoreItem ite,int id,int catID,bl_Store sto)
        {
            Item = ite;
            ID = id;
            Store = sto;
            CategoryID = catID;
            NameText.text = ite.Name.ToUpper();
            if (ite.isPurchase)
            {
                PriceText.text = "PURCHASED";
                ButtonText.text = "SELECT";
            }
            else if (ite.isFree)
            {
                PriceText.text = "FREE";
                ButtonText.text = "SELECT";
            }
            else
            {
                PriceText.text = string.Format("<size=12>{0}</size> LS-COINS", ite.Price);
            }

            if (ite.isUsed)
            {
                ButtonText.text = "IN-USE";
            }
            if (ite.Preview != null)
            {
                PreviewImage.sprite = ite.Preview;
            }
            InUseUI.SetActive(ite.isUsed);
            Alpha = GetComponent<CanvasGroup>();
            Alpha.alpha = 0;
            // Staggers the fade-in by list position, so ID 3 waits 0.3 s.
            float Delay = ID * 0.1f;
            StartCoroutine(Fade(Delay));
        }

        void OnEnable()
        {
            if(Alpha == null)
            {
                Alpha = GetComponent<CanvasGroup>();
            }
            Alpha.alpha = 0;
            // Re-enabling adds half a second to the stagger, so ID 3 waits 0.8 s.
            float Delay = (ID * 0.1f) + 0.5f;
            StartCoroutine(Fade(Delay));
        }

        /// <summary>
        /// Update UI reference
        /// </summary>
        public void RefreshInfo()
        {
            // Reloads the item from the store by CategoryID and ID so that GetInfo reflects store
            // changes, then repeats the labeling rules of Set.
            Item = Store.GetCategory(CategoryID).GetItem(ID);
            NameText.text = Item.Name.ToUpper();
            if (Item.isPurchase)
            {
                PriceText.text = "PURCHASED";
                ButtonText.text = "SELECT";
            }
            else if (Item.isFree)
            {
                PriceText.text = "FREE";
                ButtonText.text = "SELECT";
            }
            else
            {
                PriceText.text = string.Format("<size=12>{0}</size> LS-COINS", Item.Price);
            }

            if (Item.isUsed)
            {
                ButtonText.text = "IN-USE";
            }
            if (Item.Preview != null)
            {
                PreviewImage.sprite = Item.Preview;
            }
            InUseUI.SetActive(Item.isUsed);
        }

        /// <summary>
        /// Moves this entry to the given sibling position and restarts its fade with the delay for
        /// that position rather than for ID.
        /// </summary>
        public void SetIndexe(int index)
        {
            Alpha = GetComponent<CanvasGroup>();
            Alpha.alpha = 0;
            float Delay = index * 0.1f;
            StartCoroutine(Fade(Delay));
            transform.SetSiblingIndex(index);
        }

        public void OnPurchase()
        {
            // Asks the store rather than the cached Item, so an item owned in the store's data
            // counts as owned. Clicking then selects it through UseProduct and shows the in-use
            // marker if that succeeds.
            if (Store.GetProduct(CategoryID, ID).isPurchase)
            {
                if(Store.UseProduct(CategoryID, ID))
                {
                    InUseUI.SetActive(true);
                }
                return;
            }

            // Otherwise the store must first allow the purchase and then confirm it before the
            // labels switch to PURCHASED and SELECT.
            if (Store.CanPurchase(Item))
            {
                if (Store.RequestPurchase(Item))
                {
                    Debug.Log($"Product: {Item.Name} successfully purchases!");
                    PriceText.text = "PURCHASED";
                    ButtonText.text = "SELECT";
                }
            }
            else
            {
                Debug.Log("Can't purchase, not have enough t coins!");
            }
           
        }

        public void OnInfo()
        {

        }


        /// <summary>
        /// Waits the delay, then raises alpha by twice the frame time each frame, reaching 1 in
        /// about half a second.
        /// </summary>
        IEnumerator Fade(float delay)
        {
            yield return new WaitForSeconds(delay);
            while (Alpha.alpha < 1)
            {
                Alpha.alpha += Time.deltaTime * 2;
                yield return null;
            }
        }

        /// <summary>
        /// Returns the item last given to Set or reloaded by RefreshInfo.
        /// </summary>
        public bl_StoreItem GetInfo
        {
            get { return Item; }
        }
    }
}
