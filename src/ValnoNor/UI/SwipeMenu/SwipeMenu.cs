/*
 * Runs a horizontally paged menu: AddPageSet splits a list of items into grid pages, parents them
 * under the Pages child, and parks every page except the current one a screen width to the left or
 * right of the centre. Each LateUpdate reads the mouse in world space and drags the current page
 * and its two neighbours together. On release it reports a tap on an item, steps a page for an
 * arrow press, or resolves a swipe with a short eased snap. Pips mark the current page, arrows
 * hide while dragging, and OnPageSetChanged fires when the current page moves into a different
 * page set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ValnoNor.Sound;
using ValnoNor.Cam;


namespace ValnoNor.UI.SwipeMenu
{
	using Input = UnityEngine.Input;
		public class SwipeMenu : MonoBehaviour
		{
				/// <summary>
				/// Sound channel passed to SB_SoundManager for every sound this menu plays.
				/// </summary>
				public const int BTN_SOUND_CHANNEL = 7;

				private float _screenWidth = 0;
				private float _screenHeight = 0;
				/// <summary>
				/// Horizontal offset that a page must be dragged past for SnapBack to change page;
				/// it is 30% of the zoom-adjusted screen width, so a width of 800 gives 240.
				/// </summary>
				private float _screenSwapExtent = 0;
				/// <summary>
				/// Cached by ZoomPoint; if either this or _zoomFactor is zero, both are read again
				/// on the next call.
				/// </summary>
				private float _defaultZoom = 0.0f;
				private float _zoomFactor = 0.0f;

				private const float MIN_SNAP_DIST = 5.0f;
				private const float SNAP_SPEED = 0.2f;
				private const float SWIPE_SENSITIVITY = 100.0f;
				/// <summary>
				/// Number of recent per-frame mouse positions kept in _dragPositions; SnapBack
				/// compares the oldest kept one with the current one to detect a flick.
				/// </summary>
				private const int DRAGLIST_LENGTH = 30;
				private const float DECEL = 10.0f;
				/// <summary>
				/// A release counts as an item tap only within this many seconds of the press.
				/// </summary>
				private const float TAP_SENSITIVITY = 1.0f;
				/// <summary>
				/// A release counts as a tap only within this world distance of the press point.
				/// </summary>
				private const float TAP_DIST = 10.0f;
				/// <summary>
				/// Input is ignored for this many seconds after Paused goes false.
				/// </summary>
				private const float MAX_UNPAUSE_DELAY = 0.5f;


				private int _pageSets = 0;
				private Vector2 _centre = new Vector2(0, 0);
				/// <summary>
				/// Index into _pages of the page at the centre; SetPagePosition moves this page and
				/// the pages at index -1 and +1 with it. It changes only through SetCurrentPage.
				/// </summary>
				private int _currentPage = 0;
				/// <summary>
				/// SwipeMenuPage list kept in page-set order, because AddPageSet inserts a set
				/// before the first page with a larger set ID.
				/// </summary>
				private ArrayList _pages = new ArrayList();
				private bool _mouseDown = false;
				private bool _snapping = false;
				private float _snapStartX = 0.0f;
				private float _snapEndX = 0.0f;
				private float _snapStartTime = 0.0f;
				private Vector3 _initialDragPos;
				private Vector3 _currentDragPos;
				private Vector3 _lastDragPos;
				private bool _enabled = true;
				private float _startTapTime;
				private SwipeMenuItem _tapItem;
				private Vector2 _tapStartPos;
				/// <summary>
				/// 1 for a press on the next arrow, -1 for the previous arrow, 0 otherwise;
				/// StartTap sets it and the release reads it.
				/// </summary>
				private int _arrowDirection;
				public bool Paused;
				private float unpauseDelay = 0.0f;
				private GameObject _nextArrow;
				private GameObject _prevArrow;
				/// <summary>
				/// True from an arrow step until ShowArrows runs at the end of its snap; while it
				/// is set, presses start neither drags nor taps.
				/// </summary>
				private bool _arrowPress = false;

				/// <summary>
				/// World mouse positions from the latest frames, oldest first, capped at
				/// DRAGLIST_LENGTH.
				/// </summary>
				private ArrayList _dragPositions = new ArrayList();
				/// <summary>
				/// True while the intro slide started by DoInitialAnim runs; LateUpdate skips all
				/// input during it.
				/// </summary>
				private bool _initialAnim = false;

				public System.Action<SwipeMenuItem> OnHandleTap;
				public System.Action<int> OnPageSetChanged;
				public System.Action<bool> OnPressedOutsideBounds;


				private ArrayList _pips = new ArrayList();
				private float _pipGap = 10.0f;
				public Color PipColour = new Color(0, 0, 0);

				private float _boundsMinX;
				private float _boundsMaxX;
				private float _boundsMinY;
				private float _boundsMaxY;
				/// <summary>
				/// Press area, taken as an offset from this menu's position; a press outside it
				/// raises OnPressedOutsideBounds.
				/// </summary>
				public Bounds bounds = new Bounds();


				public SwipeMenuPage CurrentPage {
						get {
								if (_pages != null && _currentPage > -1) {
										SwipeMenuPage page = (SwipeMenuPage)_pages [_currentPage];
										return page;
								}
								return null;
						}
				}



				void Start ()
				{

						tk2dBaseSprite sprite = transform.Find ("SwipeMenuPip/On").gameObject.GetComponent<tk2dBaseSprite> ();
						sprite.color = PipColour;

						// SetScreenSize fills the screen sizes first, so SetExtents only has to
						// take the centre from this transform.
						SetScreenSize ();

						SetExtents ();

						SetupArrows ();

						// These cached edges ignore this transform's position; PressedInsideBounds
						// recomputes them with it on each press.
						_boundsMinX = bounds.center.x - bounds.extents.x;
						_boundsMaxX = bounds.center.x + bounds.extents.x;
						_boundsMinY = bounds.center.y - bounds.extents.y;
						_boundsMaxY = bounds.center.y + bounds.extents.y;
				}



				public void SetScreenSize ()
				{

						// Only the width is zoom-scaled; the height is stored unscaled.
						_screenWidth = ZoomPoint (tk2dCamera.Instance.ScreenExtents.size.x);

						_screenHeight = tk2dCamera.Instance.ScreenExtents.size.y;

						_screenSwapExtent = (0.3f) * _screenWidth;

				}


				private void SetExtents ()
				{

						// Fills the sizes only while the width is still zero, so values already
						// set by SetScreenSize are kept.
						if (_screenWidth == 0) {
								_screenWidth = ZoomPoint (tk2dCamera.Instance.ScreenExtents.size.x);

								_screenHeight = tk2dCamera.Instance.ScreenExtents.size.y;
						}

						_screenSwapExtent = (0.3f) * _screenWidth;

						// The centre is re-read from the transform, so ResetToPage places pages
						// around the menu's present position.
						_centre = new Vector2 (transform.position.x, transform.position.y);

				}



				/// <summary>
				/// Scales a screen length by SB_GameCamera.defaultZoom over the camera's
				/// ZoomFactor. With a default zoom of 2 and a zoom factor of 1, a length of 100
				/// becomes 200. A default zoom of zero or less returns the length unchanged.
				/// </summary>
				private float ZoomPoint (float pt)
				{
						if (_defaultZoom == 0 || _zoomFactor == 0) {
								_defaultZoom = SB_GameCamera.defaultZoom;
								_zoomFactor = tk2dCamera.Instance.ZoomFactor;
						}
						if (_defaultZoom > 0) {
								return pt * (_defaultZoom / _zoomFactor);
						}
						return pt;
				}



				public void AddPageSet (ArrayList items, Vector2 grid, Vector2 gaps, int pageSetID = -1)
				{
						// Items per page. With a 4 by 3 grid, items 0 to 11 fill the first page
						// and item 12 starts the second.
						int numItems = (int)grid.x * (int)grid.y;

						SwipeMenuPage page = null;

						// Left column and top row offsets that centre the grid on zero. With
						// grid.x 4 and gaps.x 100, columns sit at -150, -50, 50 and 150; with
						// grid.y 3 and gaps.y 100, rows sit at 100, 0 and -100.
						float istartX = 0 - (grid.x) * gaps.x / 2 + gaps.x / 2;
						float istartY = 0 + (grid.y) * gaps.y / 2 - gaps.y / 2;

						int insertedAt = -1;
						// With an explicit set ID, the new pages go before the first existing page
						// with a higher ID, which keeps _pages sorted by set. Otherwise, or when
						// no higher ID exists, they are appended.
						if (pageSetID >= 0) {
								for (int p = 0; p < _pages.Count; p++) {
										SwipeMenuPage existingPage = (SwipeMenuPage)_pages [p];
										if (existingPage.pageSetID > pageSetID) {
												insertedAt = p;
												break;
										}
								}
						}

						for (int i = 0; i < items.Count; i++) {

								// A new page is cloned from the SwipeMenuPage child each time the
								// previous page has filled.
								if (i % numItems == 0) {

										page = ((GameObject)Instantiate (transform.Find ("SwipeMenuPage").gameObject)).GetComponent<SwipeMenuPage> ();
										
										if (insertedAt >= 0) {
												_pages.Insert (insertedAt, page);
												// Advances the insert point so later pages of this
												// set follow the earlier ones.
												insertedAt++;
										} else {
												_pages.Add (page);
										}

										page.gridMax = new Vector2 (grid.x, grid.y);
										page.gridGaps = new Vector2 (gaps.x, gaps.y);

										// Without an explicit ID the set takes the running
										// counter, and only this case increments it below.
										if (pageSetID < 0) {
												page.pageSetID = _pageSets;
										} else {
												page.pageSetID = pageSetID;
										}

										page.gameObject.transform.SetParent (transform.Find ("Pages").gameObject.transform);

								}


								SwipeMenuItem item = (SwipeMenuItem)items [i];
								// The index counts across the whole set, not within the page.
								item.index = i;
								item.gameObject.transform.SetParent (page.transform);

								int gx = (int)(i % grid.x);
								// Row within the page. For item 13 in a 4 by 3 grid, gx is 1 and
								// gy is (13 % 12) / 4, which truncates to 0.
								int gy = (int)((i % numItems) / grid.x);

								item.gameObject.transform.position = new Vector2 (istartX + (gx * gaps.x), istartY - (gy * gaps.y));

								page.AddMenuItem (item);

						}

						// Adding a set always returns the menu to page 0, re-lays the pips and
						// refreshes the arrows.
						ResetToPage (0);
						SetupPips ();

						if (pageSetID < 0) {
								_pageSets++;
						}

						ShowArrows ();

				}


				public void DoInitialAnim ()
				{

						// Runs only from page 0 with a second page to slide in; the arrows hide
						// either way.
						if (_currentPage == 0 && _pages.Count > 1) {

								_initialAnim = true;

								// Places page 0 one screen width right, with page 1 shifted by the
								// same amount. The slide then eases it to half a width left of
								// zero, and a normal snap brings it to the centre.
								SetPagePosition (0 + _screenWidth);

								_snapStartTime = Time.time;
								_snapStartX = (_centre.x + _screenWidth);
								_snapEndX = (0 - (_screenWidth / 2));
						}

						HideArrows ();
				}





				public void ClearMenu ()
				{
						// Destroying each page also destroys the items still on it, through
						// SwipeMenuPage.OnDestroy.
						while (_pages.Count > 0) {
								SwipeMenuPage page = (SwipeMenuPage)_pages [0];
								_pages.Remove (page);
								GameObject.Destroy (page.gameObject);
						}
				}


				private void DeletePageSet (int pageSetID)
				{
						for (int i = 0; i < _pages.Count; i++) {
								SwipeMenuPage page = (SwipeMenuPage)_pages [i];
								if (page.pageSetID == pageSetID) {
										_pages.Remove (page);
										GameObject.Destroy (page.gameObject);
										// Steps back because Remove shifted the next page into
										// this index.
										i--;
								}
						}
				}



				public void DeleteItem (SwipeMenuItem mitem)
				{
						int pageSetID = -1;
						Vector2 grid = new Vector2 ();
						Vector2 gaps = new Vector2 ();
						ArrayList prevItems = new ArrayList ();


						// Finds the item and remembers its set ID and grid layout so the set can
						// be rebuilt.
						for (int i = 0; i < _pages.Count; i++) {
								SwipeMenuPage page = (SwipeMenuPage)_pages [i];
								for (int im = 0; im < page.NumItems (); im++) {
										SwipeMenuItem item = page.GetMenuItemAt (im);
										if (item == mitem) {
												pageSetID = page.pageSetID;
												grid = new Vector2 (page.gridMax.x, page.gridMax.y);
												gaps = new Vector2 (page.gridGaps.x, page.gridGaps.y);
												page.RemoveMenuItem (item);
												GameObject.Destroy (item);
										}
								}
						}

						for (int i = 0; i < _pages.Count; i++) {
								SwipeMenuPage page = (SwipeMenuPage)_pages [i];
								if (page.pageSetID == pageSetID) {
										// The decrement and increment cancel, so each pass takes
										// index 0, and removal shrinks the list until the page is
										// empty.
										for (int im = 0; im < page.NumItems (); im--, im++) {
												SwipeMenuItem item = page.GetMenuItemAt (im);
												page.RemoveMenuItem (item);
												// Moving the remaining items out of the page's
												// hierarchy and item list keeps them alive when
												// DeletePageSet destroys the page.
												item.transform.SetParent (transform);
												prevItems.Add (item);
										}
								}
						}

						int pnum = _currentPage;

						DeletePageSet (pageSetID);

						// Reusing the set ID puts the rebuilt pages back at the set's old place in
						// _pages, with the remaining items renumbered and re-laid to close the
						// gap.
						AddPageSet (prevItems, grid, gaps, pageSetID);

						// This restores the page number from before the rebuild, because
						// AddPageSet resets the menu to page 0; a set rebuilt with a page
						// fewer may end before it.
						ResetToPage (Mathf.Min (pnum, _pages.Count - 1));


						ShowArrows ();

				}




				private bool UseArrows ()
				{
						// Arrows count as present only when a NextArrow child was found.
						if (_nextArrow != null) {
								return true;
						}
						return false;
				}

				private void SetupArrows ()
				{

						_nextArrow = transform.Find ("NextArrow").gameObject;
						_prevArrow = transform.Find ("PrevArrow").gameObject;
						if (UseArrows ()) {
								tk2dBaseSprite nsp = _nextArrow.transform.Find ("Colour").gameObject.GetComponent<tk2dBaseSprite> ();
								tk2dBaseSprite psp = _prevArrow.transform.Find ("Colour").gameObject.GetComponent<tk2dBaseSprite> ();
								HideArrows ();
						}
				}

				public void ShowArrows ()
				{
						if (UseArrows ()) {
								// The previous arrow shows past the first page and the next arrow
								// before the last. Clearing _arrowPress here ends the input block
								// that an arrow step sets.
								if (_currentPage > 0) {
										_prevArrow.SetActive (true);
								} else {
										_prevArrow.SetActive (false);
								}

								if (_currentPage < _pages.Count - 1) {
										_nextArrow.SetActive (true);
								} else {
										_nextArrow.SetActive (false);
								}

								_arrowPress = false;
						}
				}

				private void HideArrows ()
				{
						if (UseArrows ()) {
								_prevArrow.SetActive (false);
								_nextArrow.SetActive (false);
						}
				}





				private void SetupPips ()
				{

						// Grows or shrinks the pip list to one pip per page, cloning the
						// SwipeMenuPip child or removing pips from the front.
						while (_pips.Count < _pages.Count) {
								GameObject pip = (GameObject)(Instantiate (transform.Find ("SwipeMenuPip").gameObject));
								tk2dBaseSprite sprite = pip.transform.Find ("On").gameObject.GetComponent<tk2dBaseSprite> ();
								sprite.color = PipColour;
								_pips.Add (pip);
						}

						while (_pips.Count > _pages.Count) {
								GameObject pip = (GameObject)_pips [0];
								_pips.Remove (pip);
								GameObject.Destroy (pip);
						}

						// Centres the row on x zero, so three pips at a gap of 10 sit at -10, 0
						// and 10, all at the Pips child's height.
						float istartX = 0 - _pips.Count * _pipGap / 2 + _pipGap / 2;

						for (int i = 0; i < _pips.Count; i++) {
								GameObject pip = (GameObject)_pips [i];

								pip.transform.SetParent (transform.Find ("Pips").gameObject.transform);
								pip.transform.position = new Vector2 (istartX + (i * _pipGap), transform.Find ("Pips").gameObject.transform.position.y);
						}

						SetCurrentPip ();

				}

				private void SetCurrentPip ()
				{


						for (int i = 0; i < _pips.Count; i++) {

								GameObject pip = (GameObject)_pips [i];

								// The current page's pip shows only its Off sprite; every other
								// pip shows both On and Off.
								if (i == _currentPage) {
										pip.transform.Find ("On").gameObject.SetActive (false);										
										pip.transform.Find ("Off").gameObject.SetActive (true);
								} else {
										pip.transform.Find ("On").gameObject.SetActive (true);
										pip.transform.Find ("Off").gameObject.SetActive (true);
								}
						}


				}




				private void SetCurrentPage (int pnum)
				{

						// The set of the page at the old index is read before the index changes,
						// so the callback fires only when the new page is in a different set.
						// After a rebuild, the old index may point at a different page.
						int prevPageSet = -1;
						if (_currentPage >= 0 && _currentPage < _pages.Count) {
								SwipeMenuPage prevPage = (SwipeMenuPage)_pages [_currentPage];
								prevPageSet = prevPage.pageSetID;
						}

						_currentPage = pnum;
						SetCurrentPip ();

						SwipeMenuPage page = (SwipeMenuPage)_pages [_currentPage];

						if (page.pageSetID != prevPageSet && OnPageSetChanged != null) {
								OnPageSetChanged (page.pageSetID);
						}

				}



				public void ResetToPage (int pnum)
				{
						// Refreshes the centre first so pages are placed around the menu's present
						// position.
						SetExtents ();

						for (int i = 0; i < _pages.Count; i++) {

								SwipeMenuPage page = (SwipeMenuPage)_pages [i];

								// Pages before the target are parked one screen width left and
								// pages after it one width right, so a drag only has to move the
								// target and its neighbours into view.
								if (i < pnum) {
										page.gameObject.transform.position = new Vector2 (_centre.x - _screenWidth, _centre.y);
								} else if (i > pnum) {
										page.gameObject.transform.position = new Vector2 (_centre.x + _screenWidth, _centre.y);
								} else {
										page.gameObject.transform.position = new Vector2 (_centre.x, _centre.y);
								}
						}


						SetCurrentPage (pnum);

				}


				private void StartTap (Vector3 mpos)
				{
						_arrowDirection = 0;
						_tapItem = null;
						// Hit-tests only the current page's items at the press point.
						_tapItem = ((SwipeMenuPage)_pages [_currentPage]).GetMenuItemAtLocation (mpos);
						_tapStartPos = new Vector2 (mpos.x, mpos.y);
						if (_tapItem != null) {
								// An item whose own enabled field is false is dropped, so its
								// release is not treated as a tap.
								if (_tapItem.enabled) {
										_startTapTime = Time.time;
								} else {
										_tapItem = null;
								}

						} else {

								// With no item hit, the arrow colliders are checked; when both
								// overlap, the previous arrow wins because it is checked last.
								BoxCollider2D ncollider = _nextArrow.GetComponent<BoxCollider2D> ();
								if (ncollider.OverlapPoint (new Vector2 (mpos.x, mpos.y))) {
										_arrowDirection = 1;
										_startTapTime = Time.time;
								}

								BoxCollider2D pcollider = _prevArrow.GetComponent<BoxCollider2D> ();
								if (pcollider.OverlapPoint (new Vector2 (mpos.x, mpos.y))) {
										_arrowDirection = -1;
										_startTapTime = Time.time;
								}


						}

				}


				public void Enable (bool val)
				{
						// This flag gates all input handling in LateUpdate; each page also
						// switches its items' colliders.
						_enabled = val;
						for (int i = 0; i < _pages.Count; i++) {
								SwipeMenuPage page = (SwipeMenuPage)_pages [i];
								page.Enable (val);
						}
				}



				private void SelectNearestPage ()
				{
						int nearestPage = -1;
						// Only a page closer than one screen width to the centre can be chosen; if
						// none is, the current page stays.
						float minDist = _screenWidth;
						for (int i = 0; i < _pages.Count; i++) {
								SwipeMenuPage page = (SwipeMenuPage)_pages [i];
								float dist = Mathf.Abs (page.transform.position.x - _centre.x);
								if (dist < minDist) {
										nearestPage = i;
										minDist = dist;
								}
						}

						if (nearestPage >= 0) {
								SetCurrentPage (nearestPage);
						}

				}

				void LateUpdate ()
				{

						// While paused, the delay is held at its maximum, so input stays off for
						// MAX_UNPAUSE_DELAY seconds after unpausing.
						if (Paused) {
								unpauseDelay = MAX_UNPAUSE_DELAY;
								return;
						}


						if (unpauseDelay > 0) {
								unpauseDelay -= Time.deltaTime;
						}

						if (unpauseDelay > 0.0f) {
								// Clearing the press here stops a drag started before the pause
								// from resuming.
								_mouseDown = false;
								return;
						}


						// Intro slide, eased in and out over one second, half a second per half.
						// At elapsed 0.25, t is 0.5 and the page has covered an eighth of the way.
						// At elapsed 1, t is 1 after the decrement and the value equals _snapEndX;
						// a normal snap to the centre then starts from there.
						if (_initialAnim) {

								float elapsed = (Time.time - _snapStartTime);
								float snapVal = 0;
								float endX = _snapEndX - _snapStartX;

								SwipeMenuPage curPage = (SwipeMenuPage)_pages [_currentPage];
								SwipeMenuPage nextPage = (SwipeMenuPage)_pages [_currentPage + 1];

								float duration = 1;

								float t = elapsed / (duration / 2f);
								if (t < 1) {
										snapVal = endX / 2f * t * t + _snapStartX;
								} else {
										t--;
										snapVal = -(endX / 2f) * (t * (t - 2) - 1) + _snapStartX;
										if (t >= 1) {
												_initialAnim = false;
												_snapStartX = ((SwipeMenuPage)_pages [_currentPage]).gameObject.transform.position.x;
												_snapEndX = _centre.x;
												_snapStartTime = Time.time;
												_snapping = true;
										}
								}

								SetPagePosition (snapVal);

						} else if (_enabled && _pages.Count > 0) {

								// The mouse is read every frame, pressed or not, so the drag
								// history is up to date when a button event arrives.
								Vector3 currentPos = Camera.main.ScreenToWorldPoint (Input.mousePosition);

								_lastDragPos = _currentDragPos;
								_currentDragPos = currentPos;
								_dragPositions.Add (_currentDragPos);

								while (_dragPositions.Count > DRAGLIST_LENGTH) {
										_dragPositions.RemoveAt (0);
								}


								if (Input.GetMouseButtonDown (0)) {

										// While an arrow step is still snapping, a new press
										// starts nothing.
										if (!_arrowPress) {
												// Picking the nearest page first lets a press catch
												// a page mid-snap and drag it from where it is.
												SelectNearestPage ();
												_mouseDown = true;
												_snapping = false;
												_initialDragPos = currentPos;
												_currentDragPos = currentPos;
												_lastDragPos = _currentDragPos;
												_dragPositions.Clear ();
												StartTap (currentPos);
										}

										// A press outside the bounds reports itself and returns
										// before this frame's drag step.
										if (_mouseDown && !PressedInsideBounds (currentPos)) {
												if (OnPressedOutsideBounds != null) {
														OnPressedOutsideBounds (true);
												}
												return;
										}

										
								} else if (Input.GetMouseButtonUp (0)) {

										_mouseDown = false;


										if (!_arrowPress) {
												
												bool movingPage = false;
												// Distance from the press point to the release
												// point, used by both item taps and arrow taps.
												float diffx = currentPos.x - _tapStartPos.x;
												float diffy = currentPos.y - _tapStartPos.y;
												float dist = Mathf.Sqrt (diffx * diffx + diffy * diffy);

												if (_tapItem != null) {
														// A tap needs a release within TAP_SENSITIVITY
														// seconds, less than TAP_DIST units from the press,
														// and on the same item.
														if ((Time.time - _startTapTime) < TAP_SENSITIVITY 
														    && dist < TAP_DIST  
														    && ((SwipeMenuPage)_pages [_currentPage]).GetMenuItemAtLocation (currentPos) == _tapItem) {
																
																//play menu selection
																SB_SoundManager.instance.PlaySound ("Audio/SFX/UI/SndPickup", 0.7f, BTN_SOUND_CHANNEL);
																
																if (OnHandleTap != null) {
																		OnHandleTap (_tapItem);
																}
														
																_tapItem = null;
																// Marking the release as handled skips SnapBack, so
																// the page stays where it is.
																movingPage = true;
														}
												} else if (_arrowDirection != 0 && dist < TAP_DIST) {
														ArrowMove ();
														movingPage = true;
												}
												
												// Any other release is treated as a swipe and
												// resolved by SnapBack.
												if (!movingPage) {
														SnapBack ();
												}

										}
										_tapItem = null;


								}



								if (_mouseDown && !_arrowPress) {

										// Moves the pages by this frame's horizontal mouse change.
										float diff = _currentDragPos.x - _lastDragPos.x;

										MovePages (diff);


										HideArrows ();
								} else if (_snapping) {

										float elapsed = (Time.time - _snapStartTime);
										float snapVal = 0;
										float endX = _snapEndX - _snapStartX;

										// Dividing by 0.1 makes each half of the ease take 0.1
										// seconds, 0.2 seconds in all, along the same curve as the
										// intro slide.
										elapsed /= 0.1f;
										if (elapsed < 1) {
												snapVal = endX / 2f * elapsed * elapsed + _snapStartX;
										} else {
												elapsed--;
												snapVal = -(endX / 2f) * (elapsed * (elapsed - 2) - 1) + _snapStartX;
												if (elapsed >= 1) {
														SetPagePosition (_centre.x);
														_snapping = false;
														ShowArrows ();
												}

										}


										if (_snapping) {
												// Ends the snap early once the page is within one
												// unit of the target, placing it exactly at the
												// centre.
												if (Mathf.Abs (snapVal - _snapEndX) < 1.0f) {
														SetPagePosition (_centre.x);
														_snapping = false;
														ShowArrows ();
												} else {
														SetPagePosition (snapVal);
												}
										}

								}


						}

				}


				private bool PressedInsideBounds (Vector3 mousepos)
				{

						// Bounds are offset by this menu's position; points on an edge count as
						// outside because the tests are strict.
						_boundsMinX = (transform.position.x + (bounds.center.x - bounds.extents.x));
						_boundsMaxX = (transform.position.x + (bounds.center.x + bounds.extents.x));
						_boundsMinY = (transform.position.y + (bounds.center.y - bounds.extents.y));
						_boundsMaxY = (transform.position.y + (bounds.center.y + bounds.extents.y));

						if (mousepos.x > _boundsMinX && mousepos.x < _boundsMaxX
						    && mousepos.y > _boundsMinY && mousepos.y < _boundsMaxY) { 
								return true;
						} else {
								return false;
						}
				}


				private void MovePages (float xmove)
				{

						// Offset of the current page from the centre, positive when the page sits
						// to the right.
						float xdiff = ((SwipeMenuPage)_pages [_currentPage]).gameObject.transform.position.x - _centre.x;
					
						// Resistance applies only when dragging the first page further right or
						// the last page further left. With a screen width of 800 the limit is 100:
						// at an offset of 50 each move is halved, and from 100 on movement stops.
						if (xmove > 0 && xdiff > 0) {
								//moving to the right
								if (_currentPage == 0) {
										//make it kinda stuck if its the first page
										if (xdiff > _screenWidth / 8) {
												xmove = 0;
										} else {
												xmove *= (Mathf.Abs (_screenWidth / 8 - xdiff) / (_screenWidth / 8));
										}					
								}
						} else if (xmove < 0 && xdiff < 0) {
								if (_currentPage == (_pages.Count - 1)) {
										//make it kinda stuck if its the last page
										if (xdiff < 0 - _screenWidth / 8) {
												xmove = 0;
										} else {
												xmove *= (_screenWidth / 8 - Mathf.Abs (xdiff)) / (_screenWidth / 8);
										}										
								}
						}

						
						

						// Passing the new position moves the page and its neighbours together.
						SetPagePosition (((SwipeMenuPage)_pages [_currentPage]).gameObject.transform.position.x + xmove);
				}




				/// <summary>
				/// Applies the same x shift to the current page and its two neighbours, so the gaps
				/// between them stay at one screen width. Positions are in the world, as ResetToPage
				/// sets them, with ypos taken from the centre.
				/// </summary>
				private void SetPagePosition (float xpos, float ypos = 0)
				{

						GameObject mainobj = ((SwipeMenuPage)_pages [_currentPage]).gameObject;
						// Pages two or more away from the current one are not moved here; SnapBack
						// and ArrowMove re-place the page that becomes a new neighbour.
						float xdiff = xpos - mainobj.transform.position.x;

						mainobj.transform.position = new Vector2 (mainobj.transform.position.x + xdiff, _centre.y + ypos);

						if (_currentPage > 0) {
								GameObject prevobj = ((SwipeMenuPage)_pages [(_currentPage - 1)]).gameObject;
								prevobj.transform.position = new Vector2 (prevobj.transform.position.x + xdiff, _centre.y + ypos);
						}



						if ((_currentPage + 1) < _pages.Count) {
								GameObject nextobj = ((SwipeMenuPage)_pages [(_currentPage + 1)]).gameObject;
								nextobj.transform.position = new Vector2 (nextobj.transform.position.x + xdiff, _centre.y + ypos);
						}


				}



				private void SnapBack ()
				{

						GameObject mainobj = ((SwipeMenuPage)_pages [_currentPage]).gameObject;
						float xdiff = mainobj.transform.position.x - _centre.x;

						// Oldest kept drag position; with an empty history the origin is used.
						Vector3 lastDragPos = new Vector3 (0, 0, 0);
						if (_dragPositions.Count > 0) {
								lastDragPos = (Vector3)_dragPositions [0];
						}

						// Positive when the mouse moved left over the kept frames; a value above
						// SWIPE_SENSITIVITY counts as a flick that changes page.
						float xdiffmouse = lastDragPos.x - _currentDragPos.x;

						bool changePage = false;

						if (xdiffmouse > SWIPE_SENSITIVITY) {
								changePage = true;				
						}

						// A page dragged at least MIN_SNAP_DIST and past _screenSwapExtent also
						// changes page; with a width of 800, that means an offset beyond 240
						// either way.
						if (Mathf.Abs (xdiff) >= MIN_SNAP_DIST) {
								if (xdiff > _screenSwapExtent) {
										changePage = true;
								} else if (xdiff < 0 - _screenSwapExtent) {
										changePage = true;
								}
						}
					
						if (!changePage) {
								// Without a change, the page returns to the centre at once,
								// without the eased snap.
								SetPagePosition (_centre.x);
								ShowArrows ();
						} else {

								// The direction comes from the page offset, not the flick: a page
								// right of centre steps to the previous page, and a page left of
								// centre steps to the next.
								if (xdiff > 0) {
										//going right->left
										if (_currentPage > 0) {
												SetCurrentPage (_currentPage - 1);
												xdiff = ((SwipeMenuPage)_pages [_currentPage]).gameObject.transform.position.x - _centre.x;
										
												// The page two back was not moved during the drag,
												// so it is placed one width left of the new current
												// page to keep the row even.
												if (_currentPage > 0) {
														//move next-next page
														((SwipeMenuPage)_pages [(_currentPage - 1)]).gameObject.transform.position = new Vector2 (((SwipeMenuPage)_pages [_currentPage]).gameObject.transform.position.x - _screenWidth, _centre.y);
										
												}
										
										}
								} else if (xdiff < 0) {
										//going left->right
										if ((_currentPage + 1) < _pages.Count) {
												SetCurrentPage (_currentPage + 1);
												xdiff = ((SwipeMenuPage)_pages [_currentPage]).gameObject.transform.position.x - _centre.x;
										
												// Likewise, the page two ahead is placed one width
												// right of the new current page.
												if ((_currentPage + 1) < _pages.Count) {
														//move next-next page
														((SwipeMenuPage)_pages [(_currentPage + 1)]).gameObject.transform.position = new Vector2 (((SwipeMenuPage)_pages [_currentPage]).gameObject.transform.position.x + _screenWidth, _centre.y);
										
												}														
										}
								}

								// The sound and the eased snap run whenever a change was chosen,
								// even at the first or last page, where the current page simply
								// snaps back to the centre.
								SB_SoundManager.instance.PlaySound ("Audio/SFX/UI/SndPopup1", 0.1f, BTN_SOUND_CHANNEL);

								_snapStartX = ((SwipeMenuPage)_pages [_currentPage]).gameObject.transform.position.x;
								_snapEndX = _centre.x;
								_snapStartTime = Time.time;
								_snapping = true;
							
						}
								
				}


				private void ArrowMove ()
				{


						// Steps one page in the arrow's direction and places the page two away as
						// SnapBack does; at either end no step is made, but the sound and snap
						// still run.
						if (_arrowDirection < 0) {
								//going right->left
								if (_currentPage > 0) {
										SetCurrentPage (_currentPage - 1);
							
										if (_currentPage > 0) {
												//move next-next page
												((SwipeMenuPage)_pages [(_currentPage - 1)]).gameObject.transform.position = new Vector2 (((SwipeMenuPage)_pages [_currentPage]).gameObject.transform.position.x - _screenWidth, _centre.y);
									
										}
								
								}


						} else if (_arrowDirection > 0) {
								//going left->right

								if ((_currentPage + 1) < _pages.Count) {
										SetCurrentPage (_currentPage + 1);
							
										if ((_currentPage + 1) < _pages.Count) {
												//move next-next page
												((SwipeMenuPage)_pages [(_currentPage + 1)]).gameObject.transform.position = new Vector2 (((SwipeMenuPage)_pages [_currentPage]).gameObject.transform.position.x + _screenWidth, _centre.y);
									
										}														
								}
						}

						
						SB_SoundManager.instance.PlaySound ("Audio/SFX/UI/SndPopup1", 0.1f, BTN_SOUND_CHANNEL);
						

						_snapStartX = ((SwipeMenuPage)_pages [_currentPage]).gameObject.transform.position.x;
						_snapEndX = _centre.x;
						_snapStartTime = Time.time;
						_snapping = true;

						_arrowDirection = 0;

						// Blocks new presses until ShowArrows runs when the snap ends.
						_arrowPress = true;

						

				}


				/// <summary>
				/// Reports whether the current page sits more than _screenSwapExtent off centre
				/// with a page to move to in that direction.
				/// </summary>
				private bool ChangePage ()
				{

						GameObject mainobj = ((SwipeMenuPage)_pages [_currentPage]).gameObject;
						float xdiff = mainobj.transform.position.x - _centre.x;
					
						if (xdiff > _screenSwapExtent && _currentPage > 0) {
								return true;
						} else if (xdiff < 0 - _screenSwapExtent && (_currentPage + 1) < _pages.Count) {
								return true;
						}				
					
						return false;
				}



				public int GetCurrentPageNumber ()
				{
						return _currentPage;
				}




				protected void OnDestroy ()
				{
				
						_tapItem = null;
						// Destroying each page also destroys its listed items; the lists and arrow
						// references are then dropped, and OnHandleTap and OnPageSetChanged are
						// cleared.
						while (_pages.Count > 0) {
								SwipeMenuPage page = (SwipeMenuPage)_pages [0];
								GameObject.Destroy (page.gameObject);
								_pages.RemoveAt (0);
								page = null;
						}
						_pages = null;
						_dragPositions = null;
						_pips = null;
						_nextArrow = null;
						_prevArrow = null;

						OnHandleTap = null;
						OnPageSetChanged = null;


				}


		}
}
