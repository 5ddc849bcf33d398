/*
 * Holds prefabs, sprites and colours in the scene, reached through a static Instance. The first
 * component to run Start sets it, and later copies leave it unchanged.
 */
using UnityEngine;

public class PrefabManager : MonoBehaviour
{
    public Sprite CheckPoint;
    public GameObject RingPrefab;
    public GameObject MissionPinPrefab;
    public GameObject DropCrate;
    public Color[] IconColors;
    public Sprite[] Sprites;

    static PrefabManager inst;

    public static PrefabManager Instance
    {
        get { return inst; }
    }

    public void Start()
    {
        if(inst == null)
        {
            inst = this;
        }
    }

    /// <summary>
    /// Radar indexes Sprites by the MissionType value and IconColors by 0 to 4; neither method
    /// checks the index.
    /// </summary>
    public Sprite GetIcon(int index)
    {
        return Sprites[index];
    }

    public Color GetColor(int index)
    {
        return IconColors[index];
    }
}
