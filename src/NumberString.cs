/*
 * Builds a number string from digit sprites. Number sets the text from an int, and each character
 * is drawn by a NumberImage sized to its sprite.
 */
using UnityEngine;

public class NumberString : SpriteString {
    /* プロパティ
	 */
    public int Number {
        get {
            return Text.ToInt();
        }
        set {
            Text = value.ToString();
        }
    }

    /// <summary>
    /// Any exception while setting the digit or resizing is logged and not rethrown.
    /// </summary>
    protected override void UpdateObject(GameObject spr, string c) {
        var spr_num = spr.GetComponent<NumberImage>();
        try {
            spr_num.Number = c.ToInt();
            var img = spr_num.Image;
            var spr_img = img.sprite;
            float w = spr_img.rect.width;
            float h = spr_img.rect.height;
            var rtrans = spr_num.GetComponent<RectTransform>();
            rtrans.sizeDelta = new Vector2(w, h);
        } catch(System.Exception e) {
            Debug.LogError(" -> error " + e);
        }
    }

    protected override float GetWidthObject() {
        return 48;
    }
}
