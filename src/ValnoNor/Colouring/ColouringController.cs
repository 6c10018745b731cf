using System;
using ValnoNor.Colouring;
using ValnoNor.Data;
using ValnoNor.UI;
using ValnoNor.Utils;
using UnityEngine;

namespace ValnoNor.Colouring
{
	using Input = UnityEngine.Input;
  /// <summary>
  ///   Controls the flow of the colouring picture. It allows you to pan and zoom the picture, and to switch between
  ///   drawing mode and colour pick mode
  /// </summary>
  public class ColouringController : MonoBehaviour
  {
    public const int STATE_DRAWING = 0;
    public const int STATE_COLOUR_PICK = 1;

    private const int MINIMUM_DRAG_DISTANCE = 20; // minimum distance the finger has to drag for it to register a drag
    public SB_Bounds Bounds; // colouring bounds in world space
    public bool Paused;

    private const float TAP_SPEED = 0.2f; // max time allowed between pressing and releasing mouse to register a tap 
    private const float TAP_DIST = 10f; // max distance dragged for a mouse push and release to register a tap 
    private Rect _bounds; // calculated from the bounds game object
    private ColourHistory _colourHistory = new ColourHistory();
    private ColouringArea _colourArea;
    private bool _enabled;
    private Vector2 _picSize; // calculated on load
    private float _startTapTime;
    private float _zoomStartDist, _zoomStartScale;
    private float _scale = 1f; // current scale of the drawing
    private float _maxScale = 12f; // maximum zoom size
    private float _minScale; // calculated on load
    private bool _zooming; // whether or not we're in the process of zooming
    private bool _dragging; // whether or not we're in the process of dragging
    private Vector2 _dragStartPos, _dragStartOffset;
    private Vector2 _zoomMidpoint;
    private GameObject _zoomArea;
    private GameObject _dragArea;
    private bool _mouseDown;
    private int _state;
    private bool _movedBeyondMinimumDistance;
    private bool _resetDrawing;
    public Action<Color> OnColourPicked;
    public Action OnPictureLoaded;
    private Color _currentColor;

    /// <summary>
    ///   Setup the object
    /// </summary>
    void Start()
    {
      // Caches the colouring area, drag area and zoom area from the fixed child path
      // ZoomArea/DragableArea/ColouringArea, so renaming or re-parenting any of these children
      // breaks Start.
      _colourArea = transform.Find("ZoomArea").gameObject.transform.Find("DragableArea").gameObject.transform.Find("ColouringArea").gameObject.transform.GetComponent<ColouringArea>();
      _dragArea = transform.Find("ZoomArea").gameObject.transform.Find("DragableArea").gameObject;
      _zoomArea = transform.Find("ZoomArea").gameObject;
      var boundsObj = transform.Find("ColouringBounds").gameObject;
      float width = boundsObj.transform.localScale.x;
      float height = boundsObj.transform.localScale.y;
      // The ColouringBounds child only marks the frame: its position is the centre and its local
      // scale is the size. For example, position (0, 1) with scale (8, 6) gives a rect from (-4,
      // -2), 8 wide and 6 high.
      _bounds = new Rect(boundsObj.transform.position.x - width / 2, boundsObj.transform.position.y - height / 2, width, height);
      // The marker object is destroyed once its rect is read, so the frame is fixed at start-up
      // and cannot be moved later.
      Destroy(boundsObj);
      AddListeners();
    }

    public ColouringArea ColouringArea
    {
      get { return _colourArea; }
    }

    public ColourHistory ColourHistory
    {
      get { return _colourHistory; }
    }

    /// <summary>
    ///   Sets the colouring state
    /// </summary>
    /// <param name="state">State.</param>
    public void SetState(int state)
    {
      _state = state;
    }


