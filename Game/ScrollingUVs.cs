/*
 * Scrolls one material's texture offset at a steady rate, caching the renderer in Start for
 * LateUpdate to use each frame.
 */
using UnityEngine;

public class ScrollingUVs : MonoBehaviour {

	public int materialIndex = 0;
	public Vector2 uvAnimationRate = new Vector2( 1.0f, 0.0f );
	public string textureName = "_MainTex";
	private Renderer r;

	Vector2 uvOffset = Vector2.zero;
	
	void Start () {
		r = GetComponent<Renderer>();
		
	}   
	
	void LateUpdate() {
		// Scaling by deltaTime makes the rate per second, so (1, 0) shifts one full texture width
		// each second.
		uvOffset += ( uvAnimationRate * Time.deltaTime );
		r.materials[ materialIndex ].SetTextureOffset( textureName, uvOffset );
	}

}
