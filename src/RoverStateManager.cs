/*
 * Keeps the rover's whole run state in static members: battery, health, drill rate, movement
 * speed, bandwidth limits, position, game state and the active buff list. Each buffed stat stores
 * a base value; its getter passes that base through every buff in list order (multiply, then add),
 * and its setter undoes those steps in reverse so that writing a value makes the getter return it.
 * The battery and health methods clamp, add the no-battery buff or a destroyed interrupt, and
 * batch small changes into floating text. UpdateBuffs ages buffs each frame and the updateBuffsOn
 * hooks collect their event results. resetState and changeScene clear this state and that of other
 * systems.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoverStateManager
{       
    /// <summary>
    /// Static slot for an instance. Nothing in this class assigns it, and SetFailureFlag is an
    /// instance method, so callers need some instance to reach it.
    /// </summary>
    public static RoverStateManager manager;
	public static bool noPassword = false;
    /// <summary>
    /// While set, reads of current battery or health return 999, and the Increment and Decrement
    /// methods return at once without changing anything.
    /// </summary>
    public static bool infBatt = false;
    public static bool infHealth = false;

    /// <summary>
    /// Base drill rate with no buffs applied; the public property reshapes it.
    /// </summary>
    private static float _drillRatePerHour = 4;
    /// <summary>
    /// Getter example: base 4 with one buff of mult 2 and change 1 reads 4*2+1 = 9. The setter
    /// undoes the buffs from last to first, subtracting the change and then dividing by the mult,
    /// so setting 9 stores (9-1)/2 = 4.
    /// </summary>
    public static float drillRatePerHour 
    {
        get
        {
            float output = _drillRatePerHour;
            foreach(Buff b in BuffList)
            {
                output *= b.drillRateMult;
                output += b.drillRateChange;
            }
            return output;
        }
        set
        {
            float val = value;
            for(int i = BuffList.Count - 1; i >= 0; i--)
            {
                val -= BuffList[i].drillRateChange;
                val /= BuffList[i].drillRateMult;
            }
            _drillRatePerHour = val;
        }
    }
    
    /// <summary>
    /// Position that resetState and changeScene restore; setStartPos replaces it.
    /// </summary>
    private static Vector2 startPos = new Vector2(3,4);

    /// <summary>
    /// Rover position in world coordinates; read through getCurrentGridPosition for whole-cell
    /// values.
    /// </summary>
    public static Vector2 currentWorldPosition = new Vector2(3,4);
	
    // WORLD COORDINATE SYSTEM EXPLANATION:
	// Instead of using the grid system for the Rover's position,
	// we now use world coordinates.
	// World coordinates are the DISCRETE positions Rovers can take in the world.
	// The bottom-left corner of a landmark or wall in the blueprint map file
	// corresponds to one of these positions. Each landmark or wall can take up
	// one or more world coordinates because the landmarks and walls 
	// are 1x1, 1x2 or 2x1 in size as a result.
    public static Vector2Int getCurrentGridPosition()
    {
        // Rounds each axis to the nearest integer, so (3.4, 4.6) gives (3, 5). Mathf.RoundToInt
        // rounds an exact .5 to the even neighbour.
        return new Vector2Int(Mathf.RoundToInt(currentWorldPosition.x), Mathf.RoundToInt(currentWorldPosition.y));
    }

    private static GameState _GameState = GameState.EnteringCommands;
    /// <summary>
    /// Setting the state also sets the mouse cursor for it, before the new value is stored.
    /// </summary>
    public static GameState GameState
    {
        get
        {
            return _GameState;
        }
        set
        {
            // Only ExecutingCommands hides and locks the cursor; every other listed state shows it
            // and frees it. An unlisted value leaves the cursor as it is but is still stored.
            switch(value)
            {
                case GameState.EnteringCommands:
                {
                    Cursor.visible = true;
                    Cursor.lockState = CursorLockMode.None;
					Cursor.visible = true;
                    break;
                }
                case GameState.ExecutingCommands:
                {
                    Cursor.visible = false;
                    Cursor.lockState = CursorLockMode.Locked;
					Cursor.visible = false;
                    break;
                }
                case GameState.AfterActionReport:
                {
                    Cursor.visible = true;
                    Cursor.lockState = CursorLockMode.None;
					Cursor.visible = true;
                    break;
                }
                case GameState.SocialMediaScreen:
                {
                    Cursor.visible = true;
                    Cursor.lockState = CursorLockMode.None;
					Cursor.visible = true;
                    break;
                }
                case GameState.GameOverScreen:
                {
                    Cursor.visible = true;
                    Cursor.lockState = CursorLockMode.None;
					Cursor.visible = true;
                    break;
                }
            }
            _GameState = value;
        }
    }

    private static float _movementSpeedMultiplier = 1f;

    /// <summary>
    /// Same buff pipeline as drillRatePerHour: the getter applies each buff's mult and change in
    /// list order, and the setter inverts them in reverse.
    /// </summary>
    public static float movementSpeedMultiplier 
    {
        get{
            float output = _movementSpeedMultiplier;
            foreach(Buff b in BuffList)
            {
                output *= b.speedMultiplierMult;
                output += b.speedMultiplierChange;
            }
            return output;
        } 
        set
        {
            float val = value;
            for(int i = BuffList.Count - 1; i >= 0; i--)
            {
                val -= BuffList[i].speedMultiplierChange;
                val /= BuffList[i].speedMultiplierMult;
            }
            _movementSpeedMultiplier = val;
        }
    }
    
    private static float _currBatteryEnergy = 100f;
    /// <summary>
    /// The private setter means outside code changes battery only through the Increment, Decrement
    /// and Set methods, which clamp and raise the no-battery buff.
    /// </summary>
    public static float currBatteryEnergy {
        get{
            // While infBatt is set, reads always return 999 and ignore buffs. Writes still reach
            // the base value through the setter, but the Increment, Decrement and Set methods
            // leave it alone so 999 is never stored.
            if(infBatt)
            {
                return 999f;
            }
            float output = _currBatteryEnergy;
            foreach(Buff b in BuffList)
            {
                output *= b.batteryEnergyMult;
                output += b.batteryEnergyChange;
            }
            return output;
        }
        private set
        {
            float val = value;
            for(int i = BuffList.Count - 1; i >= 0; i--)
            {
                val -= BuffList[i].batteryEnergyChange;
                val /= BuffList[i].batteryEnergyMult;
            }
            _currBatteryEnergy = val;
        }
    }
    private static float _maxBatteryEnergy = 100f;
    /// <summary>
    /// Nothing in this class assigns this property, so the maximum is always the base 100 reshaped
    /// by the active buffs.
    /// </summary>
    public static float maxBatteryEnergy 
    {get
        {
            float output = _maxBatteryEnergy;
            foreach(Buff b in BuffList)
            {
                output *= b.maxBatteryEnergyMult;
                output += b.maxBatteryEnergyChange;
            }
            return output;
        } 
        private set
        {
            float val = value;
            for(int i = BuffList.Count - 1; i >= 0; i--)
            {
                val -= BuffList[i].maxBatteryEnergyChange;
                val /= BuffList[i].maxBatteryEnergyMult;
            }
            _maxBatteryEnergy = val;
        }
    }
    /// <summary>
    /// Behaves like currBatteryEnergy: 999 while infHealth is set, otherwise the base passed
    /// through the buffs. The private setter inverts the buffs.
    /// </summary>
    public static float currPhysicalHealth 
    {
        get{
            if(infHealth)
            {
                return 999f;
            }
            float output = _currPhysicalHealth;
            foreach(Buff b in BuffList)
            {
                output *= b.physicalHealthMult;
                output += b.physicalHealthChange;
            }
            return output;
        }
        private set
        {
            float val = value;
            for(int i = BuffList.Count - 1; i >= 0; i--)
            {
                val -= BuffList[i].physicalHealthChange;
                val /= BuffList[i].physicalHealthMult;
            }
            _currPhysicalHealth = val;
        }
    }
    private static float _currPhysicalHealth = 100f;

    private static int _inputBandwidthLimit = 10;
    /// <summary>
    /// Buffs are applied in float and the result is truncated toward zero, so a base of 10 with a
    /// mult of 1.25 reads 12. The setter also truncates the base it stores.
    /// </summary>
    public static int inputBandwidthLimit
    {
        get { 
            float output = _inputBandwidthLimit;
            foreach(Buff b in BuffList)
            {
                output *= b.inputBandwidthMult;
                output += b.inputBandwidthChange;
            }
            return (int)output;
        }
        set { 
            float val = value;
            for(int i = BuffList.Count - 1; i >= 0; i--)
            {
                val -= BuffList[i].inputBandwidthChange;
                val /= BuffList[i].inputBandwidthMult;
            }
            _inputBandwidthLimit = (int)val;
        }
    }
    /// <summary>
    /// Same float buff pipeline and truncation as inputBandwidthLimit.
    /// </summary>
    private static int _outputBandwidthLimit = 10;
    public static int outputBandwidthLimit
    {
        get { 
            float output = _outputBandwidthLimit;
            foreach(Buff b in BuffList)
            {
                output *= b.outputBandwidthMult;
                output += b.outputBandwidthChange;
            }
            return (int)output;
        }
        set { 
            float val = value;
            for(int i = BuffList.Count - 1; i >= 0; i--)
            {
                val -= BuffList[i].outputBandwidthChange;
                val /= BuffList[i].outputBandwidthMult;
            }
            _outputBandwidthLimit = (int)val;
        }
    }
    /// <summary>
    /// Ordered so the numeric value rises with charge; GetBatteryEnergyDescriptor picks the band
    /// from the percentage of maximum.
    /// </summary>
    public enum BatteryEnergyDescriptor
    {
        CriticallyLow = 0,
        VeryLow = 1,
        Low = 2,
        Nominal = 3,
        High = 4,
        VeryHigh = 5
    }
    /// <summary>
    /// Same six-band scheme as the battery descriptor, for health.
    /// </summary>
    public enum PhysicalHealthDescriptor
    {
        Critical = 0,
        Vulnerable = 1,
        Damaged = 2,
        Nominal = 3,
        Good = 4,
        Excellent = 5
    }
    private static float _maxPhysicalHealth = 100f;
    public static float maxPhysicalHealth
    {get
        {
            float output = _maxPhysicalHealth;
            foreach(Buff b in BuffList)
            {
                output *= b.maxPhysicalHealthMult;
                output += b.maxPhysicalHealthChange;
            }
            return output;
        } 
        private set
        {
            float val = value;
            for(int i = BuffList.Count - 1; i >= 0; i--)
            {
                val -= BuffList[i].maxPhysicalHealthChange;
                val /= BuffList[i].maxPhysicalHealthMult;
            }
            _maxPhysicalHealth = val;
        }
    }

    /// <summary>
    /// Set only by SetFailureFlag and cleared by resetState; changeScene leaves it as it is.
    /// </summary>
    public static bool failFlag
    {
        get; private set;
    }
    public void SetFailureFlag()
    {
        failFlag = true;
    }

    /// <summary>
    /// Order matters, since each buff multiplies and then adds to what the earlier ones produced.
    /// Base 4 with A (mult 2, change 0) then B (mult 1, change 1) gives 9; with B first it gives
    /// 10.
    /// </summary>
    public static List<Buff> BuffList {get; private set;} = new List<Buff>();

    /// <summary>
    /// These wrappers go through the properties, so the value passed is the buffed limit and the
    /// stored base is inverted through the buffs.
    /// </summary>
    public static void SetInputBandwidthLimit(int lim)
    {
        inputBandwidthLimit = lim;
    }
    public static void SetOutputBandwidthLimit(int lim)
    {
        outputBandwidthLimit = lim;
    }
    public static int GetInputBandwidthLimit()
    {
        return inputBandwidthLimit;
    }
    public static int GetOutputBandwidthLimit()
    {
        return outputBandwidthLimit;
    }

    /// <summary>
    /// Running totals of battery and health changes not yet shown. Once a total reaches 3 in either
    /// direction it is shown as floating text and zeroed, so three 1-point drains produce a single
    /// -3 label.
    /// </summary>
    private static float battChangeBuffer = 0f;
    private static float hpChangeBuffer = 0f;

    /// <summary>
    /// Lowers the effective battery by dec, updates the floating-text buffer, and at zero or below
    /// adds the no-battery buff once and clamps to zero. Returns the effective level after that.
    /// The res argument is not read here.
    /// </summary>
    public static float DecrementCurrBatteryEnergy(float dec, RoverEventResult res = null)
    {
        if (infBatt) return currBatteryEnergy;
        currBatteryEnergy -= dec;

        battChangeBuffer -= dec;
        if(Mathf.Abs(battChangeBuffer) >= 3f)
        {
            MapData.mapNavigator.spawnHoveringText().setBatteryChange(battChangeBuffer);
            battChangeBuffer = 0f;
        }

        // if we go below 0 battery, add the NoBatteryBuff if it doesn't already exist
        if(currBatteryEnergy <= 0f)
        {
            NoBatteryBuff tempBuff = new NoBatteryBuff();
            if(!hasBuff(tempBuff.buffName))
            {
                AddBuff(tempBuff);
            }
            // The clamp runs after the buff is added, so the setter inverts zero through the new
            // buff as well and the effective value reads 0 with it active.
            currBatteryEnergy = 0f;
        }

        return currBatteryEnergy;
    }
    /// <summary>
    /// Raises the effective battery by inc and caps it at the current buffed maximum. It does not
    /// remove a no-battery buff when charge returns.
    /// </summary>
    public static float IncrementCurrBatteryEnergy(float inc, RoverEventResult res = null)
    {
        if (infBatt) return currBatteryEnergy;
        currBatteryEnergy += inc;

        battChangeBuffer += inc;
        if(Mathf.Abs(battChangeBuffer) >= 3f)
        {
            MapData.mapNavigator.spawnHoveringText().setBatteryChange(battChangeBuffer);
            battChangeBuffer = 0f;
        }

        if(currBatteryEnergy > maxBatteryEnergy)
        {
            currBatteryEnergy = maxBatteryEnergy;
        }

        return currBatteryEnergy;
    }

    public static float GetCurrBatteryEnergy()
    {
        return currBatteryEnergy;
    }

    /// <summary>
    /// The change shown as floating text is measured against the current effective level before the
    /// write: from 50, setting 40 adds -10 to the buffer. The check below reads the requested
    /// energy, not the stored result.
    /// </summary>
    public static void SetCurrBatteryEnergy(float energy)
    {
        if (infBatt) return;
        float dif = energy - currBatteryEnergy;
        battChangeBuffer += dif;
        if(Mathf.Abs(battChangeBuffer) >= 3f)
        {
            MapData.mapNavigator.spawnHoveringText().setBatteryChange(battChangeBuffer);
            battChangeBuffer = 0f;
        }

        // Zero or negative requests add the no-battery buff if no buff of that name is present and
        // store zero.
        if(energy <= 0f)
        {
            NoBatteryBuff tempBuff = new NoBatteryBuff();
            if(!hasBuff(tempBuff.buffName))
            {
                AddBuff(tempBuff);
            }
            energy = 0f;
        }
        
        currBatteryEnergy = energy;
    }

    /// <summary>
    /// Lowers effective health. At zero or below it clamps to zero and queues one "Rover Destroyed"
    /// interrupt, passing res as its cause. Repeated drains at zero add no second interrupt because
    /// of the name check.
    /// </summary>
    public static float DecrementCurrPhysicalHealth(float dec, RoverEventResult res = null)
    {
        if (infHealth) return currPhysicalHealth;
        currPhysicalHealth -= dec;
        
        hpChangeBuffer -= dec;
        if(Mathf.Abs(hpChangeBuffer) >= 3f)
        {
            MapData.mapNavigator.spawnHoveringText().setHPChange(hpChangeBuffer);
            hpChangeBuffer = 0f;
        }

        if(currPhysicalHealth <= 0f)
        {
            currPhysicalHealth = 0f;
            if(!CommandExecutionSystem.hasInterrupt("Rover Destroyed"))
            {
                CommandExecutionSystem.AddInterrupt(new RoverInterrupt(){causeOfInterrupt = res, interruptType = InterruptType.Destroyed, interruptName = "Rover Destroyed", interruptDescription = "Rover's health has reached zero."});
            }
        }
        return currPhysicalHealth;
    }
    
    /// <summary>
    /// Raises effective health and caps it at the current buffed maximum, with the same three-point
    /// floating-text batching as battery.
    /// </summary>
    public static float IncrementCurrPhysicalHealth(float inc, RoverEventResult res = null)
    {
        if (infHealth) return currPhysicalHealth;
        currPhysicalHealth += inc;

        hpChangeBuffer += inc;
        if(Mathf.Abs(hpChangeBuffer) >= 3f)
        {
            MapData.mapNavigator.spawnHoveringText().setHPChange(hpChangeBuffer);
            hpChangeBuffer = 0f;
        }

        if(currPhysicalHealth > maxPhysicalHealth)
        {
            currPhysicalHealth = maxPhysicalHealth;
        }
        return currPhysicalHealth;
    }

    /// <summary>
    /// Stores hp as given, with no clamp to the range and no destroyed interrupt; only the
    /// floating-text buffer is updated.
    /// </summary>
    public static void SetCurrPhysicalHealth(float hp)
    {
        float dif = hp - currPhysicalHealth;
        hpChangeBuffer += dif;
        if(Mathf.Abs(hpChangeBuffer) >= 3f)
        {
            MapData.mapNavigator.spawnHoveringText().setHPChange(hpChangeBuffer);
            hpChangeBuffer = 0f;
        }

        currPhysicalHealth = hp;
    }

    /// <summary>
    /// Bands on the percentage lvl/max*100, each bound exclusive: below 5 CriticallyLow, below 25
    /// VeryLow, below 40 Low, below 60 Nominal, below 80 High, else VeryHigh. For example 30 of 100
    /// is 30% and gives Low.
    /// </summary>
    public static BatteryEnergyDescriptor GetBatteryEnergyDescriptor(float lvl, float max)
    {
        float percentLvl = (lvl / max) * 100f;
        if(percentLvl < 5f)
        {
            return BatteryEnergyDescriptor.CriticallyLow;
        }
        else if(percentLvl < 25f)
        {
            return BatteryEnergyDescriptor.VeryLow;
        }
        else if(percentLvl < 40f)
        {
            return BatteryEnergyDescriptor.Low;
        }
        else if(percentLvl < 60f)
        {
            return BatteryEnergyDescriptor.Nominal;
        }
        else if(percentLvl < 80f)
        {
            return BatteryEnergyDescriptor.High;
        }
        else
        {
            return BatteryEnergyDescriptor.VeryHigh;
        }
        
    }
    /// <summary>
    /// Uses the effective values, so while infBatt is set 999 out of 100 lands in VeryHigh.
    /// </summary>
    public static BatteryEnergyDescriptor GetBatteryEnergyDescriptor()
    {
        return GetBatteryEnergyDescriptor(currBatteryEnergy, maxBatteryEnergy);
    }

    /// <summary>
    /// Same thresholds as the battery version: 30 of 100 gives Damaged, and 80% or more gives
    /// Excellent.
    /// </summary>
    public static PhysicalHealthDescriptor GetPhysicalHealthDescriptor(float lvl, float max)
    {
        float percentLvl = (lvl / max) * 100f;
        if(percentLvl < 5f)
        {
            return PhysicalHealthDescriptor.Critical;
        }
        else if(percentLvl < 25f)
        {
            return PhysicalHealthDescriptor.Vulnerable;
        }
        else if(percentLvl < 40f)
        {
            return PhysicalHealthDescriptor.Damaged;
        }
        else if(percentLvl < 60f)
        {
            return PhysicalHealthDescriptor.Nominal;
        }
        else if(percentLvl < 80f)
        {
            return PhysicalHealthDescriptor.Good;
        }
        else
        {
            return PhysicalHealthDescriptor.Excellent;
        }
    }
    public static PhysicalHealthDescriptor GetPhysicalHealthDescriptor()
    {
        return GetPhysicalHealthDescriptor(currPhysicalHealth, maxPhysicalHealth);
    }

    /// <summary>
    /// Display text for each descriptor; a value outside the enum gives "Unknown".
    /// </summary>
    public static string BatteryEnergyDescriptorToString(BatteryEnergyDescriptor descrip)
    {
        if(descrip == BatteryEnergyDescriptor.CriticallyLow)
        {
            return "Critically Low";
        }
        else if(descrip == BatteryEnergyDescriptor.VeryLow)
        {
            return "Very Low";
        }
        else if(descrip == BatteryEnergyDescriptor.Low)
        {
            return "Low";
        }
        else if(descrip == BatteryEnergyDescriptor.Nominal)
        {
            return "Nominal";
        }
        else if(descrip == BatteryEnergyDescriptor.High)
        {
            return "High";
        }
        else if(descrip == BatteryEnergyDescriptor.VeryHigh)
        {
            return "Very High";
        }
        else
        {
            return "Unknown";
        }
    }

    public static string PhysicalHealthDescriptorToString(PhysicalHealthDescriptor descrip)
    {
        if(descrip == PhysicalHealthDescriptor.Critical)
        {
            return "Critical";
        }
        else if(descrip == PhysicalHealthDescriptor.Vulnerable)
        {
            return "Vulnerable";
        }
        else if(descrip == PhysicalHealthDescriptor.Damaged)
        {
            return "Damaged";
        }
        else if(descrip == PhysicalHealthDescriptor.Nominal)
        {
            return "Nominal";
        }
        else if(descrip == PhysicalHealthDescriptor.Good)
        {
            return "Good";
        }
        else if(descrip == PhysicalHealthDescriptor.Excellent)
        {
            return "Excellent";
        }
        else
        {
            return "Unknown";
        }
    }

    /// <summary>
    /// Shows the buff name as floating text, plays the buff sound and runs InitBuff. It then builds
    /// a ReceivedBuff event with the buff's details and the rounded grid position, hands it to the
    /// social media screen and the event log, and appends the buff. Duplicates are not checked, so
    /// callers use hasBuff first, as the battery methods do.
    /// </summary>
    public static RoverEventResult AddBuff(Buff buff)
    {
        MapData.mapNavigator.spawnHoveringText().setBuffOrInterrupt(buff.buffName);

        SoundHandler.handler.playRoverBuff();

        // The event parameters below are read after InitBuff runs, while the floating text above
        // read buffName before it.
        buff.InitBuff();

        RoverEventResult r = new RoverEventResult();
        r.timestamp = TimeAndHistorySystem.currentTime;
        r.evtMsg.EventType = RoverEventMsgType.ReceivedBuff;
        r.evtMsg.parameters["EventType"] = "Buff";
        r.evtMsg.parameters["Name"] = buff.buffName;
        r.evtMsg.parameters["Description"] = buff.buffDescription;
        r.evtMsg.parameters["Lifespan"] = buff.lifespan.ToString();
        r.evtMsg.parameters["LocationX"] = getCurrentGridPosition().x.ToString();
        r.evtMsg.parameters["LocationY"] = getCurrentGridPosition().y.ToString();
        if(buff.source != null)
        {
            r.evtMsg.parameters["Source"] = buff.source.mapObjName;
        }
        if(buff.buffType == BuffType.Buff)
        {
            r.evtMsg.parameters["Type"] = "Buff";
        }
        else
        {
            r.evtMsg.parameters["Type"] = "Debuff";
        }
        SocialMediaResultsScreenManager.AddRoverEvent(r);
        TimeAndHistorySystem.logEvent(r, r.timestamp);

        // Lifetime is tracked as a fraction from 0 to 1, restarted here whatever the buff held
        // before.
        buff.lifeTimer = 0f;
        BuffList.Add(buff);
        CommandExecutionSystem.CommandExecutor.GetComponent<CommandExecutionSystem>().StatusBox.FlashStatus();

        return r;
    }
    /// <summary>
    /// Advances each buff's life fraction, calls onUpdate and applies its battery and health change
    /// over time, then removes expired buffs. Buffs added during the pass, such as the no-battery
    /// buff from a drain, are reached in the same pass because the loop re-reads Count.
    /// </summary>
    public static void UpdateBuffs(float timeMultiplier = 1f)
    {
        List<Buff> toRemove = new List<Buff>();
        for(int i = 0; i < BuffList.Count; i++)
        {
            Buff b = BuffList[i];
            // Fraction of lifespan used this frame. With lifespan 10, loop speed 1, deltaTime 0.5
            // and timeMultiplier 1, it is 0.05, so the buff ends after 20 such frames. Scaling the
            // over-time change by the same fraction spreads its full amount across the buff's
            // life.
            float lifeSpeed = TimeAndHistorySystem.executionLoopSpeedMultiplier * (1f / b.lifespan) * Time.deltaTime * timeMultiplier; 
            b.lifeTimer += lifeSpeed;
            b.onUpdate();
            if(b.batteryEnergyChangeOverTime > 0f)
            {
                IncrementCurrBatteryEnergy(b.batteryEnergyChangeOverTime * lifeSpeed);
            }
            else if(b.batteryEnergyChangeOverTime < 0f)
            {
                DecrementCurrBatteryEnergy(-b.batteryEnergyChangeOverTime * lifeSpeed);
            }
            if(b.physicalHealthChangeOverTime > 0f)
            {
                IncrementCurrPhysicalHealth(b.physicalHealthChangeOverTime * lifeSpeed);
            }
            else if(b.physicalHealthChangeOverTime < 0f)
            {
                DecrementCurrPhysicalHealth(-b.physicalHealthChangeOverTime * lifeSpeed);
            }
            // A buff leaves when its fraction reaches 1 or when it has flagged itself for removal.
            if(b.lifeTimer >= 1f || b.toDestroy)
            {
                toRemove.Add(b);
            }
        }
        // Removal happens after the loop so the index walk above is not disturbed.
        for(int i = 0; i < toRemove.Count; i++)
        {
            BuffList.Remove(toRemove[i]);
        }
    }

    /// <summary>
    /// Gives each buff a null result slot by ref. A buff that fills it has the result appended to
    /// res, and the slot is cleared before the next buff, so each buff adds at most one result.
    /// </summary>
    public static void updateBuffsOnCommandExecuteStart(RoverCommand cmd, List<RoverEventResult> res)
    {
        RoverEventResult tempRes = null;
        foreach(Buff b in BuffList)
        {
            b.OnCommandExecuteStart(cmd, ref tempRes);
            if(tempRes != null)
            {
                res.Add(tempRes);
                tempRes = null;
            }
        }
        if(tempRes != null)
        {
            res.Add(tempRes);
            tempRes = null;
        }
    }

    /// <summary>
    /// Same collection pattern, with a fixed time multiplier of 1 passed to each buff.
    /// </summary>
    public static void updateBuffsOnCommandExecuteLoop(RoverCommand cmd, List<RoverEventResult> res)
    {
        RoverEventResult tempRes = null;
        foreach(Buff b in BuffList)
        {
            b.OnCommandExecuteLoop(cmd, ref tempRes, 1f);
            if(tempRes != null)
            {
                res.Add(tempRes);
                tempRes = null;
            }
        }
        if(tempRes != null)
        {
            res.Add(tempRes);
            tempRes = null;
        }
    }

    /// <summary>
    /// Same collection pattern for the end of a command.
    /// </summary>
    public static void updateBuffsOnCommandExecuteEnd(RoverCommand cmd, List<RoverEventResult> res)
    {
        RoverEventResult tempRes = null;
        foreach(Buff b in BuffList)
        {
            b.OnCommandExecuteEnd(cmd, ref tempRes);
            if(tempRes != null)
            {
                res.Add(tempRes);
                tempRes = null;
            }
        }
        if(tempRes != null)
        {
            res.Add(tempRes);
            tempRes = null;
        }
    }

    /// <summary>
    /// Same collection pattern when a command is interrupted.
    /// </summary>
    public static void updateBuffsOnCommandExecuteInterrupted(RoverCommand cmd, List<RoverEventResult> res)
    {
        RoverEventResult tempRes = null;
        foreach(Buff b in BuffList)
        {
            b.OnCommandExecuteInterrupted(cmd, ref tempRes);
            if(tempRes != null)
            {
                res.Add(tempRes);
                tempRes = null;
            }
        }
        if(tempRes != null)
        {
            res.Add(tempRes);
            tempRes = null;
        }
    }

    /// <summary>
    /// The interrupt hooks below mirror the command hooks, passing the RoverInterrupt instead of
    /// the command.
    /// </summary>
    public static void updateBuffsOnInterruptExecuteStart(RoverInterrupt interr, List<RoverEventResult> res)
    {
        RoverEventResult tempRes = null;
        foreach(Buff b in BuffList)
        {
            b.OnInterruptExecuteStart(interr, ref tempRes);
            if(tempRes != null)
            {
                res.Add(tempRes);
                tempRes = null;
            }
        }
        if(tempRes != null)
        {
            res.Add(tempRes);
            tempRes = null;
        }
    }

    public static void updateBuffsOnInterruptExecuteLoop(RoverInterrupt interr, List<RoverEventResult> res)
    {
        RoverEventResult tempRes = null;
        foreach(Buff b in BuffList)
        {
            b.OnInterruptExecuteLoop(interr, ref tempRes, 1f);
            if(tempRes != null)
            {
                res.Add(tempRes);
                tempRes = null;
            }
        }
        if(tempRes != null)
        {
            res.Add(tempRes);
            tempRes = null;
        }
    }

    public static void updateBuffsOnInterruptExecuteEnd(RoverInterrupt interr, List<RoverEventResult> res)
    {
        RoverEventResult tempRes = null;
        foreach(Buff b in BuffList)
        {
            b.OnInterruptExecuteEnd(interr, ref tempRes);
            if(tempRes != null)
            {
                res.Add(tempRes);
                tempRes = null;
            }
        }
        if(tempRes != null)
        {
            res.Add(tempRes);
            tempRes = null;
        }
    }

    /// <summary>
    /// Matches by name, so any buff with that name counts whatever its type.
    /// </summary>
    public static bool hasBuff(string buffName)
    {
        foreach(Buff b in BuffList)
        {
            if(b.buffName == buffName)
            {
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// Matches the exact runtime type only; a subclass of the given type does not match.
    /// </summary>
    public static bool hasBuff(System.Type type)
    {
        foreach(Buff b in BuffList)
        {
            if(b.GetType() == type)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Matches by reference to this exact instance.
    /// </summary>
    public static bool hasBuff(Buff b)
    {
        return BuffList.Contains(b);
    }

    /// <summary>
    /// Full restart: clears both floating-text buffers and every buff, restores stats, position and
    /// game state, zeroes the clock, and resets the command, weather, wall, landmark and map
    /// systems.
    /// </summary>
    public static void resetState()
    {
        hpChangeBuffer = 0f;
        battChangeBuffer = 0f;
        // Buffs are cleared first so the setters below store their values directly, with no buffs
        // to invert through. Battery and health then equal the unbuffed maxima.
        BuffList.Clear();
        // The drill rate is restored to 5, not to the initial base of 4.
        drillRatePerHour = 5f;
        currBatteryEnergy = maxBatteryEnergy;
        currentWorldPosition = startPos;
        currPhysicalHealth = maxPhysicalHealth;
        failFlag = false;
        movementSpeedMultiplier = 1f;
        GameState = GameState.EnteringCommands;
        TimeAndHistorySystem.eventLog.Clear();
        TimeAndHistorySystem.currentTime.hour = 0;
        TimeAndHistorySystem.currentTime.day = 0;
        CommandExecutionSystem.resetState();
        WeatherSystem.weatherEvents.Clear();
        WallHandler.resetState();
        LandmarkSystem.resetState();
        // The map navigator is cleared too, and AddBuff and the floating-text updates dereference
        // it, so it must be assigned again before they run.
        MapData.map = null;
        MapData.dimensions = Vector2Int.zero;
        MapData.mapNavigator = null;
    }
    /// <summary>
    /// Places a BlackFade instance under the command screen and hands the scene index to its
    /// FadeOut component; loading is left to that component. SetParent keeps its world position.
    /// </summary>
    public static void startLoadScene(int sceneIndex)
    {
        GameObject temp = MonoBehaviour.Instantiate(CommandExecutionSystem.CommandExecutor.GetComponent<CommandExecutionSystem>().BlackFade);
        temp.transform.SetParent(CommandExecutionSystem.CommandExecutor.GetComponent<CommandExecutionSystem>().CommandScreen.transform, true);
        temp.GetComponent<FadeOut>().sceneToLoadOnFade = sceneIndex;
        temp.GetComponent<FadeOut>().fadeIn = true;
    }
    /// <summary>
    /// Moves to another scene while keeping battery, health, buffs and the failure flag, unlike
    /// resetState. Resets position, weather, walls, landmarks, map and command state, then loads
    /// the scene.
    /// </summary>
    public static void changeScene(int sceneIndex)
    {
        currentWorldPosition = startPos;
        WeatherSystem.weatherEvents.Clear();
        WallHandler.resetState();
        LandmarkSystem.resetState();
        MapData.map = null;
        MapData.dimensions = Vector2Int.zero;
        MapData.mapNavigator = null;
        CommandExecutionSystem.resetState();
        GameState = GameState.EnteringCommands;
        // Advances to the next day boundary: if a day has 24 hours and it is hour 10, time moves
        // 14 hours.
        TimeAndHistorySystem.incrementTime(TimeAndHistorySystem.hoursPerDay - TimeAndHistorySystem.currentTime.hour);
		UnityEngine.SceneManagement.SceneManager.LoadScene(sceneIndex);
    }

    /// <summary>
    /// Takes effect at the next resetState or changeScene; the current position is left as it is.
    /// </summary>
    public static void setStartPos(Vector2 pos)
    {
        startPos = pos;
    }
}
