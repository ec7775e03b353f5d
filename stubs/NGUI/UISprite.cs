/*
 * Stand-in for NGUI's UISprite: an atlas sprite widget; the sprite name is kept, not drawn.
 */

public class UISprite : UIWidget {
	public string spriteName;
}
