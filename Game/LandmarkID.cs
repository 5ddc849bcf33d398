/*
 * Hands out increasing integer IDs, starting at 0, one per read.
 */
using UnityEngine;

public class LandmarkID
{
    static int id = 0;

    public static int Next
    {
        get
        {
            return id++;
        }
    }
}
