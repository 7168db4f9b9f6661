/*
 * Singleton that routes the Escape key, which is Android's back button, to a stack of handlers:
 * each frame the key goes down, only the most recently added handler is invoked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using SyroLio.Core;
using UnityEngine;

namespace PokerKO.UI.Components
{
    public sealed class AndroidBackButtonController : MonoSingleton<AndroidBackButtonController>
    {
        public void AddHandler(Action handler)
        {
            // Duplicates are allowed; RemoveHandler drops only the first occurrence.
            _handlers.Add(handler);
        }

        public void RemoveHandler(Action handler)
        {
            if (_handlers.Contains(handler))
            {
                _handlers.Remove(handler);
            }
        }

        protected override void Update()
        {
            base.Update();

            if (Input.GetKeyDown(KeyCode.Escape) && _handlers.Count > 0)
            {
                _handlers.Last().SafeInvoke();
            }
        }

        private List<Action> _handlers = new List<Action>();
    }
}
