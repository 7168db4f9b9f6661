/*
 * Lays out the tournament cards as a three-slot carousel (front, mid, back) that moves by
 * horizontal drags, by clicks on the rear cards, and by an automated scroll after a profile is
 * applied. A single float, ScrollValue, offsets each slot along designer curves between the start
 * and end transforms. When it reaches half a step, the back-cell index shifts by one and the value
 * resets to 0. Tweens write ScrollValue through the same setter as drags, and _isDragDisabled
 * blocks input while any tween runs. Clicking the available front card raises TournamentSelected
 * with its game type.
 */
using DG.Tweening;
using SyroLio.UI;
using PokerKO.Domain;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using SyroLio.Core;

namespace PokerKO.UI.Lobby.Components.TournamentScroll
{
    public sealed class TournamentScrollController : MGComponentWithModel<PlayerProfile>,
                                                     IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        /// <summary>
        /// Raised only for the front cell, when its tournament is available and no scroll tween is
        /// running.
        /// </summary>
        public event Action<GameType> TournamentSelected;

        /// <summary>
        /// The back-cell index at which the front slot holds the first tournament. It is also the
        /// distance from the back slot to the front slot.
        /// </summary>
        private const int kMinBackCellIndex = 2;
        private const float kSmoothnessTweenerTime = 0.4f;
        private const float kInitialTweenerTime = 0.3f;
        private const float kMinVisibleScale = 0.5f;
        private const float kMaxVisibleScale = 1.35f;
        /// <summary>
        /// Half of the adjusted-value span between neighbouring slots. Reaching it in either
        /// direction moves the carousel by one card.
        /// </summary>
        private const float kScrollTransitionValue = 0.5f;
        /// <summary>
        /// Adjusted values at or beyond these borders fade the cell out instead of placing it.
        /// </summary>
        private const float kLeftScrollBorderValue = -0.11f;
        private const float kRightScrollBorderValue = 1.11f;

        [SerializeField]
        private AnimationCurve _scaleCurve;
        [SerializeField]
        private AnimationCurve _verticalPositionCurve;
        [SerializeField]
        private AnimationCurve _horizontalPositionCurve;
        [SerializeField]
        private Transform _startPositionTransform;
        [SerializeField]
        private Transform _endPositionTransform;
        [SerializeField]
        private Canvas _canvas;

        /// <summary>
        /// Cells are kept in the order of the tournament game types. Index 0 reaches the front slot
        /// at back index 2, which is the end reached by dragging right.
        /// </summary>
        private List<TournamentScrollCell> _tournamentScrollCells = new List<TournamentScrollCell>();

        private TournamentScrollCell _frontCell;
        private TournamentScrollCell _midCell;
        private TournamentScrollCell _backCell;

        /// <summary>
        /// The pointer position from the previous drag event, so each OnDrag applies only the new
        /// movement.
        /// </summary>
        private Vector2 _lastDragPosition;
        private Tweener _smoothnessTweener;
        private Tweener _automatedScrollTweener;
        private int _lastTournamentIndex;
        private float _scrollWidth;
        private float _scrollHeight;
        private float _scaleDelta;

        private bool _isDragDisabled;
        private bool _isDragging;
        private int _remainingInitialSpins;
        private float _scrollValue;
        /// <summary>
        /// Index of the cell in the back slot. The mid and front slots hold the two cells before
        /// it, so this index can run up to two past the end of the list.
        /// </summary>
        private int _currentBackCellIndex;

        /// <summary>
        /// The back index at which the last tournament sits in front and the mid and back slots are
        /// empty. For example, 5 tournaments give 4 + 2 = 6.
        /// </summary>
        private int MaxBackCellIndex
        {
            get { return _lastTournamentIndex + kMinBackCellIndex; }
        }

