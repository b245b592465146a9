using System;
using System.Collections;
using UnityEngine;

namespace Utility
{
    public class Timer
    {
        /// <summary>
        /// GameTimeUpdate counts the game time that frames pass.
        /// </summary>
        public enum TimerType
        {
            GameTimeUpdate,
        }
    }

    public class TimerManager : Singleton<TimerManager>
    {
        /// <summary>
        /// Runs action once, after time seconds of game time.
        /// </summary>
        public void AddTimer(float time, Action action, Timer.TimerType type)
        {
            StaticUpdater.Instance.StartCoroutine(Wait(time, action));
        }

        private IEnumerator Wait(float time, Action action)
        {
            float passed = 0;
            while (passed < time)
            {
                yield return null;
                passed += Time.deltaTime;
            }
            action();
        }
    }
}
