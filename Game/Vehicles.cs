/*
 * Holds the vehicle prefabs that VehicleSelectionManager spawns, indexed the same way as its
 * buttons.
 */
using UnityEngine;

public class Vehicles : MonoBehaviour {
    public GameObject[] VehiclesPrefabs;
}
