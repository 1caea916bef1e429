/*
 * Holds per-tile map data and a static grid of tiles. MapObject hides its renderer, UI Image and
 * particle renderer when play starts unless isVisible is set, and makeVisible turns them back on.
 * MapDataTile stores per-hour battery and health rates plus chance-based buff and interrupt lists,
 * with one set for moving and one for idling. IdleLoop or MovementLoop applies them each frame
 * through RoverStateManager and CommandExecutionSystem. MapData owns the static tile array, built
 * once by buildMap and dropped by clearMap, and finds the Map_Navigator lazily when none has been
 * assigned.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public struct BuffInfliction
{
    /// <summary>
    /// The tile loops scale chance by 1/60 per frame, so a chance of 0.6 gives each frame a 0.01
    /// probability.
    /// </summary>
    public float chance;
    public Buff buffType;

    public BuffInfliction (float _chance, Buff _buffType)
    {
        chance = _chance;
        buffType = _buffType;
    }
}

[System.Serializable]
public struct InterruptInfliction
{
    public float chance;
    public RoverInterrupt interruptType;

    public InterruptInfliction (float _chance, RoverInterrupt _interruptType)
    {
        chance = _chance;
        interruptType = _interruptType;
    }
}

[System.Serializable]
public class MapObject : MonoBehaviour
{
    // the visibility
    public bool isVisible;
    
    public string mapObjName = "Planet Surface";
    /// <summary>
    /// Not assigned in this class; each use here checks it for null first.
    /// </summary>
    protected GameObject particleInst = null;

    public void makeVisible ()
    {
        isVisible = true;

        // make particle effects visible
        if (particleInst)
        {
            particleInst.GetComponent<Renderer>().enabled = isVisible;
        }

        // sees if this object is a 3d object
        if (GetComponent<Renderer>() != null)
        {
            GetComponent<Renderer>().enabled = true;
        }

        // sees if this object is a 2d image
        if (GetComponent<UnityEngine.UI.Image>() != null)
        {
            GetComponent<UnityEngine.UI.Image>().enabled = true;
        }
    }

    /// <summary>
    /// Hiding only in play mode leaves objects visible in the editor; Landmark overrides this and
    /// calls it after registering.
    /// </summary>
    public virtual void Start()
    {
        // makes this object invisible to the start, rover will reveal
        if (isVisible == false && Application.isPlaying)
        {
            if (GetComponent<Renderer>() != null)
            {
                GetComponent<Renderer>().enabled = false;
            }
            if (GetComponent<UnityEngine.UI.Image>() != null)
            {
                GetComponent<UnityEngine.UI.Image>().enabled = false;
            }

            if (particleInst)
            {
                particleInst.GetComponent<Renderer>().enabled = false;
            }
        }
    }
}

public class MapDataTile : MapObject 
{
    public float movementSpeedMultiplier = 1.0f;

    public float minerals;

    public float batteryEnergyChangePerHour;

    public float physicalHealthChangePerHour;

    public float batteryEnergyChangeWhenIdlePerHour;

    public float physicalHealthChangeWhenIdlePerHour;

    public List<BuffInfliction> buffInflictions = new List<BuffInfliction>();
    public List<BuffInfliction> buffInflictionsWhenIdle = new List<BuffInfliction>();

    public List<InterruptInfliction> interrupts = new List<InterruptInfliction>();
    public List<InterruptInfliction> interruptsWhenIdle = new List<InterruptInfliction>();

    [TextArea(3, 10)]
    public string tileConditionDescription = "Ordinary smooth surface. The rover can travel through here with no difficulty.";

    public List<InfoArchiveKey> recordedInformation = new List<InfoArchiveKey>();
    [SerializeField]
    public List<string> roverDialogue;
    [SerializeField]
    public List<AudioClip> roverDialogueVO;

    public float roverDialogueChance = 0.5f;

    public MapDataTile makeCopy ()
    {
        // MemberwiseClone is a shallow copy, so the infliction, dialogue and archive lists are
        // shared between the copy and the original.
        MapDataTile newInfo = (MapDataTile)MemberwiseClone();

        return newInfo;
    }

    public void IdleLoop(List<RoverEventResult> results, float timeMultiplier = 1.0f)
    {
        // Each frame's step is the loop speed multiplier times frame time times timeMultiplier;
        // with multiplier 10, deltaTime 0.02 and timeMultiplier 1 that is 0.2, so a rate of -6
        // removes 1.2 battery energy.
        float secondsPassed = TimeAndHistorySystem.executionLoopSpeedMultiplier * Time.deltaTime * timeMultiplier;

        // The sign picks increment or decrement, and the magnitude is passed in; a zero rate
        // changes nothing.
        if (batteryEnergyChangeWhenIdlePerHour > 0)
        {
            RoverStateManager.IncrementCurrBatteryEnergy(batteryEnergyChangeWhenIdlePerHour * secondsPassed);
        }
        else if (batteryEnergyChangeWhenIdlePerHour < 0)
        {
            RoverStateManager.DecrementCurrBatteryEnergy(Mathf.Abs(batteryEnergyChangeWhenIdlePerHour) * secondsPassed);
        }

        if (physicalHealthChangeWhenIdlePerHour > 0)
        {
            RoverStateManager.IncrementCurrPhysicalHealth(physicalHealthChangeWhenIdlePerHour * secondsPassed);
        }
        else if (physicalHealthChangeWhenIdlePerHour < 0)
        {
            RoverStateManager.DecrementCurrPhysicalHealth(Mathf.Abs(physicalHealthChangeWhenIdlePerHour) * secondsPassed);
        }

        for (int i = 0; i < buffInflictionsWhenIdle.Count; i++)
        {
            // Rolls only while the rover has no buff with this name, so an active buff of the same
            // name blocks a second copy.
            if (UnityEngine.Random.Range(0f, 1f) <= buffInflictionsWhenIdle[i].chance * (1.0f / 60.0f) && !RoverStateManager.hasBuff(buffInflictionsWhenIdle[i].buffType.buffName))
            {
                // The template is copied so its own fields stay untouched; the copy is tagged with
                // this tile as source and starts with lifeTimer at zero.
                Buff inf = buffInflictionsWhenIdle[i].buffType.MakeCopy();
                inf.source = this;
                inf.lifeTimer = 0;

                RoverEventResult result = RoverStateManager.AddBuff(inf);
                // AddBuff may return null, and only non-null results reach the caller's list.
                if (result != null)
                {
                    results.Add(result);
                }
            }
        }

        for (int i = 0; i < interruptsWhenIdle.Count; i++)
        {
            // Uses the same per-frame 1/60 scaling; an active interrupt with the same name blocks
            // a new copy.
            if (UnityEngine.Random.Range(0f, 1f) <= interruptsWhenIdle[i].chance * (1.0f / 60.0f) && !CommandExecutionSystem.hasInterrupt(interruptsWhenIdle[i].interruptType.interruptName))
            {
                CommandExecutionSystem.AddInterrupt(interruptsWhenIdle[i].interruptType.MakeCopy());
            }
        }

        Debug.Log("health change: " + physicalHealthChangeWhenIdlePerHour);
    }

    /// <summary>
    /// Mirrors IdleLoop but reads the moving rates and lists instead of the idle ones.
    /// </summary>
    public void MovementLoop(List<RoverEventResult> results, float timeMultiplier = 1.0f)
    {
        float secondsPassed = TimeAndHistorySystem.executionLoopSpeedMultiplier * Time.deltaTime * timeMultiplier;

        if (batteryEnergyChangePerHour > 0)
        {
            RoverStateManager.IncrementCurrBatteryEnergy(batteryEnergyChangePerHour * secondsPassed);
        }
        else if (batteryEnergyChangePerHour < 0)
        {
            RoverStateManager.DecrementCurrBatteryEnergy(Mathf.Abs(batteryEnergyChangePerHour) * secondsPassed);
        }

        if (physicalHealthChangePerHour > 0)
        {
            RoverStateManager.IncrementCurrPhysicalHealth(physicalHealthChangePerHour * secondsPassed);
        }
        else if (physicalHealthChangePerHour < 0)
        {
            RoverStateManager.DecrementCurrPhysicalHealth(Mathf.Abs(physicalHealthChangePerHour) * secondsPassed);
        }

        for (int i = 0; i < buffInflictions.Count; i++)
        {
            if (UnityEngine.Random.Range(0f, 1f) <= buffInflictions[i].chance * (1.0f / 60.0f) && !RoverStateManager.hasBuff(buffInflictions[i].buffType.buffName))
            {
                Buff inf = buffInflictions[i].buffType.MakeCopy();
                inf.source = this;
                inf.lifeTimer = 0;
                
                RoverEventResult result = RoverStateManager.AddBuff(inf);
                if (result != null)
                {
                    results.Add(result);
                }
            }
        }

        for (int i = 0; i < interrupts.Count; i++)
        {
            if (UnityEngine.Random.Range(0f, 1f) <= interrupts[i].chance * (1.0f / 60.0f) && !CommandExecutionSystem.hasInterrupt(interrupts[i].interruptType.interruptName))
            {
                CommandExecutionSystem.AddInterrupt(interrupts[i].interruptType.MakeCopy());
            }
        }
    }
}

public class MapData
{
    /// <summary>
    /// Indexed [x, y]; it is null until buildMap, and its cells start null after buildMap.
    /// </summary>
    static public MapDataTile[,] map = null;
    static public Vector2Int dimensions = new Vector2Int(); 

    static private Map_Navigator _mapNavigator = null;

    static public Map_Navigator mapNavigator
    {
        get {
            // The cached reference is looked up once with FindObjectOfType; Map_Navigator.Start
            // also assigns itself here directly.
            if (_mapNavigator == null)
            {
                _mapNavigator = MonoBehaviour.FindObjectOfType<Map_Navigator>();
            }
            return _mapNavigator;
        }
        set
        {
            _mapNavigator = value;
        }
    }

    static public void buildMap(Vector2Int dim)
    {
        // Later calls are ignored while a map exists, so clearMap must run before building with
        // new dimensions.
        if (map != null) 
        {
            return;
        }
        dimensions = dim;

        map = new MapDataTile[dimensions.x, dimensions.y];
    }
    static public void clearMap()
    {
        map = null;
        dimensions = Vector2Int.zero;
    }

    static public MapDataTile getTile(Vector2Int v)
    {
        // No bounds check is made; an index outside dimensions throws IndexOutOfRangeException.
        return map[v.x, v.y];
    }

    static public MapDataTile getTile(Vector2 v)
    {
        // Floors each coordinate, so (2.9, 0.1) reads cell [2, 0], while (-0.5, 1) floors x to -1
        // and throws.
        return map[Mathf.FloorToInt(v.x), Mathf.FloorToInt(v.y)];
    }


    
}
