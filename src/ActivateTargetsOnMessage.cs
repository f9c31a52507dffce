/*
 * Turns every object in targets on or off, as the chosen action says, whenever a subclass calls
 * DoMessageTrigger for its message.
 */
using UnityEngine;

public class ActivateTargetsOnMessage : MonoBehaviour {

	public enum Action
	{
		Activate,
		Deactivate,
	}

	public Action action;

	[SerializeField]
	private GameObject[] targets;

	protected void DoMessageTrigger()
	{
		foreach (var t in targets)
		{
			if (action == Action.Activate)
			{
				t.SetActive (true);
			}
			else if (action == Action.Deactivate)
			{
				t.SetActive(false);
			}
		}
	}
}
