using CloudOnce;
using Google2u;

namespace _WildCity.Rewards
{
	/// <summary>
	/// Distance boxes: every GSDistanceConfig row in turn is won after running its UnlockAfterDistance
	/// more rows, counted over all runs; after the last row the table starts again.
	/// </summary>
	public static class PerDistanceBoxes
	{
		/// <summary>
		/// Rows still to run until the next distance box.
		/// </summary>
		public static int DistanceToNextBox()
		{
			return GSDistanceConfig.Instance.Rows[CloudVariables.DistanceBoxIndex]._UnlockAfterDistance - CloudVariables.DistanceBoxProgress;
		}

		/// <summary>
		/// Adds a finished run's distance; each box reached goes into a free slot.
		/// </summary>
		public static void CheckRewardBox(int level, int distance, bool showRewardAnimationDelay)
		{
			var rows = GSDistanceConfig.Instance.Rows;
			int index = CloudVariables.DistanceBoxIndex;
			int progress = CloudVariables.DistanceBoxProgress + distance;
			while (progress >= rows[index]._UnlockAfterDistance)
			{
				progress -= rows[index]._UnlockAfterDistance;
				RewardBoxesInventory.Instance.AddBoxToInventory(RewardBoxFactory.CreateGenericRewardBox(rows[index]._BoxType, rows[index]._OverrideUnlockTime, showRewardAnimationDelay));
				index = (index + 1) % rows.Count;
			}
			CloudVariables.DistanceBoxIndex = index;
			CloudVariables.DistanceBoxProgress = progress;
		}
	}
}
