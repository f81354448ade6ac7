/*
 * Enum of three game run states, where Playing is the default value 0.
 */
using UnityEngine;

public enum GameState
{
    Playing,
    Stop,
    Pause,
}
