/*
 * Base for queued rover commands, defaulting to 3 bandwidth and 1 hour; CommandExecutionSystem
 * charges hoursTaken on completion and GetHoursSpent when the command is interrupted.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoverCommand 
{
	public int bandwidthNeeded = 3;
	public int hoursTaken = 1;
	public RoverCommandType commandType;
	public float batteryEnergyCostPerHour;

	public virtual int GetHoursSpent()
	{
		return hoursTaken;
	}
	
	public virtual void ExecuteLoopStart() {
		
	}

	/// <summary>
	/// The base loop reports completion on its first call, so a plain command ends in one frame.
	/// </summary>
	public virtual bool ExecuteLoop(List<RoverEventResult> results, float timeMultiplier = 1.0f) {
		return true;
	}

	public virtual RoverEventResult ExecuteLoopEnd() {
		return new RoverEventResult();
	}

	public virtual RoverEventResult ExecuteLoopInterrupted(RoverInterrupt type) {
		return new RoverEventResult();
	}
}
