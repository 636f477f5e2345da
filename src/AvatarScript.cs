/*
 * Shows a texture on an Image, or a default sprite when none is given, and sizes the image to the
 * picture's aspect. The components are looked up on first use.
 */
using UnityEngine;
using UnityEngine.UI;

public class AvatarScript : MonoBehaviour
{

	public Sprite defaultSprite;


	private AspectRatioFitter thisAspectRatio;
	private RectTransform thisRectTransform;

	private Image image;


	private bool inited = false;

	void Start ()
	{


	}

	public void Init ()
	{


		if (!inited) {

			thisAspectRatio = GetComponent<AspectRatioFitter> ();
			thisRectTransform = (RectTransform)transform;          
         
			image = GetComponent<Image> ();
			
			inited = true;
		}
	}

	public void ChangeTexture (Texture2D tex)
	{
		Init ();
		if (tex != null) {
			image.sprite = Sprite.Create (tex, new Rect (0, 0, tex.width, tex.height), new Vector2 (.5f, .5f));
		} else {
			image.sprite = defaultSprite;
		} 
		// Width over height of the chosen sprite; a 200 by 100 picture gives 2, so the height
		// follows the width at half its value.
		thisAspectRatio.aspectRatio = image.sprite.bounds.size.x / image.sprite.bounds.size.y;
        thisAspectRatio.aspectMode = AspectRatioFitter.AspectMode.WidthControlsHeight;
	}


}
