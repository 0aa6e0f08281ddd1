/*
 * Holds a public UI `Text` for a lottery ticket and a private method that branches on the locale.
 * Every branch is empty, so calling it changes nothing.
 */
using Assets._Scripts.All;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

namespace Assets._Scripts.Games.G0Lottery
{
    internal class LotteryTicket : MonoBehaviour
    {
        public Text Text;

        private void InitText(Local local)
        {
            switch (local)
            {
                case Local.FRA:
                    break;
                case Local.PORT:

                    break;
                case Local.RUS:

                    break;
                case Local.ISP:

                    break;

                default:

                    break;
            }
        }
    }
}
