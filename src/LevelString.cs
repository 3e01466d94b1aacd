/*
 * A number string with an object width of 43 instead of 48.
 */
using UnityEngine;

public class LevelString : NumberString {

	protected override float GetWidthObject() {
        return 43;
	}
}
