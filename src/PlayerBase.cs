/*
 * Empty player component that GameController stores and passes to onPlayerReady listeners.
 */
using UnityEngine;

public class PlayerBase : MonoBehaviour {

}
