namespace _WildCity.Map
{
    /// <summary>
    /// A monkey at one end of an ape roller row: it pushes the roller off and receives it back.
    /// </summary>
    public class MapElementApeRollerApe : MapElementPrefabSpawnable
    {
        public void AnimPush()
        {
            SetTrigger("push");
        }

        public void AnimReceive()
        {
            SetTrigger("receive");
        }
    }
}
