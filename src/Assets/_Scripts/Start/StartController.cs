using UnityEngine;

namespace Assets._Scripts.Start
{
  /// <summary>
  /// Attaching this has no effect because Start has an empty body.
  /// </summary>
  internal class StartController : MonoBehaviour
  {
    // Use this for initialization
    private void Start()
    {
    }
  }
}
