/*
 * Subclasses get show and hide calls that switch each direct child on or off and then raise the
 * matching event, so listeners already see the new state.
 */
using System;
using UnityEngine;

namespace Assets._Scripts.All.Abstract
{
    /// <summary>
    /// Starts hidden; showing and hiding switch its children, so the panel itself keeps running.
    /// </summary>
    public abstract class Panel : MonoBehaviour
    {
        public event Action OnOpen;
        public event Action OnHide;

        /// <summary>
        /// Overrides must call base.Start, or the children stay as placed in the scene.
        /// </summary>
        protected virtual void Start()
        {
            SetContent(false);
        }

        public void ShowPanel()
        {
            SetContent(true);
            if (OnOpen != null) OnOpen();
        }

        public void HidePanel()
        {
            SetContent(false);
            if (OnHide != null) OnHide();
        }

        private void SetContent(bool visible)
        {
            for (var i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(visible);
            }
        }
    }
}
