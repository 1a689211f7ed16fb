using MiveRix;
using UnityEngine;

namespace _WildCity.Map
{
    /// <summary>
    /// The zoo gate at the end of the first level. It stands open until the escape tutorial shuts
    /// it in front of the player; breaking through its blockers opens it again.
    /// </summary>
    public class ZooGateMesh : Singleton<ZooGateMesh>
    {
        [SerializeField]
        private GameObject _openGate;
        [SerializeField]
        private GameObject _closedGate;

        protected override void Awake()
        {
            base.Awake();
            ShowGate(true);
        }

        public void OpenGate()
        {
            ShowGate(true);
        }

        public void CloseGate()
        {
            ShowGate(false);
        }

        private void ShowGate(bool open)
        {
            _openGate.SetActive(open);
            _closedGate.SetActive(!open);
        }
    }
}
