using System.Collections.Generic;
using UnityEngine;

public class RoverEventMessage {

    //NOTES
    // sorted dictionary is an ordered set of key value pairs 

    public RoverEventMsgType EventType; //create a new field of type "RoverEventMsgType", which is the same as "EnumType EventType"
    public RoverEventResult roverEventResult; //result asscoiated with this event

	/// <summary>
	/// Keys stay ordered, so parameters are enumerated in sorted key order.
	/// </summary>
	public SortedDictionary<string, string> parameters = new SortedDictionary<string, string>();

    public RoverEventMessage()
    { }
    /// <summary>
    /// Links the message back to the result that owns it.
    /// </summary>
    public RoverEventMessage(RoverEventResult res)
    {
        roverEventResult = res;
    }
}
