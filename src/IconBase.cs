/*
 * Stores an icon number and calls UpdateIcon only when the number changes. UpdateIcon runs before
 * the new number is stored, so a subclass can still read the old one.
 */
using UnityEngine;

public abstract class IconBase : MonoBehaviour
{
	public virtual uint IconNo
	{
		get
		{
			return iconNo_;
		}
		set
		{
			if (value != iconNo_)
			{
				UpdateIcon(value);

				iconNo_ = value;
			}
		}
	}

	private uint iconNo_;

	protected abstract void UpdateIcon(uint no);

	protected virtual void Awake()
	{
		// No real index equals this sentinel, so the first assignment after Awake always triggers
		// an update.
		iconNo_ = uint.MaxValue;
	}
}
