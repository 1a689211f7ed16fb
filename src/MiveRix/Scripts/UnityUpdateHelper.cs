using System;

namespace MiveRix.Scripts
{
	/// <summary>
	/// Hands the frame's Update on to plain classes that are no MonoBehaviour.
	/// </summary>
	public class UnityUpdateHelper : SingletonAutoInstance<UnityUpdateHelper>
	{
		public event Action OnUpdate;

		private void Update()
		{
			if (OnUpdate != null)
				OnUpdate();
		}
	}
}
