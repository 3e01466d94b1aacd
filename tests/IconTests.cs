/*
 * Jobs 14 and 15: icons and sprite numbers, and IndexScrollControl.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class IconTests
{
    public IconTests()
    {
        EngineLoop.Reset();
    }

    /// <summary>
    /// Makes count blank sprites, each width by 64 pixels and named by its index, so a test can
    /// tell which sprite is shown from its name.
    /// </summary>
    private static Sprite[] Art(int count, int width = 48)
    {
        return Enumerable.Range(0, count).Select(i =>
        {
            Sprite s = Sprite.Create(new Texture2D(width, 64), new Rect(0, 0, width, 64), new Vector2(0.5f, 0.5f));
            s.name = i.ToString();
            return s;
        }).ToArray();
    }

    /// <summary>
    /// Adds the icon to an inactive object and sets its non-public IconsArray_ field, searching
    /// base types until the field is found. The object is activated only after the field is set.
    /// </summary>
    private static T Icon<T>(GameObject go, object icons) where T : Component
    {
        go.SetActive(false);
        T icon = go.AddComponent<T>();
        System.Type type = typeof(T);
        while (type.GetField("IconsArray_", BindingFlags.Instance | BindingFlags.NonPublic) == null) type = type.BaseType;
        type.GetField("IconsArray_", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(icon, icons);
        go.SetActive(true);
        return icon;
    }

    [Fact]
    public void EachIconKindShowsTheIconForIconNo()
    {
        Sprite[] art = Art(3);
        var sprite_go = new GameObject("sprite");
        var renderer = sprite_go.AddComponent<SpriteRenderer>();
        // SpriteIcon puts art[IconNo] on the object's SpriteRenderer.
        Icon<SpriteIcon>(sprite_go, art).IconNo = 2;
        Assert.Same(art[2], renderer.sprite);

        var objects = new[] { new GameObject("0"), new GameObject("1") };
        var objects_icon = Icon<GameObjectIcon>(new GameObject("objects"), objects);
        // GameObjectIcon starts with every object off, and each IconNo shows only that object, so
        // object 0 is off again once 1 is chosen.
        Assert.False(objects[0].activeSelf || objects[1].activeSelf);
        objects_icon.IconNo = 0;
        objects_icon.IconNo = 1;
        Assert.False(objects[0].activeSelf);
        Assert.True(objects[1].activeSelf);

        var number = Icon<NumberImage>(new GameObject("number"), Art(10));
        number.Number = 7;
        // 12 is outside the 10 digit sprites, so it is ignored and 7 stays shown.
        number.Number = 12;
        Assert.Equal(7, number.Number);
        Assert.Equal("7", number.Image.sprite.name);

        var card = Icon<CardImage>(new GameObject("card"), Art(55));
        card.Card = CardTableAccessor.ID.H_01;
        // H_01 maps to sprite 13, and ID.Num is ignored like an out-of-range number.
        card.Card = CardTableAccessor.ID.Num;
        Assert.Equal(CardTableAccessor.ID.H_01, card.Card);
        Assert.Equal("13", card.Image.sprite.name);

        var gogo = Icon<GoGoImage>(new GameObject("gogo"), Art(3));
        gogo.Icon = GoGoImage.E_GOGO.GOGO_WRONG;
        Assert.Equal("2", gogo.Image.sprite.name);
    }

    /// <summary>
    /// Builds a NumberString with count digit children (Digit0 to Digit{count-1}) that use 40-wide
    /// sprites, and sets its non-public align_ field while the object is inactive. One engine step
    /// then lets it lay the digits out.
    /// </summary>
    private static NumberString Digits(int count, SpriteString.Align align)
    {
        Sprite[] digits = Art(10, 40);
        var go = new GameObject("number");
        go.SetActive(false);
        for (int i = count - 1; i >= 0; --i) Icon<NumberImage>(go.CreateChild("Digit" + i), digits).GetComponent<Image>().sprite = digits[0];
        var number = go.AddComponent<NumberString>();
        typeof(SpriteString).GetField("align_", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(number, align);
        go.SetActive(true);
        EngineLoop.Step();
        return number;
    }

    /// <summary>
    /// Joins the sprite names of the active digits in name order, e.g. "305".
    /// </summary>
    private static string Shown(NumberString number)
    {
        return string.Concat(number.transform.Cast<Transform>().OrderBy(t => t.name)
            .Where(t => t.gameObject.activeSelf).Select(t => t.GetComponent<Image>().sprite.name));
    }

    [Fact]
    public void NumberStringLaysOneDigitPerObjectAlignedAndKeepsTheLastDigits()
    {
        NumberString left = Digits(4, SpriteString.Align.Left);
        left.Number = 305;
        Assert.Equal("305", Shown(left));
        Transform[] chars = left.transform.Cast<Transform>().OrderBy(t => t.name).ToArray();
        // Left aligned, 305 takes Digit0 to Digit2 at x 0, 48 and 96, with each digit 40 wide, and
        // Digit3 is hidden.
        Assert.Equal(new[] { 0f, 48f, 96f }, chars.Take(3).Select(t => t.localPosition.x));
        Assert.False(chars[3].gameObject.activeSelf);
        Assert.Equal(40f, ((RectTransform)chars[0]).sizeDelta.x);

        NumberString right = Digits(4, SpriteString.Align.Right);
        right.Number = 12;
        // With 12 right aligned, the first digit is at x -96, and centering moves it to -48.
        Assert.Equal(-96f, right.transform.Cast<Transform>().OrderBy(t => t.name).First().localPosition.x);
        right.align = SpriteString.Align.Center;
        Assert.Equal(-48f, right.transform.Cast<Transform>().OrderBy(t => t.name).First().localPosition.x);

        // 123456 needs six digits but only four exist, so the last four ("3456") are shown while
        // Number keeps the full value.
        right.Number = 123456;
        Assert.Equal("3456", Shown(right));
        Assert.Equal(123456, right.Number);
    }

    [Fact]
    public void TheScrollControlMovesItsCursorAndWindow()
    {
        var scroll = new IndexScrollControl();
        // 10 items with a window of 3. Cursor 5 puts the window start at 3 and the cursor at
        // window position 2.
        scroll.Init(10, 3);
        Assert.False(scroll.IsPrev);
        Assert.False(scroll.Prev());
        scroll.CursorIndex = 5;
        Assert.Equal(3, scroll.DispStartIndex);
        Assert.Equal(2, scroll.LocalCursorIndex);

        // Each page moves the cursor and the window by 3 (5 to 8, start 6). The next page stops at
        // the last item 9 with start 7, after which nothing moves forward.
        Assert.True(scroll.PageNext());
        Assert.Equal(8, scroll.CursorIndex);
        Assert.Equal(6, scroll.DispStartIndex);
        Assert.True(scroll.PageNext());
        Assert.Equal(9, scroll.CursorIndex);
        Assert.Equal(7, scroll.DispStartIndex);
        Assert.False(scroll.IsNext);
        Assert.False(scroll.PageNext());
        Assert.False(scroll.Next());

        // Paging back goes from cursor 9 to 6 and start 7 to 4. ScrollPrev then leaves both at 3,
        // and ScrollNext(2) moves both by 2, to start 5 and cursor 7.
        Assert.True(scroll.PagePrev());
        Assert.Equal(6, scroll.CursorIndex);
        Assert.Equal(4, scroll.DispStartIndex);
        Assert.True(scroll.ScrollPrev());
        Assert.Equal(3, scroll.CursorIndex);
        Assert.Equal(3, scroll.DispStartIndex);
        Assert.True(scroll.ScrollNext(2));
        Assert.Equal(5, scroll.DispStartIndex);
        Assert.Equal(7, scroll.CursorIndex);

        scroll.IsLoop = true;
        scroll.CursorIndex = 9;
        // With looping on, Next(2) from 9 wraps to 1 with start 0, and Prev(2) from 1 wraps back
        // to 9 with start 7.
        Assert.True(scroll.Next(2));
        Assert.Equal(1, scroll.CursorIndex);
        Assert.Equal(0, scroll.DispStartIndex);
        Assert.True(scroll.Prev(2));
        Assert.Equal(9, scroll.CursorIndex);
        Assert.Equal(7, scroll.DispStartIndex);
        Assert.True(scroll.IsPrev);

        var empty = new IndexScrollControl();
        // The control is never given Init. Setting its cursor must finish within 2 s and leaves it
        // at 0, and the wait makes a hang fail the test instead of stalling it.
        Assert.True(System.Threading.Tasks.Task.Run(() => empty.CursorIndex = 3).Wait(2000));
        Assert.Equal(0, empty.CursorIndex);
    }
}
