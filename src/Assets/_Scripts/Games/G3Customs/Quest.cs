using Assets._Scripts.All;

namespace Assets._Scripts.Games.G3Customs
{
    /// <summary>
    /// One bag to check: the shape packed for one family member.
    /// </summary>
    public class Quest
    {
        public Quest(CrossSerings.CrossBags.Shape shape)
        {
            Shape = shape;
        }

        public CrossSerings.CrossBags.Shape Shape { get; private set; }
        public bool IsBugged { get; set; }
    }
}
