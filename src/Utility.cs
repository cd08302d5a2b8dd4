/*
 * Static helpers: a reflection-based component copier and a generator of well-spread colours.
 */
using UnityEngine;

public class Utility : MonoBehaviour
{
    static float seed = 0.0f;

    // Copies the values of one component to another
    public static T CopyComponent<T>(T original, GameObject destination) where T : Component
    {
        
        // The runtime type is used, so a subclass passed as a base T is added and copied as the
        // subclass; only public members are copied.
        System.Type type = original.GetType();
        T copy = destination.AddComponent(type) as T;

        // Copied fields can be restricted with BindingFlags
        System.Reflection.FieldInfo[] fields = type.GetFields();
        foreach (System.Reflection.FieldInfo field in fields)
        {
            if (field.IsStatic) continue;
            field.SetValue(copy, field.GetValue(original));
        }

        System.Reflection.PropertyInfo[] properties = type.GetProperties();
        foreach (System.Reflection.PropertyInfo property in properties)
        {   
            // Skipping name keeps the destination GameObject's name, since a Component's name
            // property writes to its GameObject.
            if (!property.CanRead || !property.CanWrite || property.Name == "name" || property.IsDefined(typeof(System.ObsoleteAttribute), true))
                continue;

            property.SetValue(copy, property.GetValue(original, null), null);
        }
        
        return copy;
    }

    public static Color RandomColour(float saturation = 0.5f, float value = 0.95f)
    {
        const float goldenRatio = 0.618034f;
        // Seed is shared by every call; stepping by 0.618 and wrapping gives hues 0.618, 0.236,
        // 0.854, 0.472, which stay far apart.
        seed += goldenRatio;
        seed %= 1f;

        return Color.HSVToRGB(seed, saturation, value);
    }
}