    /// <summary>
    ///   Loads the Colouring image in the scene
    /// </summary>
    /// <param name="colouringImage">Name of the image to load.</param>
    public void LoadImage(string folder, string colouringImage, bool resetDrawing = false)
    {
      _resetDrawing = resetDrawing;
      // The colouring area is looked up again here, so this works even if it is called before
      // Start has run.
      _colourArea = transform.Find("ZoomArea").gameObject.transform.Find("DragableArea").gameObject.transform.Find("ColouringArea").gameObject.transform.GetComponent<ColouringArea>();
      _colourArea.LoadImage(folder, colouringImage);
    }

    public void SaveImage(string imageId, string creationId)
    {
      _colourArea.SaveImage(imageId, creationId);
    }

    /// <summary>
    ///   Adds in listeners from the colouring area class.
    /// </summary>
    private void AddListeners()
    {
      _colourArea.OnLoaded = PictureLoaded;
    }

    /// <summary>
    ///   Remove the listeners in the colouring area class. Called when the object has been destroyed.
    /// </summary>
    private void RemoveListeners()
    {
      _colourArea.OnLoaded = null;
    }

    /// <summary>
    ///   Called when the picture of this scene has been loaded into the colouring area
    /// </summary>
    private void PictureLoaded()
    {
      _picSize = new Vector2(_colourArea.GetWidth(), _colourArea.GetHeight());
      SetInitialScale();

      _enabled = true;

      // History and drawing are cleared only after the new picture has loaded. The flag is then
      // reset so later loads keep their colouring unless they ask for a reset again.
      if (_resetDrawing)
      {
        _colourHistory.Clear();
        _colourArea.ResetDrawing();
        _resetDrawing = false;
      }

      if (OnPictureLoaded != null)
      {
        OnPictureLoaded();
      }
    }

    /// <summary>
    ///   Enables or disables the ability to colour the picture
    /// </summary>
    /// <param name="val"></param>
    public void EnableColouring(bool val)
    {
      _enabled = val;
    }

    /// <summary>
    ///   sets the colouring colour of the picture
    /// </summary>
    /// <param name="col">Col.</param>
    public void SetColouringColour(Color col)
    {
      _currentColor = col;
    }

    /// <summary>
    ///   Sets the initial scale of the drawing so that it is small enough for the picture to fit on device
    /// </summary>
    private void SetInitialScale()
    {
      // Takes the smaller of the two ratios so the whole picture fits inside the frame. For
      // example, a 10x6 frame and a 20x8 picture give 0.5 and 0.75, so the scale is 0.5.
      var widthScale = _bounds.width / _colourArea.GetWidth();
      var heightScale = _bounds.height / _colourArea.GetHeight();
      if (widthScale < heightScale)
        _scale = widthScale;
      else
        _scale = heightScale;
      ScalePicture();
    }

    /// <summary>
    ///   Applies the _scale onto the picture itself
    /// </summary>
    private void ScalePicture()
    {
      _zoomArea.gameObject.transform.localScale = new Vector2(_scale, _scale);
      // The fitted scale also becomes the zoom-out limit, so pinching can never make the picture
      // smaller than the frame fit.
      _minScale = _scale;
    }

    /// <summary>
    ///   Starts the zooming process
    /// </summary>
    private void StartZoom()
    {
      // calculate zoom midpoint:
      if (Input.touchCount == 2)
      {
        var xDiff = Input.GetTouch(0).position.x - Input.GetTouch(1).position.x;
        var yDiff = Input.GetTouch(0).position.y - Input.GetTouch(1).position.y;
        _zoomStartDist = Mathf.Sqrt(xDiff*xDiff + yDiff*yDiff);
        _zoomStartScale = _zoomArea.transform.localScale.x;
        _zoomMidpoint = new Vector2((Input.GetTouch(0).position.x + Input.GetTouch(1).position.x ) / 2, (Input.GetTouch(0).position.y + Input.GetTouch(1).position.y)/2);
        _zoomMidpoint = Camera.main.ScreenToWorldPoint(_zoomMidpoint);

        // Moves the zoom pivot to the pinch midpoint and shifts the drag area back by the same
        // amount. The picture stays still on screen, but later scaling now happens around the
        // fingers.
        var startPos = (Vector2)_zoomArea.transform.position;
        _zoomArea.transform.position = new Vector2(0 + _zoomMidpoint.x, 0 + _zoomMidpoint.y);
        var offset = new Vector2((_zoomArea.transform.position.x - startPos.x), (_zoomArea.transform.position.y - startPos.y));
        _dragArea.transform.position = new Vector2(_dragArea.transform.position.x - offset.x, _dragArea.transform.position.y - offset.y);
        _zooming = true;
      }
    }

