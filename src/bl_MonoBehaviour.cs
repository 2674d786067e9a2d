using UnityEngine;

/// <summary>
/// Base of the project's behaviours: the store, translate and game data assets from Resources.
/// </summary>
public class bl_MonoBehaviour : MonoBehaviour
{
    public bl_StoreData StoreData
    {
        get
        {
            return Resources.Load("StoreData", typeof(bl_StoreData)) as bl_StoreData;
        }
    }

    public bl_TranslateData TranslateData
    {
        get
        {
            return Resources.Load("TranslateData", typeof(bl_TranslateData)) as bl_TranslateData;
        }
    }

    public bl_GameData GameData
    {
        get
        {
            return bl_GameData.Get;
        }
    }
}
