/*
 * The deck, the hands and the double-up compare (jobs 3 and 4), with cards from the card table as
 * CardControl and CardTableAccessor hand them out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class CardTests
{
    /// <summary>
    /// Turns a name such as "S_05" into a CardTableAccessor.ID and builds the card from that table
    /// row, so these tests use the same data the game deals; a name not in the enum makes
    /// Enum.Parse throw.
    /// </summary>
    private static Card Make(string id)
    {
        var cid = (CardTableAccessor.ID)Enum.Parse(typeof(CardTableAccessor.ID), id);
        return new Card(Singleton<CardTableAccessor>.Instance.GetData(cid));
    }

    /// <summary>
    /// Splits the hand on single spaces, feeds each card to a new YakuChecker and returns the
    /// matched yaku row's Id, or 0 when CheckYaku finds no row, which is what the no-win cases
    /// assert.
    /// </summary>
    private static int Yaku(string hand)
    {
        var checker = new YakuChecker();
        foreach (var id in hand.Split(' ')) checker.AddCard(Make(id));
        YakuTableAccessor.Data data = checker.CheckYaku().Data;
        return data == null ? 0 : data.Id;
    }

    [Fact]
    public void TheDeckHolds53CardsThatShuffleAndDrawHandOutOnce()
    {
        // Both singletons are cleared so that CardControl is built anew inside the log capture
        // below and the card table is read again with it.
        Singleton<CardTableAccessor>.clear();
        Singleton<CardControl>.clear();
        var errors = 0;
        // Only errors logged while the first Instance is being built are counted, because the
        // handler is removed right after.
        Application.LogCallback count = (c, s, t) => { if (t == LogType.Error) errors++; };
        Application.logMessageReceived += count;
        var control = Singleton<CardControl>.Instance;
        Application.logMessageReceived -= count;

        control.Shuffle();
        var drawn = new List<Card>();
        while (control.IsDraw) drawn.Add(control.Draw());

        Assert.Equal(0, errors);
        // 53 is the 52 suit cards plus one joker, and the distinct-Id and single-J00 checks show
        // that no card comes out twice.
        Assert.Equal(53, drawn.Count);
        Assert.Equal(53, drawn.Select(c => c.Id).Distinct().Count());
        Assert.Single(drawn, c => c.Rank == CardTableAccessor.E_RANK.J00);
        // A draw from an empty deck gives null rather than throwing.
        Assert.Null(control.Draw());
        // Hand slots start as the undefined card, and ChangeHandCard with UndefineCard puts a
        // filled slot back to that state.
        Assert.Equal(TableAccessor.LineData.UnDefineCode, (int)control.HandCard(0).Id);
        control.AddHandCard(drawn[0]);
        control.ChangeHandCard(0, CardControl.UndefineCard);
        Assert.Equal(TableAccessor.LineData.UnDefineCode, (int)control.HandCard(0).Id);
    }

    /// <summary>
    /// Rows cover the joker filling in for a missing card, with J_00 and four fives making
    /// FIVE_CARD and J_00 with two pairs making FULL_HOUSE. The ace counts both low (A 2 3 4 5) and
    /// high (10 J Q K A), and a pair wins as HIGHT_PAIR only from jacks up or with aces.
    /// </summary>
    [Theory]
    [InlineData("S_10 S_11 S_12 S_13 S_01", YakuTableAccessor.E_YAKU.ROYAL_STRAIGHT_FLUSH)]
    [InlineData("S_05 H_05 D_05 C_05 J_00", YakuTableAccessor.E_YAKU.FIVE_CARD)]
    [InlineData("H_05 H_06 H_07 H_08 H_09", YakuTableAccessor.E_YAKU.STRAIGHT_FLUSH)]
    [InlineData("S_09 H_09 D_09 C_09 S_02", YakuTableAccessor.E_YAKU.FOUR_CARD)]
    [InlineData("S_03 H_03 D_03 C_07 S_07", YakuTableAccessor.E_YAKU.FULL_HOUSE)]
    [InlineData("D_02 D_05 D_09 D_11 D_13", YakuTableAccessor.E_YAKU.FLUSH)]
    [InlineData("S_04 H_05 D_06 C_07 S_08", YakuTableAccessor.E_YAKU.STRAIGHT)]
    [InlineData("S_06 H_06 D_06 C_02 S_09", YakuTableAccessor.E_YAKU.THREE_CARD)]
    [InlineData("S_04 H_04 D_09 C_09 S_13", YakuTableAccessor.E_YAKU.TWO_PAIR)]
    [InlineData("S_11 H_11 D_02 C_05 S_08", YakuTableAccessor.E_YAKU.HIGHT_PAIR)]
    [InlineData("S_01 H_01 D_02 C_05 S_08", YakuTableAccessor.E_YAKU.HIGHT_PAIR)]
    [InlineData("S_01 H_02 D_03 C_04 S_05", YakuTableAccessor.E_YAKU.STRAIGHT)]
    [InlineData("S_10 H_11 D_12 C_13 S_01", YakuTableAccessor.E_YAKU.STRAIGHT)]
    [InlineData("S_07 H_07 D_02 C_05 J_00", YakuTableAccessor.E_YAKU.THREE_CARD)]
    [InlineData("S_11 H_03 D_06 C_08 J_00", YakuTableAccessor.E_YAKU.HIGHT_PAIR)]
    [InlineData("S_04 H_05 D_06 C_07 J_00", YakuTableAccessor.E_YAKU.STRAIGHT)]
    [InlineData("C_02 C_05 C_09 C_07 J_00", YakuTableAccessor.E_YAKU.FLUSH)]
    [InlineData("S_04 H_04 D_09 C_09 J_00", YakuTableAccessor.E_YAKU.FULL_HOUSE)]
    public void EachHandIsNamedWithTheJokerWild(string hand, YakuTableAccessor.E_YAKU yaku)
    {
        Assert.Equal((int)yaku, Yaku(hand));
    }

    /// <summary>
    /// A pair of tens falls below the jacks-or-better line, so it gets no yaku row, the same as a
    /// hand with no pair.
    /// </summary>
    [Theory]
    [InlineData("S_10 H_10 D_02 C_05 S_08")]
    [InlineData("S_02 H_04 D_07 C_09 S_13")]
    public void ALowPairOrNoPairWinsNothing(string hand)
    {
        Assert.Equal(0, Yaku(hand));
    }

    /// <summary>
    /// The dealer's card is added first and the pick second, and the result is seen from the pick.
    /// The ace ranks above the king, since a king pick loses to an ace, and the joker ranks above
    /// the ace.
    /// </summary>
    [Theory]
    [InlineData("S_05", "H_09", DupChecker.E_RESULT.WIN)]
    [InlineData("S_09", "H_05", DupChecker.E_RESULT.LOSE)]
    [InlineData("S_09", "H_09", DupChecker.E_RESULT.EVEN)]
    [InlineData("S_01", "J_00", DupChecker.E_RESULT.WIN)]
    [InlineData("S_01", "H_13", DupChecker.E_RESULT.LOSE)]
    public void TheDoubleUpComparesThePickWithTheDealersCard(string dealer, string pick, DupChecker.E_RESULT result)
    {
        var checker = new DupChecker();
        checker.AddCard(Make(dealer));
        checker.AddCard(Make(pick));
        Assert.Equal(result, checker.CheckDoubleUp());
    }
}
