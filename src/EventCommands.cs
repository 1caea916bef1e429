/*
 * Describes one interrupt: additive changes and multipliers applied to rover stats when it starts,
 * a timer whose length scales with hoursWasted, and an end step that turns it into an event result
 * tagged with the interrupted command's type and a reason. CommandExecutionSystem calls
 * initInterrupt when queueing it, then ExecuteLoopStart, then ExecuteLoop each frame until it
 * returns true, then ExecuteLoopEnd.
 */
using UnityEngine;
using System;
using UnityEngine.EventSystems;

[System.Serializable]
public class RoverInterrupt
{
	public string interruptName = "Default Interrupt";
	public string interruptDescription = "No Description.";
	public InterruptType interruptType;
	public int hoursWasted;

	/// <summary>
	/// Lower bound on the divisor in ExecuteLoop, so even an interrupt with zero hoursWasted takes
	/// four hours' worth of loop time.
	/// </summary>
	public const int minimumExecutionTime = 4;
	public float loopTimer = 0f;

	public float speedMultiplierChange = 0;
	public int batteryEnergyChange = 0;
	public int physicalHealthChange = 0;
	public int inputBandwidthChange = 0;
	public int outputBandwidthChange = 0;

	public float speedMultiplierMult = 1;
	public float batteryEnergyMult = 1;
	public float physicalHealthMult = 1;
	public float inputBandwidthMult = 1;
	public float outputBandwidthMult = 1;
	
	public RoverCommand interruptedCommand;
	
	public RoverEventResult causeOfInterrupt;
	
	public InterruptAnimation animType;
	
	/// <summary>
	/// Replaces any zero or negative multiplier with 1, so an unset multiplier leaves its stat
	/// unchanged instead of zeroing or flipping it.
	/// </summary>
	public virtual void initInterrupt() {
		if (speedMultiplierMult <= 0) speedMultiplierMult = 1.0f;
		if (batteryEnergyMult <= 0) batteryEnergyMult = 1.0f;
		if (physicalHealthMult <= 0) physicalHealthMult = 1.0f;
		if (inputBandwidthMult <= 0) inputBandwidthMult = 1.0f;
		if (outputBandwidthMult <= 0) outputBandwidthMult = 1.0f;
	}

	public virtual float modifiedSpeedMult(float oldSpeedMult) {
		
		return oldSpeedMult * speedMultiplierMult + speedMultiplierChange;
	}

	/// <summary>
	/// Multiplies, offsets, then truncates toward zero: 57.8 energy with multiplier 0.5 and change
	/// -3 gives 28.9 - 3 = 25.9, returned as 25. Health and both bandwidths follow the same rule;
	/// speed is not truncated.
	/// </summary>
	public virtual float modifiedBatteryEnergy(float oldBattEnergy) {
		return (int) (oldBattEnergy * batteryEnergyMult + batteryEnergyChange);
	}

	public virtual float modifiedPhysicalHealth(float oldHealth) {
		return (int) (oldHealth * physicalHealthMult + physicalHealthChange);
	}

	public virtual int modifiedInputBandwidth(int oldInBandwidth) {
		return (int) (oldInBandwidth * inputBandwidthMult + inputBandwidthChange);
	}

	public virtual int modifiedOutputBandwidth(int oldOutBandwidth) {
		return (int) (oldOutBandwidth * outputBandwidthMult + outputBandwidthChange);
	}

	/// <summary>
	/// Shallow copy: interruptedCommand and causeOfInterrupt are shared with the original, not
	/// duplicated.
	/// </summary>
	public virtual RoverInterrupt MakeCopy() 
	{
		return (RoverInterrupt) this.MemberwiseClone();
	}
	
	
	/// <summary>
	/// Applies the changes once at start to speed, battery and both bandwidth limits; physical
	/// health changes are not applied here.
	/// </summary>
	public virtual void ExecuteLoopStart() {
		RoverStateManager.movementSpeedMultiplier = modifiedSpeedMult(RoverStateManager.movementSpeedMultiplier);
		RoverStateManager.SetCurrBatteryEnergy(modifiedBatteryEnergy(RoverStateManager.GetCurrBatteryEnergy()));
		RoverStateManager.SetInputBandwidthLimit(modifiedInputBandwidth(RoverStateManager.GetInputBandwidthLimit()));
		RoverStateManager.SetOutputBandwidthLimit(modifiedOutputBandwidth(RoverStateManager.GetOutputBandwidthLimit()));
	}
	
