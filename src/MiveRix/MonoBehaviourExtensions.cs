using System;
using System.Collections;
using UnityEngine;

namespace MiveRix
{
	public static class MonoBehaviourExtensions
	{
		/// <summary>
		/// Runs action after delay seconds; a delay of 0 still waits for the next frame.
		/// ignoreTimeScale counts unscaled time; useSystemTime counts wall-clock time (DateTime.Now).
		/// </summary>
		public static Coroutine DelayExec(this MonoBehaviour mb, float delay, Action action, bool ignoreTimeScale = false, bool useSystemTime = false)
		{
			return mb.StartCoroutine(DelayRoutine(delay, action, ignoreTimeScale, useSystemTime));
		}

		private static IEnumerator DelayRoutine(float delay, Action action, bool ignoreTimeScale, bool useSystemTime)
		{
			if (delay <= 0)
				yield return null;
			else if (useSystemTime)
			{
				var end = DateTime.Now.AddSeconds(delay);
				yield return new WaitUntil(() => DateTime.Now >= end);
			}
			else if (ignoreTimeScale)
				yield return new WaitForSecondsRealtime(delay);
			else
				yield return new WaitForSeconds(delay);
			action();
		}

		/// <summary>
		/// Polls condition once a frame and runs action when it holds.
		/// </summary>
		public static Coroutine DelayUntil(this MonoBehaviour mb, Func<bool> condition, Action action)
		{
			return mb.StartCoroutine(DelayUntilRoutine(condition, action));
		}

		private static IEnumerator DelayUntilRoutine(Func<bool> condition, Action action)
		{
			yield return new WaitUntil(condition);
			action();
		}

		public static Coroutine DelayExecNextFixedUpdate(this MonoBehaviour mb, Action action)
		{
			return mb.StartCoroutine(NextFixedUpdateRoutine(action));
		}

		private static IEnumerator NextFixedUpdateRoutine(Action action)
		{
			yield return new WaitForFixedUpdate();
			action();
		}

		public static bool Nearly(this float a, float b, float epsilon = 0.0001f)
		{
			return Mathf.Abs(a - b) <= epsilon;
		}
	}
}
