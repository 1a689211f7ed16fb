/*
 * A water section whose length is drawn once per section from inspector ranges for easy and hard
 * difficulty, crossed with moving platforms and turtles.
 */
using System.Collections.Generic;
using _WildCity.Procedual.Sections.Gameplay;
using AdvancedInspector;
using UnityEngine;
using RangeInt = AdvancedInspector.RangeInt;

namespace _WildCity.Procedual.Sections
{
    /// <summary>
    /// A river across the street, crossed on moving platforms and turtles; its length depends on
    /// the difficulty.
    /// </summary>
    public class RiverSection : WaterSectionBase
    {
        [SerializeField, RangeValue(1, 10)] private RangeInt _lengthEasy = new RangeInt(2, 3);
        [SerializeField, RangeValue(1, 10)] private RangeInt _lengthHard = new RangeInt(3, 5);
        [SerializeField] private GMMovingPlatforms _platforms;
        [SerializeField] private GMTurtlesTimed _turtles;

        /// <summary>
        /// Stays 0 until OnCreateSection runs; Length reports it.
        /// </summary>
        private int _length;

        public override int Length
        {
            get { return _length; }
        }

        protected internal override void OnCreateSection()
        {
            // SectionMap.AddSection calls this before it adds Length to the running logical
            // position, so the drawn value decides how many rows the river spans.
            _length = DifficultyManager.GetRandom(_lengthEasy, _lengthHard);
        }

        public override List<IGameplayModule> GetUsedModules()
        {
            return GameplayModulesToList(_platforms, _turtles);
        }
    }
}
