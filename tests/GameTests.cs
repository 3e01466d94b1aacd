/*
 * The game's jobs 1 to 7, each through the main scene as the player loads it, pressing buttons as
 * the player does.
 */
using System.Linq;
using GameMain;
using UnityEngine;
using Xunit;
using ID = CardTableAccessor.ID;

public class GameTests : GameScene
{
    /// <summary>
    /// Fours and nines with a king. Traced through the tests below, this hand pays twice the bet:
    /// bet 2 gives 4 and bet 1 gives 2.
    /// </summary>
    private static readonly ID[] TwoPair_g = { ID.S_04, ID.H_04, ID.D_09, ID.C_09, ID.S_13 };
    /// <summary>
    /// No two cards share a rank, so this hand always loses its bet.
    /// </summary>
    private static readonly ID[] NoPair_g = { ID.S_02, ID.H_04, ID.D_07, ID.C_09, ID.S_13 };

    [Fact]
    public void StartUpLoadsTheTablesFadesTheTitleInAndStartEntersTheGame()
    {
        scene_ = MainScene.Load();
        // With only 0.2 s run, the first start press is accepted but leaves the title up, and the
        // second press enters Bet.
        EngineLoop.Run(0.2f);
        Press("start");

        Assert.Equal(GameMainController.Mode.Title, Mode);
        Assert.Contains("TITLE  (start)", scene_.Screen());
        Assert.True(DaemonLocator<SoundSe>.Instance.IsSoundLoaded());

        Press("start");

        Assert.Equal(GameMainController.Mode.Bet, Mode);
        string screen = scene_.Screen();
        Assert.Contains("COINS 25  BET 1", screen);
        Assert.Contains("LEVEL 1  EXP 0", screen);
        Assert.DoesNotContain("TITLE", screen);
        var line = scene_.View.Rate.GetComponentsInChildren<UnityEngine.UI.Text>();
        // At bet 1 the royal row shows 500 per bet for bets 1 to 5, followed by the row's name.
        Assert.Equal(new[] { "500", "1000", "1500", "2000", "2500", "ROYAL STRAIGHT FLUSH" }, line.Take(6).Select(t => t.text));
        Assert.Empty(errors_);
    }

    [Fact]
    public void TheBetMovesBetweenOneAndTheMaxBetAndNeverAboveTheCoins()
    {
        StartGame();
        // Nine presses take the bet from 1 to 10, the max bet at level 1, and a tenth press is
        // refused, as Press returning non-null shows.
        for (int i = 0; i < 9; ++i) Press("up", 0.1f);
        Assert.Contains("BET 10", scene_.Screen());
        Assert.NotNull(scene_.Press("up"));
        // At bet 10 the fifth figure of the royal row reads 5000, which is 500 times 10.
        Assert.Equal("5000", scene_.View.Rate.GetComponentsInChildren<UnityEngine.UI.Text>()[4].text);

        for (int i = 0; i < 9; ++i) Press("down", 0.1f);
        Assert.Contains("BET 1", scene_.Screen());
        Assert.NotNull(scene_.Press("down"));

        // Holding bet-up for 1 s repeats the step, taking the bet from 1 to 8.
        scene_.View.UI.OnBetUpPointerDown();
        EngineLoop.Run(1f);
        scene_.View.UI.OnBetUpPointerUp();
        Assert.Contains("BET 8", scene_.Screen());

        // Re-entering Init with 3 coins shows that the bet stops at the coins held (3) even though
        // the max bet is higher.
        Data.TotalCoin = 3;
        scene_.Controller.changeMode(GameMainController.Mode.Init);
        EngineLoop.Run(0.2f);
        Press("up", 0.1f);
        Press("up", 0.1f);
        Assert.Contains("COINS 3  BET 3", scene_.Screen());
        Assert.NotNull(scene_.Press("up"));

        // Dealing takes the whole bet, so coins drop from 3 to 0 and the hand still goes to card
        // selection.
        Press("deal");
        Assert.Equal(0, Data.TotalCoin);
        Assert.Equal(GameMainController.Mode.PokerSelectCard, Mode);
    }

