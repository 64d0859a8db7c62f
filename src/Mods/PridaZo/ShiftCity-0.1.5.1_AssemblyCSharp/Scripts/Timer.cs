using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// This class should be attached to the UI that displays the timer.
/// This will count up in time and controlled by the Timer Trigger class.
/// </summary>
public class EventTimer : ModTool.Interface.ModBehaviour {

    public bool isCounter = true; //A user can opt for the timer to count up or remain static
    public bool isCheckpointCounter; //Will show the player the amount of checkpoints remaining
    public UnityEngine.UI.InputField TimerString;
    public float TimerTime;
    public bool TimeStop = false; //TimeStop is set to true/false in the timer triggers
    public bool Countdown = false;
    public float CountdownTime = 5.0f;
    public int CheckpointsRemaining;
    public int MaxChecks;

    string MinuteString; //This is used to format the timer string
    string SecondString; //This is used to format the timer string

    TimerTrigger[] TimeTrialTrigger; //Timer finds the timer triggers and start to listen for changes on them
    public TimerTrigger FirstTTT;
    public TimerTrigger SecondTTT;
    TimerTrigger FinishTTT;

    //Toggles the timer between running and stopped.
    public void StopWatch() {
        TimeStop = !TimeStop;
    }

    // Update is called once per frame
    void Update () {
        //Holds all the timertrigger objects so the timer can listen to them
        TimeTrialTrigger = FindObjectsOfType<TimerTrigger>();
        // If several triggers share a flag, the last one in the array wins. The search runs every
        // frame.
        foreach (TimerTrigger ttTrigger in TimeTrialTrigger) {
            if(ttTrigger.IsFirstStartTrigger) {
                FirstTTT = ttTrigger;
            }
            if (ttTrigger.IsSecondStartTrigger) {
                SecondTTT = ttTrigger;
            }
            if(ttTrigger.IsFinish) {
                FinishTTT = ttTrigger;
            }
        }
        //For Versus Mode both players must be in the start triggers to start the timer
        if (!FirstTTT.IsSingleplayer) {
            // Versus mode needs a trigger flagged IsSecondStartTrigger, and both start triggers
            // occupied.
            if (FirstTTT.InTrigger && SecondTTT.InTrigger) {
                TimeStop = false;
                // While players stay in the start triggers, the time is held at 0 each frame, so
                // counting starts once they leave.
                TimerTime = 0.0f;
            }
        } else {
            //Single player mode only requires player one to be in the trigger
            if (FirstTTT.InTrigger) {
                TimeStop = false;
                TimerTime = 0.0f;
            }
        }
        //The timer stops when this trigger trips
        if (FinishTTT != null) {
            if (FinishTTT.InTrigger) {
                // The finish only stops the clock; re-entering a start trigger restarts it from 0.
                TimeStop = true;
            }
        }

        //Stops and resets the timer when the back button or backspace is pressed
        if (Input.GetKeyDown("joystick button 6") || Input.GetKeyDown("backspace")) {
            TimeStop = true;
            TimerTime = 0.0f;
        }

        if (isCheckpointCounter) {
            TimerString.text = "Checkpoints: " + CheckpointsRemaining + "/" + MaxChecks;
        }

        else if (!Countdown) {
            //The timer is only awaiting player setting TimeStop = false
            if (!TimeStop) {
                TimerTime += Time.deltaTime;
            }

            //Formatting for timer string Minute:Second.Millisecond
            float minutes = Mathf.Floor(TimerTime / 60);
            float seconds = TimerTime % 60;
            // Example: 75.4321 s gives minutes 1, seconds "15" and fraction 432, shown as
            // "Time:01:15.432".
            float fraction = (int)(TimerTime * 1000) % 1000;

            // Padding applies only below 10, so 125 minutes shows as "125".
            if (minutes < 10) {
                MinuteString = "0" + minutes;
            } else {
                MinuteString = minutes.ToString();
            }

            if (seconds < 10) {
                SecondString = "0" + ((int)(seconds));
            } else {
                SecondString = ((int)(seconds)).ToString();
            }

            //Final timer formatted
            TimerString.text = "Time:" + MinuteString + ":" + SecondString + "." + fraction.ToString("000");
        } else {
            if (!TimeStop) {
                CountdownTime -= Time.deltaTime;
                // The upper bound is the value itself, so this only stops it dropping below 0.
                CountdownTime = Mathf.Clamp(CountdownTime, 0, CountdownTime);
                // From 5.0 this shows 4, 3, 2 and 1, then "GO!" for the final second.
                if(CountdownTime > 1) {
                    TimerString.text = ((int)CountdownTime).ToString();
                } else {
                    TimerString.text = "GO!";
                    isCounter = true;
                    // Time builds up during "GO!" before normal counting takes over.
                    TimerTime += Time.deltaTime;
                }
                // Exact equality works because the clamp pins the value to 0.
                if(CountdownTime == 0) {
                    Countdown = false;
                }
            }
        }
	}
}
