using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using AdvancedInspector;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using RangeInt = AdvancedInspector.RangeInt;

namespace MiveRix
{
	public static class UnityUtils
	{
		/// <summary>
		/// "1d 2h", "2h 5m", "5m 3s"; showSeconds adds the seconds below an hour, shortForm drops the
		/// zero parts ("3h" rather than "3h 0m").
		/// </summary>
		public static string ToReadable(this TimeSpan span, bool showSeconds, bool shortForm)
		{
			if (span < TimeSpan.Zero)
				span = TimeSpan.Zero;
			var parts = new List<string>();
			if (span.Days > 0)
				parts.Add(span.Days + "d");
			if (span.Days > 0 || span.Hours > 0)
				parts.Add(span.Hours + "h");
			if (span.Days == 0)
				parts.Add(span.Minutes + "m");
			if (showSeconds && span.Days == 0 && span.Hours == 0)
				parts.Add(span.Seconds + "s");
			if (shortForm && parts.Count > 1)
				parts = parts.Where((p, i) => i == 0 || !p.StartsWith("0")).ToList();
			return string.Join(" ", parts.Take(2).ToArray());
		}

		public static string ToStringWithThousandSeperator(this int value)
		{
			return value.ToString("#,0", CultureInfo.InvariantCulture);
		}

		public static string ToStringWithThousandSeperator(this uint value)
		{
			return value.ToString("#,0", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// A random int from range.min to range.max, the max only when maxInclusive.
		/// </summary>
		public static int RandomBetween(this RangeInt range, bool maxInclusive = false)
		{
			return Random.Range(range.min, maxInclusive ? range.max + 1 : range.max);
		}

		public static float RandomBetween(this RangeFloat range)
		{
			return Random.Range(range.min, range.max);
		}

		/// <summary>
		/// Up to amount distinct items of list, in random order.
		/// </summary>
		public static List<T> GetRandomAmount<T>(this List<T> list, int amount)
		{
			var pool = new List<T>(list);
			var result = new List<T>();
			while (result.Count < amount && pool.Count > 0)
			{
				int i = Random.Range(0, pool.Count);
				result.Add(pool[i]);
				pool.RemoveAt(i);
			}
			return result;
		}

		public static float Map(float value, float fromMin, float fromMax, float toMin, float toMax)
		{
			return toMin + (value - fromMin) / (fromMax - fromMin) * (toMax - toMin);
		}

		public static Vector3 Map(Vector3 value, float fromMin, float fromMax, float toMin, float toMax)
		{
			return new Vector3(Map(value.x, fromMin, fromMax, toMin, toMax), Map(value.y, fromMin, fromMax, toMin, toMax),
				Map(value.z, fromMin, fromMax, toMin, toMax));
		}

		/// <summary>
		/// Scrolls the vertical scroll view so that target stands at the top of it, moved by offset.
		/// </summary>
		public static void ForceScrollTo(ScrollRect scrollRect, Transform target, int offset)
		{
			Canvas.ForceUpdateCanvases();
			var content = scrollRect.content;
			var local = content.InverseTransformPoint(target.position);
			content.anchoredPosition = new Vector2(content.anchoredPosition.x, -local.y + offset);
		}

		public static Vector3 SetX(this Vector3 v, float x)
		{
			v.x = x;
			return v;
		}

		public static Vector3 SetY(this Vector3 v, float y)
		{
			v.y = y;
			return v;
		}

		public static void SetLayer(this GameObject go, string layer, bool recursive)
		{
			go.layer = LayerMask.NameToLayer(layer);
			if (recursive)
				foreach (Transform child in go.transform)
					child.gameObject.SetLayer(layer, true);
		}
	}
}
