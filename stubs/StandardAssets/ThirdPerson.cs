// Stand-in for Standard Assets' third-person character: plain components the prototype scripts reference.
using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    public class ThirdPersonCharacter : MonoBehaviour
    {
    }

    public class ThirdPersonUserControl : MonoBehaviour
    {
    }
}
