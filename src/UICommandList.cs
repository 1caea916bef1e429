/*
 * Builds, edits and sends the queue of rover commands, which is shown as a vertical list of
 * UICommandPanel rows. A panel is added when a command node is dropped on the list or when code
 * asks for one. A drag reorders the list by pulling a panel out and putting it back at the
 * pointer, and RemoveCommandFromList deletes one. After each change RecalculateStatistics walks
 * the panels in order and simulates the rover's grid position. From that walk it totals upload,
 * battery and hours, redraws the planned path and map icons, and enables or blocks the send
 * button. Sending turns each panel into a RoverCommand and hands the list to
 * CommandExecutionSystem.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class UICommandList : MonoBehaviour, IDropHandler {
	public GameObject commandPanelPrefab;
	public UICommandPage page;
	public GameObject rearrangeBar;

	/// <summary>
	/// Panels in execution order. This order, not the sibling order of the children, drives the
	/// statistics, the path drawing and the commands sent, so each insert also sets the matching
	/// sibling index.
	/// </summary>
	public List<UICommandPanel> commandPanels;
	/// <summary>
	/// These totals come from the last RecalculateStatistics run and go stale until it runs again.
	/// </summary>
	public int requiredSendBandwidth = 0;
	public int estRequiredBatteryEnergy = 0;
	public int estRequiredTimeCost = 0;

	public Text textStatUpload;
	public Text textStatDownload;
	public Text textStatTime;
	public Text commandHelperText;

	public Button buttonSendToRover;

	/// <summary>
	/// Shows zero usage against each limit before any panel exists.
	/// </summary>
	private void Start() {
		textStatUpload.text = "0 / " + RoverStateManager.inputBandwidthLimit;
		textStatDownload.text = "0 / " + (int)(RoverStateManager.currBatteryEnergy);
		textStatTime.text = "0 / " + TimeAndHistorySystem.hoursPerDay;
	}

	/// <summary>
	/// Upload or hours over their limit turn red and also block sending through
	/// CheckBandwidthLimits, while a battery overrun only turns yellow. The time colour uses the
	/// argument and the other two read the fields, which hold the same values when this is called
	/// from RecalculateStatistics.
	/// </summary>
	private void UpdateStatisticsText(int up, int down, int time) {
		textStatUpload.color = HasExceededUploadBandwidth() ? Color.red : Color.white;
		textStatDownload.color = HasExceededBatteryEnergy() ? Color.yellow : Color.white;
		textStatTime.color = ((time > TimeAndHistorySystem.hoursPerDay) ? Color.red : Color.white);

		textStatUpload.text = up.ToString() + " / " + RoverStateManager.inputBandwidthLimit;
		textStatDownload.text = down.ToString() + " / " + (int)(RoverStateManager.currBatteryEnergy);
		textStatTime.text = time.ToString() + " / " + TimeAndHistorySystem.hoursPerDay;
	}

	/// <summary>
	/// Converts the screen point into each panel's local space in list order and returns the first
	/// index whose local y is positive, meaning the point lies above that panel's pivot. The null
	/// camera suits a screen-space overlay canvas. If the point is below panel 0's pivot but above
	/// panel 1's, the result is 1; if it is below every pivot, the result is Count, which means
	/// append.
	/// </summary>
	private int GetPositionInList(Vector2 queriedPosition) {
		for(int i = 0; i < commandPanels.Count; i++) {
			Vector2 portionalPosition;
			RectTransformUtility.ScreenPointToLocalPointInRectangle(commandPanels[i].GetComponent<RectTransform>(), queriedPosition, null, out portionalPosition);
			if (portionalPosition.y > 0) return i;
		}
		return commandPanels.Count;
	}

	public bool HasExceededUploadBandwidth() {
		return requiredSendBandwidth > RoverStateManager.inputBandwidthLimit;
	}

	public bool HasExceededBatteryEnergy() {
		return estRequiredBatteryEnergy > RoverStateManager.currBatteryEnergy;
	}

	public bool HasExceededHours() {
		return estRequiredTimeCost > TimeAndHistorySystem.hoursPerDay;
	}

	/// <summary>
	/// Battery is left out of this check, so a plan can be sent even when its estimated energy
	/// exceeds the current charge.
	/// </summary>
	public void CheckBandwidthLimits() {
		if (!HasExceededUploadBandwidth() && !HasExceededHours()) {
			buttonSendToRover.interactable = true;
			buttonSendToRover.image.color = Color.green;
		}
		else {
			buttonSendToRover.interactable = false;
			buttonSendToRover.image.color = Color.red;
		}
	}

	/// <summary>
	/// An empty list returns early and leaves the send button visible. Otherwise the commands are
	/// built in list order, replace the execution buffer and start running at once. The button then
	/// stays hidden until ResetList shows it again.
	/// </summary>
	public void ConstructCommandList() {
		if (commandPanels.Count <= 0) return;

		List<RoverCommand> newCommands = new List<RoverCommand>();
		foreach (UICommandPanel panel in commandPanels) {
			newCommands.Add(panel.CreateCommand());
		}

		CommandExecutionSystem.CommandBuffer = newCommands;
		Debug.Log("Executing");
		CommandExecutionSystem.ExecuteCommands();
		buttonSendToRover.gameObject.SetActive(false);
	}

	/// <summary>
	/// The list is cleared before the children are destroyed, so the recalculation that follows
	/// sees no panels even though Destroy only takes effect at frame end. The path is not redrawn
	/// here.
	/// </summary>
	public void ResetList() {
		commandPanels.Clear();
		foreach(UICommandPanel uiPanel in GetComponentsInChildren<UICommandPanel>()) {
			Destroy(uiPanel.gameObject); 
		}
		RecalculateStatistics(false);
		buttonSendToRover.gameObject.SetActive(true);
	}

	/// <summary>
	/// Moving the panel to the list's parent takes it out of the children as well as out of
	/// commandPanels, so GetPositionInList and the sibling indices ignore it during the drag.
	/// Recalculation is skipped until the drop.
	/// </summary>
	public void BeginRearrangeCommandPanel(UICommandPanel targetPanel) {
		targetPanel.transform.SetParent(transform.parent);
		rearrangeBar.SetActive(true);
		RemoveCommandFromList(targetPanel, true);
	}

	/// <summary>
	/// The sibling index can track the list index because the dragged panel is no longer a child.
	/// </summary>
	public void UpdateRearrangeBarPosition() {
		int targetPosition = GetPositionInList(Input.mousePosition);
		rearrangeBar.transform.SetSiblingIndex(targetPosition);
	}

	/// <summary>
	/// Inside the list rect the panel is inserted at the pointer's list position. Outside it, a
	/// pointer above the list's pivot puts the panel first and any other point puts it last. In
	/// every case the panel is reparented, given the same sibling index it gets in commandPanels,
	/// and the statistics are recomputed.
	/// </summary>
	public void EndRearrangeCommandPanel(UICommandPanel targetPanel = null) {
		rearrangeBar.SetActive(false);

		RectTransform rectTransform = GetComponent<RectTransform>();
		if(RectTransformUtility.RectangleContainsScreenPoint(rectTransform, Input.mousePosition)) {
			targetPanel.transform.SetParent(transform);
			int targetPosition = GetPositionInList(Input.mousePosition);
			targetPanel.transform.SetSiblingIndex(targetPosition);
			commandPanels.Insert(targetPosition, targetPanel);
			RecalculateStatistics();
		}
		else {
			Vector2 portionalPosition;
			RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, Input.mousePosition, null, out portionalPosition);
			if (portionalPosition.y > 0) {
				targetPanel.transform.SetParent(transform);
				targetPanel.transform.SetSiblingIndex(0);
				commandPanels.Insert(0, targetPanel);
			}
			else {
				targetPanel.transform.SetParent(transform);
				targetPanel.transform.SetAsLastSibling();
				commandPanels.Add(targetPanel);
			}
			RecalculateStatistics();
		}
	}

	public void SendToRover() {
		ConstructCommandList(); 
	}

	/// <summary>
	/// The check runs before the new panel exists, so a list that is still under the upload limit
	/// can be pushed over it by this panel.
	/// </summary>
	public void CreateCommand(RoverCommandType type = RoverCommandType.MOVEMENT) {
		if (HasExceededUploadBandwidth()) {
			return;
		}

		// instantiate a new command panel once the criteria has been met
		UICommandPanel commandPanel = Instantiate(commandPanelPrefab, transform).GetComponent<UICommandPanel>();
		commandPanel.commandList = this;
		commandPanel.SetRoverCommandType(type);

		// make sure the prefab knows what it will represent 
		commandPanel.commandSprite.GetComponent<CommandPanelIconHandler>().associatedType = type;
		commandPanel.commandSprite.GetComponent<CommandPanelIconHandler>().commandHelperText = commandHelperText;
		// SetRoverCommandType already triggered a recalculation through the panel's OnEditValues,
		// but that happened before this Add, so only the call below counts the new panel.
		commandPanels.Add(commandPanel);

		RecalculateStatistics();
	}

	/// <summary>
	/// Unlike CreateCommand, this skips the upload check. The panel first starts at the rover's
	/// current grid cell, and then its text fields are overwritten with the given values.
	/// </summary>
	public void CreateVectorCommandWithValues(RoverCommandType type, Vector2 values) {
		UICommandPanel commandPanel = Instantiate(commandPanelPrefab, transform).GetComponent<UICommandPanel>();
		commandPanel.commandList = this;
		commandPanel.SetRoverCommandType(type);

		// make sure the prefab knows what it will represent 
		commandPanel.commandSprite.GetComponent<CommandPanelIconHandler>().associatedType = type;
		commandPanel.commandSprite.GetComponent<CommandPanelIconHandler>().commandHelperText = commandHelperText;

		commandPanel.vecField.leftInputField.text = values.x.ToString();
		commandPanel.vecField.rightInputField.text = values.y.ToString();
		commandPanels.Add(commandPanel);

		RecalculateStatistics();
	}

	public void RemoveCommandFromList(UICommandPanel panelToDelete,bool overrideRecalc=false) {
		commandPanels.Remove(panelToDelete);
		if(!overrideRecalc) RecalculateStatistics();
	}

	/// <summary>
	/// Simulates the plan starting from the rover's current grid cell. A movement panel's target is
	/// passed by ref to calculateHoursNeeded, which may change it. The resulting cell becomes the
	/// start for later panels and a path point, and the returned hours replace the panel's time
	/// cost before it is summed. Battery adds cost per hour times hours for each panel and
	/// truncates once at the end: 2.5 × 3 plus 1.0 × 2 gives 9.5, stored as 9.
	/// </summary>
	public void RecalculateStatistics(bool redrawPath = true) {
		requiredSendBandwidth = 0;
		estRequiredBatteryEnergy = 0;
		estRequiredTimeCost = 0;
		float tempEstCost = 0;

		MapData.mapNavigator.mapLineHandler.clearIcons();
		Vector2Int predictedPos = RoverStateManager.getCurrentGridPosition();

		List<Vector3> mapPath = new List<Vector3>();
		// The path always starts at the rover's current position, so an empty list passes a
		// one-point path.
		mapPath.Add(MapData.mapNavigator.MapPtToWorldPt(RoverStateManager.currentWorldPosition));

		foreach (UICommandPanel panel in commandPanels) {
			if (panel.commandType == RoverCommandType.MOVEMENT) {
				// Only the target cell is taken from the built command. It is written back so the
				// fields show whole numbers.
				Vector2Int temp = ((RoverMovementCommand)panel.CreateCommand()).dir;
				panel.vecField.SetLeftValue(temp.x.ToString());
				panel.vecField.SetRightValue(temp.y.ToString());
				panel.estTimeCost = RoverMovementCommand.calculateHoursNeeded(predictedPos, ref temp, MapData.map, 1);
				panel.timeText.text = panel.estTimeCost.ToString();
				predictedPos = temp;
				mapPath.Add(MapData.mapNavigator.MapPtToWorldPt(temp));
			}
			else if(panel.commandType == RoverCommandType.DATA_CAPTURE) {
				GameObject temp = Instantiate(MapData.mapNavigator.mapLineHandler.scanMapIcon);
				// Scan icons sit at the panel's own coordinates. Drill, report, hibernate and
				// inspect icons sit at the position predicted after the earlier moves.
				temp.transform.position = MapData.mapNavigator.MapPtToWorldPt(panel.vecField.GetValues());
				temp.transform.SetParent(MapData.mapNavigator.mapLineHandler.transform);
				temp.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
				MapData.mapNavigator.mapLineHandler.addIcon(temp);
			}
			else if (panel.commandType == RoverCommandType.DRILL) {
				GameObject temp = Instantiate(MapData.mapNavigator.mapLineHandler.drillMapIcon);
				temp.transform.position = MapData.mapNavigator.MapPtToWorldPt(predictedPos);
				temp.transform.SetParent(MapData.mapNavigator.mapLineHandler.transform);
				temp.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
				MapData.mapNavigator.mapLineHandler.addIcon(temp);
			}
			else if (panel.commandType == RoverCommandType.ERR_REPORT) {
				GameObject temp = Instantiate(MapData.mapNavigator.mapLineHandler.errCheckMapIcon);
				temp.transform.position = MapData.mapNavigator.MapPtToWorldPt(predictedPos);
				temp.transform.SetParent(MapData.mapNavigator.mapLineHandler.transform);
				temp.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
				MapData.mapNavigator.mapLineHandler.addIcon(temp);
			}
			else if (panel.commandType == RoverCommandType.HIBERNATE) {
				GameObject temp = Instantiate(MapData.mapNavigator.mapLineHandler.hibernateMapIcon);
				temp.transform.position = MapData.mapNavigator.MapPtToWorldPt(predictedPos);
				temp.transform.SetParent(MapData.mapNavigator.mapLineHandler.transform);
				temp.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
				MapData.mapNavigator.mapLineHandler.addIcon(temp);
			}
			else if (panel.commandType == RoverCommandType.INSPECT) {
				GameObject temp = Instantiate(MapData.mapNavigator.mapLineHandler.inspectMapIcon);
				temp.transform.position = MapData.mapNavigator.MapPtToWorldPt(predictedPos);
				temp.transform.SetParent(MapData.mapNavigator.mapLineHandler.transform);
				temp.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
				MapData.mapNavigator.mapLineHandler.addIcon(temp);
			}
			requiredSendBandwidth += panel.GetUploadCost();
			tempEstCost += panel.GetBatteryEnergyCost() * panel.GetTimeCost();
			estRequiredTimeCost += panel.GetTimeCost();
		}
		estRequiredBatteryEnergy = (int) tempEstCost;
		CheckBandwidthLimits();
		UpdateStatisticsText(requiredSendBandwidth, estRequiredBatteryEnergy, estRequiredTimeCost);
		if(redrawPath)MapData.mapNavigator.mapLineHandler.drawPath(mapPath);
	}

	/// <summary>
	/// A drag released over the list adds a new panel of the dragged node's type, subject to the
	/// upload check in CreateCommand. A drop from an object without a UICommandNode is logged and
	/// ignored.
	/// </summary>
	public void OnDrop(PointerEventData eventData) {
		UICommandNode droppedObject = eventData.pointerDrag.GetComponent<UICommandNode>();
		if (droppedObject == null) {
			Debug.Log("Item dropped into UICommandList did not have a UICommandMode.");
			return;
		}

		CreateCommand(droppedObject.associatedType);
	}

	/// <summary>
	/// Pressing 4 prints each panel's command type to the console in list order.
	/// </summary>
	private void Update() {
		if (Input.GetKeyDown(KeyCode.Alpha4)) {
			foreach(UICommandPanel panel in commandPanels) {
				print(panel.commandType.ToString());
			}
		}
	}
}
