/*
 * Fills one coin-pack button with its amount, coin name and dollar price, and forwards clicks to
 * the store's PurchaseCoins with the pack and index it was given.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using TMPro;
namespace Belranix.Store
{
    public class bl_CoinsOptionUI : bl_MonoBehaviour
    {
        [SerializeField] private Text NameText;
       
        [SerializeField] private Text USDText;
        [SerializeField] private GameObject[] TypeUI;

        private bl_CoinsOption Info;
        private int ID;
        private bl_Store m_Store;

        public void Set(bl_CoinsOption info, int id,bl_Store sto)
        {
            Info = info;
            ID = id;
            m_Store = sto;
            NameText.text = string.Format("<size=15>+{0}\n</size> {1}S",Info.Amount, StoreData.CoinName.ToUpper());
            USDText.text = string.Format("${0} USD",Info.Price);
            // TypeUI is indexed by the numeric value of m_Type, so its slots must follow that
            // enum's order; an empty slot is skipped.
            if(TypeUI[(int)Info.m_Type] != null)
            {
                TypeUI[(int)Info.m_Type].SetActive(true);
            }
        }

        public void OnPurchase()
        {
            m_Store.PurchaseCoins(Info, ID);
        }
    }
}
