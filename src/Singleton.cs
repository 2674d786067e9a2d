using UnityEngine;

/// <summary>
/// One instance per type; until something sets it, the scene's object is found.
/// </summary>
public class Singleton<T> : bl_MonoBehaviour where T : bl_MonoBehaviour
{
    private static T m_Instance;

    protected static T mInstance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType<T>();
            }
            return m_Instance;
        }
        set
        {
            m_Instance = value;
        }
    }
}
