using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace MiveRix
{
	/// <summary>
	/// An item with its weight for a weighted draw.
	/// </summary>
	public class ProbabilityItem<T>
	{
		public readonly float Probability;
		public readonly T Item;

		public ProbabilityItem(float probability, T item)
		{
			Probability = probability;
			Item = item;
		}
	}

	public static class ProbabilityItemExtensions
	{
		/// <summary>
		/// Draws one item, each with a chance in proportion to its weight.
		/// </summary>
		public static T ChooseRandom<T>(this IList<ProbabilityItem<T>> items)
		{
			float total = items.Sum(i => i.Probability);
			float pick = Random.Range(0f, total);
			foreach (var item in items)
			{
				if (pick <= item.Probability)
					return item.Item;
				pick -= item.Probability;
			}
			return items.Count > 0 ? items[items.Count - 1].Item : default(T);
		}
	}

	/// <summary>
	/// A shuffle bag: holds copiesPerItem of each item and hands them out in random order, refilling
	/// when empty, so every item comes up evenly. With noRepeat the same item is not drawn twice in a
	/// row while another one is left.
	/// </summary>
	public class RandomBucket<T>
	{
		private readonly int _copiesPerItem;
		private readonly bool _noRepeat;
		private readonly IList<T> _possibleItems;
		private readonly List<T> _bucket = new List<T>();
		private bool _hasLast;
		private T _last;

		public RandomBucket(int copiesPerItem, bool noRepeat, IList<T> possibleItems)
		{
			_copiesPerItem = Mathf.Max(1, copiesPerItem);
			_noRepeat = noRepeat;
			_possibleItems = possibleItems;
		}

		public T Next
		{
			get
			{
				if (_bucket.Count == 0)
					for (int i = 0; i < _copiesPerItem; i++)
						_bucket.AddRange(_possibleItems);
				var choices = Enumerable.Range(0, _bucket.Count).ToList();
				if (_noRepeat && _hasLast)
				{
					var others = choices.Where(i => !EqualityComparer<T>.Default.Equals(_bucket[i], _last)).ToList();
					if (others.Count > 0)
						choices = others;
				}
				int index = choices[Random.Range(0, choices.Count)];
				_last = _bucket[index];
				_hasLast = true;
				_bucket.RemoveAt(index);
				return _last;
			}
		}
	}
}
