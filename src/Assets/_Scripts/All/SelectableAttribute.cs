/*
 * Attribute allowed only on classes, carrying one DoubleClicked flag.
 */
using System;

namespace Assets._Scripts.All
{
    [AttributeUsage(AttributeTargets.Class)]
    public class SelectableAttribute : Attribute
    {
        public bool DoubleClicked;
    }
}
