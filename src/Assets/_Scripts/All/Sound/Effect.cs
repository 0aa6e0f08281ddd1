/*
 * Names the sound effects as enum values, numbered from zero in declaration order, so reordering
 * members changes their numeric values.
 */
namespace Assets._Scripts.All.Sound
{
  public enum Effect
  {
    start,
    other_button,
    camera_zoom,
    start_button,
    scaner_back,
    push_button,
    win_baggage,
    bag,
    tap_bag,
    back_bag,
    transporter_loop,
    scaner_on,
    wrong,
    right,
    scaner_list,
    win_scaner,
    plane,
    bug
  }
}
