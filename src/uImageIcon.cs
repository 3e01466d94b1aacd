/*
 * Swaps the sprite of the required UI Image to the one stored for the icon number. Out-of-range
 * indexes and null entries are ignored.
 */
using UnityEngine;
using UnityEngine.UI;

namespace uGUI
{
[RequireComponent(typeof(Image))]
public class uImageIcon : IconBase
{
	[SerializeField]
	private Sprite[] IconsArray_;

	private Image uImage_;	

	protected Image Image
	{
		get
		{		
			// The Image is fetched on demand, so it is available even when read before Awake.
			if (uImage_ == null)
			{
				SetupImage();
			}

			return uImage_;
		}
	}

	protected override void UpdateIcon(uint no)
	{
		// This reads the cached field, so a change made before Awake or before the first Image
		// read has no effect.
		if (uImage_ != null && no < IconsArray_.Length)
		{
			Sprite spr = IconsArray_[no];

			if (spr != null)
			{	
				uImage_.sprite = spr;
			}
		}
	}

	private void SetupImage()
	{
		uImage_ = GetComponent<Image>();	
	}

	protected override void Awake()
	{
		SetupImage();

		base.Awake();
	}
}
}
