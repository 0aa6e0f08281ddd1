/// <summary>
/// Lists eight destinations as enum values numbered zero to seven in order.
/// </summary>
public enum Citye
{
  Cyprus,
  Egypt,
  Hawaii,
  Mexico,
  Miami,
  Sri_Lanka,
  Thailand,
  United_Arab_Emirates
}
