/*
 * Jobs 10 and 11: value utilities and the service holders.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class ValueTests
{
    [Fact]
    public void HashesComeBackAsLowercaseHex()
    {
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", MiscUtil.Md5Sum("abc"));
        Assert.Equal("ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad", MiscUtil.Sha256Sum("abc"));
        // Each byte of the string is written as two hex digits, with dashes between bytes.
        Assert.Equal("41-42", HashUtil.ChangeByteData("AB"));
    }

    [Fact]
    public void CastUtilConvertsAndTryCastDoesNot()
    {
        long l;
        // TryCast gives false for a boxed int asked as long, and leaves the out value at 0.
        Assert.False(((object)5).TryCast(out l));
        Assert.Equal(0L, l);
        Assert.Equal(255, CastUtil.GetIntN("ff", 16));
        Assert.Equal(12, CastUtil.GetInt("12"));
        Assert.Equal("7", CastUtil.GetString(7));
        Assert.True(CastUtil.GetBool("True"));
        // A boxed int can't be unboxed straight to long, so Get<long> throws InvalidCastException.
        Assert.Throws<System.InvalidCastException>(() => CastUtil.Get<long>(5));
    }

    [Fact]
    public void TimesAreSecondsFromTheEpoch()
    {
        // Times count seconds from the 1970 epoch: one minute after it is 60.
        Assert.Equal(60, MiscUtil.CalcLocalTime("1970/01/01 00:01:00"));
        Assert.Equal("1970/01/01 00:01:00", CastUtil.CalcSecondToTime(60));
        // The local form adds nine hours to the same 60 seconds.
        Assert.Equal("1970/01/01 09:01:00", CastUtil.CalcSecondToLocalTime(60));
        Assert.Equal(1970, MiscUtil.EPOCH.Year);
        Assert.Equal("+0900", CastUtil.GetTimeZoneToOffset("JST"));
        // An unknown zone name gives the offset "-0000".
        Assert.Equal("-0000", CastUtil.GetTimeZoneToOffset("nowhere"));
        Assert.Equal(DateTimeUtil.TimeFormat_g, CastUtil.TimeFormat);
    }

    [Fact]
    public void StringsConvertWithTheirDefaultsAndStream()
    {
        using (var log = new LogCapture())
        {
            Assert.Equal(12, "12".ToInt());
            Assert.Equal(3, "x".ToInt(3));
            Assert.Equal(1.5f, "1.5".ToFloat());
            Assert.Equal(0f, "x".ToFloat());
            // Both failed conversions of "x" warn, one each; ToInt returns the given 3 and ToFloat
            // returns 0.
            Assert.Equal(2, log.Count(LogType.Warning));
        }
        Assert.Equal("text", new StreamReader("text".ToStream()).ReadToEnd());
    }

    [Fact]
    public void ExtensionListReadsAndTakesWithinItsEnds()
    {
        var list = new List<int> { 1, 2, 3 };
        Assert.Equal(3, list.GetValue(2));
        // Indexes outside 0 to Count-1 give the type's default, 0 for int, and don't throw.
        Assert.Equal(0, list.GetValue(3));
        Assert.Equal(0, list.GetValue(-1));
        // Extract at a missing index returns 0 and leaves the list as it was; at index 1 it
        // removes and returns the 2, leaving [1,3].
        Assert.Equal(0, list.Extract(5));
        Assert.Equal(2, list.Extract(1));
        // Unshift puts 0 at the front and Shift takes it off again, so the list ends as [1,3].
        list.Unshift(0);
        Assert.Equal(0, ExtensionList.First(list));
        Assert.Equal(0, list.Shift());
        Assert.Equal(new[] { 1, 3 }, list);
        // Shift on an empty list gives 0.
        Assert.Equal(0, new List<int>().Shift());
    }

    private class Plain
    {
    }

    private class Service : MonoBehaviour
    {
    }

    [Fact]
    public void SingletonKeepsOneInstanceUntilCleared()
    {
        // Clear first so that an instance left by another test doesn't count.
        Singleton<Plain>.clear();
        Assert.False(Singleton<Plain>.Valid);
        Plain first = Singleton<Plain>.Instance;
        Assert.Same(first, Singleton<Plain>.Instance);
        var given = new Plain();
        using (var log = new LogCapture())
        {
            // Replacing an instance that already exists logs one warning but still takes the given
            // object.
            Singleton<Plain>.set(given);
            Assert.Equal(1, log.Count(LogType.Warning));
        }
        Assert.Same(given, Singleton<Plain>.Instance);
        Singleton<Plain>.clear();
        // After clear, the next Instance call makes a new object.
        Assert.NotSame(given, Singleton<Plain>.Instance);
    }

    [Fact]
    public void DaemonLocatorKeepsOneComponentPerTypeUnderTheRoot()
    {
        EngineLoop.Reset();
        DaemonLocator<Service>.Clear();
        DaemonLocator<DaemonLocatorRoot>.Clear();

        // Instance makes a GameObject named after the type and puts it under the root locator's
        // object.
        Service canvas = DaemonLocator<Service>.Instance;
        Assert.True(DaemonLocator<Service>.Valid);
        Assert.Same(canvas, DaemonLocator<Service>.Instance);
        Assert.Equal("Service", canvas.name);
        Assert.Same(DaemonLocator<DaemonLocatorRoot>.Instance.transform, canvas.transform.parent);

        DaemonLocator<Service>.Clear();
        // Clear destroys the object, which only happens at the end of the frame, so the step is
        // needed before it compares equal to null.
        EngineLoop.Step();
        Assert.True(canvas == null);
        Assert.False(DaemonLocator<Service>.Valid);
        Assert.NotSame(canvas, DaemonLocator<Service>.Instance);
    }
}
