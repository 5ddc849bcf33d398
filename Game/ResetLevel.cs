/*
 * Reloads the currently loaded scene whenever Reset is called.
 */
using UnityEngine;

public class ResetLevel : MonoBehaviour {

	public void Reset(){
		Application.LoadLevel(Application.loadedLevel);
	}
}
