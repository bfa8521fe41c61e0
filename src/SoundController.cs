/*
 * Holds one static mainVolume value that starts at 1.
 */
using UnityEngine;

public static class SoundController
{
        public static float mainVolume = 1;
}
