/*
 * Scrolls a panel vertically by mouse drag, with a short easing glide after release. While the
 * left button is held, Update adds each frame's vertical mouse delta to _currentPos. After
 * release, the last delta decays for half a second. SetPosition turns _currentPos into the panel's
 * clip offset and position, relative to the rest position _initialPos.
 */
using ZenmeRa.Event;
using UnityEngine;

namespace Zenmera.PopStars
{
    public class DragWidgetController : RefreshableBehaviour
    {
        private const float MAX_SCROLL_DURATION = 0.5f;

        public UIPanel ScrollPanel;
        public Camera BaseCamera;

        private bool _isPressed;
        private bool _isAfterMove;
        private float _currentScrollDuration;
        private float _currentPos;
        private float _initialPos;
        private float _step;
        private float _scrollSpeed;
        private float _preMousePos;

        /// <summary>
        /// The rest position is recaptured on every refresh, because the panel may have moved since
        /// Start. It leaves out the offset scrolled so far, which the next move puts back.
        /// </summary>
        protected override void OnRefreshUI(CamelEvent evt)
        {
            RefreshInitialLocation();
        }

        private void RefreshInitialLocation()
        {
           _initialPos = ScrollPanel.transform.localPosition.y + _currentPos;
        }

        // Use this for initialization
        void Start()
        {
            _isPressed = false;
            _isAfterMove = false;
            _scrollSpeed = 1.0f;
            RefreshInitialLocation();
        }

        // Update is called once per frame
        void Update()
        {
            // Any left press anywhere on screen starts a drag, not only a press over the panel.
            if (Input.GetMouseButtonDown(0))
            {
                _isPressed = true;
                _isAfterMove = false;
                _preMousePos = Input.mousePosition.y;
            }

            if (Input.GetMouseButtonUp(0))
            {
                _isPressed = false;
                _isAfterMove = true;
                _currentScrollDuration = 0;
            }

            if (_isPressed)
            {
                float currentMousePos = Input.mousePosition.y;
                // The step is previous minus current y, so moving the mouse up 10 pixels gives a
                // step of -10.
                _step = _preMousePos - currentMousePos;
                _preMousePos = currentMousePos;
                _currentPos += _step * _scrollSpeed;
                SetPosition(_currentPos);
            }
            else if (_isAfterMove)
            {
                _currentScrollDuration += Time.deltaTime;
                if (_currentScrollDuration > MAX_SCROLL_DURATION)
                    _isAfterMove = false;
                else
                {
                    // This is a quadratic ease-out of the last step: at 0.25 s the factor is (1 -
                    // 0.5)^2 = 0.25, and it reaches 0 at 0.5 s.
                    var curStep = _step*Mathf.Pow((1 - _currentScrollDuration/MAX_SCROLL_DURATION), 2);
                    _currentPos += curStep;
                    SetPosition(_currentPos);
                }
            }
        }

        void SetPosition(float pos)
        {
            _currentPos = pos;

            // Clip offset and position move by opposite amounts, so the clip area stays put on
            // screen while the content scrolls under it.
            ScrollPanel.clipOffset = new Vector2(0, _currentPos - _initialPos);

            ScrollPanel.transform.localPosition = new Vector3(0, -_currentPos + _initialPos, 0);
            var scroll = ScrollPanel.gameObject.GetComponent<UIScrollView>();
            // Asks the scroll view to bring the panel back within its content on the vertical axis
            // only.
            scroll.RestrictWithinBounds(false, false, true);
        }


    }
}