    [Fact]
    public void AHandIsDealtHeldAndDrawnAndItsResultShown()
    {
        StartGame();
        Press("deal");
        Assert.Equal(GameMainController.Mode.PokerSelectCard, Mode);
        Card[] dealt = Enumerable.Range(0, 5).Select(i => Cards.HandCard((uint)i)).ToArray();
        // Card 0 is pressed once and card 1 three times (hold, release, hold), so both end up
        // held.
        Press("card 0", 0.1f);
        Press("card 1", 0.1f);
        Press("card 1", 0.1f);
        Press("card 1", 0.1f);
        Assert.Contains("(HOLD) " + dealt[1].IdName + "(HOLD) ", scene_.Screen());

        // The draw result is read after 1.9 s, and 3 s more are run so that the result is on
        // screen for the checks below.
        Press("deal", 1.9f);
        Card[] drawn = Enumerable.Range(0, 5).Select(i => Cards.HandCard((uint)i)).ToArray();
        EngineLoop.Run(3f);

        // Held cards stay the very same objects. Each replaced slot gets a new card from the deck,
        // never one of the dealt ones and never the undefined card.
        Assert.Same(dealt[0], drawn[0]);
        Assert.Same(dealt[1], drawn[1]);
        Assert.DoesNotContain(drawn.Skip(2), c => dealt.Contains(c) || (int)c.Id == TableAccessor.LineData.UnDefineCode);
        string shown = string.Format("CARDS {0}(HOLD) {1}(HOLD) {2} {3} {4}", drawn.Select(c => c.IdName).ToArray());
        Assert.Contains(shown, scene_.Screen());
        var checker = new YakuChecker();
        foreach (var c in drawn) checker.AddCard(c);
        Assert.Contains(checker.CheckYaku().Data != null ? "RESULT WIN" : "RESULT LOSE", scene_.Screen());
    }

    [Fact]
    public void AWinLightsItsRowAndStakesBetTimesPointsAndALossGoesToTheNextBet()
    {
        StartGame();
        // One press raises the bet to 2, so two pair pays 4 and lights "TWO PAIR 4".
        Press("up", 0.1f);
        PlayHand(TwoPair_g, 1.5f);

        Assert.Contains("RESULT WIN", scene_.Screen());
        Assert.Contains("lit: TWO PAIR 4", scene_.Screen());
        // After 2 s more the win moves on to the double-up offer, with the 4 won as the stake and
        // 8 if doubled.
        EngineLoop.Run(2f);
        Assert.Equal(GameMainController.Mode.DupChallenge, Mode);
        Assert.Equal(4, Data.DupBetCoin);
        Assert.Contains("DOUBLE UP  won 4  doubled 8  (yes/no)", scene_.Screen());

        Press("no");
        PlayHand(NoPair_g);
        Assert.Contains("RESULT LOSE", scene_.Screen());
        Assert.Equal(GameMainController.Mode.Bet, Mode);
        // Coins are 25 minus the bet of 2, plus the 4 taken with "no", minus 2 lost on the no-pair
        // hand.
        Assert.Equal(25 - 2 + 4 - 2, Data.TotalCoin);
    }

    [Fact]
    public void DoubleUpYesDealsOneUpAndFourDownAndAWinDoublesWhileALossEndsIt()
    {
        StartGame();
        PlayHand(TwoPair_g);
        Press("yes");
        // "Yes" deals the dealer's card face up in slot 0 and four cards face down, and the
        // dealer's card cannot be picked.
        Assert.Contains(" Red Red Red Red", scene_.Screen());
        Assert.DoesNotContain("CARDS Red", scene_.Screen());
        Assert.NotNull(scene_.Press("card 0"));

        // Slots 0 and 2 are overwritten so the outcome is fixed: 9 beats 5, doubling the stake
        // from 2 to 4.
        Cards.ChangeHandCard(0, Make(ID.S_05));
        Cards.ChangeHandCard(2, Make(ID.H_09));
        Press("card 2");
        Assert.Equal(GameMainController.Mode.DupChallenge, Mode);
        Assert.Equal(4, Data.DupBetCoin);
        Assert.Contains("DOUBLE UP  won 4  doubled 8", scene_.Screen());

        // A tie keeps the stake at 4 and, after 4 s, returns to picking without another yes or no.
        DoubleUp(ID.S_09, ID.S_09, 1.5f);
        Assert.Contains("RESULT TIE", scene_.Screen());
        EngineLoop.Run(4f);
        Assert.Equal(GameMainController.Mode.DupSelectCard, Mode);
        // King against 2 loses, so the stake drops to 0 and play returns to Bet with 25 - 1 = 24
        // coins.
        Cards.ChangeHandCard(0, Make(ID.S_13));
        Cards.ChangeHandCard(2, Make(ID.H_02));
        Press("card 2");
        Assert.Equal(0, Data.DupBetCoin);
        Assert.Equal(GameMainController.Mode.Bet, Mode);
        Assert.Equal(24, Data.TotalCoin);
    }

