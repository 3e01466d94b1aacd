/*
 * Swaps the sprite on this object's SpriteRenderer to the one stored for the icon number. An
 * out-of-range index or a null entry leaves the current sprite showing.
 */
using UnityEngine;

public class SpriteIcon : IconBase
{
	[SerializeField]
	private Sprite[] IconsArray_;

	private SpriteRenderer spriteRenderer_;

	protected override void UpdateIcon(uint no)
	{
		if (spriteRenderer_ != null && no < IconsArray_.Length)
		{
			Sprite spr = IconsArray_[no];

			if (spr != null)
			{
				spriteRenderer_.sprite = spr;
			}
		}
	}

	protected override void Awake()
	{
		spriteRenderer_ = GetComponent<SpriteRenderer>();	
		
		base.Awake();
	}
}
