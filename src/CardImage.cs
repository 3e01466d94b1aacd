/*
 * Shows a playing card as an icon, using icon number card ID minus one, so S_01 shows icon 0.
 */
using UnityEngine;
using uGUI;

[ExecuteInEditMode]
public class CardImage : uImageIcon {
	[SerializeField]
	protected CardTableAccessor.ID kind_;

	/* プロパティ
	*/
	public CardTableAccessor.ID Card {
		get {
			return kind_;
		}
		set {
            // Values outside S_01 up to Blue are ignored and the icon stays as it was.
            if(CardTableAccessor.ID.S_01 <= value && value < CardTableAccessor.ID.Num) {
                kind_ = value;
			    IconNo = (uint)kind_-1;
            }
		}
	}
	public UnityEngine.UI.Image Image {
		get {
			return base.Image;
		}
	}


	void Start () {
		Card = this.kind_;
	}
}
