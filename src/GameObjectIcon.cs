/*
 * Shows one child object per icon number. Changing IconNo hides the object for the old number and
 * shows the one for the new number, and Awake hides them all first.
 */
using UnityEngine;

public class GameObjectIcon : IconBase
{
	[SerializeField]
	private GameObject[] IconsArray_;

	protected override void UpdateIcon(uint no)
	{
		// On the first change IconNo is still uint.MaxValue, which SetObjectActive ignores because
		// it is out of range.
		SetObjectActive(IconNo, false);

		SetObjectActive(no, true);
	}

	protected virtual void SetObjectActive(uint idx, bool bActive)
	{
		if (idx < IconsArray_.Length)
		{
			GameObject obj = IconsArray_[idx];
			if (obj != null)
			{
				obj.SetActive(bActive);
			}
		}
	}

	protected override void Awake()
	{
		for (int i = 0; i < IconsArray_.Length; ++i)
		{
			if (IconsArray_[i] != null)
			{
				IconsArray_[i].SetActive(false);
			}
		}

		base.Awake();
	}
}
