/*
 * Serializable data for one store item, with flags for purchased and in use.
 */
using UnityEngine;
namespace Belranix.Store
{
    [System.Serializable]
    public class bl_StoreItem
    {
        [Separator("Info")]
        public string Name;
        public int Price;
        public StoreItemsType Type;
        [Separator("References")]
        public Sprite Preview;
        [Separator("Item")]
        public Material Material;
        public Texture2D Texture;
        public Sprite Sprite;

        [HideInInspector]
        public bool isPurchase = false;
        public bool isUsed = false;

        /// <summary>
        /// A price of zero or less counts as free.
        /// </summary>
        public bool isFree { get { return (Price <= 0); } }
        /// <summary>
        /// Returns 0 when in use, 1 when purchased and 2 otherwise; in use wins even when
        /// isPurchase is false.
        /// </summary>
        public int GetStatusID
        {
            get
            {
                if(isUsed) {
                    return 0;
                }
                else if(isPurchase) {
                    return 1;
                }
                return 2;
            }
        }
    }
}
