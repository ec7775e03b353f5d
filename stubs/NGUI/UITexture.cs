/*
 * Stand-in for NGUI's UITexture: a widget showing one texture; the texture is kept, not drawn.
 */
using UnityEngine;

public class UITexture : UIWidget {
	public Texture mainTexture;
}
