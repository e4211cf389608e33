/*
 * On start, stretches this object's sprite to fill the main orthographic camera's view. Scale is
 * reset to one so the sprite bounds give its unscaled size. The visible world height is twice
 * orthographicSize, and the width follows the screen aspect.
 */
using UnityEngine;

public class sprite_rescale : MonoBehaviour
{
	private void Start ()
	{
		ResizeSpriteToScreen( gameObject, Camera.main, 1, 1 );
	}
	
	private void ResizeSpriteToScreen( GameObject theSprite, Camera theCamera, int fitToScreenWidth, int fitToScreenHeight )
	{
		SpriteRenderer sRenderer = theSprite.GetComponent<SpriteRenderer>();
		theSprite.transform.localScale = new Vector3( 1, 1, 1);
		float width = sRenderer.sprite.bounds.size.x;
		float height = sRenderer.sprite.bounds.size.y;
		float worldScreenHeight = ( float )( theCamera.orthographicSize * 2.0 );
		// Example: orthographicSize 5 on a 1920 by 1080 screen gives 10 by about 17.8 world units.
		float worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;
		
		if ( fitToScreenWidth != 0 )
		{
			// A divisor of 1 fills the whole width, and 2 would fill half of it.
			Vector2 v1 = new Vector2( worldScreenWidth / width / fitToScreenWidth,
							   		  theSprite.transform.localScale.y );
			theSprite.transform.localScale = v1;
		}
		if ( fitToScreenHeight != 0 )
		{
			Vector2 v1 = new Vector2( theSprite.transform.localScale.x,
							   		  worldScreenHeight / height / fitToScreenHeight );
			theSprite.transform.localScale = v1;
		}
	}
}
