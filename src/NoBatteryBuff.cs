/*
 * Timed buff that ends the mission through CommandExecutionSystem once its life runs out, unless
 * the battery is recharged first.
 */
using UnityEngine;
public class NoBatteryBuff : Buff
{
    public NoBatteryBuff() : base()
    {
        lifespan = 28;
        speedMultiplierMult = 1;
        batteryEnergyMult = 1;
        maxBatteryEnergyMult = 1;
        physicalHealthMult = 1;
        maxPhysicalHealthMult = 1;
        inputBandwidthMult = 1;
        outputBandwidthMult = 1;
        drillRateMult = 1;

        buffName = "Critical Battery State";
        buffDescription = "If my battery is not replenished in time, I will shutdown permanently and the mission will be a failure.";
    }

    public override Buff MakeCopy()
    { return (NoBatteryBuff)this.MemberwiseClone(); }

    public override void onUpdate()
    {
        // A battery of 1 or more flags the buff for removal and returns before the expiry check,
        // so recharging in time prevents the shutdown.
        if(RoverStateManager.currBatteryEnergy >= 1)
        {
            toDestroy = true;
            return;
        }

        if (lifeTimer >= 1f)
        {
            Debug.Log("KILL ROVER BATTERY");
            CommandExecutionSystem.OnRoverDestroyed();
        }
    }
}
