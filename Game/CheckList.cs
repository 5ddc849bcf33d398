/*
 * Serializable wrapper holding an array of boolean flags.
 */
using UnityEngine;

[System.Serializable]
public class CheckList
{
    public bool[] data;

	/// <summary>
	/// Leaves data unassigned when constructed directly.
	/// </summary>
	public CheckList(){}
}
