using System;
using UnityEngine;

/// <summary>
/// The menu entry says LevelSettings, but the asset type is Level.
/// </summary>
[CreateAssetMenu(menuName = "Haywires/LevelSettings")]
public class Level : ScriptableObject
{
    public float levelTimeLength; // Length of level in seconds
    public float levelStressCap; 
    public float stressChangeForCallSuccess;
    public float stressChangeForCallFail;

    /// <summary>
    /// Range limits only inspector edits, not values assigned from code.
    /// </summary>
    [Range(1,25)]
    public int numberOfWires; // Number of wires moving in the air.
    [Range(0, 5)]
    public int numberOfChannels;
    // Currently the square sockets that you take the cables from

// Phone Call Settings
// Duration of the phone call itself determines player speed, becomes a skill based game, just how quickly can the player connect incoming phone calls.

    // 5 seconds avg
    public float avgConnectionDuration; // Average duration of the phone calls to be received.
    // 0.2 seconds
    public float connectionDurationDeviation; // Variance.

    // 1-2 seconds
    public float avgIntervalBetweenConnections; // Interval between phone calls
    // 0.2 seconds 
    public float intervalDeviation; // Variance.

    public int totalCallsToReceive;
}
