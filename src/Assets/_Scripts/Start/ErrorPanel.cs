/*
 * Subclasses Panel without adding members, giving it its own component type.
 */
using Assets._Scripts.All.Abstract;

namespace Assets._Scripts.Start
{
  internal class ErrorPanel : Panel
  {
  }
}
