/*
 * Shows one decimal digit as an icon; values outside 0 to 9 are ignored and the old digit stays.
 */
using UnityEngine;
using uGUI;

[ExecuteInEditMode]
public class NumberImage : uImageIcon {
	[SerializeField]
	protected int number_;

	/* プロパティ
	*/
	public int Number {
		get {
			return number_;
		}
		set {
			if(0 <= value && value < 10) {
				number_ = value;
				IconNo = (uint)value;
			}
		}
	}
	public UnityEngine.UI.Image Image {
		get {
			return base.Image;
		}
	}


	void Start () {
		Number = this.number_;
	}
}
