/*
 * Defines a weather object placed on the map that moves, grows and ages on every tick and acts on
 * the rover while the rover's position lies inside its rectangle. In play mode Start registers it
 * with WeatherSystem, whose update calls ExecuteLoop on each tick. ExecuteLoop advances position,
 * size and age by scaled frame time. It tracks whether the rover was already inside, to tell first
 * contact from continued contact, and appends the resulting events to the caller's list. First
 * contact records weather information and yields an encounter event, while continued contact
 * changes battery and health and may roll buffs and interrupts. Once age reaches lifespanInHours,
 * the object flags itself for WeatherSystem to remove, and an optional particle effect follows it
 * on the special effects camera.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class WeatherEvent : MapObject {


    /** REDUNDANT COODINATES */
    public Vector2Int gridPosition
    {
        // Reading floors the world coordinates, so 2.7, 3.2 gives 2, 3. Setting the property
        // places worldPosition on whole numbers.
        get { return new Vector2Int(Mathf.FloorToInt(this.worldPosition.x), Mathf.FloorToInt(this.worldPosition.y)); }
        set { this.worldPosition = new Vector2(value.x, value.y); }
    }
    public Vector2 worldPosition = new Vector2(0.0f, 0.0f);
    public Vector2 velocity = new Vector2(0.0f, 0.0f);
    public Vector2 growthRate = new Vector2(0.0f, 0.0f);
    public Vector2 size = new Vector2(1.0f, 1.0f);
    public string weatherDescription = "No Description.";
    public GameObject particlePrefab;
    public Vector2 particleScaleMult = new Vector2(1.0f, 1.0f);
    public bool reverseDirectionAtAndOfMap = false;

    public int lifespanInHours = 1;

    public float batteryEnergyChangePerHour = 0.0f;
    public float physicalHealthChangePerHour = 0.0f;

    private float age = 0.0f;
    /// <summary>
    /// Set by destroy. WeatherSystem drops flagged events after its update pass, and
    /// getEventsAtPosition skips them.
    /// </summary>
    [HideInInspector] public bool toDestroy = false;
    /// <summary>
    /// Remembers whether the rover was inside on the previous tick, so that entering is handled
    /// once, later ticks count as contact, and leaving takes the exit path.
    /// </summary>
    private bool isRoverColliding = false;

    public List<BuffInfliction> buffInflictions = new List<BuffInfliction>();
    public List<InterruptInfliction> interrupts = new List<InterruptInfliction>();

    public override void Start()
    {
        // In edit mode Start also runs, but the event is not added to the static list.
        if (Application.isPlaying){
            WeatherSystem.addWeatherEvent(this);
        }
        base.Start();


        if (Application.isPlaying && particlePrefab != null)
        {
            particleInst = Instantiate<GameObject>(particlePrefab);

            Camera c = CommandExecutionSystem.CommandExecutor.GetComponent<CommandExecutionSystem>().SpecialFXCamera;
            particleInst.transform.SetParent(c.transform);
            // The position is shifted by half a map unit on each axis before it is converted into
            // particle camera space.
            particleInst.transform.position = c.GetComponent<ParticleFXCameraHandler>().MapPosToParticlePos(worldPosition + new Vector2(0.5f, 0.5f));
            particleInst.GetComponent<Renderer>().enabled = isVisible;
        }
        
    }

    void Update()
    {
        if (!Application.isPlaying)
        {
            // In the editor, the position is read back from the transform so that moving the
            // object in the scene updates worldPosition. This requires a parent with a
            // Map_Navigator.
            worldPosition = transform.parent.GetComponent<Map_Navigator>().WorldPointToMapPoint(transform.position);
        }

        if (particleInst)
        {
            Camera c = CommandExecutionSystem.CommandExecutor.GetComponent<CommandExecutionSystem>().SpecialFXCamera;
            particleInst.transform.position = c.GetComponent<ParticleFXCameraHandler>().MapPosToParticlePos(worldPosition + new Vector2(0.5f, 0.5f));
            Vector3 scale = Vector3.one;
            scale.x = this.size.x * this.particleScaleMult.x;
            scale.y = this.size.y * this.particleScaleMult.y;
            particleInst.transform.localScale = scale;
        }
    }

    public virtual void ExecuteLoop(List<RoverEventResult> evtResults, float timeMultiplier = 1.0f)
    {
        
        // Movement, growth and age all use the same step, executionLoopSpeedMultiplier *
        // Time.deltaTime * timeMultiplier. At 1.5, a deltaTime of 0.02 and a multiplier of 1, the
        // step is 0.03, so a velocity of 2 moves the event 0.06 per tick.
        this.worldPosition += this.velocity * TimeAndHistorySystem.executionLoopSpeedMultiplier * Time.deltaTime * timeMultiplier;

        if (reverseDirectionAtAndOfMap)
        {
            // The position is clamped into the range 0 to the map dimension and that axis's
            // velocity is flipped, so the event bounces. For example, x of -0.2 with a velocity of
            // -1 becomes x 0 with a velocity of 1.
            if (this.worldPosition.x < 0 || this.worldPosition.x > MapData.dimensions.x)
            {
                this.worldPosition.x = Mathf.Min(MapData.dimensions.x, Mathf.Max(0, this.worldPosition.x));
                this.velocity.x = (-this.velocity.x);
            }
            if (this.worldPosition.y < 0 || this.worldPosition.y > MapData.dimensions.y)
            {
                this.worldPosition.y = Mathf.Min(MapData.dimensions.y, Mathf.Max(0, this.worldPosition.y));
                this.velocity.y = (-this.velocity.y);
            }
        }


        this.size += this.growthRate * TimeAndHistorySystem.executionLoopSpeedMultiplier * Time.deltaTime * timeMultiplier;

        this.age += TimeAndHistorySystem.executionLoopSpeedMultiplier * Time.deltaTime * timeMultiplier;

        if (collidesWithRover(RoverStateManager.currentWorldPosition)){
            if (!this.isVisible)
            {
                makeVisible();
            }
            RoverEventResult collisionRes = null;
            // The first tick inside only produces the enter result, and contact effects start on
            // the following tick.
            if (this.isRoverColliding)
            {
                OnContactWithRover(evtResults, timeMultiplier);
            }
            else if (!this.isRoverColliding)
            {
                collisionRes = OnCollisionEnterWithRover();
                this.isRoverColliding = true;
                
            }

            // Only the enter result is logged here; buff results are logged inside
            // OnContactWithRover.
            if (collisionRes != null && collisionRes.evtMsg.EventType != RoverEventMsgType.NoEvent)
            {
                TimeAndHistorySystem.logEvent(collisionRes, collisionRes.timestamp);
            }

            //don't pass it on if it didn't successfully cause a map revealing type
            if (collisionRes != null && collisionRes.evtMsg.EventType !=  RoverEventMsgType.NoEvent)
            {
                evtResults.Add(collisionRes);
            }
        }
        else{
            if (this.isRoverColliding)
            {
                RoverEventResult collisionRes = OnCollisionExitWithRover();
                this.isRoverColliding = false;
                if (collisionRes != null && collisionRes.evtMsg.EventType != RoverEventMsgType.NoEvent)
                {
                    evtResults.Add(collisionRes);
                }
            }
        }

        // Age is in the same units as the lifespan, so at a step of 0.03 a lifespan of 1 ends
        // after 34 ticks.
        if (this.age >= this.lifespanInHours)
        {
            // destroy only sets the flag and removes the particles; the object stays in
            // WeatherSystem's list until that pass finishes.
            this.destroy();
        }
    }

    public virtual void OnContactWithRover(List<RoverEventResult> evtResults, float timeMultiplier = 1.0f)
    {
        // Hourly rates are multiplied by the scaled step, so -10 per hour at a step of 0.03
        // removes 0.3 battery per tick. The sign picks increment or decrement with a positive
        // amount, and a rate of zero does nothing.
        float deltaTime = TimeAndHistorySystem.executionLoopSpeedMultiplier * Time.deltaTime * timeMultiplier;
        if (this.batteryEnergyChangePerHour > 0)
        {
            RoverStateManager.IncrementCurrBatteryEnergy(this.batteryEnergyChangePerHour * deltaTime, null);
        }
        else if (this.batteryEnergyChangePerHour < 0)
        {
            RoverStateManager.DecrementCurrBatteryEnergy(Mathf.Abs(this.batteryEnergyChangePerHour) * deltaTime, null);
        }

        if (this.physicalHealthChangePerHour > 0)
        {
            RoverStateManager.IncrementCurrPhysicalHealth(this.physicalHealthChangePerHour * deltaTime, null);
        }
        else if (this.physicalHealthChangePerHour < 0)
        {
            RoverStateManager.DecrementCurrPhysicalHealth(Mathf.Abs(this.physicalHealthChangePerHour) * deltaTime, null);
        }

        for (int i = 0; i < this.buffInflictions.Count; i++)
        {
            // The chance is scaled by 1/60 for each call, so a chance of 0.6 succeeds with
            // probability 0.01 per call. The step size does not affect this roll.
            if (UnityEngine.Random.Range(0.0f, 1.0f) <= this.buffInflictions[i].chance * (1.0f / 60.0f))
            {
                // The buff is skipped if the rover already has one with the same name, so copies
                // from this event do not stack.
                if (!RoverStateManager.hasBuff(this.buffInflictions[i].buffType.buffName))
                {
                    // The instance added to the rover has its source set to this event and its
                    // life timer reset to 0.
                    Buff bInst = this.buffInflictions[i].buffType.MakeCopy();
                    bInst.source = this;
                    bInst.lifeTimer = 0;
                    RoverEventResult res = RoverStateManager.AddBuff(bInst);
                    if (res != null)
                    {
                        TimeAndHistorySystem.logEvent(res, TimeAndHistorySystem.currentTime);
                    }
                    
                    if (res != null)
                    {
                        evtResults.Add(res);
                    }
                }
            }
        }

        for (int i = 0; i < this.interrupts.Count; i++)
        {
            if (UnityEngine.Random.Range(0.0f, 1.0f) <= this.interrupts[i].chance * (1.0f / 60.0f))
            {
                // Interrupts use the same name check as buffs. Adding one produces no event result
                // here.
                if (!CommandExecutionSystem.hasInterrupt(this.interrupts[i].interruptType.interruptName))
                {
                    CommandExecutionSystem.AddInterrupt(this.interrupts[i].interruptType.MakeCopy());
                }
            }
        }
    }

    public virtual void destroy()
    {
        this.toDestroy = true;

        if (particleInst)
        {
            Destroy(this.particleInst);
        }
    }

    public bool collidesWithRover(Vector2 pos)
    {
        // The rectangle is centred on worldPosition with inclusive edges: a position of 5, 5 with
        // a size of 2, 2 covers 4 to 6 on both axes.
        Vector2 min = new Vector2(this.worldPosition.x, this.worldPosition.y) - (this.size / 2);
        Vector2 max = min + this.size;
        if (pos.x >= min.x && pos.x <= max.x && pos.y >= min.y && pos.y <= max.y)
        {
            return true;
        }
        return false;
    }

    public RoverEventResult OnCollisionEnterWithRover()
    {
        makeVisible();
        // Records the rover's current command type, or NONE when there is none, and its current
        // grid cell in the information archive before building the encounter event, whose
        // parameters are all strings.
        WeatherInformationType wit = new WeatherInformationType(this, TimeAndHistorySystem.currentTime);
        RoverCommand curCmd = CommandExecutionSystem.GetCurrentRoverCommand();
        if (curCmd != null)
        {
            wit.origCmd = curCmd.commandType;
        }
        else
        {
            wit.origCmd = RoverCommandType.NONE;
        }
        wit.assocMapCoords = RoverStateManager.getCurrentGridPosition();
        InformationArchive.inst.RecordInformation(wit);

        return new RoverEventResult() {
            timestamp = TimeAndHistorySystem.currentTime,
            evtMsg = {
                EventType = RoverEventMsgType.EncounteredWeatherEvent,
                parameters = {
                    ["EventType"] = "WeatherEvent",
                    ["Name"] = this.mapObjName,
                    ["Description"] = this.weatherDescription,
                    ["Lifespan"] = lifespanInHours.ToString(),
                    ["LocationX"] = RoverStateManager.getCurrentGridPosition().x.ToString(),
                    ["LocationY"] = RoverStateManager.getCurrentGridPosition().y.ToString()
                }
            }
        };
    }

    public RoverEventResult OnCollisionExitWithRover()
    {
        // Returning null means the exit branch in ExecuteLoop only clears the contact flag.
        return null;
    }

    public float getAge()
    {
        return age;
    }
}
