/*
 * Runs the inherited target activation step when OnGameStart is called.
 */
using UnityEngine;

public class ActivateTargetsOnGameStart : ActivateTargetsOnMessage {

	void OnGameStart()
	{
		DoMessageTrigger();
	}
}
