using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Job tests whose props are built into the compound and used as the player uses them.</summary>
public abstract class PropTest : GameTest
{
    static GameObject toast;

    protected static void StartWith(Action props)
    {
        Host.RegisterScene("compound", () =>
        {
            Scenes.Compound();
            toast = Scenes.ToastPrefab();
            props();
        });
        StartNewGame();
    }

    protected static Transform Point(float x, float y, float z, Transform parent = null)
    {
        Transform t = Scenes.Make("Point", parent).transform;
        t.position = new Vector3(x, y, z);
        return t;
    }

    /// <summary>At (x, 1.6, z), with a box collider, a renderer, a toast and a silent 1 s sound.</summary>
    protected static GameObject Prop(float x, float z = 3f, Transform parent = null)
    {
        GameObject go = Point(x, 1.6f, z, parent).gameObject;
        go.AddComponent<BoxCollider>();
        Mesh(go);
        go.AddComponent<Toast>().toastUI = toast;
        Sound(go);
        return go;
    }

    protected static void Sound(GameObject go)
    {
        AudioSource a = go.AddComponent<AudioSource>();
        a.playOnAwake = false;
        a.clip = Scenes.Clip("sound", 1f);
    }

    protected static Light Lamp(GameObject parent, bool on = true)
    {
        Light l = Scenes.Make("Light", parent?.transform).AddComponent<Light>();
        l.enabled = on;
        return l;
    }

    protected static T Add<T>(GameObject go, params object[] fields) where T : Component => (T)Add(go, typeof(T), fields);

    /// <summary>Adds the component filled as the inspector does: strings empty, then the fields given.</summary>
    protected static Component Add(GameObject go, Type type, params object[] fields)
    {
        const BindingFlags any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        Component c = go.AddComponent(type);
        foreach (FieldInfo f in type.GetFields(any))
            if (f.FieldType == typeof(string) && f.GetValue(c) == null)
                f.SetValue(c, "");
        for (int i = 0; i < fields.Length; i += 2)
            type.GetField((string)fields[i], any).SetValue(c, fields[i + 1]);
        return c;
    }

    protected static string S(string id) => gc.strings.GetString(id);

    protected static string Subtitle => GameObject.Find("UI Canvas/Subtitles").GetComponent<Text>().text;

    protected static void Give(params string[] items)
    {
        foreach (string item in items)
            gc.pc.inventory.AddToInventory(new InventoryItem(item, item, true, false, null));
    }

    /// <summary>Stands the player 1.5 in front of the target, looking at it, for a frame.</summary>
    protected static void Look(Component target)
    {
        gc.pc.transform.position = target.transform.position + new Vector3(0f, -0.6f, -1.5f);
        gc.pc.transform.rotation = gc.pc.playerCamera.transform.localRotation = Quaternion.identity;
        Frame();
    }

    /// <summary>Looks at the target and interacts; returns the toast shown, dismissed.</summary>
    protected static string Ask(Component target)
    {
        Look(target);
        Press("Interact");
        return Dismiss();
    }

    /// <summary>Interacts, selects the item in the inventory that opens and hands it over.</summary>
    protected static string Use(Component target, string item)
    {
        Look(target);
        Press("Interact");
        PlayerInventory inv = gc.pc.inventory;
        int i = inv.inventory.FindIndex(x => x.name == item);
        for (int n = 0; n < 9 && inv.ui.currentlySelectedSlot != i; n++)
            Press(inv.ui.currentlySelectedSlot > i ? "Previous Inventory Item" : "Next Inventory Item");
        Press("Interact");
        return Dismiss();
    }

    protected static string Dismiss()
    {
        UIToast open = Find<UIToast>();
        if (open == null)
            return null;
        string text = open.GetComponentInChildren<Text>().text;
        Press("Interact");
        return text;
    }
}
