/*
 * Radar blip data: the world point it tracks and its removal id.
 */
using UnityEngine;

public class Blip : MonoBehaviour {

    public Vector3 WorldPosition;
    public int MarkID = -1;
}
