/*
 * Shows the double-up select, right or wrong marker, using the enum value directly as the icon
 * number.
 */
using UnityEngine;
using uGUI;
using UnityEngine.UI;

[ExecuteInEditMode]
public class GoGoImage : uImageIcon {
    public enum E_GOGO {
        GOGO_SELECT,
        GOGO_RIGHT, GOGO_WRONG, 
    }

	[SerializeField]
    E_GOGO icon_;

	/* プロパティ
	*/
	public E_GOGO Icon {
		get {
			return icon_;
		}
		set {
			icon_ = value;
			IconNo = (uint)value;
		}
	}
	public UnityEngine.UI.Image Image {
		get {
			return base.Image;
		}
	}


	void Start () {
		Icon = this.icon_;
	}
}
