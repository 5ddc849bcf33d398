/*
 * Component attaching an integer ID to its GameObject.
 */
using UnityEngine;

public class ObjectiveID : MonoBehaviour {
	
	/// <summary>
	/// Editable in the Inspector; starts at -1.
	/// </summary>
	public int ID = -1;
}
