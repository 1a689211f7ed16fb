/*
 * Wraps several modules and acts as one of them, chosen at random by weight. AddModule registers
 * candidates. Init picks a single module with ChooseRandom and forwards the street data to it.
 * Generate and Priority then delegate to the chosen module, so Init must run before either is
 * used.
 */
using System.Collections.Generic;
using MiveRix;

namespace _WildCity.Procedual.Sections.Gameplay
{
	public class GameplayModuleGroup : GameplayModule<Parameters>
	{
		private List<ProbabilityItem<IGameplayModule>> _possibleModules = new List<ProbabilityItem<IGameplayModule>>();
		private IGameplayModule _chosenModule;

		public override int Priority {  get { return _chosenModule.Priority; } }

        public void AddModule(IGameplayModule module, float probability )
		{
			_possibleModules.Add(new ProbabilityItem<IGameplayModule>(probability, module));
		}

		public override void Generate(ISectionPlacement sectionPlacement)
		{
			_chosenModule.Generate(sectionPlacement);
		}

		public override void Init(List<_WildCity.Map.Point> streetTiles, int distanceToLastCurve, int streetwidth = 0)
		{
			// A new choice is made on every Init, so each section can get a different module from
			// the group.
			_chosenModule = _possibleModules.ChooseRandom();
			_chosenModule.Init(streetTiles, distanceToLastCurve, streetwidth);
		}
	}
}