    /// <summary>
    ///   Stop zooming
    /// </summary>
    private void StopZoom()
    {
      // Undoes the pivot move from StartZoom. The zoom area goes back to the origin, and the drag
      // area is shifted the opposite way so the picture does not jump.
      var startPos = (Vector2)_zoomArea.transform.position;

      _zoomArea.transform.position = new Vector2(0, 0);
      var offset = new Vector2((_zoomArea.transform.position.x - startPos.x), (_zoomArea.transform.position.y - startPos.y));
      _dragArea.transform.position = new Vector2(_dragArea.transform.position.x - offset.x, _dragArea.transform.position.y - offset.y);
      _zooming = false;
    }

    /// <summary>
    ///   Starts the dragging process
    /// </summary>
    private void StartDrag()
    {
      var pos = Input.touchCount >= 1 ? Camera.main.ScreenToWorldPoint(Input.touches[0].position) : Camera.main.ScreenToWorldPoint(Input.mousePosition);
      _dragStartPos = new Vector2(pos.x, pos.y);
      _dragStartOffset = new Vector2(_dragArea.transform.position.x, _dragArea.transform.position.y);
      _dragging = true;
      _startTapTime = Time.time;
    }

    /// <summary>
    ///   Stop dragging
    /// </summary>
    private void StopDrag()
    {
      _dragging = false;
      _movedBeyondMinimumDistance = false;
    }

    /// <summary>
    ///   stop any touch-based controls
    /// </summary>
    private void StopAllTouch()
    {
      StopZoom();
    }

