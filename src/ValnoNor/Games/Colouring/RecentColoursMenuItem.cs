/*
 * One colour swatch in the recent-colours menu. Its On and Off child images are tinted to its
 * colour, and only the one matching the selected flag is active. State lives in the props object
 * passed to Init, which Selected reads and writes directly.
 */
using ValnoNor.UI.ScrollableMenu;

using UnityEngine;
using UnityEngine.UI;

namespace ValnoNor.Games.Colouring
{
    [RequireComponent(typeof(Image))]
    [RequireComponent(typeof(LayoutElement))]
    public class RecentColoursMenuItem : SB_ScrollableMenuItem
    {
        private RecentColoursMenuItemProperties _props;
        public RecentColoursMenuItemProperties Props
        {
            get
            {
                return _props;
            }
        }

        private Color _colour;

        private Image _onImg;
        private Image _offImg;

        private bool _ready;

        protected override void Start()
        {
            base.Start();

            _onImg = transform.Find("On").GetComponent<Image>();
            _offImg = transform.Find("Off").GetComponent<Image>();

            _ready = true;
            if (_props != null)
            {
                Init(_props);
            }
        }

        /// <summary>
        /// Init usually runs straight after Instantiate, before Start has found the images. It then
        /// only stores props, and Start calls it again once _ready is set. Selected reads props, so
        /// it cannot be used before the first Init.
        /// </summary>
        public void Init(RecentColoursMenuItemProperties props)
        {
            _props = props;

            if (!_ready) return;

            id = _props.id;
            data = _props.data;
            SetColour(_props.colour);
            Selected = _props.selected;
            ToggleSelectedImg();
        }

        public Color Colour
        {
            get
            {
                return _colour;
            }
        }

        public void SetColour(Color colour)
        {
            _colour = colour;
            _onImg.color = colour;
            _offImg.color = colour;

        }

        public bool Selected
        {
            get
            {
                return _props.selected;
            }
            set
            {
                _props.selected = value;
                ToggleSelectedImg();
            }
        }

        /// <summary>
        /// On is active when selected and Off otherwise; the null checks let this run before Start
        /// has found the images.
        /// </summary>
        private void ToggleSelectedImg()
        {
            if (_onImg != null && _onImg.gameObject != null)
            {
                _onImg.gameObject.SetActive(_props.selected);
            }
            if (_offImg != null && _offImg.gameObject != null)
            {
                _offImg.gameObject.SetActive(!_props.selected);
            }
        }

        protected override void OnDestroy()
        {
            _onImg = null;
            _offImg = null;
            base.OnDestroy();
        }
    }
}
