/*
 * Runs the inherited target activation step when OnGameOver is called.
 */
using UnityEngine;

public class ActivateTargetsOnGameOver : ActivateTargetsOnMessage
{
	void OnGameOver()
	{
		DoMessageTrigger();
	}
}
