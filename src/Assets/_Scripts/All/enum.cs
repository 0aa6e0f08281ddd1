/*
 * Declares three shared enums; an Effect type with different members also exists in the Sound
 * namespace.
 */
namespace Assets._Scripts.All
{
  public enum Effect
  {
    Standart,
    Sortie
  }

  public enum FormFactor
  {
    Biggest,
    Big,
    Middle,
    Small,
    Mini
  }

  public enum Colors
  {
    None,
    Brown,
    Red,
    Green,
    Blue
  }
}
