/*
 * Extends Unity's Selectable with listener lists for each pointer phase instead of a single
 * onClick. A pointer down records the press time. Update polls every frame with unscaled time and
 * raises LongPress once when the press reaches kLongPressDuration, then flags it so that the click
 * Unity sends on release is swallowed. A pointer up raises PointerUp only if the press began while
 * the button was active and interactable. OnDisable clears the press state, so a press cut short
 * by deactivation cannot fire later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace PokerKO.UI.Components
{
    /// <summary>
    ///     A selectable that raises an event for each pointer phase: click, down, up, enter, exit, and a long press
    ///     (held down for kLongPressDuration). Nothing is raised while it is not interactable.
    /// </summary>
    public class ExtendedButton : Selectable, IPointerClickHandler
    {
        // The listeners of one pointer phase, called in the order they were added.
        public sealed class ButtonEvent
        {
            private readonly List<Action> _listeners = new List<Action>();

            public void AddListener(Action listener) => _listeners.Add(listener);
            /// <summary>
            /// List.Remove drops only the first matching entry, so a delegate added twice stays
            /// registered once.
            /// </summary>
            public void RemoveListener(Action listener) => _listeners.Remove(listener);
            public void RemoveAllListeners() => _listeners.Clear();

            public void Invoke()
            {
                // Iterates over a copy, so a listener may add or remove listeners, itself
                // included, during the call without breaking the loop; such changes take effect
                // from the next Invoke.
                foreach (var listener in _listeners.ToArray())
                {
                    listener();
                }
            }
        }

        /// <summary>
        /// Like ButtonEvent, but each listener receives the pointer data; there is no
        /// single-listener removal.
        /// </summary>
        public sealed class ButtonEvent<T>
        {
            private readonly List<Action<T>> _listeners = new List<Action<T>>();

            public void AddListener(Action<T> listener) => _listeners.Add(listener);
            public void RemoveAllListeners() => _listeners.Clear();

            public void Invoke(T arg)
            {
                foreach (var listener in _listeners.ToArray())
                {
                    listener(arg);
                }
            }
        }

        /// <summary>
        /// Seconds of unscaled time; a press held this long raises LongPress once.
        /// </summary>
        private const float kLongPressDuration = 0.5f;

        #region Events

        public readonly ButtonEvent PointerClick = new ButtonEvent();
        public readonly ButtonEvent PointerDown = new ButtonEvent();
        public readonly ButtonEvent PointerUp = new ButtonEvent();
        public readonly ButtonEvent LongPress = new ButtonEvent();
        public readonly ButtonEvent<PointerEventData> PointerEnter = new ButtonEvent<PointerEventData>();
        public readonly ButtonEvent<PointerEventData> PointerExit = new ButtonEvent<PointerEventData>();

        #endregion

        #region Private Fields

        private bool _isPressed;
        private bool _longPressRaised;
        private float _pressTime;

        #endregion

        #region Pointer Handlers

        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);
            if (!IsActive() || !IsInteractable())
            {
                return;
            }
            // A press is recorded only when the button could respond, so Update and OnPointerUp
            // ignore presses that began while it was inactive or non-interactable.
            _isPressed = true;
            _longPressRaised = false;
            // Unscaled time is not affected by Time.timeScale, so the long-press threshold still
            // works when the game's time is slowed or stopped.
            _pressTime = Time.unscaledTime;
            PointerDown.Invoke();
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            base.OnPointerUp(eventData);
            // _isPressed is cleared even when nothing is raised, which ends any pending long
            // press.
            var wasPressed = _isPressed;
            _isPressed = false;
            if (wasPressed && IsActive() && IsInteractable())
            {
                PointerUp.Invoke();
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // A long press consumes the click that follows the release; the flag is reset here so
            // the next ordinary press clicks again. Example: held for 0.7 s, LongPress fires at
            // 0.5 s and the release raises no PointerClick.
            if (_longPressRaised)
            {
                _longPressRaised = false;
                return;
            }
            // Only left-button clicks count.
            if (eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable())
            {
                PointerClick.Invoke();
            }
        }

        public override void OnPointerEnter(PointerEventData eventData)
        {
            base.OnPointerEnter(eventData);
            if (IsActive() && IsInteractable())
            {
                PointerEnter.Invoke(eventData);
            }
        }

        public override void OnPointerExit(PointerEventData eventData)
        {
            base.OnPointerExit(eventData);
            if (IsActive() && IsInteractable())
            {
                PointerExit.Invoke(eventData);
            }
        }

        #endregion

        #region Unity Methods

        protected virtual void Update()
        {
            // Example: pressed at 10.0, at 10.3 the difference 0.3 is below 0.5 and it returns; at
            // 10.5 LongPress fires, and _longPressRaised stops repeats until the next press.
            if (!_isPressed || _longPressRaised || Time.unscaledTime - _pressTime < kLongPressDuration)
            {
                return;
            }
            _longPressRaised = true;
            if (IsInteractable())
            {
                LongPress.Invoke();
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            // Re-enabling then neither resumes a stale press nor swallows the next click.
            _isPressed = false;
            _longPressRaised = false;
        }

        #endregion
    }
}
