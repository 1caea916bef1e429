using UnityEngine;

public class RoverEventResult {
    public RoverEventMessage evtMsg; // create a new variable of type "RoverEventMessage", called evtMsg

    public Timestamp timestamp;

    public RoverEventResult()
    {
        // Each result always creates its own message, linked back to this result.
        evtMsg = new RoverEventMessage(this);
    }
}
