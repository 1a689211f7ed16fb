using MiveRix;

namespace _WildCity.Map
{
    /// <summary>
    /// A diamond: lies, hops and is collected like a coin, but counts as a diamond.
    /// </summary>
    public class MapElementDiamond : MapElementCoin
    {
        protected override void Collect()
        {
            Singleton<AudioManager>.Instance.PlayEffect(_collectionSound);
            ScoreManager.Instance.AddDiamonds(1);
            RemoveFromMap();
        }
    }
}