    [Fact]
    public void DoubleUpNoAddsTheStakeToTheCoinsAndDropsCoinsOnTheGauge()
    {
        StartGame();
        PlayHand(TwoPair_g);
        // During the payout, coin objects are children of "Coins" under the level gauge, and they
        // are gone once the 3 s have run.
        Transform coins = scene_.View.Level.GetComponentsInChildren<Transform>().First(t => t.name == "Coins");

        Press("no", 0.5f);
        Assert.True(coins.childCount > 0);
        EngineLoop.Run(3f);

        Assert.Equal(0, coins.childCount);
        // Taking the 2 won at bet 1 gives 25 - 1 + 2 = 26.
        Assert.Equal(26, Data.TotalCoin);
        Assert.Contains("COINS 26", scene_.Screen());
        Assert.Equal(GameMainController.Mode.Bet, Mode);
    }

    [Fact]
    public void ReachingALevelsExpBandAddsItsBonusRaisesTheMaxBetAndShowsTheDialog()
    {
        StartGame();
        for (int i = 0; i < 9; ++i) Press("up", 0.1f);
        // At bet 10 the hand adds 10 exp, taking 95 to 105 and into level 2's band.
        Data.Exp = 95;
        PlayHand(NoPair_g, 2f);

        Assert.Contains("LEVEL UP  レベルが2になりました。 ベット額が15枚になりました。 ボーナスメダル 50枚。", scene_.Screen());
        EngineLoop.Run(3f);
        Assert.Equal(2, Data.Level);
        // Coins are 25, minus the bet of 10, plus level 2's bonus of 50.
        Assert.Equal(25 - 10 + 50, Data.TotalCoin);
        Assert.Contains("EXP 105", scene_.Screen());
        Assert.Contains("LEVEL 2", scene_.Screen());
        Assert.False(scene_.View.NotifyLevelDialog.gameObject.activeSelf);

        // The max bet at level 2 is 15, so from 10 five presses reach it and a sixth is refused.
        for (int i = 0; i < 5; ++i) Press("up", 0.1f);
        Assert.Contains("BET 15", scene_.Screen());
        Assert.NotNull(scene_.Press("up"));

        // One gain across levels 3 and 4 adds each level's bonus and the highest max bet.
        Data.Exp = 440;
        // 440 plus the bet of 15 gives 455, which passes levels 3 and 4 in one hand; the dialog
        // shows bonuses 100 + 150 = 250 and max bet 25.
        PlayHand(NoPair_g, 2f);
        Assert.Contains("LEVEL UP  レベルが4になりました。 ベット額が25枚になりました。 ボーナスメダル 250枚。", scene_.Screen());
        Assert.Equal(4, Data.Level);
        Assert.Equal(25 - 10 + 50 - 15 + 100 + 150, Data.TotalCoin);
    }

    [Fact]
    public void AHandAddsItsBetsPokerExpAWinItsYakusExpAndEndingTheDoubleUpItsBetsDupExp()
    {
        StartGame();
        for (int i = 0; i < 3; ++i) Press("up", 0.1f);
        PlayHand(TwoPair_g);
        // At bet 4, two pair adds 4 for the bet and 5 for the yaku, and answering no adds 2 more.
        Assert.Equal(4 + 5, Data.Exp);
        Press("no");
        Assert.Equal(4 + 5 + 2, Data.Exp);
    }

