using UnityEngine;

namespace Galbezo.Tools
{
    public class SingletonGameObjectScript : MonoBehaviour
    {

        /// <summary>
        /// Determines whether this instance is singleton.
        /// </summary>
        /// <returns>
        /// true if this instance singleton; otherwise, false.</returns>
        public bool IsSingleton { get; private set; }

        /// <summary>
        /// Priority of singleton. If there are two of the same group, the higher priority one is used.
        /// </summary>
        public int Priority;

        /// <summary>
        /// Name of singleton Group: Which singletons are in the same group?
        /// </summary>
        public string GroupKey = "Standard";

        /// <summary>
        /// Awake this instance.
        /// </summary>
        public void Awake()
        {
            // Stops a copy that is already kept from checking itself again.
            if (!IsSingleton)
            {
                foreach (SingletonGameObjectScript otherScript in GameObject.FindObjectsOfType<SingletonGameObjectScript>())
                {
                    if (otherScript.GroupKey == GroupKey)
                    {
                        // This copy is destroyed if another in the same group is already kept or
                        // has a higher Priority. With priorities 1 and 3 loading together, 3 is
                        // kept.
                        if (otherScript.IsSingleton || otherScript.Priority > Priority)
                        {
                            GameObject.Destroy(this.gameObject);
                            return;
                        }
                       
                    }
                }

                IsSingleton = true;
                GameObject.DontDestroyOnLoad(gameObject);
                // The time suffix keeps the name of the kept object distinct in the hierarchy.
                gameObject.name += "_singleton_" + Time.time;
                    
            }

            return;
        }
    }
}
