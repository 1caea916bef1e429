/*
 * Supplies the command UI with a display name, a help string and an icon for each
 * RoverCommandType, reached through a static instance set in Awake. Each lookup switches on the
 * type and returns an empty string or a null sprite for types it does not list.
 */
using UnityEngine;

public class UICommandLibrary : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it is unset until this component has awoken; OnDestroy clears it only while
    /// it still points here, so a newer instance stays in place.
    /// </summary>
    public static UICommandLibrary inst;
    private void Awake()
    {
        inst = this;
    }

    /// <summary>
    /// Public fields, so Unity serializes them and they can be assigned on the component.
    /// </summary>
    public Sprite sprite_cmd_move;
    public Sprite sprite_cmd_hibernate;
    public Sprite sprite_cmd_dataCapture;
    public Sprite sprite_cmd_drill;
    public Sprite sprite_cmd_errReport;
    public Sprite sprite_cmd_inspect;

    public string GetHelperText(RoverCommandType t)
    {
        switch (t)
        {
            case RoverCommandType.MOVEMENT:
                return "Move to specified location.\nParams: XY Coordinates.";
            case RoverCommandType.HIBERNATE:
                // A throwaway command is built only to read its hourly recovery rate, so the text
                // follows whatever that class sets.
                RoverHibernateCommand tempCmd = new RoverHibernateCommand();
                return "Hibernate to replenish " + Mathf.RoundToInt(tempCmd.batteryEnergyRecoveredPerHour) + " energy per hour.\nParams: Hours to hibernate for.";
            case RoverCommandType.DATA_CAPTURE:
                return "Scans specified location for geographical info. Objects at that map tile will be unveiled. \nParams: XY Coordinates.";
            case RoverCommandType.DRILL:
                // The drill rate is read from RoverStateManager at call time and rounded to an
                // integer for display.
                return "Drills current location for minerals to replenish " + Mathf.RoundToInt(RoverStateManager.drillRatePerHour) + " health per hour.\nParams: Hours to drill for";
            case RoverCommandType.ERR_REPORT:
                return "Checks if interrupts occurred during previous commands and cancels remaining commands.\nNo params.";
            case RoverCommandType.INSPECT:
                return "Inspects current location for landmarks.\nParams: Passcode to access landmark (optional).";
        }
        return "";
    }

    public string GetCommandName(RoverCommandType t)
    {
        switch (t)
        {
            case RoverCommandType.MOVEMENT:
                return "MOVE";
            case RoverCommandType.HIBERNATE:
                return "HIBERNATE";
            case RoverCommandType.DATA_CAPTURE:
                return "DATA CAPTURE";
            case RoverCommandType.DRILL:
                return "DRILL";
            case RoverCommandType.ERR_REPORT:
                return "ERROR REPORT";
            case RoverCommandType.INSPECT:
                return "INSPECT";
        }
        return "";
    }

    public Sprite GetCommandSprite(RoverCommandType t)
    {
        switch (t)
        {
            case RoverCommandType.MOVEMENT:
                return sprite_cmd_move;
            case RoverCommandType.HIBERNATE:
                return sprite_cmd_hibernate;
            case RoverCommandType.DATA_CAPTURE:
                return sprite_cmd_dataCapture;
            case RoverCommandType.DRILL:
                return sprite_cmd_drill;
            case RoverCommandType.ERR_REPORT:
                return sprite_cmd_errReport;
            case RoverCommandType.INSPECT:
                return sprite_cmd_inspect;
        }
        return null;
    }

    void OnDestroy()
    {
        if (inst == this)
        {
            inst = null;
        }
    }
}
