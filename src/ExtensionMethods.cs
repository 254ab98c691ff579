/*
 * Lazily fills a null component reference by instantiating a prefab from Resources.
 */
using UnityEngine;

public static class ExtensionMethods
{
    public static T CreateInstanceLoadPrefab<T>(this T t, string _fullName)
        where T : MonoBehaviour
    {
        if (t == null)
        {
            t = Util.LoadInstantiate<T>(_fullName);
        }
        return t;
    }
}
