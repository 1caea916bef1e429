/*
 * Represents one row of the command list: it holds a command type, shows the input fields that
 * type uses, and keeps estimates of upload cost, battery cost per hour and hours taken. Each time
 * OnEditValues runs, it builds a fresh command object of the type, copies the field values in and
 * reads the estimates from it, and each run makes the owning list recalculate its totals.
 * CreateCommand turns the current field values into the RoverCommand that is sent. commandList
 * must be set before SetRoverCommandType, since a type change ends in a call on it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UICommandPanel : MonoBehaviour, IDropHandler {

	/// <summary>
	/// Chooses which input fields are shown and which command class CreateCommand builds.
	/// </summary>
	public RoverCommandType commandType;

	public int associatedIndex;

	public UICommandList commandList;

	public Image commandSprite;

	public Image panelImage;

	public InputField integerField;
	public VectorInputField vecField;
	public Dropdown dataDropdown;
	public GameObject valueChangeArrows;
	public GameObject valueChangeArrows2;

	public Text uploadCostText;

	public Text downloadText;

	public Text timeText;

	/// <summary>
	/// OnEditValues refreshes these estimates. For movement, RecalculateStatistics later overwrites
	/// estTimeCost with the hours needed along the predicted path.
	/// </summary>
	public int estUploadCost=0;

	public float estBatteryEnergyCost = 0;

	public int estTimeCost=0;

	/// <summary>
	/// Caches the panel's own Image, replacing any value set on the public field.
	/// </summary>
	void Awake() {
		panelImage = GetComponent<Image>();
	}


	/// <summary>
	/// Also tags the icon handler with the type so the icon matches the panel.
	/// </summary>
	public void SetRoverCommandType(RoverCommandType t) {
		// pull and set the type
		commandType = t;
		commandSprite.GetComponent<CommandPanelIconHandler>().associatedType = t;
		ChangeParameterObjectType();
	}


	/// <summary>
	/// Upload and battery are reset before the switch. The switch then shows only the fields the
	/// type uses and gives them defaults: the rover's current grid cell for movement and data
	/// capture, 1 for hibernate and drill, and a four-digit zero string for inspect. Error report
	/// shows no inputs. The shared OnEditValues call at the end derives the new estimates.
	/// </summary>
	public void ChangeParameterObjectType() {
		commandSprite.sprite = UICommandLibrary.inst.GetCommandSprite(commandType);
		estUploadCost = 1;
		estBatteryEnergyCost = 0;
		switch (commandType) {
			case RoverCommandType.MOVEMENT:
				// set the movement field active, starting at the current position
				vecField.gameObject.SetActive(true);
				vecField.SetLeftValue(RoverStateManager.getCurrentGridPosition().x.ToString());
				vecField.SetRightValue(RoverStateManager.getCurrentGridPosition().y.ToString());
				integerField.gameObject.SetActive(false);
				dataDropdown.gameObject.SetActive(false);
				valueChangeArrows.SetActive(true);
				valueChangeArrows2.SetActive(true);
				break;
			case RoverCommandType.HIBERNATE:
				// set the hibernate field active
				vecField.gameObject.SetActive(false);
				integerField.gameObject.SetActive(true);
				// SetTextWithoutNotify sets the default without firing the field's change
				// callbacks.
				integerField.SetTextWithoutNotify("1");
				dataDropdown.gameObject.SetActive(false);
				valueChangeArrows.SetActive(true);
				valueChangeArrows2.SetActive(false);
				break;
			case RoverCommandType.DATA_CAPTURE:
				vecField.gameObject.SetActive(true);
				vecField.SetLeftValue(RoverStateManager.getCurrentGridPosition().x.ToString());
				vecField.SetRightValue(RoverStateManager.getCurrentGridPosition().y.ToString());
				integerField.gameObject.SetActive(false);
				dataDropdown.gameObject.SetActive(false);
				valueChangeArrows.SetActive(true);
				valueChangeArrows2.SetActive(true);
				break;
			case RoverCommandType.DRILL:
				vecField.gameObject.SetActive(false);
				integerField.gameObject.SetActive(true);
				integerField.SetTextWithoutNotify("1");
				dataDropdown.gameObject.SetActive(false);
				valueChangeArrows.SetActive(true);
				valueChangeArrows2.SetActive(false);
				break;
			case RoverCommandType.ERR_REPORT:
				vecField.gameObject.SetActive(false);
				integerField.gameObject.SetActive(false);
				dataDropdown.gameObject.SetActive(false);
				valueChangeArrows.SetActive(false);
				valueChangeArrows2.SetActive(false);
				break;
			case RoverCommandType.INSPECT:
				vecField.gameObject.SetActive(false);
				integerField.gameObject.SetActive(true);
				integerField.text = "0000";
				dataDropdown.gameObject.SetActive(false);
				valueChangeArrows.SetActive(false);
				valueChangeArrows2.SetActive(false);
				break;
		}
		OnEditValues();
	}

	/// <summary>
	/// Copies the field values into a throwaway command of the current type, reads its costs, then
	/// writes the values back so the fields show what was used. A vector value of 3.7 becomes 3
	/// through the int cast, and hibernate or drill text that fails to parse becomes 1. The panel's
	/// cost line shows hours times battery per hour, so 3 × 2.5 shows 7.5. The list is recalculated
	/// last.
	/// </summary>
	public void OnEditValues() {
		switch (commandType) {
			case RoverCommandType.MOVEMENT:
				RoverMovementCommand c1 = new RoverMovementCommand();
				c1.dir = new Vector2Int((int)vecField.GetValues().x, (int)vecField.GetValues().y);
				estUploadCost = c1.bandwidthNeeded;
				estBatteryEnergyCost = c1.batteryEnergyCostPerHour;
				estTimeCost = c1.hoursTaken;
				vecField.leftInputField.text = c1.dir.x.ToString();
				vecField.rightInputField.text = c1.dir.y.ToString();
				break;
			case RoverCommandType.HIBERNATE:
				RoverHibernateCommand c2 = new RoverHibernateCommand();
				try {
					c2.time = int.Parse(integerField.text);
				} catch {
					c2.time = 1;
				}
				estUploadCost = c2.bandwidthNeeded;
				estBatteryEnergyCost = c2.batteryEnergyCostPerHour;
				estTimeCost = c2.hoursTaken;
				integerField.text = c2.time.ToString();
				break;
			case RoverCommandType.DATA_CAPTURE:
				RoverCaptureCommand c3 = new RoverCaptureCommand();
				c3.scanLocation = new Vector2Int( (int)vecField.GetValues().x , (int)vecField.GetValues().y );
				estUploadCost = c3.bandwidthNeeded;
				estBatteryEnergyCost = c3.batteryEnergyCostPerHour;
				estTimeCost = c3.hoursTaken;
				vecField.leftInputField.text = c3.scanLocation.x.ToString();
				vecField.rightInputField.text = c3.scanLocation.y.ToString();
				break;
			case RoverCommandType.DRILL:
				RoverDrillCommand c4 = new RoverDrillCommand();
				try {
					// For drill, the integer field sets the hours directly, so estTimeCost equals
					// the entered number.
					c4.hoursTaken = int.Parse(integerField.text);
				} catch {
					c4.hoursTaken = 1;
				}
				estUploadCost = c4.bandwidthNeeded;
				estBatteryEnergyCost = c4.batteryEnergyCostPerHour;
				estTimeCost = c4.hoursTaken;
				integerField.text = c4.hoursTaken.ToString();
				break;
			case RoverCommandType.ERR_REPORT:
				RoverReportCommand c5 = new RoverReportCommand();
				estUploadCost = c5.bandwidthNeeded;
				estBatteryEnergyCost = c5.batteryEnergyCostPerHour;
				estTimeCost = c5.hoursTaken;
				break;
			case RoverCommandType.INSPECT:
				RoverInspectCommand c = new RoverInspectCommand();
				try {
					c.inputPassword = integerField.text;
				} catch {
					c.inputPassword = "";
				}
				estUploadCost = c.bandwidthNeeded;
				estBatteryEnergyCost = c.batteryEnergyCostPerHour;
				estTimeCost = c.hoursTaken;
				integerField.text = c.inputPassword;
				break;

		}
		uploadCostText.text = estUploadCost.ToString();
		downloadText.text = (estTimeCost * estBatteryEnergyCost).ToString();
		timeText.text = estTimeCost.ToString();
		commandList.RecalculateStatistics();
	}

	/// <summary>
	/// Removal recalculates the list before the object is destroyed, so the totals already exclude
	/// this panel.
	/// </summary>
	public void DeleteCommandPanel() {
		commandList.RemoveCommandFromList(this);
		Destroy(gameObject);
	}

	/// <summary>
	/// Dropping a node on an existing panel retypes it in place instead of adding a new panel.
	/// </summary>
	public void OnDrop(PointerEventData eventData) {
		UICommandNode droppedObject = eventData.pointerDrag.GetComponent<UICommandNode>();
		if (droppedObject == null) {
			Debug.Log("Item dropped into UICommandPanel did not have a UICommandMode.");
			return;
		}

		SetRoverCommandType(droppedObject.associatedType);
	}

	/// <summary>
	/// Every built command takes estTimeCost as its hours, so for movement this is the path-based
	/// value from the last recalculation. The fields are read again here rather than taken from the
	/// estimates. Hibernate falls back to 1 on text that fails to parse, and data capture reads its
	/// type from the dropdown index. An unknown type returns null.
	/// </summary>
	public RoverCommand CreateCommand() {
		switch (commandType) {
			case RoverCommandType.MOVEMENT:
				RoverMovementCommand c1 = new RoverMovementCommand();
				c1.hoursTaken = estTimeCost;
				Vector2 moveValues = vecField.GetValues();
				c1.dir = new Vector2Int(( (int) moveValues.x ), ((int) moveValues.y));
				Debug.Log("Creating Movement Command with values: " + c1.dir);
				return c1;
			case RoverCommandType.HIBERNATE:
				RoverHibernateCommand c2 = new RoverHibernateCommand();
				c2.hoursTaken = estTimeCost;
				try {
					c2.time = int.Parse(integerField.text);
				} catch {
					c2.time = 1;
				}
				Debug.Log("Creating Hibernate Command with values: " + c2.time);
				return c2;
			case RoverCommandType.DATA_CAPTURE:
				RoverCaptureCommand c3 = new RoverCaptureCommand();
				c3.hoursTaken = estTimeCost;
				c3.type = (DataCaptureType) dataDropdown.value;
				Vector2 scanValues = vecField.GetValues();
				c3.scanLocation = new Vector2Int((int)scanValues.x,(int)scanValues.y);
				Debug.Log("Creating Capture Command");
				return c3;
			case RoverCommandType.DRILL:
				RoverDrillCommand c4 = new RoverDrillCommand();
				c4.hoursTaken = estTimeCost;
				Debug.Log("Creating Drill Command");
				return c4;
			case RoverCommandType.ERR_REPORT:
				RoverReportCommand c5 = new RoverReportCommand();
				c5.hoursTaken = estTimeCost;
				Debug.Log("Creating Report Command");
				return c5;
			case RoverCommandType.INSPECT:
				RoverInspectCommand c6 = new RoverInspectCommand();
				c6.inputPassword = integerField.text;
				c6.hoursTaken = estTimeCost;
				Debug.Log("Creating Inspect Command");
				return c6;
			default:
				return null;
		}
	}

	public float GetBatteryEnergyCost() {
		return estBatteryEnergyCost;
	}

	public int GetUploadCost() {
		return estUploadCost;
	}

	public int GetTimeCost() {
		return estTimeCost;
	}

	/// <summary>
	/// The integer field takes priority when it is active; otherwise the arrow changes the vector's
	/// x value. int.Parse expects integer text, which OnEditValues writes back after each edit.
	/// </summary>
	public void IncrementVal() {
		if (integerField.gameObject.activeSelf) {
			int val = int.Parse(integerField.text);
			val += 1;
			integerField.text = val.ToString();
		}
		else if (vecField.gameObject.activeSelf) {
			int val = int.Parse(vecField.leftInputField.text);
			val += 1;
			vecField.leftInputField.text = val.ToString();
		}
		OnEditValues();
	}

	public void DecrementVal() {
		if (integerField.gameObject.activeSelf) {
			int val = int.Parse(integerField.text);
			val -= 1;
			integerField.text = val.ToString();
		}
		else if (vecField.gameObject.activeSelf) {
			int val = int.Parse(vecField.leftInputField.text);
			val -= 1;
			vecField.leftInputField.text = val.ToString();
		}
		OnEditValues();
	}

	/// <summary>
	/// Changes only the vector's y value. When the vector field is hidden, this just reruns
	/// OnEditValues.
	/// </summary>
	public void IncrementVal2() {
		if (vecField.gameObject.activeSelf) {
			int val = int.Parse(vecField.rightInputField.text);
			val += 1;
			vecField.rightInputField.text = val.ToString();
		}
		OnEditValues();
	}

	public void DecrementVal2() {
		if (vecField.gameObject.activeSelf) {
			int val = int.Parse(vecField.rightInputField.text);
			val -= 1;
			vecField.rightInputField.text = val.ToString();
		}
		OnEditValues();
	}
}
