/*
 * Static helpers for a Unity game: struct and string builders that reuse cached fields, index and
 * bit checks, packing two 16-bit values into an int, transform searches, prefab loading and
 * cloning, reparenting with reset transforms, and AnimationCurve text round-tripping. Methods are
 * independent apart from chains such as LoadInstantiate to LoadPrefab to Clone, and overloads that
 * forward to full-argument versions. The vectors and colours are structs, so callers receive
 * copies. The StringBuilder is one shared object, cleared on every GetStringBuilder or GetString
 * call.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System;
using System.Globalization;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine;

public class Util
{
    /// <summary>
    /// Each Get method overwrites this field and returns it by value, so values returned earlier
    /// are not changed by later calls.
    /// </summary>
    private static Vector2 _vec2 = Vector2.zero;
    private static Vector3 _vec3 = Vector3.zero;
    private static Vector4 _vec4 = Vector4.zero;
    private static Color _color = Color.black;
    private static Color32 _color32 = new Color32();
    private static StringBuilder _sb = new StringBuilder();

    //////////////////////////////////////////////////////////////////////////////////
    // static method
    //////////////////////////////////////////////////////////////////////////////////

    public static Vector2 GetVector2(float x, float y)
    {
        _vec2.x = x;
        _vec2.y = y;
        return _vec2;
    }
    public static Vector3 GetVector3(float x, float y, float z)
    {
        _vec3.x = x;
        _vec3.y = y;
        _vec3.z = z;
        return _vec3;
    }
    public static Vector4 GetVector4(float x, float y, float z, float w)
    {
        _vec4.x = x;
        _vec4.y = y;
        _vec4.z = z;
        _vec4.w = w;
        return _vec4;
    }
    public static Color GetColor(float r, float g, float b, float a)
    {
        _color.r = r;
        _color.g = g;
        _color.b = b;
        _color.a = a;
        return _color;
    }
    public static Color32 GetColor32(byte r, byte g, byte b, byte a)
    {
        _color32.r = r;
        _color32.g = g;
        _color32.b = b;
        _color32.a = a;
        return _color32;
    }
    public static StringBuilder GetStringBuilder()
    {
        if (_sb == null)
        {
            _sb = new StringBuilder();
        }
        // Setting Length to zero empties the builder while keeping its capacity.
        _sb.Length = 0;
        return _sb;
    }
    public static string GetString(params string[] args)
    {
        _sb = GetStringBuilder();
        foreach (var value in args)
        {
            _sb.Append(value);
        }
        // ToString produces an independent string, so the result survives later reuse of the
        // shared builder.
        return _sb.ToString();
    }
    /** OutOfRange */
    public static bool OutOfRange(int index, ICollection collection)
    { return collection == null || OutOfRange(index, collection.Count); }
    public static bool OutOfRange(int x, int y, ICollection collection)
    { return collection == null || OutOfRange(x * y + y, collection.Count); }
    /// <summary>
    /// Valid indices are 0 to count-1. With count 3, both -1 and 3 are out of range, and count 0
    /// makes every index out of range.
    /// </summary>
    public static bool OutOfRange(int index, int count)
    { return index < 0 || count <= index; }
    /** IsLast */
    public static bool IsLast(int index, ICollection collection)
    {
        // The collection must be non-null. Any index at or past Count-1 counts as last; with an
        // empty collection that includes -1 and 0.
        return index >= collection.Count - 1;
    }
    public static bool IsNullOrEmpty(ICollection collection)
    {
        return collection == null || collection.Count == 0;
    }
    /** IsInner */
    public static bool IsInner(int val, int min, int max)
    { return min <= val && val <= max; }
    /// <summary>
    /// Both bounds are inclusive, so IsInner(5, 0, 5) is true.
    /// </summary>
    public static bool IsInner(float val, float min, float max)
    { return min <= val && val <= max; }
    /** for Key: 2 Integer value */
    public static int GetLParam(int val)
    {
        // An arithmetic shift keeps the sign, so a negative packed value yields a negative upper
        // half.
        return (val >> 16);
    }
    public static int SetLParam(int param, int val)
    {
        // Keeps the low 16 bits of param and replaces the upper part with val.
        return GetParam(val, GetRParam(param));
    }
    public static int GetRParam(int val)
    {
        return (val & 0xffff);
    }
    public static int SetRParam(int param, int val)
    {
        // Keeps the upper part of param and replaces the low 16 bits with val.
        return GetParam(GetLParam(param), val);
    }
    public static int GetParam(int l, int r)
    {
        // Example: GetParam(3, 5) gives 3<<16 | 5 = 196613, from which GetLParam returns 3 and
        // GetRParam returns 5. r must lie in 0 to 65535, since wider or negative values set bits
        // that belong to the upper half.
        return (l << 16) | r;
    }

    public static bool IsPassTime(float startTime, float duration)
    {
        // The comparison is strict, so exactly `duration` seconds after startTime still returns
        // false.
        return Time.time - startTime > duration;
    }

    public static Vector3 GetXToZ(Vector3 pos)
    {
        // Projects onto the XZ plane by zeroing y.
        return GetVector3(pos.x, 0, pos.z);
    }

    public static void DestroyFields<T>(T inst)
    {
        DestroyFields<T>(inst, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
    }

    public static void DestroyFields<T>(T inst, BindingFlags flags)
    {
        // Fields are looked up on the compile-time type T, not on the runtime type of inst.
        Type type = typeof(T);
        if (type == null)
        {
            Debug.Log("type is null // Name : " + inst.ToString());
            return;
        }
        var fieldInfos = type.GetFields(flags);
        foreach (var field in fieldInfos)
        {
            field.SetValue(inst, null);
        }
    }

    public static Transform FindWithTag(Transform parent, string tag)
    {
        // Only direct children are checked: neither parent nor deeper descendants.
        foreach (Transform child in parent)
        {
            if (child.CompareTag(tag))
            {
                return child;
            }
        }
        return null;
    }

    public static Transform FindRecursiveWithTag(Transform parent, string tag)
    {
        // Depth-first, parent included, returning the first match in child order.
        if (parent.CompareTag(tag))
        {
            return parent;
        }

        foreach (Transform child in parent)
        {
            var grandChild = FindRecursiveWithTag(child, tag);
            if (grandChild != null)
            {
                return grandChild;
            }
        }
        return null;
    }

    public static T FindComponentInChildren<T>(GameObject go) where T : Component
    {
        // GetComponentsInChildren also searches go itself and, by default, only active objects, so
        // the first result found is returned.
        var instances = go.GetComponentsInChildren<T>();
        foreach (var inst in instances)
        {
            if (inst is T)
            {
                return inst;
            }
        }
        return null;
    }

    public static T FindComponent<T>(GameObject go, bool add = true) where T : Component
    {
        var instance = go.GetComponent<T>();
        // Unity's null check also treats destroyed components as null.
        if (instance == null && add)
        {
            // A component is added only when `add` is true; with `add` false the result may be
            // null.
            instance = go.AddComponent<T>();
        }
        return instance;
    }

    public static bool Find<T>(T target, T[] array) where T : Component
    {
        foreach (var t in array)
        {
            if (target == t)
            {
                return true;
            }
        }
        return false;
    }

    public static Transform FindRecursive(Transform parent, string name)
    {
        if (string.IsNullOrEmpty(name)) return null;

        // Transform.Find checks direct children, or a slash-separated path. Failing that, each
        // child's subtree is searched depth-first.
        Transform child = parent.Find(name);
        if (child != null)
        {
            return child;
        }

        foreach (Transform grandChild in parent)
        {
            child = FindRecursive(grandChild, name);
            if (child != null)
            {
                return child;
            }
        }
        return null;
    }

    public static Transform FindActiveDownward(Transform target, string name)
    {
        if (target == null) return null;
        // activeSelf tests only this object's own flag, so an inactive object and its whole
        // subtree are skipped.
        if (!target.gameObject.activeSelf) return null;
        if (string.Equals(target.name, name)) return target;

        foreach (Transform child in target)
        {
            Transform found = FindActiveDownward(child, name);
            if (found != null)
                return found;
        }
        return null;
    }

    public static Transform[] FindActiveDownwards(Transform target, string name)
    {
        if (target == null) return null;
        if (!target.gameObject.activeSelf) return null;
        List<Transform> foundLists = new List<Transform>();
        foreach (Transform child in target)
        {
            // The target itself is never tested, only descendants. A matching child is added
            // before recursion, so it is added even if it is inactive; its inactive subtree is
            // still skipped because the recursive call returns null.
            if (string.Equals(child.name, name)) foundLists.Add(child);
            Transform[] found = FindActiveDownwards(child, name);
            if (found != null) foundLists.AddRange(found);
        }
        return foundLists.ToArray();
    }

    public static Transform[] FindDownwards(Transform target, string name)
    {
        if (target == null) return null;

        List<Transform> foundLists = new List<Transform>();
        for (int i = 0; i < target.childCount; i++)
        {
            if (target.GetChild(i) == null) continue;
            // Only leaf transforms are tested, and the test is a substring match. A node with
            // children is searched but never added itself, so "Hand" with a child "Finger" is not
            // returned for "Hand".
            if (target.GetChild(i).childCount > 0)
            {
                foundLists.AddRange(FindDownwards(target.GetChild(i), name));
            }
            else
            {
                if (!target.GetChild(i).name.Contains(name)) continue;
                foundLists.Add(target.GetChild(i));
            }
        }
        return foundLists.ToArray();
    }

    public static bool HasLayer(int mask, int layer)
    {
        // The layer index (0 to 31) becomes a single bit. For example, HasLayer(0b1010, 3) tests
        // bit 8, which is set.
        return HasBit(mask, 1 << layer);
    }

    public static int AddLayer(int mask, int layer)
    {
        return AddBit(mask, 1 << layer);
    }

    public static bool HasBit(int mask, int bit)
    {
        return 0 != (mask & bit);
    }

    public static bool HasBitExact(int mask, int bit)
    {
        // HasBitExact needs every bit in `bit` to be set, while HasBit needs any. With mask 0b0110
        // and bit 0b0011, HasBit is true and HasBitExact is false.
        return bit == (mask & bit);
    }

    public static int AddBit(int mask, int bit)
    {
        return mask | bit;
    }

    public static int SubBit(int mask, int bit)
    {
        // Clears the given bits and leaves the rest of mask unchanged.
        return mask & ~bit;
    }

    public static int LayerToMask(int layer)
    {
        return 1 << layer;
    }

    public static int TagToMask(string tag)
    {
        int layer = LayerMask.NameToLayer(tag);
        // NameToLayer returns -1 for an unknown name, which gives the empty mask 0.
        if (layer < 0) return 0;
        return 1 << layer;
    }

    public static GameObject LoadPrefab(string fullName)
    {
        // The path is relative to a Resources folder, without extension. An asset that is not a
        // GameObject also gives null through `as`, and logs the same error.
        GameObject prefab = Resources.Load(fullName) as GameObject;
        if (prefab == null)
        {
            Debug.LogError("Resources.Load() is failed !! / fullName = " + fullName);
            return null;
        }
        return prefab;
    }

    public static Transform Clone(Transform prefab, Vector3 pos, Quaternion rot)
    {
        // The clone is placed at pos and rot in world space and has no parent.
        GameObject clone = GameObject.Instantiate(prefab.gameObject, pos, rot);
        if (clone == null)
        {
            Debug.LogError("Object.Instantiate() is failed !!");
            return null;
        }
        return clone.transform;
    }

    public static Transform Clone(Transform prefab)
    {
        return Clone(prefab, Vector3.zero, Quaternion.identity);
    }

    public static GameObject Clone(GameObject prefab)
    {
        // A null prefab returns null without logging, unlike the Transform overload.
        if (prefab == null) return null;
        GameObject clone = GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity);

        if (clone == null)
        {
            Debug.LogError("Object.Instantiate() is failed !!");
            return null;
        }

        return clone;
    }


    public static T Clone<T>(T t)
        where T : MonoBehaviour
    {
        // Instantiating a component copies its whole GameObject and returns the matching component
        // on the copy.
        T clone = GameObject.Instantiate(t);
        if (clone == null)
        {
            Debug.LogError("Object.Instantiate() is failed !!");
            return null;
        }
        return clone;
    }

    public static GameObject LoadInstantiate(string fullName)
    {
        if (string.IsNullOrEmpty(fullName))
        {
            Debug.LogError("fullName is invalid !!");
            return null;
        }
        GameObject go = LoadPrefab(fullName);
        if (go == null) return null;
        return Clone(go);
    }

    public static T LoadInstantiate<T>(string fullName)
        where T : MonoBehaviour
    {
        if (string.IsNullOrEmpty(fullName))
        {
            Debug.LogError("fullName is invalid !!");
            return null;
        }
        // Loading by component type finds that component on the prefab's root object.
        T go = Resources.Load<T>(fullName);
        if (go == null) return null;
        return Clone(go);
    }

    public static void SetLayerChildAll(GameObject go, int layer)
    {
        go.layer = layer;
        int cnt = go.transform.childCount;
        if (cnt <= 0) return;
        for (int i = cnt - 1; i >= 0; i--)
        {
            GameObject child = go.transform.GetChild(i).gameObject;
            SetLayerChildAll(child, layer);
            child.gameObject.layer = layer;
        }
    }

    public static void DestroyChildAll(Transform parentTrans)
    {
        int cnt = parentTrans.childCount;
        for (int i = cnt - 1; i >= 0; i--)
        {
            // Destroy takes effect at the end of the frame, so the destroyed children still exist
            // until then.
            GameObject.Destroy(parentTrans.GetChild(i).gameObject);
        }
    }

    public static void TransformIdentity(Transform parent, Transform trans)
    {
        Util.TransformIdentity(parent, trans, Vector3.zero, Quaternion.identity, Vector3.one);
    }

    public static void TransformIdentity(Transform parent, Transform trans, Vector3 position)
    {
        Util.TransformIdentity(parent, trans, position, Quaternion.identity, Vector3.one);
    }

    public static void TransformIdentity(Transform parent, Transform trans, Vector3 position, Quaternion rotate)
    {
        Util.TransformIdentity(parent, trans, position, rotate, Vector3.one);
    }

    public static void TransformIdentity(Transform parent, Transform trans, Vector3 position, Quaternion rotate, Vector3 scale)
    {
        // Position and rotation are set in world space after reparenting, while scale is local.
        trans.parent = parent;
        trans.position = position;
        trans.rotation = rotate;
        trans.localScale = scale;
    }

    public static void TransformIdentityLocal(Transform parent, Transform trans)
    {
        Util.TransformIdentityLocal(parent, trans, Vector3.zero, Quaternion.identity, Vector3.one);
    }

    public static void TransformIdentityLocal(Transform parent, Transform trans, Vector3 position)
    {
        Util.TransformIdentityLocal(parent, trans, position, Quaternion.identity, Vector3.one);
    }

    public static void TransformIdentityLocal(Transform parent, Transform trans, Vector3 position, Quaternion rotate)
    {
        Util.TransformIdentityLocal(parent, trans, position, rotate, Vector3.one);
    }

    public static void TransformIdentityLocal(Transform parent, Transform trans, Vector3 position, Quaternion rotate, Vector3 scale)
    {
        // SetParent keeps the world pose, but the local values that follow overwrite it, leaving
        // trans at `position` relative to parent.
        trans.SetParent(parent);
        trans.localPosition = position;
        trans.localRotation = rotate;
        trans.localScale = scale;
    }

    public static Texture2D CreateColorTexture(int width, int height, Color color)
    {
        // RGB24 has no alpha channel, so the alpha of `color` is dropped. The texture has no
        // mipmaps, and Clamp wrapping stops edges from repeating.
        Texture2D texture = new Texture2D(width, height, TextureFormat.RGB24, false);
        if (texture != null)
        {
            texture.wrapMode = TextureWrapMode.Clamp;
            for (var y = 0; y < texture.width; ++y)
            {
                for (var x = 0; x < texture.height; ++x)
                {
                    texture.SetPixel(y, x, color);
                }
            }
            // Apply uploads the SetPixel changes; until it runs they are not visible in rendering.
            texture.Apply();
            return texture;
        }
        return null;
    }

    public class Math
    {
        public static int MinusZero(int lhs, int rhs)
        {
            // Subtraction floored at zero: 3 minus 5 gives 0, and 5 minus 3 gives 2.
            return (lhs - rhs <= 0 ? 0 : lhs - rhs);
        }

        public static float MinusZero(float lhs, float rhs)
        {
            return (lhs - rhs <= 0f ? 0f : lhs - rhs);
        }

        public static int PlusMax(int lhs, int rhs, int max)
        {
            // Addition capped at max: 8 plus 5 with max 10 gives 10.
            return (lhs + rhs >= max ? max : lhs + rhs);
        }

        public static float PlusMax(float lhs, float rhs, float max)
        {
            return (lhs + rhs >= max ? max : lhs + rhs);
        }

        public static bool IsProbability(int probability)
        {
            if (probability <= 0) return false;
            // The integer Range excludes 100, so value is 0 to 99. A probability of 30 succeeds on
            // 30 of 100 outcomes, and 100 or more always succeeds.
            float value = UnityEngine.Random.Range(0, 100);
            return probability > value;
        }

        public static bool IsProbability(float probability)
        {
            if (probability <= 0) return false;
            // The float Range includes both ends, so even probability 100 fails when the roll is
            // exactly 100.0.
            float value = UnityEngine.Random.Range(0.0f, 100.0f);
            return probability > value;
        }
    }

    public static System.TimeSpan GetTimeSpan(int seconds)
    {
        int hour = seconds / (60 * 60);
        int min = (seconds - (hour * 60 * 60)) / 60;
        // Example: 3725 seconds gives hour 1, min 2, sec 5.
        int sec = seconds - (hour * 60 * 60) - (min * 60);

        return new System.TimeSpan(hour, min, sec);
    }

    /// <summary>
    /// Format is \"pre/post/time,value,in,out,mode/...\" with one slash field for each key; numbers
    /// use the invariant culture, so a decimal comma never splits a field.
    /// </summary>
    public static string AnimationCurveToString(AnimationCurve _curve)
    {
        // Wrap modes are written as their integer values in the first two slash fields.
        string str = ((int)_curve.preWrapMode).ToString() + "/" + ((int)_curve.postWrapMode).ToString();
        foreach (var res in _curve.keys)
        {
            // A two-key curve would read like "0/0/0,0,0,0,0/1,1,0,0,0".
            str += "/" + res.time.ToString(CultureInfo.InvariantCulture) + "," + res.value.ToString(CultureInfo.InvariantCulture) + "," + res.inTangent.ToString(CultureInfo.InvariantCulture) + "," + res.outTangent.ToString(CultureInfo.InvariantCulture) + "," + res.tangentMode;
        }
        return str;
    }

    public static AnimationCurve StringToAnimationCurve(string _str)
    {
        AnimationCurve curve = new AnimationCurve();
        // Null or empty input returns an empty curve with default wrap modes.
        if (string.IsNullOrEmpty(_str)) return curve;
        string[] values = _str.Split('/');
        for (int i = 0; i < values.Length; ++i)
        {
            if (i == 0)
            {
                // Convert.ToInt32 throws FormatException if a wrap-mode field is not an integer.
                curve.preWrapMode = (WrapMode)Convert.ToInt32(values[i]);
            }
            else if (i == 1)
            {
                curve.postWrapMode = (WrapMode)Convert.ToInt32(values[i]);
            }
            else
            {
                var keys = values[i].Split(',');
                // Fields with fewer than five comma parts are skipped, such as an empty field
                // produced by a trailing slash.
                if (keys.Length < 5)
                {
                    continue;
                }
                Keyframe key = new Keyframe();
                key.time = (float)Convert.ToDouble(keys[0], CultureInfo.InvariantCulture);
                key.value = (float)Convert.ToDouble(keys[1], CultureInfo.InvariantCulture);
                key.inTangent = (float)Convert.ToDouble(keys[2], CultureInfo.InvariantCulture);
                key.outTangent = (float)Convert.ToDouble(keys[3], CultureInfo.InvariantCulture);
                key.tangentMode = Convert.ToInt32(keys[4]);
                // AddKey inserts the key in time order and does not add a key whose time is
                // already present.
                curve.AddKey(key);
            }
        }
        return curve;
    }
}
