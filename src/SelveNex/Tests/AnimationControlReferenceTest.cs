/*
 * An empty MonoBehaviour that declares no fields or behaviour of its own.
 */
using UnityEngine;

namespace Sellaren.SelveNex.Tests
{
    public class AnimationControlReferenceTest : MonoBehaviour
    {

    }
}
