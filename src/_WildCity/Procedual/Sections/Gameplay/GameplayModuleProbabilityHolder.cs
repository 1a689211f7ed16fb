/*
 * Pairs a freshly constructed module instance with a selection weight, which defaults to 100.
 */
using AdvancedInspector;

namespace _WildCity.Procedual.Sections.Gameplay
{
	[System.Serializable]
	public class GameplayModuleProbabilityHolder<T, T2> where T : GameplayModule<T2>, new() where T2 : Parameters
	{
		[DisplayAsParent]
		public T GameplayModule = new T();
		public float Probability = 100;
	}
}
