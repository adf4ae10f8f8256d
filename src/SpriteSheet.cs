/*
 * Animates a sprite sheet by scaling the renderer's main texture to one tile, then on a timer
 * stepping the offset along each row, down the rows, and back to the first tile.
 */
using UnityEngine;

public class SpriteSheet : MonoBehaviour {

	// tile fields
	public int i_uTile = 1;
	public int i_vTile = 1;
	public int f_fps = 10;

	// private fields
	private int i_uIndex;
	private int i_vIndex;
	private Vector2 v_size;
	private Renderer r_myRenderer;

	void OnEnable () {
		v_size = new Vector2(1.0f/i_uTile, 1.0f/i_vTile);

		r_myRenderer = renderer;
		if (r_myRenderer == null) {
			enabled = false;
			return;
		}

		r_myRenderer.material.SetTextureScale ("_MainTex", v_size);
		i_uIndex = 0;
		i_vIndex = 0;

		InvokeRepeating ("Update_", 1.0f/f_fps, 1.0f/f_fps);
	}

	void Update_() {
		// V offsets count rows from the top: with i_vTile 4, v_size.y is 0.25, so row 0 gets 0.75
		// and row 3 gets 0.
		Vector2 v_uvOffset = new Vector2 (i_uIndex*v_size.x, 1.0f-v_size.y-(i_vIndex*v_size.y));
		r_myRenderer.material.SetTextureOffset ("_MainTex", v_uvOffset);
		i_uIndex ++;

		if (i_uIndex > i_uTile - 1) {
			i_uIndex = 0;
			i_vIndex ++;
			if (i_vIndex > i_vTile - 1) {	
				i_vIndex = 0;
			}
		}
	}

	void OnDisable() {
		CancelInvoke ("Update_");
	}
}
