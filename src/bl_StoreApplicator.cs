/*
 * Applies a category's in-use store product once at Start, and Type chooses whether it lands on a
 * renderer, a material or a sprite. It reads the bl_StoreData fetched in Awake and does nothing if
 * none was found.
 */
using UnityEngine;
using Belranix.Store;

public class bl_StoreApplicator : bl_MonoBehaviour
{
    public int Category = 0;
    public StoreItemsType Type = StoreItemsType.Material;

    public Renderer m_Render;
    public int MaterialID = 0;

    public Material m_Material;

    public SpriteRenderer m_Sprite;


    bl_StoreData _StoreData;

    void Awake()
    {
        _StoreData = StoreData;
    }

    void Start()
    {
        Apply();
    }

    void Apply()
    {
        if (_StoreData == null)
            return;

        switch (Type)
        {
            case StoreItemsType.Material:

                if (m_Render != null)
                {
                    Material mat = _StoreData.GetCategory(Category).ActualMaterial;
                    if (mat != null)
                    {
                        // Renderer.materials returns a copy of the array, so the slot is replaced
                        // in the copy and the whole array is assigned back; MaterialID must index
                        // an existing slot.
                        Material[] mm = m_Render.materials;
                        mm[MaterialID] = mat;
                        m_Render.materials = mm;
                    }
                    else
                    {
                        Debug.LogWarning("This store product has an empty material: " + Category);
                    }
                }
                break;
            case StoreItemsType.Textures:
                if (m_Material != null)
                {
                    // The texture and sprite cases assign even a null result, which clears the
                    // current one.
                    m_Material.mainTexture = _StoreData.GetCategory(Category).ActualTexture;
                }
                break;
            case StoreItemsType.Sprite:
                if (m_Sprite != null)
                {
                    m_Sprite.sprite = _StoreData.GetCategory(Category).ActualSprite;
                }
                break;
        }
    }
}
