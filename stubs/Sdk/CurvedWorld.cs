// Stand-in for the Curved World shader controller (VacuumShaders.CurvedWorld): keeps its pivot and the last bend.
using UnityEngine;

namespace VacuumShaders.CurvedWorld
{
    public class CurvedWorld_Controller : MonoBehaviour
    {
        public Transform pivotPoint;

        public Vector2 Bend { get; private set; }

        public void SetBend(Vector2 bend)
        {
            Bend = bend;
        }
    }
}
