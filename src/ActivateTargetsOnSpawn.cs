/*
 * Runs the inherited target activation step when OnSpawn is called.
 */
using UnityEngine;

public class ActivateTargetsOnSpawn : ActivateTargetsOnMessage {

	void OnSpawn()
	{
		DoMessageTrigger();
	}
}
