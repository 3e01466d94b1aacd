/*
 * Test helper: loads the main scene as the player does, with the game's static state cleared and
 * Random's seed fixed, presses commands as the player does and collects the errors logged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public abstract class GameScene : IDisposable
{
    protected readonly List<string> errors_ = new List<string>();
    protected MainScene scene_;

    protected GameScene()
    {
        DaemonLocator<SoundSe>.Clear();
        DaemonLocator<SoundPlayer>.Clear();
        DaemonLocator<DaemonLocatorRoot>.Clear();
        EngineLoop.Reset();
        Singleton<CardTableAccessor>.clear();
        Singleton<CardControl>.clear();
        Singleton<GameMainData>.clear();
        Singleton<LevelData>.clear();
        Singleton<MissionData>.clear();
        Singleton<StatisticsData>.clear();
        UnityEngine.Random.InitState(7);
        Application.logMessageReceived += OnLog;
    }

    public void Dispose()
    {
        Application.logMessageReceived -= OnLog;
    }

    private void OnLog(string condition, string stackTrace, LogType type)
    {
        if (type == LogType.Error || type == LogType.Exception) errors_.Add(condition);
    }

    protected GameMainData Data { get { return Singleton<GameMainData>.Instance; } }
    protected CardControl Cards { get { return Singleton<CardControl>.Instance; } }
    protected GameMainController.Mode Mode { get { return scene_.Controller.CurrentMode; } }

    protected void Press(string command, float seconds = MainScene.CommandTime_g)
    {
        Assert.Null(scene_.Press(command));
        EngineLoop.Run(seconds);
    }

    protected void StartGame()
    {
        scene_ = MainScene.Load();
        EngineLoop.Run(MainScene.CommandTime_g);
        Press("start");
    }

    protected static Card Make(CardTableAccessor.ID id)
    {
        return new Card(Singleton<CardTableAccessor>.Instance.GetData(id));
    }

    /// <summary>Deals, puts these cards in the hand, holds them all and draws.</summary>
    protected void PlayHand(CardTableAccessor.ID[] hand, float seconds = MainScene.CommandTime_g)
    {
        Press("deal");
        for (uint i = 0; i < hand.Length; ++i)
        {
            Cards.ChangeHandCard(i, Make(hand[i]));
            Press("card " + i, 0.1f);
        }
        Press("deal", seconds);
    }

    /// <summary>Says yes, then makes the dealer's card and the picked card these and picks it.</summary>
    protected void DoubleUp(CardTableAccessor.ID dealer, CardTableAccessor.ID pick, float seconds = MainScene.CommandTime_g)
    {
        Press("yes");
        Cards.ChangeHandCard(0, Make(dealer));
        Cards.ChangeHandCard(2, Make(pick));
        Press("card 2", seconds);
    }
}
