// Stand-in for VacuumShaders Curved World's controller: the bend and bias values it would pass to the shaders.
using UnityEngine;

namespace VacuumShaders.CurvedWorld
{
    public class CurvedWorld_Controller : MonoBehaviour
    {
        public float _V_CW_Bend_X, _V_CW_Bend_Z;
        public float _V_CW_Bias_X, _V_CW_Bias_Z;
    }
}
