/*
 * Runs the game clock and the event history. Timestamp is a day and hour pair that converts to a
 * total hour count, orders by day and then by hour, and adds or subtracts with a carry into days.
 * TimeAndHistorySystem holds the current time, advances it by whole hours, and files rover event
 * results in a log sorted by timestamp. The sorted dictionary uses Timestamp's CompareTo for both
 * ordering and key lookup, so every event logged at the same day and hour shares one list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public struct Timestamp : IComparable
{
    public int day;
    public int hour;

    Timestamp(int day = 0, int hour = 0)
    {
        this.day = day;
        this.hour = hour;
    }

    public int totalHours
    {
        get
        {
            return this.day * TimeAndHistorySystem.hoursPerDay + this.hour;
        }
    }

    public int CompareTo(object obj)
    {
        // Days decide the order first and hours only break ties, so day 1 hour 0 sorts after day 0
        // hour 23.
        if (obj == null) return 1;
        Timestamp ot = (Timestamp)obj;

        if (ot.day == this.day && ot.hour == this.hour)
        {
            return 0;
        }
        else if (ot.day == this.day)
        {
            if (ot.hour > this.hour)
            {
                return -1;
            }
            else
            {
                return 1;
            }
        }
        else if (ot.day > this.day)
        {
            return -1;
        }
        else
        {
            return 1;
        }
    }

    public string To24HourString()
    {
        int hours = Mathf.FloorToInt(this.hour);
        int mins = this.hour - hours;

        string hourStr;
        if (hours < 10) { hourStr = "0" + hours.ToString(); } else { hourStr = hours.ToString(); }

        string minStr;
        if (mins < 10) { minStr = "0" + mins.ToString(); } else { minStr = mins.ToString(); }

        return hourStr + minStr;
    }

    public static Timestamp operator-(Timestamp t1, Timestamp t2)
    {
        Timestamp t = new Timestamp();
        t.hour = t1.totalHours - t2.totalHours;
        if (t.hour >= TimeAndHistorySystem.hoursPerDay)
        {
            int remainder = t.hour % TimeAndHistorySystem.hoursPerDay;
            t.day = (t.hour - remainder) / TimeAndHistorySystem.hoursPerDay;
            t.hour = remainder;
        }
        return t;
    }

    public static Timestamp operator+(Timestamp t1, Timestamp t2)
    {
        Timestamp t = new Timestamp();
        // For example, day 0 hour 20 plus day 0 hour 6 gives 26 total hours; the remainder is 2
        // and the day is 24 / 24 = 1, giving day 1 hour 2.
        t.hour = t1.totalHours + t2.totalHours;
        if (t.hour >= TimeAndHistorySystem.hoursPerDay)
        {
            int remainder = t.hour % TimeAndHistorySystem.hoursPerDay;
            t.day = (t.hour - remainder) / TimeAndHistorySystem.hoursPerDay;
            t.hour = remainder;
        }
        return t;
    }
}

public static class TimeAndHistorySystem
{
    public const int hoursPerDay = 24;
    public const int daysPerWeek = 5;
    
    public static Timestamp currentTime;

    public static SortedDictionary<Timestamp, List<RoverEventResult>> eventLog = new SortedDictionary<Timestamp, List<RoverEventResult>>();

    /// <summary>
    /// Scales frame time in the weather update. At 1.5, one real second advances weather velocity,
    /// growth and age by 1.5 units.
    /// </summary>
    public static float executionLoopSpeedMultiplier = 1.5f;

    public static void incrementTime(int hours)
    {

        currentTime.hour += hours;

        // A loop rather than a single carry lets a large step roll over several days: adding 50
        // hours from hour 0 ends at day 2, hour 2.
        while (currentTime.hour >= hoursPerDay)
        {
            currentTime.hour -= hoursPerDay;
            currentTime.day++;
        }
    }

    public static void logEvent(RoverEventResult evt, Timestamp time)
    {
        // Each timestamp gets its list on first use, and later events at the same time are
        // appended to it.
        if (!eventLog.ContainsKey(time))
        {
            eventLog.Add(time, new List<RoverEventResult>());
        }

        eventLog[time].Add(evt);
    }

}
