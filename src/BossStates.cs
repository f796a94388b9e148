/*
 * Lists the two states a boss can be in, guarding or dead.
 */
using UnityEngine;

public enum BossState
{
    Guard,
    Dead,
}
