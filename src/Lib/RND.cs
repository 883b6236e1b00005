/*
 * Coin flip based on Unity's random value, which also logs the number drawn.
 */
using System;
using UnityEngine;

namespace Lib
{
    public class RND
    {
        public static bool FlipCoin() {
            var value = UnityEngine.Random.value;
            Debug.Log(value);
            return value > 0.5f;
        }
    }
}
