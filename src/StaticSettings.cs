/*
 * Loads the skin settings asset from Resources on first access and caches it; a null result is
 * loaded again on the next access, and Init and Save do nothing.
 */
using UnityEngine;

public static class StaticSettings
{
    static NeduSkinSettings _skinSettings;

    public static NeduSkinSettings SkinSettings
    {
        get
        {
            if (_skinSettings == null)
            {
                _skinSettings = Resources.Load<NeduSkinSettings>("NeduSettings/NeduSkinSettings");
            }
            return _skinSettings;
        }
    }

    public static void Init()
    {
    }

    public static void Save()
    {
    }
}
