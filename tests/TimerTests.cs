/*
 * These tests read the timer through the TimerField input's text while they move the player
 * between start and finish triggers, flip the stopwatch and set countdown, checkpoint and versus
 * modes. The frame counts assume that each frame advances time by 1/60 s.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TimerTests : SceneTest
{
    static EventTimer Timer => Find<EventTimer>("TimerField");

    static string TimerText => Find<InputField>("TimerField").text;

    static Transform Player => GameObject.Find("Player_Human").transform;

    [Fact]
    public void TimerResetsInTheStartTriggerCountsAfterItAndStopsAtTheFinish()
    {
        Scene.Frames(10);
        // Inside the start trigger the timer restarts every frame, so it shows a single frame:
        // 1/60 s gives .016.
        Assert.Equal("Time:00:00.016", TimerText);
        Player.position = new Vector3(50, 0, -50);
        Scene.Frames(3690);
        // 3690 frames are 61.5 s. The regex allows .50x or .51x for rounding.
        Assert.Matches(@"^Time:01:01\.5[01]\d$", TimerText);
        Player.position = UnityEngine.Object.FindObjectsOfType<TimerTrigger>().First(trigger => trigger.IsFinish).transform.position;
        Scene.Frame();
        string stopped = TimerText;
        Scene.Frames(60);
        // Once the player reaches the finish, the text stays frozen.
        Assert.Equal(stopped, TimerText);
        Player.position = new Vector3(50, 0, -50);
        Scene.Frame("backspace");
        // Backspace, pressed outside the triggers, zeroes the display.
        Assert.Equal("Time:00:00.000", TimerText);
        Timer.StopWatch();
        Scene.Frames(30);
        Assert.Matches(@"^Time:00:00\.(49\d|50\d)$", TimerText);
        // StopWatch toggles: the first call ran 30 frames (about .5 s), and this second call halts
        // the timer, so the text stays put.
        Timer.StopWatch();
        Scene.Frames(30);
        Assert.Matches(@"^Time:00:00\.(49\d|50\d)$", TimerText);
    }

    [Fact]
    public void CountdownShowsWholeSecondsThenGo()
    {
        Timer.Countdown = true;
        Timer.CountdownTime = 3;
        Scene.Frame();
        // After one frame, 2.98 s are left and show as 2, so the fraction is dropped rather than
        // rounded.
        Assert.Equal("2", TimerText);
        Scene.Frames(120);
        Assert.Equal("GO!", TimerText);
    }

    [Fact]
    public void CheckpointCounterKeepsItsText()
    {
        Timer.isCheckpointCounter = true;
        Timer.CheckpointsRemaining = 2;
        Timer.MaxChecks = 5;
        Scene.Frame();
        Assert.Equal("Checkpoints: 2/5", TimerText);
    }

    [Fact]
    public void VersusTimerStartsOnlyWhenBothStartTriggersHoldAPlayer()
    {
        foreach (TimerTrigger trigger in UnityEngine.Object.FindObjectsOfType<TimerTrigger>())
        {
            trigger.IsSingleplayer = false;
        }
        GameObject networkedPlayer = new GameObject("Player_Networked");
        networkedPlayer.AddComponent<Collider>();
        // The networked player first stands away from both start triggers, so the timer stays
        // stopped even after StopWatch.
        networkedPlayer.transform.position = new Vector3(-50, 0, -50);
        Timer.StopWatch();
        Scene.Frames(10);
        Assert.True(Timer.TimeStop);
        // Moving it into the other start trigger, with the local player already in one, starts the
        // timer within a frame.
        networkedPlayer.transform.position = new Vector3(-2, 0, 0);
        Scene.Frame();
        Assert.False(Timer.TimeStop);
    }
}
