/*
 * Inspector commands for testing the reward box inventory: adding a random "Normal" box or a
 * tutorial box, resetting the slots, viewing the box list, saving, and simulating a finished
 * level. The simulation sends the inspector's level index and distance to the per-distance box
 * check. Edits stay in memory until Safe calls Save.
 */
using AdvancedInspector;
using UnityEngine;

using System.Collections.Generic;
using _WildCity.Rewards;
using MiveRix;


namespace _WildCity.Rewards
{
	public class RewardBoxDebugMenu : SingletonAutoInstance<RewardBoxDebugMenu>
	{
		enum TabEnum {Slots, SimulateLevelFinished}

		[AdvancedInspector.Inspect, Tab(TabEnum.Slots)]
		public void AddBox()
		{
			RewardBoxesInventory.Instance.AddBoxToInventory(CreateRandomBox());
		}

		[AdvancedInspector.Inspect, Tab(TabEnum.Slots)]
		void AddTutorialBox()
		{
			RewardBoxesInventory.Instance.AddBoxToInventory(CreateTutorialBox());
		}

		private RewardBox CreateTutorialBox()
		{
			return RewardBoxFactory.CreateTutorialBox("Box1");
		}
		 
		private static RewardBox CreateRandomBox()
		{
			return RewardBoxFactory.CreateGenericRewardBox("Normal", 0, true);
		}

		[AdvancedInspector.Inspect, Tab(TabEnum.Slots)]
		static void ClearInventory()
		{
			RewardBoxesInventory.Instance.RewardBoxes.Clear();
			// The list is rebuilt as four RewardBox.Empty entries, not left empty, so the
			// inventory again holds four free slots.
			for(int i = 0; i < 4; i++)
			{
				RewardBoxesInventory.Instance.RewardBoxes.Add(RewardBox.Empty);
			}
		}

		[AdvancedInspector.Inspect, Tab(TabEnum.Slots)]
		List<RewardBox> Boxes
		{
			get{ return RewardBoxesInventory.Instance.RewardBoxes; }
		}

		[AdvancedInspector.Inspect, Tab(TabEnum.Slots)]
		void Safe()
		{
			RewardBoxesInventory.Instance.Save();
		}

		[AdvancedInspector.Inspect, Tab(TabEnum.SimulateLevelFinished)]
		int _levelIndex;

		[AdvancedInspector.Inspect, Tab(TabEnum.SimulateLevelFinished)]
		int _distanceTraveled = 100;

		[AdvancedInspector.Inspect, Tab(TabEnum.SimulateLevelFinished)]
		public void EmulateLevelFinished()
		{
			PerDistanceBoxes.CheckRewardBox(_levelIndex, _distanceTraveled, true);
		}
	}
}
