/*
 * Describes one timed status effect on the rover as additive changes and multipliers for speed,
 * battery, health, bandwidth and drill rate, plus a lifespan and a list of interrupts it may
 * cause. Copies are made with MakeCopy, and InitBuff turns any multiplier left at zero into 1.
 * Subclasses override the empty event hooks. The base command loop hook rolls each listed
 * interrupt and queues a copy in CommandExecutionSystem when no interrupt of that name is pending.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class Buff
{
    public string buffName = "Default Buff";
    public string buffDescription = " No Description.";

    public float speedMultiplierChange = 0;
    public float speedMultiplierMult = 1;

    public float batteryEnergyChange = 0;
    public float batteryEnergyChangeOverTime = 0;
    public float batteryEnergyMult = 1;

    public float maxBatteryEnergyChange = 0;
    public float maxBatteryEnergyMult = 1;

    public float physicalHealthChange = 0;
    public float physicalHealthChangeOverTime = 0;
    public float physicalHealthMult = 1;

    public float maxPhysicalHealthChange = 0;
    public float maxPhysicalHealthMult = 1;

    public int inputBandwidthChange = 0;
    public float inputBandwidthMult = 1;

    public int outputBandwidthChange = 0;
    public float outputBandwidthMult = 1;

    public float drillRateChange = 0;
    public float drillRateMult = 1;

    public BuffType buffType;

    public List<InterruptInfliction> interrupts = new List<InterruptInfliction>();

    public MapObject source = null;

    public int lifespan = 1;
    public float lifeTimer;
    /// <summary>
    /// lifeTimer is used as a fraction of the life, so lifespan 28 with lifeTimer 0.25 gives (1 -
    /// 0.25) * 28 = 21. The setter discards any value.
    /// </summary>
    public float remainingLifeSpan { get { return (1 - lifeTimer) * lifespan; } private set { } }
    public bool toDestroy = false;
    public void InitBuff()
    {
        // A zero multiplier is read as unset and becomes 1, so these fields cannot scale a stat
        // down to zero.
        if (speedMultiplierMult == 0)
        { speedMultiplierMult = 1; }
        if (batteryEnergyMult == 0)
        { batteryEnergyMult = 1; }
        if (maxBatteryEnergyMult == 0)
        { maxBatteryEnergyMult = 1; }
        if (physicalHealthMult == 0)
        { physicalHealthMult = 1; }
        if (maxPhysicalHealthMult == 0)
        { maxPhysicalHealthMult = 1; }
        if (inputBandwidthMult == 0)
        { inputBandwidthMult = 1; }
        if (outputBandwidthMult == 0)
        { outputBandwidthMult = 1; }
        if (drillRateMult == 0)
        { drillRateMult = 1; }
    }

    public virtual Buff MakeCopy()
    {
        // MemberwiseClone is shallow, so the copy shares the interrupts list and the source
        // reference with the original.
        return (Buff)this.MemberwiseClone();
    }

    public virtual void OnCommandExecuteStart(RoverCommand cmd, ref RoverEventResult res)
    { }
    public virtual void OnCommandExecuteEnd(RoverCommand cmd, ref RoverEventResult res)
    { }
    public virtual void OnCommandExecuteInterrupted(RoverCommand cmd, ref RoverEventResult res)
    { }
    public virtual void OnCommandExecuteLoop(RoverCommand cmd, ref RoverEventResult res, float timeMultiplier = 1f)
    {
        foreach (InterruptInfliction inter in interrupts)
        {
            // Each call rolls once per infliction, with probability chance / 60. A chance of 0.6
            // gives 0.01 per call.
            if (Random.Range(0f, 1f) <= inter.chance * (1.0f / 60.0f))
            {
                // The roll is skipped when an interrupt of that name is already registered, so
                // repeated successful rolls do not stack duplicates.
                if (!CommandExecutionSystem.hasInterrupt(inter.interruptType.interruptName))
                {
                    RoverInterrupt interrupt = inter.interruptType.MakeCopy();
                    interrupt.interruptedCommand = cmd;
                    CommandExecutionSystem.AddInterrupt(interrupt);
                }
            }
        }

    }
    public virtual void OnInterruptExecuteLoop(RoverInterrupt interr, ref RoverEventResult res, float timeMultiplier = 1f)
    {
    }
    public virtual void OnInterruptExecuteStart(RoverInterrupt interr, ref RoverEventResult res)
    { }
    public virtual void OnInterruptExecuteEnd(RoverInterrupt interr, ref RoverEventResult res)
    { }

    public virtual void onUpdate()
    { }
}
