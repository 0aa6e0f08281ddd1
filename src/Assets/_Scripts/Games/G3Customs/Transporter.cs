using System;
using Assets._Scripts.All;
using UnityEngine;

namespace Assets._Scripts.Games.G3Customs
{
    /// <summary>
    /// The belt behind the scanner: carries a checked bag off and tells when it is gone.
    /// </summary>
    class Transporter : MonoBehaviour
    {
        public Transform Exit;
        public float Speed = 5;

        public event Action OnQuestCompleted;

        public void CarryAway(Transform bag)
        {
            All.Sound.Effects.Play(All.Sound.Effect.transporter_loop);
            Feature.MoveTowardsTo(bag, Exit.position, Speed, () =>
            {
                if (OnQuestCompleted != null) OnQuestCompleted();
            });
        }
    }
}
