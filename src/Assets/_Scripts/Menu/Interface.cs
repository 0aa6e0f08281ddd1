/*
 * Holds Inspector-assigned references to an exit panel, four buttons, a transform and the camera,
 * with no behaviour of its own.
 */
using Assets._Scripts.All;
using DG.Tweening;

namespace Assets._Scripts.Menu
{
  using UnityEngine;

  internal class Interface : MonoBehaviour
  {
    public ExitPanel    ExitPanel;
    public Button       PlayButton;
    public Button       ExitButton;
    public Button       RateButton;
    public Button       SiteButton;
    public Transform    EvdavioFamily;
    public Camera       Camera;
  }
}
