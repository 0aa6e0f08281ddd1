/*
 * Holds the customs scene's officer, transporter and family references.
 */
using UnityEngine;

namespace Assets._Scripts.Games.G3Customs
{
    class Interface : MonoBehaviour
    {
        public Officer Officer;
        public Transporter Transporter;
        public PeppasFamily PeppasFamily;
    }
}