    void Update()
    {
      if (Paused)
        return;

      if (_enabled)
      {
        if (Input.touchCount == 2)
        {
          if (!_zooming)
          {
            StartZoom();
          }
          else
          {
            // calculate mid-point
            var xDiff = Input.GetTouch(0).position.x - Input.GetTouch(1).position.x;
            var yDiff = Input.GetTouch(0).position.y - Input.GetTouch(1).position.y;
            var newDist = Mathf.Sqrt(xDiff*xDiff + yDiff*yDiff);
            var dist = newDist - _zoomStartDist;
            // Each 100 screen pixels of change in finger spread adds or removes 1.0 of scale from
            // the scale at pinch start. For example, spreading 150 px further from a start scale
            // of 0.5 gives 2.0, before clamping to the min and max.
            float zoom = _zoomStartScale + dist/100;

            if (zoom < _minScale)
              zoom = _minScale;
            if (zoom > _maxScale)
              zoom = _maxScale;
            _zoomArea.transform.localScale = new Vector2(zoom, zoom);
          }
        }
        else if (_zooming)
        {
          StopZoom();
          if (Input.touchCount == 1)
          {
            StartDrag();
            // Moving the start time back by TAP_SPEED means that lifting the remaining finger can
            // never count as a tap after a pinch.
            _startTapTime -= TAP_SPEED; // this is to make sure we don't get a tap if we're only using one finger here
          }
          else
          {
            // ignored
          }
        }
        else if (!_dragging)
        {
          // Keyboard zoom is only read in the editor. It steps by whole units and uses the same
          // min and max limits as pinching.
          if (Application.isEditor)
          {
            // Zoom with the keyboard in the editor
            var zoom = _zoomArea.transform.localScale.x;
            if (Input.GetKeyDown(KeyCode.Plus) || Input.GetKeyDown(KeyCode.KeypadPlus) || Input.GetKeyDown(KeyCode.Equals))
            {
              zoom++;
            }
            if (Input.GetKeyDown(KeyCode.Minus) || Input.GetKeyDown(KeyCode.KeypadMinus))
            {
              zoom--;
            }
            if (zoom < _minScale)
              zoom = _minScale;
            if (zoom > _maxScale)
              zoom = _maxScale;
            _zoomArea.transform.localScale = new Vector2(zoom, zoom);
          }
          if (_state == STATE_COLOUR_PICK)
          {
            if (Input.GetMouseButtonDown(0))
            {
              Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
              // Converts the screen point into picture space by taking away the drag offset and
              // then dividing by the zoom scale. This is the same mapping TapPicture uses.
              pos = new Vector2(pos.x - _dragArea.transform.position.x, pos.y - _dragArea.transform.position.y);
              // Both axes are divided by the x scale, which is correct only because the zoom area
              // is always scaled evenly.
              pos = new Vector2(pos.x / _zoomArea.transform.localScale.x, pos.y / _zoomArea.transform.localScale.x);
              var vec = new Vector2(pos.x, pos.y);
              var col = _colourArea.GetColourAt(vec);

              if (OnColourPicked != null)
                OnColourPicked(col);
              // A colour pick happens once per press, after which the state goes back to drawing.
              _state = STATE_DRAWING; // change back to drawing
            }
          }
          else if (Input.touchCount == 1 || Input.GetMouseButton(0))
          {
            StartDrag();
          }
        }
        else if (_dragging)
        {
          if (Input.GetMouseButtonUp(0))
          {
            var time = Time.time - _startTapTime;
            Vector3 upPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // A tap needs the release point to be inside Bounds, a press shorter than TAP_SPEED
            // seconds, and a movement under TAP_DIST world units between press and release.
            if (Bounds != null && Bounds.Contains(upPos))
            {
              var xDiff = upPos.x - _dragStartPos.x;
              var yDiff = upPos.y - _dragStartPos.y;
              var dist = Mathf.Sqrt(xDiff*xDiff + yDiff*yDiff);
              if (time < TAP_SPEED && dist < TAP_DIST)
              {
                TapPicture(new Vector2(upPos.x, upPos.y));
              }
            }
          }
          if (Input.touchCount == 1 || Input.GetMouseButton(0))
          {
            var dragPos = Input.touchCount >= 1 ? Camera.main.ScreenToWorldPoint(Input.touches[0].position) : Camera.main.ScreenToWorldPoint(Input.mousePosition);

            // Panning only starts once the finger has moved past MINIMUM_DRAG_DISTANCE from the
            // press point, so small movements during a tap do not shift the picture.
            if (SB_Utils.GetDistance(dragPos, _dragStartPos) > MINIMUM_DRAG_DISTANCE)
              _movedBeyondMinimumDistance = true;

            if (Bounds != null && _movedBeyondMinimumDistance && Bounds.Contains(dragPos))
            {
              var xDiff = dragPos.x - _dragStartPos.x;
              var yDiff = dragPos.y - _dragStartPos.y;

              // The pan is absolute: it is the drag start offset plus the total finger movement,
              // not a per-frame change.
              _dragArea.transform.position = new Vector2(xDiff + _dragStartOffset.x, yDiff + _dragStartOffset.y);
            }
          }
          else
          {
            StopDrag();
          }
        }

        // Runs every enabled frame, after zoom and pan, so the picture edges are pulled back to
        // cover the frame before it is drawn.
        CheckPictureBounds();
      }
    }

