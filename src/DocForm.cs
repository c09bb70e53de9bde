/*
 * Runs one schematic document window: it owns a single Design, turns mouse and key input into
 * edits according to Global.toolMode, and paints the design through Render while holding
 * Render.graphicsDeviceLock. Mouse handlers share state: mousePosition (snapped to the 10-unit
 * grid), startPosition, and the clicked part, wire, segment and pin. Context-menu handlers later
 * read those click targets, so a menu always acts on whatever was under the last right click. Find
 * keeps wire, segment and part indices between calls, so FindNext resumes after the previous hit.
 * The same window also handles saving, opening, autosave, zoom and scrolling, simulator stepping
 * and the list of script windows.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Xna.Framework;

namespace CANcreate
{
	internal partial class DocForm : XnaForm
	{
		/// <summary>
		/// None means no wire is being drawn. Active means a start point is set but the mouse has
		/// not yet moved a full grid step. Horizontal or Vertical chooses which leg of the L-shaped
		/// wire comes first. DrawUI resets this to None whenever the tool is not DrawWire.
		/// </summary>
		public DragMode drawWireMode = DragMode.None;
		/// <summary>
		/// Click targets are set by SelectClick, the context-menu helpers and double-click. They
		/// keep their value after the click, which is what lets the menu handlers act on the item
		/// that was right-clicked.
		/// </summary>
		public Part partClick;
		public Wire wireClick;
		public Segment segmentClick;
		public Pin pinClick;
		public ToolStripMenuItem toolStripMenuItem;
		/// <summary>
		/// ZoomIn and ZoomOut set this while they change the scroll size and scroll position. Any
		/// Draw call in that window updates the title and status bar, then returns without
		/// rendering.
		/// </summary>
		public bool disableDraw;
		/// <summary>
		/// Counts consecutive BeginDraw failures. Draw queues only one extra Invalidate after a
		/// failure, and a successful draw resets the count to 0.
		/// </summary>
		public int retries;
		public enum FindType
		{
			Any,
			Wire,
			Part,
		}

		/// <summary>
		/// Holds the last mouse event. GetMouseRawPos and the mouse-anchored zoom read it. It is
		/// null until the first mouse event, and GetMouseRawPos then returns (0,0).
		/// </summary>
		private MouseEventArgs mouseEvent;
		/// <summary>
		/// Set when a click in SelectClick hits any part or segment. It decides between starting a
		/// rubber-band box and starting a drag.
		/// </summary>
		private bool anythingClicked;
		/// <summary>
		/// Set during a drag when MoveSelected or MoveDisplayElements reports a change. MouseUp
		/// records an undo step only when this is true.
		/// </summary>
		public bool anythingMoved;
		/// <summary>
		/// True while the middle button is held. mouseDragPanX and mouseDragPanY keep the last
		/// window coordinates so each move scrolls by the difference.
		/// </summary>
		private bool mouseDragPan;
		public int mouseDragPanX;
		public int mouseDragPanY;
		/// <summary>
		/// A Select-mode click on empty space turns on rubber-band selection from startPosition to
		/// mousePosition. MouseUp always turns it off.
		/// </summary>
		public bool enableBox;
		/// <summary>
		/// Set when a click lands on an interactive display element of a part (ClickDisplay
		/// returned true). Drags then move display elements instead of the selection.
		/// </summary>
		private bool displayDragMode;
		public static int rotationTest = 0;

		/// <summary>
		/// Counts AutoSaveTimerTick calls since the last autosave check. It is compared against
		/// Settings.autoSaveMinutes.
		/// </summary>
		private int autoSaveTimer;

		public FindType findType = FindType.Any;
		public bool showFind;
		public bool findPartialMatch;

		public DesignMessageForm designMessageForm;

		/// <summary>
		/// The form's only design. The constructor points design.parent back at this form.
		/// </summary>
		private Design design = new Design();
		/// <summary>
		/// "Untitled" marks a document that has never been saved. Save then goes through SaveAs,
		/// and autosave writes to Untitled.autosave.ccs.
		/// </summary>
		public string filename = "Untitled";
		/// <summary>
		/// Script windows opened from this document. Closed windows stay listed with wasClosed set
		/// until RemoveClosedScriptForms disposes and removes them.
		/// </summary>
		public List<ScriptForm> scriptFormList = new List<ScriptForm>();

		#region "Windows Form Designer generated code "

		public DocForm() : base()
		{
			InitializeComponent();

			// The scroll size is set from the design size before maximizing, so the maximized
			// window starts with the right scrollable area.
			if (Global.MaximizeNewDocForm())
			{
				SetScrollSizes();
				WindowState = FormWindowState.Maximized;
			}

			design.parent = this;
			UpdateCursor();
		}

		/// <summary>
		/// The pan cursor takes priority over the tool cursor. Select mode shows an arrow, and
		/// every drawing tool shows a cross.
		/// </summary>
		public void UpdateCursor()
		{
			if (mouseDragPan)
			{
				Cursor = Cursors.NoMove2D;
			}
			else
			{
				if (Global.toolMode == ToolMode.Select)
				{
					Cursor = Cursors.Arrow;
				}
				else
				{
					Cursor = Cursors.Cross;
				}
			}

			// Every cursor refresh also purges script windows that have closed.
			RemoveClosedScriptForms();
		}

		/// <summary>
		/// Disposes each script window marked wasClosed (unless already disposed) and removes it
		/// from the list.
		/// </summary>
		private void RemoveClosedScriptForms()
		{
			//Remove and dispose script windows that just closed
			for (int si = 0; si < scriptFormList.Count; si++)
			{
				ScriptForm scriptForm = scriptFormList[si];
				if (scriptForm.wasClosed)
				{
					if (!scriptForm.IsDisposed)
						scriptForm.Dispose();

					// RemoveAt shifts later entries down, so si is stepped back and the entry now
					// at si is not skipped. For example, with closed windows at 1 and 2, the
					// second one moves to 1 and is checked next.
					scriptFormList.RemoveAt(si);
					si--;
				}
			}
		}

		private void Doc_Paint(Object sender, PaintEventArgs e)
		{
			Draw();
		}

		public InvalidateMode invalidate = InvalidateMode.Erase;

		/// <summary>
		/// Renders the whole window. The title and status bar are refreshed even when drawing is
		/// disabled.
		/// </summary>
		public void Draw()
		{
			Text = filename;
			Program.mainForm.UpdateStatusBar();
			if (disableDraw) return;

			// The lock serializes use of the shared graphics device with any other code that takes
			// Render.graphicsDeviceLock.
			lock (Render.graphicsDeviceLock)
			{
				// If BeginDraw fails, the error is shown and a single repaint is queued. A second
				// failure in a row does not queue another, which avoids an endless repaint loop.
				if (!BeginDraw())
				{
					ShowErrorMessage();

					if (retries < 1)
					{
						retries++;
						Invalidate();
					}
					return;
				}

				retries = 0;

				// Render.activeDrawDesign points at this design only for the length of this draw
				// and is cleared afterwards.
				Render.activeDrawDesign = design;

				// The design is updated and its display render target drawn before Render.Begin
				// opens the batch. That batch uses the zoom transform, so design and UI are drawn
				// in design coordinates.
				design.Update();
				design.DrawDisplayRenderTarget();

				Render.Clear(MyColor.Gray);
				Render.Begin(Microsoft.Xna.Framework.Graphics.BlendState.AlphaBlend, GetTransformationMatrix(design.zoomLevel));
				design.Draw();
				DrawUI();
				Render.End();

				EndDraw();

				// Runs after EndDraw so the status-bar hover text matches the frame just drawn.
				UpdateMouseHover();

				Render.activeDrawDesign = null;
			}
		}

		/// <summary>
		/// Draws overlays on top of the design: the wire being drawn, the selection box, the part
		/// about to be placed, and the find marker.
		/// </summary>
		public void DrawUI()
		{
			if (Global.toolMode != ToolMode.DrawWire && drawWireMode != DragMode.None)
			{
				drawWireMode = DragMode.None;
			}

			// Horizontal draws across first, then down. With start (100,50) and mouse (200,80),
			// the legs are (100,50)-(200,50) and (200,50)-(200,80). Vertical does the reverse.
			if (drawWireMode == DragMode.Horizontal)
			{
				Render.DrawLine(startPosition.X, startPosition.Y, mousePosition.X, startPosition.Y, MyColor.Black);
				Render.DrawLine(mousePosition.X, startPosition.Y, mousePosition.X, mousePosition.Y, MyColor.Black);
			}
			else if (drawWireMode == DragMode.Vertical)
			{
				Render.DrawLine(startPosition.X, startPosition.Y, startPosition.X, mousePosition.Y, MyColor.Black);
				Render.DrawLine(startPosition.X, mousePosition.Y, mousePosition.X, mousePosition.Y, MyColor.Black);
			}

			if (Global.toolMode == ToolMode.Select && enableBox && startPosition != mousePosition)
			{
				// The box width grows as zoom shrinks so the box stays visible after the transform
				// scales it. Zoom 1 gives width 1, 0.5 gives 2, and 0.25 gives 4.
				int lineWidth = 1;
				if (design.zoomLevel <= 0.75f) lineWidth = 2;
				if (design.zoomLevel <= 0.375f) lineWidth = 4;

				Render.DrawBox(startPosition, mousePosition, MyColor.Magenta, lineWidth);
			}

			if (Global.toolMode == ToolMode.DrawPart)
			{
				// Shows a translucent gray preview of the part at the cursor, using the pending
				// rotation and flip.
				Part.Draw(Global.placePart, mousePosition, new MyColor(128, 128, 128, 128), true, Global.placePartRotation, Global.placePartFlip);
			}

			// The find marker is two target sprites, 70 and 50 units square, centred on
			// showFindPosition in design coordinates.
			if (showFind)
			{
				Render.Draw(Tex.target, new Rectangle(showFindPosition.X, showFindPosition.Y, 70, 70), null, MyColor.Yellow * 0.75f, 0.0f, new Vector2(25, 25));
				Render.Draw(Tex.target, new Rectangle(showFindPosition.X, showFindPosition.Y, 50, 50), null, MyColor.Lime * 0.75f, 0.0f, new Vector2(25, 25));
			}
		}

		private void DocForm_Resize(Object sender, EventArgs e)
		{
			Draw();
		}

		private void DocForm_FormClosing(Object sender, FormClosingEventArgs e)
		{
			// Cancel keeps the window open. Yes also keeps it open when the save fails or the Save
			// As dialog is cancelled. No closes the window without saving.
			if (design.documentChanged)
			{
				DialogResult result = MessageBox.Show(String.Format("Save changes to document?\n\n{0}", filename), "CANcreate", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);

				if (result == DialogResult.Cancel)
				{
					e.Cancel = true;
				}
				else if (result == DialogResult.Yes)
				{
					if (!Save(false, true))
					{
						e.Cancel = true;
					}
				}

				Program.mainForm.UpdateStatusBar();
			}

			//Close and dispose script windows
			foreach (ScriptForm scriptForm in scriptFormList)
			{
				if (!scriptForm.wasClosed)
					scriptForm.Close();
			}

			scriptFormList.Clear();
		}

		private void DocForm_Shown(Object sender, EventArgs e)
		{
			// When the current tool is DrawPart, the part selector is shown as soon as the window
			// appears.
			if (Global.toolMode == ToolMode.DrawPart)
			{
				Program.mainForm.ShowPartSelector();
			}
		}

		#endregion "Windows Form Designer generated code "

		public Position startPosition = new Position();
		public Position mousePosition = new Position();

		/// <summary>
		/// Rounds to the nearest multiple of 10 for non-negative coordinates. Raw 24 gives 20, and
		/// 25 gives 30. Integer division truncates toward zero, so negative values round
		/// differently.
		/// </summary>
		public Position GetMousePos()
		{
			Position pos = GetMouseRawPos();

			//Round the coordinates to align with blocks
			pos.X = (pos.X + 5) / 10 * 10;
			pos.Y = (pos.Y + 5) / 10 * 10;

			return pos;
		}

		/// <summary>
		/// Window coordinates become design coordinates: the scroll offset is removed
		/// (AutoScrollPosition is zero or negative), then the result is divided by the zoom. Mouse
		/// X 100, scroll X -300 and zoom 0.5 give (100+300)/0.5 = 800.
		/// </summary>
		public Position GetMouseRawPos()
		{
			if (mouseEvent == null)
			{
				return new Position(0, 0);
			}

			//Transform window position to design position
			int x = (int)((mouseEvent.X - AutoScrollPosition.X) / design.zoomLevel);
			int y = (int)((mouseEvent.Y - AutoScrollPosition.Y) / design.zoomLevel);

			return new Position(x, y);
		}

		/// <summary>
		/// Builds the simulator status-bar text: the value of the wire under the cursor while
		/// simulating, or the pixel coordinate inside a DISPLAY part. The DISPLAY text is computed
		/// second, so it wins. An empty string clears the field.
		/// </summary>
		private void UpdateMouseHover()
		{
			string text = "";

			Position mouse = GetMousePos();
			Wire hoverWire;
			Segment hoverSegment;
			// Uses the stored snapped mousePosition for the wire lookup, while the part lookup
			// below uses the freshly snapped local mouse.
			if (Simulator.active && design.FindSegmentAtPoint(mousePosition, out hoverWire, out hoverSegment))
			{
				if (hoverWire.memoryType == MemoryType.Int32 || hoverWire.memoryType == MemoryType.Boolean)
				{
					// Int32 and Boolean wires holding 0 or 1 show False or True. Any other value
					// is printed as a number.
					if (hoverWire.simulatorValue >= 0 && hoverWire.simulatorValue <= 1)
					{
						text = (hoverWire.simulatorValue == 1) ? "True" : "False";
					}
					else
					{
						text = String.Format("{0}", hoverWire.simulatorValue);
					}
				}
				else
				{
					text = String.Format("{0}", hoverWire.simulatorValue);
				}
			}

			Part hoverPart = design.FindPartAtPosition(mouse);
			if (hoverPart != null && hoverPart.name == "DISPLAY")
			{
				// The display area begins 20 units inside the part's position on each axis.
				// Offsets from 0 up to displayWidth and displayHeight inclusive count as inside.
				Position point = GetMouseRawPos() - (hoverPart.position + new Position(20, 20));
				if (point.X >= 0 && point.Y >= 0 && point.X <= design.displayWidth && point.Y <= design.displayHeight)
				{
					text = String.Format("{0} x {1}", point.X, point.Y);
				}
			}

			Program.mainForm.statusBarSimulator.Text = text;
		}

		private void DocForm_MouseMove(Object sender, MouseEventArgs e)
		{
			bool repaint = false;
			mouseEvent = e;
			Position oldMousePosition = mousePosition;
			Position pos = GetMousePos();

			// AutoScrollPosition reads back as negative but is set with positive values, hence the
			// negation. Moving the mouse 10 pixels right lowers the scroll X by 10, so the content
			// follows the cursor.
			if (mouseDragPan)
			{
				int scrollX = -this.AutoScrollPosition.X;
				int scrollY = -this.AutoScrollPosition.Y;
				scrollX -= (e.X - mouseDragPanX);
				scrollY -= (e.Y - mouseDragPanY);
				mouseDragPanX = e.X;
				mouseDragPanY = e.Y;
				AutoScrollPosition = new System.Drawing.Point(scrollX, scrollY);
			}

			// mousePosition changes only when the cursor crosses into a new grid cell. The repaint
			// flag limits redraws to those moves.
			if (mousePosition != pos)
			{
				mousePosition = pos;
				repaint = true;
			}

			UpdateMouseHover();

			if (Global.toolMode == ToolMode.Select)
			{
				// During simulation with touch simulation on, a left-button drag over a DISPLAY
				// part sends the point relative to the display area, which is 20 units inside the
				// part, to the simulator.
				if ((e.Button & MouseButtons.Left) != 0 && Simulator.active && Simulator.touchSimulateEnable)
				{
					Position raw = GetMouseRawPos();
					Part part = design.FindPartAtPosition(raw);
					if (part != null && part.name == "DISPLAY")
					{
						Simulator.SetTouchSimulateRaw(raw - part.position - new Position(20));
					}
				}

				if (repaint)
				{
					// In paste mode the pasted selection follows the mouse without any button
					// held, until the next click commits it.
					if (design.pasteMode)
					{
						// Drags move by the change in snapped position, so every move is a whole
						// number of grid steps of 10 units.
						design.MoveSelected(pos - oldMousePosition);
						Draw();
					}
					else if (e.Button == MouseButtons.Left)
					{
						// While a rubber-band box is active, nothing moves; the box is only
						// redrawn.
						if (!enableBox)
						{
							if (displayDragMode)
							{
								if (design.MoveDisplayElements(pos - oldMousePosition))
								{
									anythingMoved = true;
								}
							}
							else
							{
								if (design.MoveSelected(pos - oldMousePosition))
								{
									anythingMoved = true;
								}
							}
						}
						Draw();
					}
				}
			}

			if (Global.toolMode == ToolMode.DrawWire)
			{
				// The first axis to reach one grid step (10 units) from the start fixes the wire's
				// first leg. Horizontal is tested first, so a diagonal step picks horizontal.
				if (drawWireMode == DragMode.Active)
				{
					int dx = mousePosition.X - startPosition.X;
					int dy = mousePosition.Y - startPosition.Y;

					if (Math.Abs(dx) >= 10)
					{
						drawWireMode = DragMode.Horizontal;
					}
					else if (Math.Abs(dy) >= 10)
					{
						drawWireMode = DragMode.Vertical;
					}
				}
				else if (drawWireMode == DragMode.Horizontal || drawWireMode == DragMode.Vertical)
				{
					if (repaint)
					{
						Draw();
					}
				}
			}

			if (Global.toolMode == ToolMode.DrawPart)
			{
				if (repaint)
				{
					Draw();
				}
			}
		}

		private void DocForm_MouseDown(Object sender, MouseEventArgs e)
		{
			mouseEvent = e;
			// The pan origin and snapped position are recorded before any branch, so a
			// middle-button pan starts from this point.
			mouseDragPanX = e.X;
			mouseDragPanY = e.Y;
			mousePosition = GetMousePos();

			// Any click removes the find marker.
			if (showFind)
			{
				showFind = false;
				Draw();
			}

			// The middle button only starts panning. The click is not passed to the active tool.
			if (e.Button == MouseButtons.Middle)
			{
				mouseDragPan = true;
				UpdateCursor();
				return;
			}

			if (Global.toolMode == ToolMode.Select)
			{
				SelectClick(e);
			}
			else if (Global.toolMode == ToolMode.DrawWire)
			{
				DrawWireClick();
			}
			else if (Global.toolMode == ToolMode.DrawDot)
			{
				DrawDotClick();
			}
			else if (Global.toolMode == ToolMode.DrawPart)
			{
				DrawPartClick();
			}
			else if (Global.toolMode == ToolMode.DrawLabel)
			{
				DrawLabelClick();
			}
		}

		/// <summary>
		/// Ends panning, finishes a box selection, or finishes a drag. Then it clears the
		/// per-gesture flags for every tool.
		/// </summary>
		private void DocForm_MouseUp(Object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Middle)
			{
				mouseDragPan = false;
				UpdateCursor();
			}

			if (Global.toolMode == ToolMode.Select)
			{
				if (enableBox)
				{
					// A box with no size selects nothing. enableBox is still cleared at the end of
					// this method.
					if (startPosition != mousePosition)
					{
						design.SelectRange(startPosition, mousePosition);
						enableBox = false;

						Draw();
					}
				}
				else
				{
					// One undo step covers the whole drag, and only when something actually moved.
					if (design.AnythingSelected() && anythingMoved)
					{
						design.UpdateUndo();
					}

					// A click that landed on a part lets the part finish its own click handling.
					// Otherwise the connections of the moved selection are rebuilt, and the window
					// is redrawn if they changed.
					if (partClick != null)
					{
						partClick.ReleaseClick();
					}
					else if (design.UpdateSelectedConnections())
					{
						Draw();
					}
				}
			}

			enableBox = false;
			design.firstMove = false;
			Simulator.disableTouch = false;
		}

		/// <summary>
		/// Handles a Select-tool press. It hit-tests every part, then every segment on the current
		/// page, updates selection states and may open one context menu. The return value tells
		/// whether anything needs redrawing.
		/// </summary>
		private bool SelectClick(MouseEventArgs e)
		{
			if (design.pasteMode)
			{
				return PasteModeClick();
			}

			bool repaint = false;
			bool anySelected = false;
			// selectChange stays true until the first hit. At that point the existing selection is
			// demoted once, so a plain click replaces the primary item.
			bool selectChange = true;
			bool oldPrimary = false;
			// Only the first item hit under a right click opens a menu. Parts are tested before
			// wires, so a part's menu wins over a wire's.
			bool showContextMenu = true;

			startPosition = mousePosition;

			anythingClicked = false;
			anythingMoved = false;
			displayDragMode = false;
			partClick = null;
			wireClick = null;
			pinClick = null;
			segmentClick = null;

			foreach (Part part in design.partList)
			{
				if (!part.isDeleted)
				{
					if (part.page == design.currentPage)
					{
						if (part.IsPointInPart(mousePosition))
						{
							anythingClicked = true;

							// A hit on an interactive display element takes the click for display
							// dragging. Selection is not changed and no context menu is shown.
							if (part.ClickDisplay(this, design, GetMouseRawPos(), false))
							{
								repaint = true;
								selectChange = false;
								partClick = part;
								displayDragMode = true;
								showContextMenu = false;
							}
							else
							{
								oldPrimary = (part.selection == Selection.Primary);

								if (part.isSelected)
								{
									anySelected = true;
								}

								// Shift-clicking an item that is already selected removes it from
								// the selection. If it was the primary item, the design promotes
								// another selected item.
								if (multipleSelections && part.isSelected)
								{
									selectChange = false;
									part.selection = Selection.None;

									if (oldPrimary)
									{
										design.PromoteSelected();
									}
								}
								else
								{
									if (selectChange)
									{
										selectChange = false;
										design.DemoteSelected();
									}

									part.selection = Selection.Primary;
								}

								if (showContextMenu && e.Button == MouseButtons.Right)
								{
									showContextMenu = false;
									ShowPartContextMenu(e, part, part.GetPinAtPosition(mousePosition));
								}

								repaint = true;
							}
						}
					}
				}
			}

			foreach (Wire wire in design.wireList)
			{
				if (!wire.isDeleted)
				{
					foreach (Segment segment in wire.segmentList)
					{
						if (!segment.isDeleted)
						{
							if (segment.page == design.currentPage)
							{
								if (segment.IsPointOnSegment(mousePosition, design.currentPage))
								{
									anythingClicked = true;

									oldPrimary = (segment.selection == Selection.Primary);

									if (segment.isSelected)
									{
										anySelected = true;
									}

									if (multipleSelections && segment.isSelected)
									{
										selectChange = false;
										segment.selection = Selection.None;

										if (oldPrimary)
										{
											design.PromoteSelected();
										}
									}
									else
									{
										if (selectChange)
										{
											selectChange = false;
											design.DemoteSelected();
										}

										segment.selection = Selection.Primary;
									}

									if (showContextMenu && e.Button == MouseButtons.Right)
									{
										showContextMenu = false;
										ShowWireContextMenu(e, wire, segment);
									}

									repaint = true;
								}
							}
						}
					}
				}
			}

			// Nothing was hit, so the current selection is demoted.
			if (selectChange)
			{
				design.DemoteSelected();
			}

			// A plain click on empty space, or on an item that was not already selected, drops the
			// secondary selection. Clicking an already-selected item keeps the group, so the group
			// can be dragged together.
			if (!multipleSelections && !displayDragMode)
			{
				if (!anythingClicked || !anySelected)
				{
					if (design.DeselectSecondary())
					{
						repaint = true;
					}
				}
			}

			// While the simulator runs, Simulate redraws every step, so the immediate redraw is
			// skipped.
			if (repaint && !Simulator.active)
			{
				Draw();
			}

			// A miss starts a rubber-band box. A hit sets design.firstMove ahead of a possible
			// drag, and MouseUp clears it.
			if (!anythingClicked)
			{
				enableBox = true;
			}
			else
			{
				design.firstMove = true;
			}

			// Right-clicking empty space opens the tool menu.
			if (showContextMenu && e.Button == MouseButtons.Right)
			{
				showContextMenu = false;
				ShowSelectContextMenu(e);
			}

			return repaint;
		}

		/// <summary>
		/// True while Shift is held at the moment of the query.
		/// </summary>
		public bool multipleSelections
		{
			get { return (ModifierKeys & Keys.Shift) != 0; }
		}

		/// <summary>
		/// The first left click sets the start point and splits any wire there. Each later click
		/// adds an L-shaped wire from startPosition in the chosen direction. The chain ends at an
		/// unconnected pin, at a segment end, or where a wire was split; otherwise it continues
		/// from the clicked point.
		/// </summary>
		private void DrawWireClick()
		{
			if (mouseEvent.Button == MouseButtons.Left)
			{
				if (drawWireMode == DragMode.None)
				{
					startPosition = mousePosition;
					drawWireMode = DragMode.Active;
					design.SplitWire(mousePosition);
				}
				else
				{
					bool wireComplete = false;

					if (design.IsUnconnectedPinAtPosition(mousePosition))
					{
						wireComplete = true;
					}

					if (design.IsSegmentEndAtPosition(mousePosition))
					{
						wireComplete = true;
					}

					if (design.SplitWire(mousePosition))
					{
						wireComplete = true;
					}

					// drawWireMode tells AddWire which leg comes first, matching the preview drawn
					// by DrawUI.
					design.AddWire(startPosition, mousePosition, drawWireMode);

					if (wireComplete)
					{
						drawWireMode = DragMode.None;
					}
					else
					{
						drawWireMode = DragMode.Active;
						startPosition = mousePosition;
					}

					design.DocumentChanged();
					design.UpdateUndo();
					Draw();
				}
			}
			else if (mouseEvent.Button == MouseButtons.Right)
			{
				// A right click cancels a wire in progress. When no wire is in progress, it is
				// handled as a selection click, including that click's context menu.
				if (drawWireMode != DragMode.None)
				{
					drawWireMode = DragMode.None;
					Draw();
				}
				else
				{
					//Go back to select mode
					SelectClick(mouseEvent);
				}
			}
		}

		private void DrawDotClick()
		{
			if (mouseEvent.Button == MouseButtons.Left)
			{
				// A left click in dot mode splits the segment under the cursor, and the redraw
				// happens only when a split took place.
				if (design.SplitSegment(mousePosition, true))
				{
					Draw();
				}
			}
			else if (mouseEvent.Button == MouseButtons.Right)
			{
				if (drawWireMode != DragMode.None)
				{
					drawWireMode = DragMode.None;
					Draw();
				}
				else
				{
					//Go back to select mode
					SelectClick(mouseEvent);
				}
			}
		}

		/// <summary>
		/// A left click places Global.placePart with its centre near the cursor and its corner on
		/// the grid. A right click is handled as a selection click.
		/// </summary>
		private void DrawPartClick()
		{
			if (mouseEvent.Button == MouseButtons.Left)
			{
				Part part = design.CreatePart();
				int width, height, offsetX, offsetY;

				Database.GetPartSize(Global.placePart, out width, out height);

				// A width that spans an even number of grid cells uses half the width as the
				// offset. An odd count adds 5 so the offset stays a multiple of 10. Width 60 gives
				// 30, and width 50 gives 25+5 = 30. With the mouse at (200,100) and a 50x40 part,
				// the offsets are (30,20) and the position is (170,80).
				if ((width / 10) % 2 == 0)
				{
					offsetX = width / 2;
				}
				else
				{
					offsetX = width / 2 + 5;
				}

				if ((height / 10) % 2 == 0)
				{
					offsetY = height / 2;
				}
				else
				{
					offsetY = height / 2 + 5;
				}

				part.position = mousePosition - new Position(offsetX, offsetY);
				part.page = design.currentPage;
				part.basePartIndex = Global.placePart;

				// Parts with disableRotate are always placed unrotated and unflipped, whatever the
				// pending rotation is.
				if (Database.partList[Global.placePart].disableRotate)
				{
					part.rotation = 0;
					part.flip = false;
				}
				else
				{
					part.rotation = Global.placePartRotation;
					part.flip = Global.placePartFlip;
				}

				part.SetDefaultColor(design);
				// The part is initialized before CheckForNewConnections inspects it against the
				// existing wiring.
				part.Init();

				design.CheckForNewConnections(part);

				design.DocumentChanged();
				design.UpdateUndo();
				Draw();
			}
			else if (mouseEvent.Button == MouseButtons.Right)
			{
				//Go back to select mode
				SelectClick(mouseEvent);
			}
		}

		/// <summary>
		/// A left click on a segment opens its wire properties, and a click on nothing does
		/// nothing. Any other button is handled as a selection click.
		/// </summary>
		private void DrawLabelClick()
		{
			if (mouseEvent.Button == MouseButtons.Left)
			{
				Wire wire;
				Segment segment;

				if (!design.FindSegmentAtPoint(mousePosition, out wire, out segment))
				{
					return;
				}

				ShowWireProperties(wire, segment);
			}
			else
			{
				//Go back to select mode
				SelectClick(mouseEvent);
			}
		}

		/// <summary>
		/// Shows the wire dialog and applies label changes to the clicked segment. An empty name
		/// removes the segment's label, and a new or changed name labels it and merges wires with
		/// that name. An undo step is recorded only when a label changed.
		/// </summary>
		private void ShowWireProperties(Wire wire, Segment segment)
		{
			WireProperties wireProperties = new WireProperties();
			wireProperties.details.Text = String.Format("{0}  {1}", wire.memoryIndex, wire.memoryType);
			wireProperties.simulatorValue.Text = wire.simulatorValue.ToString();
			wireProperties.design = design;

			if (wire.hasLabel)
			{
				wireProperties.name = wire.label;
			}

			wireProperties.Init();

			bool labelChanged = false;

			if (wireProperties.ShowDialog() == DialogResult.OK)
			{
				if (wireProperties.name == "")
				{
					if (segment.label)
					{
						Wire wireOld = wire;
						labelChanged = true;
						segment.label = false;

						//See if the segment we just unnamed was connected to 4 wires with names
						design.SplitSeperatedWires(wire);

						//Remove labels from wires that have no segments with labels
						design.CheckForNoLabels(wire);

						//Check for any interconnections with Pins
						foreach (Part part in design.partList)
						{
							// Removing a name can separate wires, so each part on the old wire has
							// its pin connections checked again.
							if (part.IsConnectedTo(wireOld))
							{
								design.CheckForNewConnections(part);
							}
						}
					}
				}
				else if (!segment.label || wire.label != wireProperties.name)
				{
					//Something was named or the name changed
					labelChanged = true;

					// Renaming a segment that is already labelled first separates it from its
					// connected segments. The wire and segment are then looked up again at
					// mousePosition, and the dialog's changes are dropped if nothing is found
					// there.
					if (segment.label)
					{
						design.SeperateConnectedSegments(wire, segment);

						if (!design.FindSegmentAtPoint(mousePosition, out wire, out segment))
						{
							return;
						}
					}

					segment.label = true;
					wire.label = wireProperties.name;
					// Other wires that already carry this name are merged into this one.
					design.MergeWiresSameName(wire);
				}

				// The simulator value from the dialog is written back on every OK, whether or not
				// the label changed.
				wire.simulatorValue = Global.Atoi(wireProperties.simulatorValue.Text);

				if (labelChanged)
				{
					design.DocumentChanged();
					design.UpdateUndo();
				}
			}
			Draw();
		}

		/// <summary>
		/// Single-key shortcuts for tools, paging, nudging and zoom. Returning true marks the key
		/// as handled. keyData includes modifier keys, so Shift+R does not match Keys.R and passes
		/// to the base handler.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (keyData == Keys.F)
			{
				FlipPartCommand();
				return true;
			}

			if (keyData == Keys.R)
			{
				RotatePartCommand();
				return true;
			}

			if (keyData == Keys.S || keyData == Keys.Escape)
			{
				Global.toolMode = ToolMode.Select;
				Draw();
				return true;
			}

			if (keyData == Keys.W)
			{
				Global.toolMode = ToolMode.DrawWire;
				Draw();
				return true;
			}

			if (keyData == Keys.P)
			{
				Global.toolMode = ToolMode.DrawPart;
				Draw();
				return true;
			}

			if (keyData == Keys.L)
			{
				Global.toolMode = ToolMode.DrawLabel;
				Draw();
				return true;
			}

			// O is swallowed without any action.
			if (keyData == Keys.O)
			{
				return true;
			}

			if (keyData == Keys.D)
			{
				Global.toolMode = ToolMode.DrawDot;
				Draw();
				return true;
			}

			// The arrow keys nudge the draw offset of selected parts by 1 unit, which is finer
			// than the 10-unit grid.
			if (keyData == Keys.Up)
			{
				AdjustSelected(new Position(0, -1));
				return true;
			}

			if (keyData == Keys.Down)
			{
				AdjustSelected(new Position(0, 1));
				return true;
			}

			if (keyData == Keys.Left)
			{
				AdjustSelected(new Position(-1, 0));
				return true;
			}

			if (keyData == Keys.Right)
			{
				AdjustSelected(new Position(1, 0));
				return true;
			}

			if (keyData == Keys.PageDown)
			{
				NextPage();
				return true;
			}

			if (keyData == Keys.PageUp)
			{
				PreviousPage();
				return true;
			}

			// Minus and plus zoom around the mouse position.
			if (keyData == Keys.OemMinus)
			{
				ZoomOut(true);
				return true;
			}

			if (keyData == Keys.Oemplus)
			{
				ZoomIn(true);
				return true;
			}

			return base.ProcessCmdKey(ref msg, keyData);
		}

		/// <summary>
		/// In Select mode this flips the part under the snapped cursor. In DrawPart mode it toggles
		/// the flip for the preview and for the next part placed. Other modes only redraw.
		/// </summary>
		public bool FlipPartCommand()
		{
			if (Global.toolMode == ToolMode.Select)
			{
				Part part = design.FindPartAtPosition(GetMousePos());

				if (part == null)
				{
					return false;
				}

				if (Database.partList[part.basePartIndex].disableRotate)
				{
					MessageBox.Show("Flip disabled on this object.", "Not Allowed", MessageBoxButtons.OK, MessageBoxIcon.Information);
					return false;
				}

				design.FlipPart(part);
			}
			else if (Global.toolMode == ToolMode.DrawPart)
			{
				Global.placePartFlip = !Global.placePartFlip;
			}

			Draw();

			return true;
		}

		public bool RotatePartCommand()
		{
			if (Global.toolMode == ToolMode.Select)
			{
				Part part = design.FindPartAtPosition(GetMousePos());

				if (part == null)
				{
					return false;
				}

				if (Database.partList[part.basePartIndex].disableRotate)
				{
					MessageBox.Show("Rotation disabled on this object.", "Not Allowed", MessageBoxButtons.OK, MessageBoxIcon.Information);
					return false;
				}

				design.RotatePart(part);
			}
			else if (Global.toolMode == ToolMode.DrawPart)
			{
				// The pending rotation cycles through 0 to 3. Flipped parts count down (3, 2, 1,
				// 0, 3); others count up (0, 1, 2, 3, 0).
				if (Global.placePartFlip)
				{
					Global.placePartRotation = (Global.placePartRotation - 1);
					if (Global.placePartRotation < 0)
					{
						Global.placePartRotation = 3;
					}
				}
				else
				{
					Global.placePartRotation = (Global.placePartRotation + 1) % 4;
				}
			}

			Draw();
			return true;
		}

		/// <summary>
		/// An untitled file goes through the Save As dialog, except during autosave, which leaves it
		/// unsaved and changed.
		/// </summary>
		public bool Save(bool autoSave, bool clearChanged)
		{
			if (filename == "Untitled")
			{
				return !autoSave && SaveAs();
			}

			// A failed start of the write returns false and leaves the changed flag untouched.
			if (!Parse.WriteStartDocument(filename))
			{
				return false;
			}

			design.WriteXmlDocument();
			Parse.WriteEndDocument();

			// Autosave passes false here so the document still counts as changed and the close
			// prompt still asks to save.
			if (clearChanged)
			{
				design.ClearDocumentChanged();
			}

			// Autosave writes to a different file name, so it leaves the window title alone.
			if (!autoSave)
			{
				Text = filename;
			}

			return true;
		}

		/// <summary>
		/// After loading, the changed flag is cleared and the undo history restarts with the loaded
		/// state as its first entry.
		/// </summary>
		public bool Open()
		{
			if (!Parse.ParseDocument(filename))
			{
				return false;
			}

			design.ReadXmlDocument();
			design.ClearDocumentChanged();
			design.undoList.Clear();
			design.UpdateUndo();
			return true;
		}

		public bool SaveAs()
		{
			SaveFileDialog saveFileDialog = new SaveFileDialog();

			saveFileDialog.Title = "Save CANcreate Document";
			// Untitled documents start the dialog at "*.ccs". That has no directory part, so the
			// dialog opens in the application's startup folder.
			if (filename == "Untitled" || string.IsNullOrWhiteSpace(filename))
			{
				saveFileDialog.FileName = "*.ccs";
			}
			else
			{
				saveFileDialog.FileName = filename;
			}
			saveFileDialog.Filter = "CANcreate Files|*.ccs";
			saveFileDialog.RestoreDirectory = true;
			saveFileDialog.AddExtension = true;

			string dir = System.IO.Path.GetDirectoryName(saveFileDialog.FileName);
			if(string.IsNullOrWhiteSpace(dir))
			{
				saveFileDialog.InitialDirectory = Application.StartupPath;
			}
			else
			{
				saveFileDialog.InitialDirectory = dir;
			}

			if (saveFileDialog.ShowDialog() == DialogResult.OK)
			{
				filename = saveFileDialog.FileName;
				return Save(false, true);
			}

			// Cancelling the dialog returns false, so a close that asked for a save is cancelled.
			return false;
		}

		public void PublishDesign()
		{
			var publish = new PublishForm(design, this);
			publish.ShowDialog();
		}

		/// <summary>
		/// Routing results are shown when routing fails, or when the caller forces them.
		/// </summary>
		public void RouteDesign(bool forceShowResults)
		{
			bool success = Publish.Route(design, this);
			Draw();

			if(!success || forceShowResults)
				ShowPublishResults();
		}

		public void ShowPublishResults()
		{
			Publish.DisplayWireUsageWarnings();
			ResultsForm results = new ResultsForm(Publish.resultTextList);
			results.ShowDialog();

			// The results dialog can ask for a text search or a jump to a script line. findLine is
			// -1 when no line was chosen.
			if (results.findText != null)
			{
				findText = results.findText;
				ResetFind();
				ConductFind();
			}

			if(results.findLine != -1)
				ShowCodeLine(results.findLine, results.findColumn);
		}

		/// <summary>
		/// Double-clicking a part first offers the click to its display elements and opens part
		/// properties if they do not take it. Only when no part is hit is a wire segment tried.
		/// </summary>
		private void DocForm_MouseDoubleClick(Object sender, MouseEventArgs e)
		{
			mouseEvent = e;
			mousePosition = GetMousePos();
			Part part;
			Wire wire;
			Segment segment;

			part = design.FindPartAtPosition(mousePosition);
			if (part != null)
			{
				// The snapped position is passed here, while SelectClick passes the raw position.
				if (part.ClickDisplay(this, design, mousePosition, true))
				{
					partClick = part;
				}
				else
				{
					ShowPartProperties(part);
				}
			}
			else
			{
				if (design.FindSegmentAtPoint(mousePosition, out wire, out segment))
				{
					ShowWireProperties(wire, segment);
				}
			}
		}

		public void ShowPartProperties(Part part)
		{
			PartProperties partProperties = new PartProperties();

			partProperties.design = design;
			partProperties.part = part;

			partProperties.Init();

			// Only OK marks the document changed and records an undo step.
			if (partProperties.ShowDialog() == DialogResult.OK)
			{
				design.DocumentChanged(false);
				design.UpdateUndo();
				Draw();
			}
		}

		public void Delete()
		{
			// Change tracking, undo and redraw happen only when design.Delete reports that
			// something was removed.
			if (design.Delete())
			{
				design.DocumentChanged();
				design.UpdateUndo();
				Draw();
			}
		}

		public void Copy()
		{
			Clip.Copy(design);
		}

		public void Paste()
		{
			mousePosition = GetMousePos();
			// The clipboard is pasted at the snapped cursor, and the window enters paste mode.
			// MouseMove then drags the pasted items, and the next Select click commits them
			// through PasteModeClick.
			if (Clip.Paste(design, mousePosition))
			{
				design.pasteMode = true;
				design.DocumentChanged();
				design.UpdateUndo();
				Draw();
			}
		}

		public bool PasteModeClick()
		{
			// Paste mode ends, connections are rebuilt for the placed items, and a second undo
			// step is recorded after the one taken when pasting.
			design.pasteMode = false;
			design.UpdateSelectedConnections();
			design.DocumentChanged();
			design.UpdateUndo();
			Draw();
			return true;
		}

		public void NextPage()
		{
			// Pages run from 1 to 50, and moves past either end are ignored.
			if (design.currentPage < 50)
			{
				design.currentPage++;
				Draw();
			}
		}

		public void PreviousPage()
		{
			if (design.currentPage > 1)
			{
				design.currentPage--;
				Draw();
			}
		}

		private void DocForm_Activated(Object sender, EventArgs e)
		{
			Program.mainForm.PromoteWindowList(this);
		}

		private void DocForm_FormClosed(Object sender, FormClosedEventArgs e)
		{
			Program.mainForm.RemoveWindowList(this);

			if (designMessageForm != null)
			{
				designMessageForm.Close();
				designMessageForm = null;
			}
		}

		/// <summary>
		/// Runs Settings.simulatorStepsPerUpdate simulator steps that share the elapsed time, with
		/// the remainder going to the first step. Elapsed 100 over 3 steps gives stepTime 33, and
		/// the first step gets 100 - 33*2 = 34, so the steps total 100.
		/// </summary>
		public void Simulate()
		{
			Simulator.design = design;

			int stepTime = Simulator.timeElapsed / Settings.simulatorStepsPerUpdate;
			for (int i = 0; i < Settings.simulatorStepsPerUpdate; i++)
			{
				if (i == 0)
				{
					Simulator.timeElapsedPerStep = Simulator.timeElapsed - stepTime * (Settings.simulatorStepsPerUpdate - 1);
				}
				else
				{
					Simulator.timeElapsedPerStep = stepTime;
				}
				Simulator.StepDocForm();
			}

			//Update script forms
			foreach (ScriptForm scriptForm in scriptFormList)
			{
				if (!scriptForm.wasClosed)
					scriptForm.UpdateVariableStatusLabel();
			}

			Draw();
		}

		public void ResetSimulator()
		{
			design.ResetSimulator();
		}

		/// <summary>
		/// Expected to be called at a fixed interval. When autosave is on, every
		/// Settings.autoSaveMinutes ticks it writes a changed document to a side file. The document
		/// stays marked as changed and keeps its real file name.
		/// </summary>
		public void AutoSaveTimerTick()
		{
			if (!Settings.autoSave)
			{
				autoSaveTimer = 0;
				return;
			}

			autoSaveTimer++;
			if (autoSaveTimer < Settings.autoSaveMinutes)
			{
				return;
			}

			autoSaveTimer = 0;

			if (!design.documentChanged)
			{
				return;
			}

			string oldName = filename;
			if (filename == "Untitled")
			{
				filename = "Untitled.autosave.ccs";
			}
			else
			{
				// The side file sits next to the document: dir\name.ccs becomes
				// dir\name.autosave.ccs. An untitled document writes Untitled.autosave.ccs as a
				// relative path. filename is restored right after the save.
				filename = System.IO.Path.GetDirectoryName(filename) + "\\" + System.IO.Path.GetFileNameWithoutExtension(filename) + ".autosave.ccs";
			}
			Save(true, false);
			filename = oldName;
		}

		public void Undo()
		{
			// The document is marked changed only when an undo step was actually applied.
			if (design.ProcessUndo())
			{
				Draw();
				design.DocumentChanged();
			}
		}

		public bool documentChanged
		{
			get { return design.documentChanged; }
		}

		public bool designRouted
		{
			get { return design.routed; }
		}

		public bool designCompiled
		{
			get { return design.compiled; }
		}

		public int currentPage
		{
			get { return design.currentPage; }
		}

		public int maxPage
		{
			get { return design.GetMaxPage(); }
		}

		public CodeScript.Script GetScript()
		{
			return design.script;
		}

		/// <summary>
		/// Moves the draw offset, not the position, of each selected part that allows it.
		/// BoundDrawPosition then clamps the offset.
		/// </summary>
		public bool AdjustSelected(Position delta)
		{
			bool repaint = false;

			foreach (Part part in design.partList)
			{
				if (!part.isDeleted && part.isSelected)
				{
					if (part.enableDrawPosition)
					{
						part.draw += delta;

						design.BoundDrawPosition(part);

						repaint = true;
					}
				}
			}

			if (repaint)
			{
				Draw();
			}

			return repaint;
		}

		/// <summary>
		/// Doubles the zoom up to a maximum of 1. The point under the mouse, or the window centre,
		/// is then scrolled to the centre of the window.
		/// </summary>
		public void ZoomIn(bool useMouse)
		{
			if (design.zoomLevel >= 1f)
				return;

			int displayX, displayY;
			if (useMouse && mouseEvent != null)
			{
				// displayX is the anchor's distance into the scaled content: the window coordinate
				// minus the negative scroll.
				displayX = mouseEvent.X - AutoScrollPosition.X;
				displayY = mouseEvent.Y - AutoScrollPosition.Y;
			}
			else
			{
				displayX = ClientSize.Width / 2 - AutoScrollPosition.X;
				displayY = ClientSize.Height / 2 - AutoScrollPosition.Y;
			}

			design.zoomLevel *= 2f;
			if (design.zoomLevel > 1f)
				design.zoomLevel = 1f;

			// The scroll size is updated before the scroll position, because WinForms limits
			// AutoScrollPosition to the current scrollable area.
			disableDraw = true;
			SetScrollSizes();

			// After doubling, the anchor sits at twice its old content offset, and half the client
			// width is subtracted to centre it. With a 400-pixel client and an anchor at 300, the
			// scroll becomes 600 - 200 = 400.
			int autoX = (displayX) * 2 - ClientSize.Width / 2;
			int autoY = (displayY) * 2 - ClientSize.Height / 2;
			AutoScrollPosition = new System.Drawing.Point(autoX, autoY);

			disableDraw = false;
			Draw();
		}

		/// <summary>
		/// Halves the zoom down to a minimum of 0.25. The scroll is recentred on the anchor the
		/// same way ZoomIn does it, but with the anchor's content offset halved.
		/// </summary>
		public void ZoomOut(bool useMouse)
		{
			if (design.zoomLevel <= 0.25f)
				return;

			int displayX, displayY;
			if (useMouse && mouseEvent != null)
			{
				displayX = mouseEvent.X - AutoScrollPosition.X;
				displayY = mouseEvent.Y - AutoScrollPosition.Y;
			}
			else
			{
				displayX = ClientSize.Width / 2 - AutoScrollPosition.X;
				displayY = ClientSize.Height / 2 - AutoScrollPosition.Y;
			}

			design.zoomLevel /= 2f;
			if(design.zoomLevel < 0.25f)
				design.zoomLevel = 0.25f;

			disableDraw = true;
			SetScrollSizes();

			int autoX = (displayX) / 2 - ClientSize.Width / 2;
			int autoY = (displayY) / 2 - ClientSize.Height / 2;
			AutoScrollPosition = new System.Drawing.Point(autoX, autoY);

			disableDraw = false;
			Draw();
		}

		/// <summary>
		/// The scrollable area is the design size scaled by the zoom. A 2000-unit-wide design at
		/// zoom 0.5 scrolls over 1000 pixels.
		/// </summary>
		public void SetScrollSizes()
		{
			int scrollWidth = (int)(design.size.Width * design.zoomLevel);
			int scrollHeight = (int)(design.size.Height * design.zoomLevel);
			AutoScrollMinSize = new System.Drawing.Size(scrollWidth, scrollHeight);
		}

		/// <summary>
		/// Wheel up zooms in and wheel down zooms out, both around the cursor. The base handler is
		/// not called, so the wheel never scrolls.
		/// </summary>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			//We catch the mouse wheel instead of passing it to the panel window.
			mouseEvent = e;

			if (e.Delta > 0)
			{
				ZoomIn(true);
			}
			else if (e.Delta < 0)
			{
				ZoomOut(true);
			}
		}

		public void Find()
		{
			FindForm findForm = new FindForm();
			findForm.design = design;
			findForm.partialMatch.Checked = findPartialMatch;
			findForm.Init();

			// An accepted search starts over from the beginning and looks at both wires and parts.
			if (findForm.ShowDialog() == DialogResult.OK)
			{
				findText = findForm.result;
				findPartialMatch = findForm.partialMatch.Checked;
				findType = FindType.Any;

				ResetFind();
				ConductFind();
			}
		}

		public void FindNext()
		{
			ConductFind();
		}

		/// <summary>
		/// The -1 start values make ConductFind do nothing until ResetFind sets every index to 0.
		/// </summary>
		public int findWireIndex = -1;
		public int findSegmentIndex = -1;
		public int findPartIndex = -1;
		public string findText = "";
		public Position showFindPosition = Position.Zero;

		public void ResetFind()
		{
			findWireIndex = 0;
			findSegmentIndex = 0;
			findPartIndex = 0;

			showFind = false;
		}

		public void ClearFind()
		{
			showFind = false;
		}

		/// <summary>
		/// Resumes the search from the saved indices. Wires come first, then parts, and each hit
		/// moves the indices on so the next call continues after it. When both lists are exhausted
		/// it reports completion and resets, so the next FindNext starts over.
		/// </summary>
		public void ConductFind()
		{
			if (findWireIndex == -1 || findSegmentIndex == -1)
			{
				return;
			}

			while (findWireIndex < design.wireList.Count && findType != DocForm.FindType.Part)
			{
				Wire wire = design.wireList[findWireIndex];

				if (!wire.isDeleted)
				{
					// Partial matching uses a case-sensitive substring test. Otherwise the label
					// must match exactly.
					if (findPartialMatch ? wire.label.Contains(findText) : wire.label == findText)
					{
						while (findSegmentIndex < wire.segmentList.Count)
						{
							Segment segment = wire.segmentList[findSegmentIndex];
							if (!segment.isDeleted)
							{
								// A labelled wire stops at each of its labelled segments. An
								// unlabelled wire is reported once, at its first segment. The view
								// centres on the segment's midpoint.
								if (wire.hasLabel ? segment.label : (findSegmentIndex == 0))
								{
									CenterFind((segment.start + segment.finish) / 2, segment.page);
									findSegmentIndex++;
									return;
								}
							}
							findSegmentIndex++;
						}
					}
				}
				findWireIndex++;
				findSegmentIndex = 0;
			}

			if (findPartIndex == -1)
			{
				return;
			}

			while (findPartIndex < design.partList.Count && findType != DocForm.FindType.Wire)
			{
				Part part = design.partList[findPartIndex];

				if (!part.isDeleted)
				{
					if (part.FindText(findText, findPartialMatch))
					{
						int width, height;
						part.GetSizeRotated(out width, out height);
						// A part hit centres the view on the middle of the part's rotated bounds.
						CenterFind(part.position + new Position(width / 2, height / 2), part.page);
						findPartIndex++;
						return;
					}
				}
				findPartIndex++;
			}

			MessageBox.Show("Search complete.", "Find", MessageBoxButtons.OK, MessageBoxIcon.Information);
			ResetFind();
		}

		public void CenterFind(Position position, int page)
		{
			// The position is in design units, so it is scaled by the zoom to give the scroll.
			AutoScrollPosition = new System.Drawing.Point((int)(position.X * design.zoomLevel) - ClientSize.Width / 2, (int)(position.Y * design.zoomLevel) - ClientSize.Height / 2);
			// The page is switched so the marker appears on the page that holds the match.
			design.currentPage = page;

			showFindPosition = position;
			showFind = true;
			Draw();
		}

		/// <summary>
		/// Remembers the part and the pin under the cursor for the menu handlers. The menu is then
		/// shown at the click point, converted from client to screen coordinates.
		/// </summary>
		private void ShowPartContextMenu(MouseEventArgs e, Part part, Pin pin)
		{
			partClick = part;
			pinClick = pin;

			System.Drawing.Rectangle rect = this.RectangleToScreen(this.ClientRectangle);

			if (Database.partList[part.basePartIndex].disableRotate)
			{
				rotatePartMenuItem.Enabled = false;
				flipPartMenuItem.Enabled = false;
			}
			else
			{
				rotatePartMenuItem.Enabled = true;
				flipPartMenuItem.Enabled = true;
			}

			invertPinToolStripMenuItem.Enabled = false;
			invertPinToolStripMenuItem.Checked = false;
			// Invert Pin is offered only for a Boolean pin on a part not named NOT. Its check mark
			// shows the pin's current inversion.
			if (pin != null && part.name != "NOT" && pin.memoryType == MemoryType.Boolean)
			{
				invertPinToolStripMenuItem.Enabled = true;
				invertPinToolStripMenuItem.Checked = pin.isInverted;
			}

			partContextMenu.Show(rect.Left + e.X, rect.Top + e.Y);
		}

		private void ShowWireContextMenu(MouseEventArgs e, Wire wire, Segment segment)
		{
			wireClick = wire;
			segmentClick = segment;

			System.Drawing.Rectangle rect = this.RectangleToScreen(this.ClientRectangle);
			wireContextMenu.Show(rect.Left + e.X, rect.Top + e.Y);
		}

		private void ShowSelectContextMenu(MouseEventArgs e)
		{
			System.Drawing.Rectangle rect = this.RectangleToScreen(this.ClientRectangle);

			// The check marks show which tool is currently active.
			selectMenuItem.Checked = (Global.toolMode == ToolMode.Select);
			drawWireMenuItem.Checked = (Global.toolMode == ToolMode.DrawWire);
			drawDotMenuItem.Checked = (Global.toolMode == ToolMode.DrawDot);
			drawPartMenuItem.Checked = (Global.toolMode == ToolMode.DrawPart);
			drawLabelMenuItem.Checked = (Global.toolMode == ToolMode.DrawLabel);

			selectContextMenu.Show(rect.Left + e.X, rect.Top + e.Y);
		}

		private void partPropertiesMenuItem_Click(Object sender, EventArgs e)
		{
			ShowPartProperties(partClick);
		}

		private void wirePropertiesMenuItem_Click(Object sender, EventArgs e)
		{
			ShowWireProperties(wireClick, segmentClick);
		}

		private void rotatePartMenuItem_Click(Object sender, EventArgs e)
		{
			design.RotatePart(partClick);
			Draw();
		}

		private void flipPartMenuItem_Click(Object sender, EventArgs e)
		{
			design.FlipPart(partClick);
			Draw();
		}

		private void cutToolStripMenuItem_Click(Object sender, EventArgs e)
		{
			// Cut is Copy followed by Delete, and Delete records the undo step.
			Copy();
			Delete();
		}

		private void copyToolStripMenuItem_Click(Object sender, EventArgs e)
		{
			Copy();
		}

		private void deleteToolStripMenuItem_Click(Object sender, EventArgs e)
		{
			Delete();
		}

		private void pasteToolStripMenuItem_Click(Object sender, EventArgs e)
		{
			Paste();
		}

		private void selectMenuItem_Click(Object sender, EventArgs e)
		{
			// The menu changes the tool for every window and asks the main window to refresh its
			// tool selection.
			Global.toolMode = ToolMode.Select;
			Program.mainForm.UpdateSelection();
		}

		private void drawWireMenuItem_Click(Object sender, EventArgs e)
		{
			Global.toolMode = ToolMode.DrawWire;
			Program.mainForm.UpdateSelection();
		}

		private void drawDotMenuItem_Click(Object sender, EventArgs e)
		{
			Global.toolMode = ToolMode.DrawDot;
			Program.mainForm.UpdateSelection();
		}

		private void drawPartMenuItem_Click(Object sender, EventArgs e)
		{
			Global.toolMode = ToolMode.DrawPart;
			Program.mainForm.UpdateSelection();
		}

		private void drawLabelMenuItem_Click(Object sender, EventArgs e)
		{
			Global.toolMode = ToolMode.DrawLabel;
			Program.mainForm.UpdateSelection();
		}

		private void findPartMenuItem_Click(Object sender, EventArgs e)
		{
			// Searches only parts for the right-clicked part's name, starting from the beginning.
			findText = partClick.name;
			findType = FindType.Part;
			ResetFind();
			ConductFind();
		}

		private void findWireMenuItem_Click(Object sender, EventArgs e)
		{
			// Searches only wires for the right-clicked wire's label, starting from the beginning.
			findText = wireClick.label;
			findType = FindType.Wire;
			ResetFind();
			ConductFind();
		}

		/// <summary>
		/// Adds a 20-unit stub wire to each unconnected pin of the right-clicked part, pointing
		/// away from the body. An undo step is recorded even when no pin needed a stub.
		/// </summary>
		private void autoStubPinsMenuItem_Click(Object sender, EventArgs e)
		{
			int width, height;
			Position relative;
			Wire wire;
			Segment segment;

			foreach (Pin pin in partClick.pinList)
			{
				if (pin.connectedWire == null)
				{
					partClick.GetSizeRotated(out width, out height);
					relative = pin.position - partClick.position;

					wire = design.CreateWire();
					segment = wire.CreateSegment();
					segment.start = relative + partClick.position;
					segment.finish = segment.start;
					segment.page = design.currentPage;

					// Pins on the top edge go up and pins on the bottom edge go down. Others go
					// left if they lie in the left half, otherwise right. For a 60x40 part at
					// (100,100), a pin at (100,120) is relative (0,20): 0 is less than 30, so the
					// stub runs from (100,120) to (80,120).
					if (relative.Y == 0)
					{
						segment.finish += new Position(0, -20);
					}
					else if (relative.Y == height)
					{
						segment.finish += new Position(0, 20);
					}
					else if (relative.X < width / 2)
					{
						segment.finish += new Position(-20, 0);
					}
					else
					{
						segment.finish += new Position(20, 0);
					}

					// The new stub is merged with wires that share its ends and connected to the
					// pin, and collinear segments are combined.
					design.CombineWiresWithCommonEnds(wire);
					design.CheckForNewConnections(wire);
					design.CombineLinearSegments(wire);
				}
			}

			design.DocumentChanged();
			design.UpdateUndo();
			Draw();
		}

		private void zoomInMenuItem_Click(Object sender, EventArgs e)
		{
			ZoomIn(false);
		}

		private void zoomOutMenuItem_Click(Object sender, EventArgs e)
		{
			ZoomOut(false);
		}

		public void OpenImageLibrary()
		{
			// Images used by this design are flagged before the library opens with export enabled.
			Library.ClearUsedFlags();
			Library.SetUsedFlags(design);

			LibraryForm libraryForm = new LibraryForm();
			libraryForm.enableExport = true;
			libraryForm.ShowDialog();
		}

		public void OpenDesignProperties()
		{
			DesignForm designForm = new DesignForm();
			designForm.design = design;

			if (designForm.ShowDialog() != DialogResult.OK)
				return;

			// After an accepted change to the design properties, the display render target is
			// dropped before redrawing.
			design.displayRenderTarget = null;
			Draw();
		}

		public int displayWidth
		{
			get { return design.displayWidth; }
		}

		public int displayHeight
		{
			get { return design.displayHeight; }
		}

		public void InitSimulator()
		{
			// Marks the design for a page refresh and a simulator reset, then updates the
			// simulator buttons of every open script window.
			design.pageChanged = true;
			design.simulatorNeedsReset = true;
			foreach (ScriptForm scriptForm in scriptFormList)
			{
				if (!scriptForm.IsDisposed && !scriptForm.wasClosed)
				{
					scriptForm.UpdateSimulatorButtonState();
				}
			}
		}

		private void DocForm_Load(Object sender, EventArgs e)
		{
			Icon = (System.Drawing.Icon)this.Icon.Clone();
		}

		public void OpenWireList()
		{
			WireListForm wireListForm = new WireListForm();
			wireListForm.design = design;
			wireListForm.ShowDialog();

			// The wire list can request a search for a wire, which starts from the beginning.
			if (wireListForm.enableFind)
			{
				findText = wireListForm.findText;
				ResetFind();
				ConductFind();
			}
		}

		public void CompileCode()
		{
			// Compiles in non-release mode and shows the results. Open script windows then rebuild
			// their function lists.
			CodeScript.Compile.compileForRelease = false;
			CodeScript.CodeControl.Compile(design, this);

			//Update results
			ShowResults();

			// Autosaves after compiling and clears the changed flag, unless the design is untitled.
			if (Settings.autoSaveAfterRoute)
			{
				Save(true, true);
			}

			foreach (ScriptForm scriptForm in scriptFormList)
			{
				if (!scriptForm.wasClosed)
					scriptForm.BuildFunctionList();
			}
		}

		public void ShowResults()
		{
			// Wire usage warnings are added to the script results before the dialog shows them.
			Publish.AddWireUsageWarnings(CodeScript.Results.resultTextList);

			ResultsForm results = new ResultsForm(CodeScript.Results.resultTextList);
			results.ShowDialog();

			if (results.findText != null)
			{
				findText = results.findText;
				ResetFind();
				ConductFind();
			}

			if (results.findLine != -1)
			{
				ShowCodeLine(results.findLine, results.findColumn);
			}
		}

		/// <summary>
		/// Jumps to a script line in the first open script window, or opens a new window positioned
		/// at that line.
		/// </summary>
		public void ShowCodeLine(int line, int column)
		{
			RemoveClosedScriptForms();

			ScriptForm scriptForm = null;
			if (scriptFormList.Count > 0)
				scriptForm = scriptFormList[0];

			if (scriptForm != null)
			{
				scriptForm.SeekCodeLine(line, column);
			}
			else
			{
				ShowCodeScript(line, column);
			}
		}

		public void ShowCodeMemory()
		{
			CodeScript.CodeControl.ShowCodeMemory(design);

			ResultsForm results = new ResultsForm(CodeScript.Results.resultTextList);
			results.ShowDialog();
		}

		/// <summary>
		/// Opens a non-modal script window owned by this form, set to seek the given line and
		/// column, and adds it to scriptFormList so it can be tracked and closed.
		/// </summary>
		public ScriptForm ShowCodeScript(int line, int column)
		{
			RemoveClosedScriptForms();

			ScriptForm scriptForm = new ScriptForm();
			scriptForm.document = design.codeScript;
			scriptForm.design = design;
			scriptForm.docForm = this;
			scriptForm.seekLine = line;
			scriptForm.seekColumn = column;
			scriptForm.Show(this);

			scriptFormList.Add(scriptForm);

			return scriptForm;
		}

		public void OpenDesignMessageForm()
		{
			designMessageForm = new DesignMessageForm(design);
			designMessageForm.Show(this);
		}

		/// <summary>
		/// Renames the label of the right-clicked wire in place. It refuses unlabelled wires, and
		/// records an undo step only when the name actually changed.
		/// </summary>
		private void refactorToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
		{
			if (wireClick == null) return;

			if (!wireClick.hasLabel)
			{
				MessageBox.Show("Wire must already have a label.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			RefactorForm refactorForm = new RefactorForm();
			refactorForm.allowLowerCase = design.allowLowerCase;
			refactorForm.wireName.Text = wireClick.label;
			if (refactorForm.ShowDialog() == DialogResult.OK)
			{
				if (refactorForm.wireName.Text != wireClick.label)
				{
					wireClick.label = refactorForm.wireName.Text;
					design.DocumentChanged();
					design.UpdateUndo();
				}
			}
		}

		private void DocForm_MouseCaptureChanged(Object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Toggles inversion on the pin that was under the last right click, then marks the
		/// document changed and records an undo step.
		/// </summary>
		private void invertPinToolStripMenuItem_Click(Object sender, EventArgs e)
		{
			if (pinClick == null) return;

			pinClick.isInverted = !pinClick.isInverted;
			design.DocumentChanged();
			design.UpdateUndo();
			Draw();
		}
	}
}