        private float ScrollValue
        {
            get { return _scrollValue; }
            // The value is always stored. At either end of the range, a push further out is not
            // laid out: a negative value when the last card is in front, or a positive one at back
            // index 0.
            set
            {
                _scrollValue = value;

                if ((value < 0 && _currentBackCellIndex == MaxBackCellIndex) ||
                    (value > 0 && _currentBackCellIndex == 0))
                {
                    return;
                }

                // The front, mid and back cells are placed at value, 0.5 + value and 1 + value.
                SetAllCellValues(ScrollValue);

                // Half a step left moves every card one slot forward. Resetting to 0 re-runs this
                // setter and lays the new cells out at rest.
                if (value <= -kScrollTransitionValue)
                {
                    CurrentBackCellIndex += 1;

                    ScrollValue = 0;
                    return;
                }

                if (value >= kScrollTransitionValue)
                {
                    // With the first tournament already in front there is nothing further to the
                    // right. The drag ends and the cards tween back to rest instead of shifting.
                    if (CurrentBackCellIndex == kMinBackCellIndex)
                    {
                        _isDragging = false;

                        StartSmoothingTween(0, kSmoothnessTweenerTime);

                        return;
                    }

                    CurrentBackCellIndex -= 1;

                    ScrollValue = 0;
                    return;
                }
            }
        }

        private int CurrentBackCellIndex
        {
            get { return _currentBackCellIndex; }
            set
            {
                // The scrolling sound plays on every assignment, including the initial one in
                // SetItems.
                SoundManager.Instance.PlayEffect(SoundEffect.TournamentListScrolling, false);

                // The index is clamped, but the slot refresh below still runs, which leaves
                // out-of-range slots empty.
                _currentBackCellIndex = Mathf.Clamp(value, 0, MaxBackCellIndex);

                // Sibling indices 0, 1 and 2 draw the back cell first and the front cell on top.
                SetCellActiveStatus(ref _backCell, _currentBackCellIndex,  0);
                SetCellActiveStatus(ref _midCell,  _currentBackCellIndex - 1, 1);
                SetCellActiveStatus(ref _frontCell, _currentBackCellIndex - 2, 2);
            }
        }

        /// <summary>
        /// Index of the first locked card, or the cell count when every tournament is available.
        /// </summary>
        private int FirstClosedTournamentIndex
        {
            get
            {
                var firstClosedTournamentCell = _tournamentScrollCells.FirstOrDefault(tsc => !tsc.Model.IsAvailable);
                return null != firstClosedTournamentCell ? _tournamentScrollCells.IndexOf(firstClosedTournamentCell) : _tournamentScrollCells.Count;
            }
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            // Click handlers are detached so released cells can't call back into this controller.
            foreach (var cell in _tournamentScrollCells)
            {
                cell.TournamentSelected -= OnTournamentIconClicked;
            }

            if (_smoothnessTweener != null)
            {
                _smoothnessTweener.Kill();
            }

            if (_automatedScrollTweener != null)
            {
                _automatedScrollTweener.Kill();
            }
        }

        protected override void OnApplyModel(PlayerProfile model)
        {
            base.OnApplyModel(model);

            // A null profile destroys every cell and empties the list.
            if (model == null)
            {
                foreach (var scrollCell in _tournamentScrollCells)
                {
                    Destroy(scrollCell.gameObject);
                }

                _tournamentScrollCells.Clear();
                return;
            }

            // Dragging stays disabled until the automated scroll started in SetItems finishes.
            _isDragDisabled = true;
            // The scale span between the largest and smallest visible card: 1.35 - 0.5 = 0.85.
            _scaleDelta = kMaxVisibleScale - kMinVisibleScale;

            _scrollWidth = Math.Abs(_endPositionTransform.localPosition.x - _startPositionTransform.localPosition.x);
            _scrollHeight = Math.Abs(_endPositionTransform.localPosition.y - _startPositionTransform.localPosition.y);

            // Every GameType for which IsTournament holds gets a card, in enum order.
            SetItems(model, Enum.GetValues(typeof(GameType))
                                    .Cast<GameType>()
                                    .Where(t => t.IsTournament())
                                    .ToList());
        }