    /// <summary>
    ///   Draws a pixel on the picture at the position the mouse was clicked
    /// </summary>
    /// <param name="mpos">Mouse position in world space</param>
    private void TapPicture(Vector2 mpos)
    {
      // offset mouse location to exclude the sprite position
      mpos = new Vector2(mpos.x - _dragArea.transform.position.x, mpos.y - _dragArea.transform.position.y);
      // divide mouse postion by the scale of the sprite
      mpos = new Vector2(mpos.x / _zoomArea.transform.localScale.x, mpos.y / _zoomArea.transform.localScale.x);

      // colour pixel
      Vector2 point = new Vector2(mpos.x, mpos.y);
      if (!_colourArea.CanColour(point)) return; // a tap on a line colours nothing, so there is nothing to undo

      // The colour under the point is stored before filling, so Undo can restore it.
      _colourHistory.Add(new ColourHistoryItem(string.Empty) {Point = point, CurrentColour = _currentColor, PreviousColour = _colourArea.GetColourAt(point)});
      _colourArea.Colour(_currentColor, point);
    }

    public void Undo()
    {
      var item = _colourHistory.Undo();

      // Undo recolours the same point with the stored previous colour. A null item means there is
      // nothing left to undo.
      if (item != null)
        _colourArea.Colour(item.PreviousColour, item.Point);
    }

    /// <summary>
    ///   Checks the picture bounds, moving it back into the bounds if it has left them
    /// </summary>
    private void CheckPictureBounds()
    {
      // The picture edges come from its centre plus half its size times the zoom scale. _picSize
      // stays zero until a picture has loaded, so before then each edge sits at the centre.
      var picLeft = _colourArea.gameObject.transform.position.x - (_picSize.x/2)*_zoomArea.transform.localScale.x;
      var picRight = _colourArea.gameObject.transform.position.x + (_picSize.x/2)*_zoomArea.transform.localScale.x;
      var picBottom = _colourArea.gameObject.transform.position.y - (_picSize.y/2)*_zoomArea.transform.localScale.x;
      var picTop = _colourArea.gameObject.transform.position.y + (_picSize.y/2)*_zoomArea.transform.localScale.x;

      float newX = 0, newY = 0;
      // Left and right are checked with else-if, so if the scaled picture is narrower than the
      // frame, only the left gap is closed.
      if (picLeft > _bounds.x)
      {
        newX = picLeft - _bounds.x;
      }
      else if (picRight < (_bounds.x + _bounds.width))
      {
        // A negative shift, which is subtracted below, moves the picture right so that its right
        // edge meets the frame's right edge.
        newX = ((_bounds.x + _bounds.width) - picRight)*-1;
      }

      // fix vertical positions here
      if (picBottom > _bounds.y)
      {
        newY = picBottom - _bounds.y;
      }
      else if (picTop < (_bounds.y + _bounds.height))
      {
        newY = ((_bounds.y + _bounds.height) - picTop)*-1;
      }

      var newXPos = _dragArea.transform.position.x - newX;
      var newYPos = _dragArea.transform.position.y - newY;

      _dragArea.transform.position = new Vector2(newXPos, newYPos);
    }

    public void DoTestFill()
    {
      _colourArea.Test();
    }

    /// <summary>
    ///   Called when the object has been destroyed.
    /// </summary>
    void OnDestroy()
    {
      RemoveListeners();

      OnColourPicked = null;
      OnPictureLoaded = null;

      _colourHistory.Dispose();
    }
  }

  public class ColouringGameData
  {
    public string CreationFolder = string.Empty;
    public string CreationID = string.Empty;
    public string ImageFileName = string.Empty;
    public string ImageID = string.Empty;

    public override string ToString()
    {
      string str = "CreationID: " + CreationID;
      str += ", CreationFolder: " + CreationFolder;
      str += ", ImageID: " + ImageID;
      str += ", ImageFileName: " + ImageFileName;
      return str;
    }
  }
}
