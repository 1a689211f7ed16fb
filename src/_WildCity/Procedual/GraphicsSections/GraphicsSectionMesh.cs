/*
 * Keeps a component's base position in step with the scene object: on each gizmo draw, the
 * object's local position is converted to a grid Point and written into the component.
 */
using _WildCity.Map;
using UnityEngine;

namespace _WildCity.Procedual.GraphicsSections
{
    public class GraphicsSectionMesh : MonoBehaviour
    {
        [SerializeField] private GraphicsSectionComponent _component;

        public GraphicsSectionComponent GraphicsComponent
        {
            get { return _component; }
        }

        private void OnDrawGizmos()
        {
            Point p = new Point(transform.localPosition);
            _component.UpdateBasePosition(p);
        }
    }
}