	/// <summary>
	/// loopTimer climbs to 1 at executionLoopSpeedMultiplier / max(4, hoursWasted) per second, and
	/// the call after it gets there returns true. With hoursWasted 8 and a multiplier of 2, that is
	/// 0.25 per second, or about 4 seconds.
	/// </summary>
	public virtual bool ExecuteLoop(float timeMultiplier = 1.0f) {
		if (loopTimer < 1.0f) {
			float change = TimeAndHistorySystem.executionLoopSpeedMultiplier * Time.deltaTime *
                            ((1.0f / Mathf.Max(RoverInterrupt.minimumExecutionTime ,hoursWasted))) * timeMultiplier;
            loopTimer += change;
            return false;
		}

		return true;
	}
	
	public virtual RoverEventResult ExecuteLoopEnd() {
		// Fills in the causing result when one was supplied, changing that object, and otherwise a
		// new one; an INSPECT or missing command leaves the event type as it was.
		RoverEventResult createdResult = causeOfInterrupt;

		if (createdResult == null) createdResult = new RoverEventResult();

		createdResult.timestamp = TimeAndHistorySystem.currentTime;

		if (interruptedCommand != null) {
			switch (interruptedCommand.commandType) {
				case RoverCommandType.MOVEMENT: {
					createdResult.evtMsg.EventType = RoverEventMsgType.Movement;
					break;
				} case RoverCommandType.DATA_CAPTURE: {
					createdResult.evtMsg.EventType = RoverEventMsgType.Capture;
					break;
				} case RoverCommandType.DRILL: {
					createdResult.evtMsg.EventType = RoverEventMsgType.Drill;
					break;
				} case RoverCommandType.ERR_REPORT: {
					createdResult.evtMsg.EventType = RoverEventMsgType.Report;
					break;
				} case RoverCommandType.HIBERNATE: {
					createdResult.evtMsg.EventType = RoverEventMsgType.Hibernate;
					break;
				}
			}
		}

		// Only the four listed types get InterruptType and Reason parameters; a FailedCommand
		// reason is the interrupt's own name, and Destroyed also raises the game over screen
		// immediately.
		switch (interruptType) {
			case InterruptType.Destroyed: {
				createdResult.evtMsg.parameters["InterruptType"] = "Rover Destroyed";
				break;
			} case InterruptType.NoBatteryEnergy: {
				createdResult.evtMsg.parameters["InterruptType"] = "Insuffient Battery Energy";
				break;
			} case InterruptType.Blocked: {
				createdResult.evtMsg.parameters["InterruptType"] = "Blocked by Obstruction";
				break;
			} case InterruptType.FailedCommand: {
				createdResult.evtMsg.parameters["InterruptType"] = "Command Execution Failed";
				break;
			}
		}

		switch (interruptType) {
			case InterruptType.Destroyed: {
				createdResult.evtMsg.parameters["Reason"] = "Destroyed";
                CommandExecutionSystem.OnRoverDestroyed();
				break;
			} case InterruptType.NoBatteryEnergy: {
				createdResult.evtMsg.parameters["Reason"] = "Out of Battery Energy";
				break;
			} case InterruptType.Blocked: {
				createdResult.evtMsg.parameters["Reason"] = "Blocked By Obstruction";
				break;
			} case InterruptType.FailedCommand: {
				createdResult.evtMsg.parameters["Reason"] = this.interruptName;
				break;
			}
		}

		return createdResult;
	}
}
