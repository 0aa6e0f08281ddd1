using System.Collections.Generic;
using Assets._Scripts.Games.G1Sort;
using UnityEngine;

namespace Assets._Scripts.All
{
    /// <summary>
    /// What one scene hands on to the next: the packed bags to the X-ray, the holiday city to the
    /// cleaning game.
    /// </summary>
    public static class CrossSerings
    {
        public static Citye City;

        public static class CrossBags
        {
            private static readonly Dictionary<Persons, Shape> Shapes = new Dictionary<Persons, Shape>();

            public static void Clear()
            {
                Shapes.Clear();
            }

            public static Shape InitBagShape(Persons person)
            {
                var shape = new Shape();
                Shapes[person] = shape;
                return shape;
            }

            public static Shape GetBagShape(Persons person)
            {
                Shape shape;
                Shapes.TryGetValue(person, out shape);
                return shape;
            }

            public class Shape
            {
                public Sprite Sprite;
                public List<Items> Items = new List<Items>();
            }
        }
    }
}
