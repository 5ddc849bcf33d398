/*
 * Counts CurrentTime up or down by frame delta while not paused, and mirrors it into Minutes,
 * Seconds and hundredths (Mil) for GetTimeStamp. InitTime is the count-down start that Reset
 * returns to, and setting Time sets both values. With CapZero on, a count that goes below zero is
 * clamped to 0, paused, and raises the static OnZero. CompareTime orders two "mm:ss:hh" strings
 * field by field.
 */
using System.Runtime.Remoting.Messaging;
using UnityEngine;
using System;
using System.Text.RegularExpressions;

public class Timer : MonoBehaviour {
    public int Minutes;
    public int Seconds = 55;
    public int Mil;
    public bool CapZero = true;

    [Header("Timer direction")]
    public bool CountDown;
    public float CurrentTime;
    public float InitTime;

    public string BestTime = "00:00:00";
    public string Delimiter = ":";

    private bool paused = false;

    public bool RunOnStart = true;

    public float Time {
        // Assigning Time also makes the new value the reset point and refreshes the display
        // fields.
        get { return CurrentTime; } set { CurrentTime = InitTime = value; CalcTime(); }
    }

    /// <summary>
    /// Stop differs from Pause in also returning to the start value.
    /// </summary>
    public void Stop() {
        Reset();
        paused = true;
    }

    public void Pause() {
        paused = true;
    }

    public void Run() {
        paused = false;
    }

    void Start() {
        if (RunOnStart) {
            Run();
        } else {
            Stop();
        }
    }

    public static event Action OnZero;

    void OnDestroy() {
    }

    void OnValidate() {
        // Editing CurrentTime in the inspector makes that value the reset point.
        InitTime = CurrentTime;
    }

    // Update is called once per frame
    void Update() {
        if(paused) {
            return;
        }
        if(CountDown) {
            CurrentTime -= UnityEngine.Time.deltaTime;

        } else {
            
            CurrentTime += UnityEngine.Time.deltaTime;

        }
        // The check runs in both directions, but counting up only goes below zero if CurrentTime
        // began negative.
        if(CapZero && CurrentTime<0) {
            CurrentTime = 0;
            Pause();
            // OnZero is a static event and may have no listener.
            if (OnZero != null) {
                OnZero();
            }
        }


        CalcTime();
    }

    private void CalcTime() {

        // Example: 125.37 gives (int)125 % 60 = 5 seconds, (0.37 * 100) = 37 hundredths, and
        // Floor(125.37 / 60) = 2 minutes.
        Seconds = (int)CurrentTime % 60;
        Mil = (int)((CurrentTime - (int)CurrentTime) * 100);

        Minutes = (int)Mathf.Floor(CurrentTime / 60);

    }

    public void Reset() {
        
        if (CountDown) {
            CurrentTime = InitTime;
            CalcTime();
        } else {
            // Counting up resets everything to zero, including InitTime.
            Seconds = 0; Minutes = 0; Mil = 0;
            CurrentTime = 0;
            InitTime = 0;
        }
    }

    public string GetTimeStamp() {
        // Each field is padded to two digits, so 2 minutes, 5 seconds and 37 hundredths give
        // "02:05:37". Minutes of 100 or more print with three digits.
        return (Minutes < 10 ? "0" + Minutes : Minutes.ToString()) + Delimiter
      + (Seconds < 10 ? "0" + Seconds : Seconds.ToString()) + Delimiter + (Mil<10? "0" + Mil: Mil.ToString());
    }

    public TimeRecordStat CompareTime(string newTime, string oldTime) {
        int oldValue;
        int newValue;
        // Splitting on runs of non-digits turns "01:23:45" into "01", "23", "45". Both strings
        // need at least three numeric fields, or the indexing or int.Parse throws.
        string[] sOld = Regex.Split(oldTime, @"\D+");
        string[] sNew = Regex.Split(newTime, @"\D+");
        for (int i = 0; i < 3; i++) {
            oldValue = int.Parse(sOld[i]);
            newValue = int.Parse(sNew[i]);
            // The first field that differs decides the result, and a smaller new value counts as
            // FASTER.
            if (newValue != oldValue)
                return (newValue < oldValue ? TimeRecordStat.FASTER : TimeRecordStat.SLOWER);
        }
        return TimeRecordStat.TIED;
    }


}
