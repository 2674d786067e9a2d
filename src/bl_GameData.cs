/*
 * Keeps coin, best-score and play-count values in PlayerPrefs under keys built per product. The
 * static Get loads an asset named GameData from Resources and caches it. Coin keys also include
 * UserName, so changing UserName switches which balance is read and written.
 */
using UnityEngine;

public class bl_GameData : ScriptableObject
{
    private const string COINS_KEYS = "belranix.coins";
    private static bl_GameData m_GameData;
    [Separator("Settings")]
    public int InitialCoins = 10;
    [HideInInspector] public string UserName = "None";

    public string BestScoreKey
    {
        get
        {
            // Embedding Application.productName keeps values of different products on the same
            // device apart.
            return string.Format("belranix.{0}.bestscore", Application.productName);
        }
    }

    public string AudioEnableKey
    {
        get
        {
            return string.Format("belranix.{0}.audioenable", Application.productName);
        }
    }

    public string PlayTimesKey
    {
        get
        {
            return string.Format("belranix.{0}.playtimes", Application.productName);
        }
    }

    public void SetPlayTime()
    {
        int playTimes = PlayerPrefs.GetInt(PlayTimesKey, 0);
        playTimes++;
        PlayerPrefs.SetInt(PlayTimesKey, playTimes);
    }

    /// <summary>
    /// Only a strictly higher score is stored and returns true; an equal score keeps the saved one
    /// and returns false.
    /// </summary>
    public bool CheckBestScore(int score)
    {
        int bestScore = PlayerPrefs.GetInt(BestScoreKey, 0);
        if (score > bestScore)
        {
            PlayerPrefs.SetInt(BestScoreKey, score);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Overwrites the balance, whereas SetCoin adds to it.
    /// </summary>
    public void UpdateCoins(int newCoins)
    {
        PlayerPrefs.SetInt(CoinsKey, newCoins);
    }

    public void SetCoin(int coins)
    {
        // A missing key starts from InitialCoins, as GetCoins does: with 10 initial coins,
        // SetCoin(5) stores 15.
        int c = PlayerPrefs.GetInt(CoinsKey, InitialCoins);
        c += coins;
        PlayerPrefs.SetInt(CoinsKey, c);
    }

    public int GetBestScore { get { return PlayerPrefs.GetInt(BestScoreKey, 0); } }
    public int GetPlayTime { get { return PlayerPrefs.GetInt(PlayTimesKey, 0); } }
    /// <summary>
    /// Before any coin has been written, this reports InitialCoins rather than zero.
    /// </summary>
    public int GetCoins { get { return PlayerPrefs.GetInt(CoinsKey, InitialCoins); } }
    public string CoinsKey
    {
        get
        {
            // UserName comes first, so each name has its own balance. The default gives
            // "None.belranix.coins.<product>".
            return string.Format("{0}.{1}.{2}", UserName, COINS_KEYS, Application.productName);
        }
    }

    public static bl_GameData Get
    {
        get
        {
            // If the asset is missing, the result stays null and each later call tries loading
            // again.
            if (m_GameData == null)
            {
                m_GameData = Resources.Load("GameData", typeof(bl_GameData)) as bl_GameData;
            }
            return m_GameData;
        }
    }

    public static int ShowInstructionCount = -1;
}
