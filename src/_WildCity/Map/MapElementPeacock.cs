namespace _WildCity.Map
{
    /// <summary>
    /// A peacock at the street edge of an ostrich chase row: it is startled before the ostriches
    /// come (pre-spawn) and reacts again when they have appeared.
    /// </summary>
    public class MapElementPeacock : MapElementPrefabSpawnable
    {
        public void TriggerPreSpawn()
        {
            SetTrigger("prespawn");
        }

        public void TriggerSpawn()
        {
            SetTrigger("spawn");
        }
    }
}