        protected override void OnModelChanged(PlayerProfile model)
        {
            foreach(var cell in _tournamentScrollCells)
            {
                // Each cell model is flagged as changed, so every card can refresh its texts, tint
                // and ring from the updated profile.
                cell.Model.SetChanged();
            }
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (_isDragDisabled)
            {
                return;
            }

            // The front icon stops animating as soon as a drag starts. ApplyIconAnimations
            // restarts it when the smoothing tween ends.
            _frontCell.ResetAnimation();
            _isDragging = true;
            _lastDragPosition = eventData.position;
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (_isDragDisabled || !_isDragging)
            {
                return;
            }

            var offset = eventData.position.x - _lastDragPosition.x;
            // Pixel movement is divided by the scroll width, so dragging half the width moves the
            // carousel by one card.
            var normalizedOffset = offset / _scrollWidth;

            // This goes through the ScrollValue setter, so one long drag can shift several cards
            // while it is still in progress.
            ScrollValue += normalizedOffset;

            _lastDragPosition = eventData.position;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (_isDragDisabled || !_isDragging)
            {
                return;
            }

            float duration;
            float endValue;

            // A positive value finishes the step rightwards over the remaining distance, or
            // returns to 0 when the first tournament is already in front. For example, 0.2
            // mid-list tweens to 0.5 over (0.5 - 0.2) / 0.5 * 0.4 = 0.24 s; at the first
            // tournament it tweens to 0 over 0.2 / 0.5 * 0.4 = 0.16 s.
            if (ScrollValue > 0)
            {
                endValue = _currentBackCellIndex == kMinBackCellIndex ? 0 : kScrollTransitionValue;
                duration = (_currentBackCellIndex == kMinBackCellIndex ? ScrollValue : kScrollTransitionValue - ScrollValue) / kScrollTransitionValue * kSmoothnessTweenerTime;
            }
            else if (ScrollValue < 0)
            {
                duration = _currentBackCellIndex == MaxBackCellIndex
                    ? 0
                    : (kScrollTransitionValue + ScrollValue) / kScrollTransitionValue * kSmoothnessTweenerTime;

                endValue = _currentBackCellIndex == MaxBackCellIndex ? 0 : -kScrollTransitionValue;
            }
            else
            {
                duration = 0;
                endValue = 0;
            }

            // Even a zero-duration tween runs, so its completion re-enables dragging and restarts
            // the front icon.
            StartSmoothingTween(endValue, duration);
        }

        private void SetItems(PlayerProfile profile, List<GameType> tournamentTypes)
        {
            // The list is pre-filled with nulls so cells can be assigned by index while the loop
            // walks the types from last to first.
            _tournamentScrollCells = new List<TournamentScrollCell>(new TournamentScrollCell[tournamentTypes.Count]);

            for (var i = 0; i < tournamentTypes.Count; i++)
            {
                var index = tournamentTypes.Count - i - 1;
                var scrollCell = PrefabFactory.CreateInstance<TournamentScrollCell>();
                scrollCell.Model = new TournamentScrollCellModel(profile, tournamentTypes[index]);
                scrollCell.transform.SetParent(transform, false);
                _tournamentScrollCells[index] = scrollCell;

                // Cells start inactive. SetCellActiveStatus and SetCellValue activate the ones
                // that land in a slot.
                scrollCell.gameObject.SetActive(false);
            }

            _lastTournamentIndex = _tournamentScrollCells.Count - 1;
            _remainingInitialSpins = kMinBackCellIndex;

            // The carousel starts with the last tournament in front and the mid and back slots
            // empty.
            CurrentBackCellIndex = MaxBackCellIndex;
            ScrollValue = 0;

            // One automated step runs per locked tournament, capped at count - 1. For example, 5
            // tournaments with 2 available scroll 3 steps, from back index 6 to 3, leaving cell 1
            // in front. With all tournaments available no step runs.
            var correctedIndex = Math.Min((_tournamentScrollCells.Count - _tournamentScrollCells.Count(c => c.Model.IsAvailable)), _tournamentScrollCells.Count - 1);
            StartAutomatedScrolling(correctedIndex, 1);
        }

        /// <summary>
        /// Places one cell at an adjusted scroll value. Inside the borders its scale and position
        /// come from the curves; outside them it fades out.
        /// </summary>
        private void SetCellValue(TournamentScrollCell scrollCell, float adjustedScrollValue)
        {
            if (null == scrollCell)
            {
                return;
            }

            if (adjustedScrollValue <= kLeftScrollBorderValue || adjustedScrollValue >= kRightScrollBorderValue)
            {
                scrollCell.FadeOut();
                return;
            }

            scrollCell.FadeIn();

            // A scale-curve output of 0 gives a scale of 1.35, and an output of 1 gives 0.5.
            var scale = kMaxVisibleScale - _scaleDelta * _scaleCurve.Evaluate(adjustedScrollValue);
            scrollCell.transform.localScale = Vector3.one * scale;

            // Curve outputs are fractions of the span, measured from the end transform. An output
            // of 0 puts the cell on the end position.
            var xPosition = _endPositionTransform.localPosition.x + _scrollWidth * _horizontalPositionCurve.Evaluate(adjustedScrollValue);
            var yPosition = _endPositionTransform.localPosition.y + _scrollHeight * _verticalPositionCurve.Evaluate(adjustedScrollValue);

            scrollCell.transform.localPosition = new Vector2(xPosition, yPosition);
        }

