/*
 * Draws a string using one child object per character, where a subclass updates each child for its
 * character and the children are laid out side by side by width. It runs in edit mode, and Update
 * compares the serialized text and alignment with what was last shown. As a result, edits made in
 * the inspector are applied without any call.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public abstract class SpriteString : MonoBehaviour
{	
	public enum Align 
	{
		Left,
		Center,
		Right,
	}

	[SerializeField]
	private List<GameObject> chars_ = new List<GameObject>();

	/// <summary>フォント文字</summary>
	[SerializeField]
	private string text_ = string.Empty;

	/// <summary>整列</summary>
	[SerializeField]
	private Align align_;

	/// <summary>整列</summary>
	private Align dispAlign_;

	/// <summary>表示用文字</summary>
	private string dispText_ = string.Empty;

	protected abstract void UpdateObject(GameObject spr, string c);

	protected abstract float GetWidthObject();

	/// <summary>初期化</summary>
	protected virtual void Awake()
	{
		// 必要が子オブジェクトを探す
		if (chars_.Count == 0)
		{
			foreach (Transform t in transform)
			{
				chars_.Add(t.gameObject);
			}
		}

		// Slots are ordered by comparing their names as strings, so the names must sort in display
		// order; for example, "10" sorts before "2".
		chars_.Sort
		(
			(x,y) => x.name.CompareTo(y.name)
		);
	}

	/// <summary>スタート</summary>
	protected virtual void Start()
	{
		changeString(text_);
	}

	/// <summary>更新</summary>
	protected virtual void Update()
	{
		if (dispText_ != text_)
		{
			Text = text_;
		}

		if (dispAlign_ != align_)
		{
			align = align_;
		}
	}

	public string Text 
	{
		get
		{
			return text_;
		}
		set 
		{
			changeString(value);
		}
	}

	public Align align
	{
		get
		{
			return align_;
		}
		set
		{
			changeAlign(value);
			dispAlign_ = align_;
		}
	}

	/// <summary>変更文字</summary>
	/// <param name="str">変更する文字列</param>
	private void changeString(string str)
	{
		text_ = str;
		int charsCount = chars_.Count;

		
		int num;
		string newstr;
		
		// Text longer than the slot count keeps its last characters, so four slots given "123456"
		// show "3456".
		if (charsCount < str.Length)
		{
			num = charsCount;
			newstr = str.Substring(str.Length - charsCount, charsCount);
		}
		else
		{
			num = str.Length;
			newstr = str;
		}

		// 文字を設定
		for (int i = 0; i < num; ++i)
		{
			string s = newstr.Substring(i, 1);
			GameObject sprite = chars_[i];

			sprite.SetActive(true);

			UpdateObject(sprite, s);
		}

		// 未使用分は消す
		for (int i = num; i < charsCount; ++i)
		{
			// Slots beyond the text's length are hidden so stale characters do not remain on
			// screen.
			chars_[i].SetActive(false);
		}

		// 表示文の更新
		dispText_ = text_;

		// 整列を更新
		changeAlign(align_);
	}

	/// <summary>整列を変更する</summary>
	/// <param name="align">整列</param>
	private void changeAlign(Align align)
	{
		align_ = align;

		// チェック
		if (chars_.Count > 0)
		{
			float width = GetWidthObject();

		
			float posx;

			int len;
			// Only the slots that actually show characters are placed.
			if (chars_.Count > dispText_.Length)
			{
				len = dispText_.Length;
			}
			else
			{
				len = chars_.Count;
			}

			switch (align)
			{
				// With a width of 10 and three characters, Right places them at -30, -20 and -10,
				// Center at -15, -5 and 5, and Left at 0, 10 and 20.
				case Align.Right: posx = -width * len; break;
				case Align.Center: posx = -width / 2.0f * len; break;
				case Align.Left:  posx = 0.0f; break;
				default: posx = 0.0f; break;
			}

			for (int i = 0; i < len; ++i)
			{
				chars_[i].transform.localPosition = new Vector3
				(
					posx + width * i, 0.0f, 0.0f
				);
			}
		}
	}
}
