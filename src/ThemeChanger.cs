/*
 * Theme data types, plus a component that sets the first listed material's color to black at
 * Start. The component needs at least one entry in materials.
 */
using UnityEngine;

[System.Serializable]
public class MyTheme{
    public Color? color;
    public Texture texture;
}

[System.Serializable]
public class MyMaterial{
    public Material material;
    public MyTheme[] themes;
}

public class ThemeChanger : MonoBehaviour
{
    public MyMaterial[] materials;

    void Start ()
    {
            materials[0].material.color = Color.black;
    }
}
