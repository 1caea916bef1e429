using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Our page is going to inherit attributes for both execution management and limits.
/// 
/// In this case, we want to handle the list of commands to be executed, and the time available.
/// </summary>
public class UICommandPage : MonoBehaviour {

	public List<RoverCommand> currentCommandList;

	public UICommandList cmdList;

	public int totalTimeLimit;

	public Text commandHelperText;

	/// <summary>
	/// Finds the shared command list when none is assigned, then recalculates so the totals and
	/// path are current whenever the page opens.
	/// </summary>
	private void OnEnable() {
		if(CommandExecutionSystem.CommandExecutor != null && cmdList == null)
			cmdList = CommandExecutionSystem.CommandExecutor.GetComponent<CommandExecutionSystem>().CommandList;
		Debug.Log("Onanebale");
		cmdList.RecalculateStatistics();
	}

}
