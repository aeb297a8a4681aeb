/*
 * Supplies a game-wide scaled time step: DeltaTime is Unity's frame delta multiplied by
 * TimeFactor, or zero while Paused is set.
 */
using UnityEngine;

public class GameTime : MonoBehaviour
{
    /// <summary>
    /// As a static float this starts at 0, so DeltaTime stays 0 until some code assigns a factor.
    /// </summary>
    public static float TimeFactor { get; set; }
    public static float DeltaTime
    {
        get
        {
            if (Paused)
            {
                return 0;
            }
            return Time.deltaTime * TimeFactor;
        }
    }

    public static bool Paused { get; set; }
}
