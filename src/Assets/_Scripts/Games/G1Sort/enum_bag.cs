/*
 * Defines the people and item kinds for the sort game. Persons has explicit values 0 to 4, and
 * Items numbers from zero in declaration order.
 */
namespace Assets._Scripts.Games.G1Sort
{
  public enum Persons
  {
    Father = 0,
    Mother = 1,
    Evdavio = 2,
    Henry = 3,
    /// <summary>
    /// Null is an ordinary enum value of 4, distinct from a C# null reference.
    /// </summary>
    Null = 4
  }

  public enum Items
  {
    Glasses,
    Newspaper,
    Camera,
    AlarmClock,
    Costume,
    Passports,
    Flashlight,
    Thongs,
    Dress,
    Hat,
    Shoes,
    Necklace,
    Handbag,
    Towel,
    Binoculars,
    Laptop,
    Umbrella,
    Bear,
    SwimmingSuit,
    Circle,
    Panama,
    Ball,
    Phone,
    Markers,
    Ship,
    Notebook,
    Bucket,
    Shovel,
    Dinosaur,
    Earplugs,
    Shorts,
    Car
  }
}
