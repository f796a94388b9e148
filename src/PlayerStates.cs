/*
 * Lists the six states the player can be in, from idle to dead.
 */
using UnityEngine;

public enum PlayerState
{
    Idle,
    Interacting,
    Powering,
    Talking,
    Waiting,
    Dead,
}
