using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/*
 * 
 * Whenever you add a new command type:
 * 1. Make sure its also updated in the UICommand Library
 * 2. Make sure its updated in the UICommandList too
 * 
 */ 
public class UICommandNode : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {

	public RoverCommandType associatedType;

	public UICommandOptionPanel panel;

	public UICommandList list;

	public Text commandHelperText;

	public Text addUploadText;

	public Text addBatteryText;

	public Text addTimeText;

	private void Start() {
		//sets the prefab to have the same sprite as its associated type
		AssignType(associatedType);
	}

	public void AssignType(RoverCommandType type) {
		//update the type of command that its supposed to represent
		associatedType = type;

		// find the associated sprite for that command type and load that sprite as its own
		GetComponent<Image>().sprite = UICommandLibrary.inst.GetCommandSprite(type);
	}

	/// <summary>
	/// Call from the createCommandButton.
	/// This spawns a command panel that we then initialize with the associated type from this command node.
	/// </summary>
	public void CreateCommand() {
		list.CreateCommand(associatedType);
	}


	public void OnPointerEnter(PointerEventData pointerEventData) {
		SoundHandler.handler.playMouseOver();
		Color col = GetComponent<Image>().color;
		col.r = col.g = col.b = .75f;
		GetComponent<Image>().color = col;

		commandHelperText.text = UICommandLibrary.inst.GetHelperText(associatedType);

		switch (associatedType) {
			case RoverCommandType.MOVEMENT:
				RoverMovementCommand c1 = new RoverMovementCommand();
				// Hours per kilometre fall as the speed multiplier rises: with a multiplier of 4
				// the preview shows 0.5/KM.
				float speed = 2 / RoverStateManager.movementSpeedMultiplier;
				addUploadText.text = "+ " + c1.bandwidthNeeded;
				addBatteryText.text = "+ " + (int)(c1.batteryEnergyCostPerHour * speed) + "/KM";
				addTimeText.text = "+ " + speed + "/KM";
				break;
			case RoverCommandType.HIBERNATE:
				RoverHibernateCommand c2 = new RoverHibernateCommand();
				addUploadText.text = "+ " + c2.bandwidthNeeded.ToString();
				addBatteryText.text = "+ " + c2.batteryEnergyCostPerHour + "/HR";
				// Hibernate and drill lengths are chosen on the panel, so no fixed hour cost can
				// be shown here.
				addTimeText.text = "...";
				break;
			case RoverCommandType.DATA_CAPTURE:
				RoverCaptureCommand c3 = new RoverCaptureCommand();
				addUploadText.text = "+ " + c3.bandwidthNeeded.ToString();
				addBatteryText.text = "+ " + (int)(c3.batteryEnergyCostPerHour * c3.hoursTaken);
				addTimeText.text = "+ " + c3.hoursTaken;
				break;
			case RoverCommandType.DRILL:
				RoverDrillCommand c4 = new RoverDrillCommand();
				addUploadText.text = "+ " + c4.bandwidthNeeded.ToString();
				addBatteryText.text = "+ " + (c4.batteryEnergyCostPerHour)+"/HR";
				addTimeText.text = "...";
				break;
			case RoverCommandType.ERR_REPORT:
				RoverReportCommand c5 = new RoverReportCommand();
				addUploadText.text = "+ " + c5.bandwidthNeeded.ToString();
				addBatteryText.text = "+ " + (int)(c5.batteryEnergyCostPerHour * c5.hoursTaken);
				addTimeText.text = "+ " + c5.hoursTaken;
				break;
			case RoverCommandType.INSPECT:
				RoverInspectCommand c6 = new RoverInspectCommand();
				addUploadText.text = "+ " + c6.bandwidthNeeded;
				addBatteryText.text = "+ " + (int)(c6.batteryEnergyCostPerHour * c6.hoursTaken);
				addTimeText.text = "+ " + c6.hoursTaken;
				break;
			default:
				break;
		}
	}

	public void OnPointerExit(PointerEventData pointerEventData) {
		Color col = GetComponent<Image>().color;
		col.r = col.g = col.b = 1;
		GetComponent<Image>().color = col;
		commandHelperText.text = "";

		addUploadText.text = "";
		addBatteryText.text = "";
		addTimeText.text = "";

	}
}
