// Stand-in for UniRx.Triggers: the hidden script that ends subscriptions when its object is destroyed, plain, for running the scripts without Unity.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx.Triggers
{
	public class ObservableDestroyTrigger : MonoBehaviour
	{
		// Not serialized: a clone of the object starts with nothing to dispose.
		List<IDisposable> items;
		bool destroyed;

		internal static ObservableDestroyTrigger Of(GameObject gameObject)
		{
			var trigger = gameObject.GetComponent<ObservableDestroyTrigger>();
			if (trigger == null) trigger = gameObject.AddComponent<ObservableDestroyTrigger>();
			return trigger;
		}

		internal void Add(IDisposable item)
		{
			if (destroyed)
			{
				item.Dispose();
				return;
			}
			if (items == null) items = new List<IDisposable>();
			items.Add(item);
		}

		void OnDestroy()
		{
			destroyed = true;
			var all = items;
			items = null;
			if (all == null) return;
			foreach (var d in all) d.Dispose();
		}
	}
}