    [Fact]
    public void AtZeroCoinsTheGameIsOverAndContinueShowsTheAdAndStartsANewRound()
    {
        StartGame();
        // With 1 coin, losing one hand leaves 0, which ends the game, and dealing is then refused.
        Data.TotalCoin = 1;
        scene_.Controller.changeMode(GameMainController.Mode.Init);
        EngineLoop.Run(0.2f);
        PlayHand(NoPair_g);

        Assert.Equal(GameMainController.Mode.GameOver, Mode);
        Assert.Contains("GAME OVER", scene_.Screen());
        Assert.NotNull(scene_.Press("deal"));

        // Continue starts a new round through Init, with 25 coins and bet 1 again.
        Press("continue");

        Assert.Equal(GameMainController.Mode.Bet, Mode);
        Assert.Equal(GameMainController.Mode.Init, scene_.Controller.LastMode);
        Assert.DoesNotContain("GAME OVER", scene_.Screen());
        Assert.Contains("COINS 25  BET 1", scene_.Screen());
        Assert.Empty(errors_);
    }

    [Fact]
    public void ASoundPlaysThroughAPooledSourceWithItsTableRowAndGoesBackToThePool()
    {
        StartGame();
        SoundPlayer player = DaemonLocator<SoundPlayer>.Instance;
        // The pool starts with 16 sources. A playing sound takes one (15 left) and gives it back
        // once it has finished, after 0.5 s here.
        PrefabPool pool = player.GetComponentsInChildren<PrefabPool>(true)[0];

        Press("up", 0.1f);
        SoundResource button = player.GetComponentsInChildren<SoundResource>().Single();
        Assert.True(button.isPlaying);
        // The button sound plays at 0.8 volume on no channel (-1).
        Assert.Equal(0.8f, button.Volume);
        Assert.Equal(-1, button.Channel);
        Assert.Equal(15, pool.ObjectNum);
        EngineLoop.Run(0.5f);
        Assert.Empty(player.GetComponentsInChildren<SoundResource>());
        Assert.Equal(16, pool.ObjectNum);

        SoundSe se = DaemonLocator<SoundSe>.Instance;
        se.Volume = 0.5f;
        // Both jingles use channel 1, so the second one replaces the first and only one source
        // plays, at the 0.5 volume set on SoundSe.
        se.Play(SoundSe.Id.se_maoudamashii_jingle05);
        se.Play(SoundSe.Id.se_maoudamashii_jingle12);
        SoundResource jingle = player.GetComponentsInChildren<SoundResource>().Single();
        Assert.Equal(1, jingle.Channel);
        Assert.Equal(0.5f, jingle.Volume);
        // MuteOn mutes the source that is already playing, and Stop ends it and returns it to the
        // pool.
        se.MuteOn();
        Assert.True(jingle.Audio.mute);
        se.Stop();
        Assert.False(jingle.isPlaying);
        Assert.Empty(player.GetComponentsInChildren<SoundResource>());
    }

    [Fact]
    public void AFadeInCutsAFadeOutShortAndAPauseResumesOnlyWhatStillPlays()
    {
        StartGame();
        SoundPlayer player = DaemonLocator<SoundPlayer>.Instance;
        SoundResource sound = player.GetResource(player.CreateResource(Resources.Load("sound/se/tie") as AudioClip));
        sound.Loop = true;
        sound.Volume = 1f;
        player.PlayChannel(sound, 5);

        // Fading in 0.2 s into a 0.5 s fade-out cancels the fade-out, so 1 s later the loop still
        // plays at full volume 1.
        sound.FadeOut(0.5f);
        EngineLoop.Run(0.2f);
        sound.FadeIn(0.5f);
        EngineLoop.Run(1f);
        Assert.True(sound.isPlaying);
        Assert.Equal(1f, sound.Audio.volume);

        // A muted sound still counts as playing and is resumed after a pause.
        sound.Mute = true;
        sound.gameObject.SendMessage("OnApplicationPause", true);
        sound.gameObject.SendMessage("OnApplicationPause", false);
        Assert.True(sound.isPlaying);

        sound.Mute = false;
        sound.IsResident = true;
        // A resident sound faded fully out stays stopped after a pause and resume, and after being
        // deactivated and activated again.
        sound.FadeOut(0.5f);
        EngineLoop.Run(1f);
        sound.gameObject.SendMessage("OnApplicationPause", true);
        sound.gameObject.SendMessage("OnApplicationPause", false);
        sound.gameObject.SetActive(false);
        sound.gameObject.SetActive(true);
        Assert.False(sound.isPlaying);
    }
}
