/*
 * Forwards each Unity editor update tick to subscribers of a static event, hooking into the editor
 * loop once from the static constructor.
 */
namespace VoxelBusters.Utility
{
	using System;

	public class EditorScheduler
	{
		#region Events

		public static event CallbackFunction ScheduleUpdate;

		#endregion

		#region Private static methods

		static EditorScheduler () { UnityEditor.EditorApplication.update += Update; }

		private static void Update ()
		{
			if (ScheduleUpdate == null)
				return;
			
			// Iterating a snapshot lets handlers unsubscribe mid-pass; each is called by
			// reflection with no arguments.
			Delegate[] _subscribedList	= ScheduleUpdate.GetInvocationList();
			
			for(int _iter = 0, _count = _subscribedList.Length; _iter < _count; _iter ++)
			{
				if(_subscribedList[_iter] != null)
					_subscribedList[_iter].Method.Invoke(_subscribedList[_iter].Target, null);
			}
		}

		#endregion

		#region Delegates

		public delegate void CallbackFunction ();

		#endregion
	}
}
