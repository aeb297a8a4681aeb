/*
 * Clones a component onto a GameObject by reflection. The extension adds a component of the same
 * runtime type, then copies writable properties and all fields declared directly on that type from
 * the source. Inherited members are not copied because of DeclaredOnly.
 */
using UnityEngine;
using System;
using System.Reflection;

public static class ComponentTools {

    public static void AddComponent(this GameObject go, Component toAdd) {
        go.AddComponent(toAdd.GetType()).GetCopyOf(toAdd);
    }

    public static void GetCopyOf(this Component comp, Component other) {
        Type type = comp.GetType();
        // When the runtime types differ, nothing is copied.
        if (type != other.GetType()) return; // type mis-match
        BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Default | BindingFlags.DeclaredOnly;
        PropertyInfo[] pinfos = type.GetProperties(flags);
        foreach (var pinfo in pinfos) {
            if (pinfo.CanWrite) {
                try {
                    pinfo.SetValue(comp, pinfo.GetValue(other, null), null);
                }
                catch {
                } // Properties that cannot be copied are skipped.
            }
        }
        FieldInfo[] finfos = type.GetFields(flags);
        foreach (var finfo in finfos) {
            // Field copies have no try/catch, unlike the property copies above.
            finfo.SetValue(comp, finfo.GetValue(other));
        }
    }
}
