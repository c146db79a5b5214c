// Stand-in for UniRx: ReactiveProperty, CompositeDisposable and InspectorDisplay, plain, for running the scripts without Unity.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
	/// <summary>A value that pushes itself to each new subscriber and then every change.</summary>
	[Serializable]
	public class ReactiveProperty<T> : IObservable<T>
	{
		[SerializeField] T value;
		// Not serialized: a clone starts with no subscribers.
		List<Sub> subs;

		public ReactiveProperty() { }

		public ReactiveProperty(T initialValue)
		{
			value = initialValue;
		}

		public T Value
		{
			get { return value; }
			set
			{
				if (EqualityComparer<T>.Default.Equals(this.value, value)) return;
				SetValueAndForceNotify(value);
			}
		}

		public void SetValueAndForceNotify(T value)
		{
			this.value = value;
			if (subs == null) return;
			foreach (var s in subs.ToArray())
			{
				if (s.live) s.observer.OnNext(value);
			}
		}

		public IDisposable Subscribe(IObserver<T> observer)
		{
			var s = new Sub { observer = observer, live = true };
			if (subs == null) subs = new List<Sub>();
			subs.Add(s);
			observer.OnNext(value);
			return new Disp(() => { s.live = false; subs.Remove(s); });
		}

		sealed class Sub
		{
			public IObserver<T> observer;
			public bool live;
		}
	}

	[Serializable]
	public class FloatReactiveProperty : ReactiveProperty<float>
	{
	}

	[Serializable]
	public class IntReactiveProperty : ReactiveProperty<int>
	{
	}

	[Serializable]
	public class BoolReactiveProperty : ReactiveProperty<bool>
	{
	}

	/// <summary>Disposes everything added to it when it is disposed.</summary>
	public class CompositeDisposable : IDisposable
	{
		readonly List<IDisposable> items = new List<IDisposable>();
		bool disposed;

		public void Add(IDisposable item)
		{
			if (disposed) item.Dispose(); else items.Add(item);
		}

		/// <summary>Disposes the items and forgets them; later adds are kept.</summary>
		public void Clear()
		{
			var all = items.ToArray();
			items.Clear();
			foreach (var d in all) d.Dispose();
		}

		public void Dispose()
		{
			disposed = true;
			Clear();
		}
	}

	/// <summary>Marks a reactive property field to be shown in the inspector; no effect here.</summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class InspectorDisplayAttribute : Attribute
	{
	}
}
