/*
 * Keeps a static registry of live weather events. WeatherEvent.Start adds each one, and
 * updateWeatherSystem runs ExecuteLoop on every event once per call and then removes those that
 * flagged themselves. getEventsAtPosition reports which unflagged events cover a grid cell.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeatherSystem {

    public static List<WeatherEvent> weatherEvents = new List<WeatherEvent>();


    public static void addWeatherEvent(WeatherEvent evt)
    {
        weatherEvents.Add(evt);
    }

    public static void removeWeatherEvent(WeatherEvent evt)
    {
        weatherEvents.Remove(evt);
    }

    public static void updateWeatherSystem(List<RoverEventResult> evtResults, float timeMultiplier = 1.0f)
    {
        // Removal waits for a second pass because removing from weatherEvents inside the foreach
        // would throw an InvalidOperationException.
        List<WeatherEvent> toDestroy = new List<WeatherEvent>();
        foreach(WeatherEvent evt in weatherEvents)
        {
            evt.ExecuteLoop(evtResults, timeMultiplier);

            if (evt.toDestroy)
            {
                toDestroy.Add(evt);
            }
        }

        foreach(WeatherEvent evt in toDestroy)
        {
            weatherEvents.Remove(evt);
        }

        for(int i = 0; i < toDestroy.Count; i++)
        {
            GameObject.Destroy(toDestroy[i]);
        }
    }

    public static List<WeatherEvent> getEventsAtPosition(Vector2Int pos)
    {
        List<WeatherEvent> ret = new List<WeatherEvent>();
        foreach (WeatherEvent evt in weatherEvents)
        {
            if (evt.toDestroy)
            {
                continue;
            }

            // An event matches when its floored position equals pos, or when pos lies inside its
            // rectangle; the Vector2Int converts implicitly to a Vector2.
            if (evt.gridPosition == pos || evt.collidesWithRover(pos))
            {
                ret.Add(evt);
            }
        }
        return ret;
    }
}