        private void SetAllCellValues(float scrollValue)
        {
            SetCellValue(_frontCell, scrollValue);
            SetCellValue(_midCell, kScrollTransitionValue + scrollValue);
            SetCellValue(_backCell, 2 * kScrollTransitionValue + scrollValue);
        }

        /// <summary>
        /// Puts the cell at cellIndex into a slot. When the index is outside the list, the slot is
        /// emptied and its former cell fades out.
        /// </summary>
        private void SetCellActiveStatus(ref TournamentScrollCell cell, int cellIndex, int siblingIndex)
        {
            if (cellIndex >= 0 && cellIndex <= _lastTournamentIndex)
            {
                cell = _tournamentScrollCells[cellIndex];
                cell.transform.SetSiblingIndex(siblingIndex);
                cell.FadeIn();
            }
            else if (null != cell)
            {
                cell.FadeOut();
                cell = null;
            }
        }

        private void OnTournamentIconClicked(TournamentScrollCell obj)
        {
            if (_isDragDisabled)
            {
                return;
            }

            // A locked front card ignores clicks. Clicking the mid or back card scrolls one or two
            // steps forward to bring that card to the front.
            if (_frontCell == obj && obj.Model.IsAvailable)
            {
                TournamentSelected.SafeInvoke(obj.Model.GameType);
            }
            else if (_midCell == obj)
            {
                StartAutomatedScrolling(1, -1);
            }
            else if (_backCell == obj)
            {
                StartAutomatedScrolling(2, -1);
            }
        }

        private void StartSmoothingTween(float endValue, float duration)
        {
            // Input stays blocked until OnSmoothingTweenFinished runs.
            _isDragDisabled = true;

            // The tween writes through the ScrollValue setter, so crossing half a step during the
            // tween still shifts cards.
            _smoothnessTweener = DOTween.To(() => ScrollValue,
                                             x => ScrollValue = x,
                                             endValue, duration)
                                 .SetEase(Ease.OutSine)
                                 .Play().OnComplete(OnSmoothingTweenFinished);
        }

        private void OnSmoothingTweenFinished()
        {
            _isDragging = false;
            _isDragDisabled = false;
            ApplyIconAnimations();
        }
        
        /// <summary>
        /// Tweens ScrollValue to ±0.5 in 0.3 s, which makes the setter shift one card and reset to
        /// 0. The completion then schedules the next step with one spin fewer.
        /// </summary>
        private void AutomatedScrollingStep(int remainingSpins, int direction)
        {
            _isDragDisabled = true;
            _automatedScrollTweener = DOTween.To(() => ScrollValue,
                                                 x => ScrollValue = x,
                                                 direction * kScrollTransitionValue, kInitialTweenerTime)
                             .SetEase(Ease.Linear)
                             .Play()
                             .OnComplete(() => { StartAutomatedScrolling(remainingSpins -= 1, direction); });
        }

        /// <summary>
        /// Direction 1 moves toward the first tournament and -1 toward the last. Each call runs one
        /// step until remainingSpins reaches 0.
        /// </summary>
        private void StartAutomatedScrolling(int remainingSpins, int direction)
        {
            if(_remainingInitialSpins > 0 )
            {
                _remainingInitialSpins--;
            }

            if (remainingSpins == 0)
            {
                _isDragDisabled = false;

                // Click handlers are attached only here, after the automated scroll. Removing
                // before adding keeps a cell from being subscribed twice.
                foreach (var cell in _tournamentScrollCells)
                {
                    cell.TournamentSelected -= OnTournamentIconClicked;
                    cell.TournamentSelected += OnTournamentIconClicked;
                }

                ApplyIconAnimations();
                return;
            }

            AutomatedScrollingStep(remainingSpins, direction);
        }

        /// <summary>
        /// Only the front cell animates; every other cell has its icon animation reset.
        /// </summary>
        private void ApplyIconAnimations()
        {
            foreach (var tsc in _tournamentScrollCells)
            {
                if (tsc == _frontCell)
                {
                    tsc.Animate(_canvas);
                }
                else
                {
                    tsc.ResetAnimation();
                }
            }
        }
    }
}
