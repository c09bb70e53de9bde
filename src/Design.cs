/*
 * Holds one schematic-and-display document: its parts, its wires made of segments, its message
 * definitions and its publish settings. It drives editing, rendering, simulation hooks and XML
 * saving and loading around them. Editing methods set isDeleted instead of removing objects, and
 * Update and WriteXmlDocument compact the lists later, so almost every loop skips deleted entries.
 * Wire topology is kept consistent by a recurring trio run after adds, moves and deletes: merge
 * wires whose segment ends meet, attach pins at segment ends, and join collinear segments. During
 * simulation, script calls queue BatchDraw records in drawList, and DrawDisplayRenderTarget
 * repaints display parts into a preserved render target, skipping unchanged parts, then replays
 * that queue. Edits set documentChanged, and UpdateUndo pushes whole-design snapshots onto a
 * bounded undo list.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CANcreate
{
    class Design
    {
        // Note: This is the default document version for saving.
        public static int openVersion = 0;
        /// <summary>
        /// Written as DocumentVersion on every save; ReadXmlDocument compares the loaded
        /// openVersion against 0 and 1 to migrate older part data.
        /// </summary>
        public static int saveVersion = 2;

        public DocForm parent;

        public string publishFileName = "START.CSC";
        public bool publishImages = true;
        public bool autoImportScript;
        public string codeScriptFilename = "*.c";
        public string codeScript = "";
        public bool publishCodeScript;
        public bool publishCombined;
        /// <summary>
        /// Schematic canvas extent, set by ResetDocument; DrawBackground frames it and tiles it
        /// with 100-unit grid squares.
        /// </summary>
        public Rectangle size;
        public List<Part> partList = new List<Part>();
        public List<Wire> wireList = new List<Wire>();
        public List<DesignMessage> messageList = new List<DesignMessage>();
        /// <summary>
        /// Forces every display part to repaint on the next DrawDisplayRenderTarget, which clears
        /// it at the end. It is set when the render target is created or loses its contents and by
        /// edits during simulation, and each part's skip test reads it.
        /// </summary>
        public bool pageChanged;
        /// <summary>
        /// Set by the render target's ContentLost handler and cleared at the start of the next
        /// display draw.
        /// </summary>
        public bool contentLost;
        /// <summary>
        /// Schematic page being edited; hit tests, range selection, splitting, wire creation and
        /// pin checks look only at this page.
        /// </summary>
        public int currentPage = 1;
        /// <summary>
        /// Cleared together with compiled by DocumentChanged(true), so any wiring edit invalidates
        /// both.
        /// </summary>
        public bool routed;
        public bool compiled;
        public bool pasteMode;
        public bool allowLowerCase;
        public Guid documentGuid = new Guid();
        public Guid creatorGuid = new Guid();
        public Guid modifiedGuid = new Guid();
        public bool enableEmail;
        /// <summary>
        /// Display page shown while simulating. Parts whose drawPage is 0 are drawn on every page,
        /// and when this is 0 every part is drawn.
        /// </summary>
        public int simulatePage = 1;
        public float zoomLevel = 1.0f;
        public int displayWidth = 320;
        public int displayHeight = 240;
        public string displayModule = "516CAND";
        public string connectAddress = "1.2.3.4";
        public int codeHeapMemorySize = 4096;
        public string moduleTarget = "";
        public string moduleRevision = "";
        public string combinedFileName = "Combined.hex";
        public string emailUserName = "";
        public string emailPassword = "";
        public string emailFromAddress = "";
        /// <summary>
        /// Off-screen surface of displayWidth by displayHeight holding the simulated screen; it
        /// stays null until InitDisplayRenderTarget succeeds.
        /// </summary>
        public RenderTarget2D displayRenderTarget;
        /// <summary>
        /// Queue of drawing requests made by script graphics calls; DrawDrawList replays it in
        /// order and then empties it.
        /// </summary>
        public List<BatchDraw> drawList = new List<BatchDraw>();
        public CodeScript.Script script;
        /// <summary>
        /// Set on reset and when the render target loses its contents; ResetSimulator clears it.
        /// </summary>
        public bool simulatorNeedsReset;
        /// <summary>
        /// Texture that EraseWithBackground samples from; a drawn BACKGROUND part or
        /// GraphicsDrawBackground sets it.
        /// </summary>
        public Texture2D displayBackground;
        /// <summary>
        /// True at the start of a drag. MoveSelected uses it to latch which unselected segment ends
        /// follow the move, then clears it.
        /// </summary>
        public bool firstMove;
        /// <summary>
        /// Its entries are zeroed by ResetDocument.
        /// </summary>
        public int[] simulateMemory = new int[Simulator.maxMemory];
        /// <summary>
        /// Whole-design snapshots, oldest first, capped at Settings.maxUndo entries.
        /// </summary>
        public List<Undo> undoList = new List<Undo>();
        /// <summary>
        /// Position in undoList of the snapshot for the current state; entries after it are undone
        /// states that UpdateUndo discards.
        /// </summary>
        private int undoIndex;
        /// <summary>
        /// Set by DocumentChanged and cleared only by ClearDocumentChanged.
        /// </summary>
        public bool documentChanged;
        public DisplayFont displayFont = DisplayFont.Large;
        /// <summary>
        /// Cursor for TextOut, in display pixels; TextLeft and TextTop set it and ResetTextSettings
        /// returns it to the origin.
        /// </summary>
        public Vector2 textOutPosition;
        /// <summary>
        /// Current script colours and background mode; each queued BatchDraw copies them at the
        /// moment it is queued.
        /// </summary>
        public MyColor foregroundColor;
        public MyColor backgroundColor;
        public BackgroundMode backgroundMode;
        /// <summary>
        /// Restored into the current colours by ResetTextSettings. It is also the fill colour for
        /// CLEAR parts and erases when no backdrop texture exists.
        /// </summary>
        public MyColor defaultBackgroundColor = MyColor.Black;
        public MyColor defaultForegroundColor = MyColor.White;

        public Design()
        {
            // A new design therefore starts with a fresh document ID, cleared simulator memory and
            // its first undo snapshot.
            ResetDocument();
        }

        public void ResetDocument()
        {
            // 3020 by 2020 leaves a 3000 by 2000 area inside the 10-unit border, which is exactly
            // 30 by 20 grid tiles.
            size = new Rectangle(0, 0, 3020, 2020);
            partList.Clear();
            wireList.Clear();
            messageList.Clear();
            documentGuid = Guid.NewGuid();
            // The creator ID comes from the current user's settings.
            creatorGuid = Settings.guid;
            for (int i = 0; i < Simulator.maxMemory; i++)
            {
                simulateMemory[i] = 0;
            }
            simulatorNeedsReset = true;
            // Appends the reset state as an undo snapshot. Earlier snapshots up to undoIndex are
            // kept, so ProcessUndo can step back across the reset.
            UpdateUndo();
        }

        /// <summary>
        /// Creates the simulated-screen surface in the back buffer's formats with PreserveContents.
        /// The skip-unchanged-parts redraw depends on that mode: parts that are not repainted must
        /// keep their pixels between frames.
        /// </summary>
        public void InitDisplayRenderTarget()
        {
            PresentationParameters pp = Render.graphicsDevice.PresentationParameters;
            // If creation throws, the target stays null, and the next DrawDisplayRenderTarget or
            // DrawSimulatorReset call tries again.
            try
            {
                displayRenderTarget = new RenderTarget2D(Render.graphicsDevice, displayWidth, displayHeight, false,
                    pp.BackBufferFormat, pp.DepthStencilFormat, pp.MultiSampleCount, RenderTargetUsage.PreserveContents);
                // The handler marks the surface for a full repaint whenever the graphics device
                // discards its pixels.
                displayRenderTarget.ContentLost += new EventHandler<EventArgs>(displayRenderTarget_ContentLost);
            }
            catch
            {
                displayRenderTarget = null;
            }
            // A fresh surface holds nothing, so every display part must be drawn again.
            pageChanged = true;
        }

        /// <summary>
        /// Runs when the device drops the surface contents: it schedules a full repaint, records
        /// the loss, requests a simulator reset and calls Library.Dispose.
        /// </summary>
        void displayRenderTarget_ContentLost(object sender, EventArgs e)
        {
            pageChanged = true;
            contentLost = true;
            simulatorNeedsReset = true;
            Library.Dispose();
        }

        /// <summary>
        /// Paints the schematic: the canvas, then live parts on currentPage, then every live wire.
        /// Parts are filtered by page here, but wires are not.
        /// </summary>
        public void Draw()
        {
            DrawBackground();
            foreach (Part part in partList)
            {
                if (part.page == currentPage && !part.isDeleted)
                {
                    part.Draw(this);
                }
            }
            foreach (Wire wire in wireList)
            {
                if (!wire.isDeleted)
                {
                    wire.Draw(this);
                }
            }
        }

        /// <summary>
        /// Paints a 10-unit white frame around size, tiles Tex.grid in 100-unit squares from
        /// (10,10), then draws a 3-unit black shadow line just inside the frame.
        /// </summary>
        public void DrawBackground()
        {
            int i, j;
            int x0 = 10;
            int y0 = 10;
            int x1 = size.Width - 10;
            int y1 = size.Height - 10;

            // Draw white border.
            Render.Draw(Tex.white, new Rectangle(0, 0, size.Width, 10), MyColor.White);
            Render.Draw(Tex.white, new Rectangle(0, size.Height - 10, size.Width, 10), MyColor.White);
            Render.Draw(Tex.white, new Rectangle(0, 10, 10, size.Height - 20), MyColor.White);
            Render.Draw(Tex.white, new Rectangle(size.Width - 10, 10, 10, size.Height - 20), MyColor.White);

            // Draw grid pattern.
            for (j = y0; j < y1; j += 100)
            {
                // A tile is placed while its corner is below the far edge minus 10. With width
                // 3020, i takes 10, 110 and so on up to 2910, so 30 tiles exactly cover 10 to
                // 3010.
                for (i = x0; i < x1; i += 100)
                {
                    Render.Draw(Tex.grid, new Rectangle(i, j, 100, 100), MyColor.White);
                }
            }

            // Draw dark shadow border.
            Render.Draw(Tex.white, new Rectangle(8, 8, size.Width - 15, 3), MyColor.Black);
            Render.Draw(Tex.white, new Rectangle(8, 8, 3, size.Height - 15), MyColor.Black);
            Render.Draw(Tex.white, new Rectangle(8, size.Height - 10, size.Width - 15, 3), MyColor.Black);
            Render.Draw(Tex.white, new Rectangle(size.Width - 10, 8, 3, size.Height - 15), MyColor.Black);
        }

        /// <summary>
        /// Renders the simulated screen into displayRenderTarget. Display parts are drawn in three
        /// passes, queued script drawing is replayed on top, and pageChanged is then cleared. While
        /// simulating, parts whose state has not changed are skipped and keep their earlier pixels.
        /// </summary>
        public void DrawDisplayRenderTarget()
        {
            Part part;
            int i;
            int x, y;
            Rectangle target;
            Rectangle source;
            float zoomFactor = 1.0f;
            string partName;
            string text;
            Texture2D texture;
            bool doDrawing = false;
            bool skip;

            // Makes this design the simulator's current one before the GetWireValue calls below.
            Simulator.design = this;

            // The loss is only acknowledged here; the repaint itself comes from pageChanged, which
            // the loss handler also set.
            if (contentLost)
            {
                contentLost = false;
            }

            // For these two module names the whole screen is cleared and every part repainted on
            // each frame.
            if (displayModule == "Mobile" || displayModule == "750MDI")
            {
                pageChanged = true;    // Must refresh always.
                skip = true;
            }
            else
            {
                skip = false;
            }

            if (displayRenderTarget == null) InitDisplayRenderTarget();
            Render.SetRenderTarget(displayRenderTarget);
            Render.Begin();

            // If not simulating, then clear display.
            if (!doDrawing && !Simulator.active) skip = true;
            if (skip)
            {
                Render.Draw(Tex.white, new Rectangle(0, 0, displayWidth, displayHeight), defaultBackgroundColor);
            }

            for (int pass = 0; pass < 3; pass++)           // Three passes so background appears first, then other elements, then selection borders.
            {
                foreach (Part searchPart in partList)
                {
                    part = searchPart;
                    if (part.isDeleted) continue;
                    // A part with drawPage 0 shows on every display page, and simulatePage 0 shows
                    // all parts; otherwise only parts whose drawPage equals simulatePage pass.
                    if (part.drawPage != 0)
                    {
                        if (simulatePage != 0)
                        {
                            if (part.drawPage != simulatePage)
                            {
                                continue;
                            }
                        }
                    }
                    // The part kind comes from the database name of basePartIndex, not from
                    // part.name, and it selects the branch below.
                    partName = Database.GetPartName(part.basePartIndex);
                    Position position = new Position(part.draw.X, part.draw.Y);
                    // Pass 2 only outlines selected parts in design mode, primary in yellow and
                    // others in magenta, using the size recorded when the part was last drawn. A
                    // part never drawn has displayWidth 0 and gets no border.
                    if (pass == 2)
                    {
                        if (!Simulator.active)
                        {
                            if (part.isSelected)
                            {
                                if (part.displayWidth != 0)
                                {
                                    Render.DrawBorder(position.X, position.Y, part.displayWidth, part.displayHeight,
                                        part.selection == Selection.Primary ? MyColor.Yellow : MyColor.Magenta, Tex.selector);
                                }
                            }
                        }
                        continue;
                    }
                    // BACKGROUND draws only in pass 0 and every other kind only in pass 1, so
                    // later parts paint over the backdrop.
                    if (partName == "BACKGROUND")
                    {
                        if (pass != 0) continue;
                    }
                    else
                    {
                        if (pass != 1) continue;
                    }
                    if (partName == "BACKGROUND")
                    {
                        // In simulation, doDrawing true means the part is skipped. A disabled part
                        // is skipped; an enabled one draws on its first enabled frame, when
                        // memoryBool is still false, or whenever pageChanged is set, and is
                        // skipped otherwise because the preserved target still holds its pixels.
                        if (Simulator.active)
                        {
                            doDrawing = false;
                            if (!part.simulatorEnable) doDrawing = true;
                            if (part.memoryBool && !pageChanged) doDrawing = true;
                            // memoryBool stores this frame's enable state for the next frame's
                            // test.
                            part.memoryBool = part.simulatorEnable;
                            if (doDrawing) continue;
                        }
                        texture = Library.GetImagePremultTexture(part.image);
                        if (texture != null)
                        {
                            // The backdrop is stretched to the whole display whatever its texture
                            // size.
                            x = displayWidth;
                            y = displayHeight;
                            target = new Rectangle(position.X, position.Y, x, y);
                            Render.Draw(texture, target, MyColor.White);
                            // Remembered so that erases by later parts and by script draw calls
                            // sample this image.
                            displayBackground = texture;
                            backgroundMode = BackgroundMode.Background;
                            part.displayWidth = x;
                            part.displayHeight = y;
                        }
                    }
                    else if (partName == "CLEAR")
                    {
                        if (Simulator.active)
                        {
                            doDrawing = false;
                            if (!part.simulatorEnable) doDrawing = true;
                            if (part.memoryBool && !pageChanged) doDrawing = true;
                            part.memoryBool = part.simulatorEnable;
                            if (doDrawing) continue;
                        }
                        // CLEAR uses the part's own width and height as the area to wipe.
                        x = part.width;
                        y = part.height;
                        target = new Rectangle(position.X, position.Y, x, y);
                        // Outside simulation EraseWithBackground draws nothing, so a CLEAR part
                        // leaves no mark in design mode.
                        EraseWithBackground(target, defaultBackgroundColor);
                        part.displayWidth = part.width;
                        part.displayHeight = part.height;
                    }
                    else if (partName == "BITMAP")
                    {
                        if (Simulator.active)
                        {
                            doDrawing = false;
                            if (!part.simulatorEnable) doDrawing = true;
                            if (part.memoryBool && !pageChanged) doDrawing = true;
                            part.memoryBool = part.simulatorEnable;
                            if (doDrawing) continue;
                        }
                        MyImage image;
                        texture = Library.GetImagePremultTexture(part.image, out image);
                        if (texture != null)
                        {
                            // The size defaults to the texture's, and a non-zero part width or
                            // height overrides each axis separately, stretching the image.
                            x = texture.Width;
                            y = texture.Height;
                            if (part.width != 0) x = part.width;
                            if (part.height != 0) y = part.height;
                            target = new Rectangle(position.X, position.Y, x, y);

                            // fill region with black if it has transparency
                            if (image.anyTransparent)
                            {
                                // Images with any transparent pixel first get their area cleared,
                                // to the backdrop when the part is transparent or to black
                                // otherwise, so pixels from earlier frames do not show through.
                                if (part.transparent)
                                {
                                    EraseWithBackground(target, defaultBackgroundColor);
                                }
                                else
                                {
                                    Render.Draw(Tex.white, target, MyColor.Black);
                                }
                            }

                            Render.Draw(texture, target, MyColor.White);
                            part.displayWidth = x;
                            part.displayHeight = y;
                        }
                    }
                    else if (partName == "SPRITE")
                    {
                        int imagex = 0;
                        int imagey = 0;
                        if (Simulator.active)
                        {
                            // Inputs 1 and 2 choose the column and row of the cell to show from a
                            // sheet of equal cells.
                            imagex = Simulator.GetWireValue(part, 1);
                            imagey = Simulator.GetWireValue(part, 2);
                            // Both coordinates are packed into one int, so a change in either
                            // forces a repaint; column 2 and row 1 give 0x00010002.
                            int tempmemory = (imagey << 16) | imagex;
                            doDrawing = false;
                            if (!part.simulatorEnable) doDrawing = true;
                            if (part.memoryBool && part.memory == tempmemory && !pageChanged) doDrawing = true;
                            part.memoryBool = part.simulatorEnable;
                            part.memory = tempmemory;
                            if (doDrawing) continue;
                        }
                        MyImage image;
                        texture = Library.GetImagePremultTexture(part.image, out image);
                        if (texture != null)
                        {
                            x = texture.Width;
                            y = texture.Height;
                            if (part.width != 0) x = part.width;
                            if (part.height != 0) y = part.height;
                            target = new Rectangle(position.X, position.Y, x, y);
                            // Reads cell (imagex, imagey) of size x by y; with 32 by 32 cells,
                            // column 2 and row 1 read from (64, 32).
                            source = new Rectangle(imagex * x, imagey * y, x, y);
                            if (image.anyTransparent)
                            {
                                if (part.transparent)
                                {
                                    EraseWithBackground(target, defaultBackgroundColor);
                                }
                                else
                                {
                                    Render.Draw(Tex.white, target, MyColor.Black);
                                }
                            }
                            Render.Draw(texture, target, source, MyColor.White);
                            part.displayWidth = x;
                            part.displayHeight = y;
                        }
                    }
                    else if (partName == "PROGRESS")
                    {
                        if (Simulator.active)
                        {
                            doDrawing = false;
                            if (!part.simulatorEnable) doDrawing = true;
                            // Unlike BITMAP, a PROGRESS part also repaints whenever its value
                            // differs from the one it last drew.
                            if (part.simulatorValue == part.memory && part.memoryBool && !pageChanged) doDrawing = true;
                            part.memoryBool = part.simulatorEnable;
                            part.memory = part.simulatorValue;
                            if (doDrawing) continue;
                        }
                        MyImage image;
                        texture = Library.GetImagePremultTexture(part.image, out image);
                        if (texture != null)
                        {
                            // The texture holds two images side by side when vertical and stacked
                            // when horizontal, so the default size is half the texture along that
                            // axis; a 40 by 100 vertical texture gives 20 by 100.
                            x = texture.Width;
                            if (part.vertical) x /= 2;
                            y = texture.Height;
                            if (!part.vertical) y /= 2;
                            if (part.width != 0) x = part.width;
                            if (part.height != 0) y = part.height;
                            target = new Rectangle(position.X, position.Y, x, y);
                            if (image.anyTransparent)
                            {
                                if (part.transparent)
                                {
                                    EraseWithBackground(target, defaultBackgroundColor);
                                }
                                else
                                {
                                    Render.Draw(Tex.white, target, MyColor.Black);
                                }
                            }
                            // Only use constant when simulating.
                            if (Simulator.active && part.constant != 0)
                            {
                                // constant is the full-scale value; a larger simulatorValue is
                                // clamped to it and written back into the part.
                                if (part.simulatorValue > part.constant)
                                {
                                    part.simulatorValue = part.constant;
                                }
                                if (part.vertical)
                                {
                                    // The empty share sits at the top, taken from the right half
                                    // of the texture, and the filled share below it from the left
                                    // half. With constant 100, value 25 and height 80, emptyHeight
                                    // is 75 * 80 / 100 = 60 and filledHeight 20.
                                    int emptyHeight = (part.constant - part.simulatorValue) * y / part.constant;
                                    int filledHeight = y - emptyHeight;
                                    // The same split is computed in texture pixels, so the source
                                    // rows line up with the scaled target rows.
                                    int imagesource1 = (part.constant - part.simulatorValue) * texture.Height / part.constant;
                                    int imagesource2 = texture.Height - imagesource1;
                                    if (emptyHeight > 0)
                                    {
                                        Render.Draw(texture, new Rectangle(target.X, target.Y, x,
                                            emptyHeight), new Rectangle(texture.Width / 2, 0, texture.Width / 2,
                                            imagesource1), MyColor.White);
                                    }
                                    if (filledHeight > 0)
                                    {
                                        Render.Draw(texture, new Rectangle(target.X, target.Y + emptyHeight,
                                            x, filledHeight), new Rectangle(0, imagesource1, texture.Width / 2,
                                            imagesource2), MyColor.White);
                                    }
                                }
                                else
                                {
                                    // Horizontally the filled share is on the left, taken from the
                                    // top half, and the rest from the bottom half. With constant
                                    // 100, value 25, width 200 and texture width 400, xsize1 is
                                    // 50, xsize2 150 and imagesource1 100.
                                    int xsize1 = (part.simulatorValue * x) / part.constant;
                                    int xsize2 = x - xsize1;
                                    int imagesource1 = (part.simulatorValue * texture.Width) / part.constant;
                                    int imagesource2 = texture.Width - imagesource1;
                                    if (xsize1 > 0)
                                    {
                                        Render.Draw(texture, new Rectangle(target.X, target.Y,
                                            xsize1, y), new Rectangle(0, 0, imagesource1,
                                            texture.Height / 2), MyColor.White);
                                    }
                                    if (xsize2 > 0)
                                    {
                                        Render.Draw(texture, new Rectangle(target.X + xsize1,
                                            target.Y, xsize2, y), new Rectangle(imagesource1,
                                            texture.Height / 2, imagesource2,
                                            texture.Height / 2), MyColor.White);
                                    }
                                }
                            }
                            else
                            {
                                // Without a full-scale constant, or outside simulation, the filled
                                // image alone is drawn across the whole area.
                                if (part.vertical)
                                {
                                    source = new Rectangle(0, 0, texture.Width / 2, texture.Height);
                                }
                                else
                                {
                                    source = new Rectangle(0, 0, texture.Width, texture.Height / 2);
                                }
                                Render.Draw(texture, target, source, MyColor.White);
                            }
                            part.displayWidth = x;
                            part.displayHeight = y;
                        }
                    }
                    else if (partName == "TOUCH" || partName == "TOUCHCAPTURE")
                    {
                        // Touch areas draw nothing while simulating; in design mode they show as a
                        // tinted rectangle of the part's size.
                        part.displayWidth = part.width;
                        part.displayHeight = part.height;
                        if (!Simulator.active)
                        {
                            target = new Rectangle(position.X, position.Y, part.width, part.height);
                            Render.Draw(Tex.white, target, new MyColor(0, 16, 32, 32));
                        }
                    }
                    else if (partName == "VALUE")
                    {
                        // Measures one character of the part's font; with no explicit width the
                        // field is three characters wide, or four when tenths is set.
                        Render.MeasureCharacter(part.font, out x, out y);
                        int width = part.width;
                        if (width == 0)
                        {
                            width = x * 3;
                            if (part.tenths) width += x;
                        }
                        text = "";
                        if (Simulator.active)
                        {
                            int value = part.simulatorValue;
                            doDrawing = false;
                            // VALUE uses its own test. A disabled part forgets its state, and an
                            // enabled one is skipped only when the value equals the last drawn
                            // one, memoryBool was already true and the page did not change.
                            if (!part.simulatorEnable)
                            {
                                part.memoryBool = false;
                                doDrawing = true;
                            }
                            else
                            {
                                if (value == part.memory) doDrawing = true;
                                if (pageChanged) doDrawing = false;
                                if (!part.memoryBool) doDrawing = false;
                                part.memory = value;
                                part.memoryBool = true;
                            }
                            if (doDrawing) continue;
                            if (part.padZeros)
                            {
                                // Builds a format with one 0 per character cell: width 30 with
                                // 10-pixel characters gives {0:000}, so 7 prints as 007.
                                text = "{0:";
                                for (i = 0; i < width; i += x)
                                {
                                    text += "0";
                                }
                                text += "}";
                                text = string.Format(text, value);
                            }
                            else if (part.decimalPos > 0)
                            {
                                // decimalPos places an implied decimal point: 2 builds {0:0.00}
                                // and divides by 100, so 1234 prints as 12.34.
                                float divisor = 1.0f;
                                text = "{0:0.";
                                for (i = 0; i < part.decimalPos; i++)
                                {
                                    text += "0";
                                    divisor *= 10;
                                }
                                text += "}";
                                text = string.Format(text, (float)value / divisor);
                            }
                            else
                            {
                                text = string.Format("{0}", value);
                            }
                        }
                        else
                        {
                            // Outside simulation a placeholder shows the field layout: zeros when
                            // padded, otherwise one # per cell with a dot at offset width - x *
                            // (decimalPos + 1). Width 40, x 10 and decimalPos 1 put the dot at 20,
                            // giving ##.#.
                            if (part.padZeros)
                            {
                                for (i = 0; i < width; i += x)
                                {
                                    text += "0";
                                }
                                // A zero width would leave the text empty, so at least one
                                // character is shown.
                                if (text == "") text = "0";
                            }
                            else
                            {
                                for (i = 0; i < width; i += x)
                                {
                                    if (part.decimalPos > 0 && i == (width - x * (part.decimalPos + 1)))
                                    {
                                        text += ".";
                                    }
                                    else
                                    {
                                        text += "#";
                                    }
                                }
                                if (text == "") text = "#";
                            }
                        }
                        // zoomFactor stays 1 here, so this is the font's own measured size.
                        Vector2 measure = Render.MeasureString(part.font, text) * zoomFactor;
                        // The box is at least the field width but grows to fit longer text.
                        target = new Rectangle(position.X, position.Y,
                            Math.Max(width, (int)measure.X), y);
                        // The part's colour also becomes the current foreground colour, which
                        // later script text calls without explicit colours inherit.
                        foregroundColor = part.color;
                        if (part.transparent)
                        {
                            EraseWithBackground(target, defaultBackgroundColor);
                        }
                        else
                        {
                            Render.Draw(Tex.white, target, part.background);
                        }
                        // Text is right-aligned in the field: it starts width minus the measured
                        // width to the right, and never left of the part's position.
                        Render.DrawString(part.font, text,
                            position.ToVector2() + new Vector2(Math.Max(0, width - measure.X), 0),
                            part.color);
                        part.displayWidth = width;
                        part.displayHeight = y;
                    }
                    else if (partName == "TEXT")
                    {
                        int charx, chary;
                        Render.MeasureCharacter(part.font, out charx, out chary);
                        if (Simulator.active)
                        {
                            doDrawing = false;
                            if (!part.simulatorEnable) doDrawing = true;
                            if (part.memoryBool && !pageChanged) doDrawing = true;
                            part.memoryBool = part.simulatorEnable;
                            if (doDrawing) continue;
                        }
                        // The box width is the character count times the measured width of one
                        // character.
                        target = new Rectangle(position.X, position.Y,
                            part.customText.Length * charx, chary);
                        foregroundColor = part.color;
                        if (part.transparent)
                        {
                            EraseWithBackground(target, defaultBackgroundColor);
                        }
                        else
                        {
                            Render.Draw(Tex.white, target, part.background);
                        }
                        Render.DrawString(part.font, part.customText, position.ToVector2(), part.color);
                        part.displayWidth = part.customText.Length * charx;
                        part.displayHeight = chary;
                    }
                    else if (partName == "NEEDLE")
                    {
                        if (Simulator.active)
                        {
                            doDrawing = false;
                            if (!part.simulatorEnable) doDrawing = true;
                            // NEEDLE, like PROGRESS, repaints when its value changes as well as on
                            // enable or page change.
                            if (part.simulatorValue == part.memory && part.memoryBool && !pageChanged) doDrawing = true;
                            part.memoryBool = part.simulatorEnable;
                            part.memory = part.simulatorValue;
                            if (doDrawing) continue;
                        }
                        part.displayWidth = part.width;
                        part.displayHeight = part.height;
                        target = new Rectangle(position.X, position.Y, part.width, part.height);
                        if (part.transparent)
                        {
                            EraseWithBackground(target, defaultBackgroundColor);
                        }
                        else
                        {
                            Render.Draw(Tex.white, target, part.background);
                        }
                        Vector2 vec = new Vector2(part.width, part.height);
                        Vector2 center = position.ToVector2() + vec * 0.5f;
                        // The value maps 256 steps to a full turn, so 64 gives 90 degrees; the
                        // normal is scaled per axis by half the box size around the centre.
                        Vector2 to = center + Render.GetNormalFromAngle(part.simulatorValue * 360.0f / 256.0f) * vec * 0.5f;
                        // The tip is pulled back inside the box by one or two pixels on each side.
                        if (to.X <= (target.Left + 1)) to.X = target.Left + 2;
                        if (to.Y <= (target.Top + 1)) to.Y = target.Top + 2;
                        if (to.X >= target.Right) to.X = target.Right - 1;
                        if (to.Y >= target.Bottom) to.Y = target.Bottom - 1;
                        Render.DrawNeedle(center, to, part.color);
                    }
                }
            }

            // Queued script drawing is replayed after the parts, so it lands on top of them.
            DrawDrawList();

            Render.End();
            Render.SetRenderTarget(null);
            // Everything that needed repainting has now been drawn, so later frames may skip
            // unchanged parts again.
            pageChanged = false;
        }

        /// <summary>
        /// Clears the simulated screen to the script's background colour and replays drawing queued
        /// by the script's Init run; ResetSimulator calls it between Init and Update.
        /// </summary>
        public void DrawSimulatorReset()
        {
            if (displayRenderTarget == null) InitDisplayRenderTarget();
            Render.SetRenderTarget(displayRenderTarget);
            Render.Begin();
            Render.Draw(Tex.white, new Rectangle(0, 0, displayWidth, displayHeight), backgroundColor);
            DrawDrawList();
            Render.End();
            Render.SetRenderTarget(null);
        }

        /// <summary>
        /// Replays every queued script draw into the currently bound render target, then empties
        /// the queue. Callers must have set the target and called Render.Begin.
        /// </summary>
        public void DrawDrawList()
        {
            BackgroundMode backupBackgroundMode;
            backupBackgroundMode = backgroundMode;
            foreach (var bdraw in drawList)
            {
                // Each record carries the mode that was current when it was queued. Background
                // erases its box from the backdrop first, Opaque fills it with backColor, and any
                // other mode draws over what is already there.
                backgroundMode = bdraw.backgroundMode;
                switch (bdraw.type)
                {
                    case DrawType.Bitmap:
                        if (backgroundMode == BackgroundMode.Background)
                        {
                            EraseWithBackground(bdraw.target, bdraw.backColor);
                        }
                        else if (backgroundMode == BackgroundMode.Opaque)
                        {
                            Render.Draw(Tex.white, bdraw.target, bdraw.backColor);
                        }
                        Render.Draw(bdraw.texture, bdraw.target, bdraw.foreColor);
                        break;
                    case DrawType.BitmapSource:
                        if (backgroundMode == BackgroundMode.Background)
                        {
                            EraseWithBackground(bdraw.target, bdraw.backColor);
                        }
                        else if (backgroundMode == BackgroundMode.Opaque)
                        {
                            Render.Draw(Tex.white, bdraw.target, bdraw.backColor);
                        }
                        Render.Draw(bdraw.texture, bdraw.target, bdraw.source, bdraw.foreColor);
                        break;
                    // Rotated bitmaps ignore the background mode and draw only the texture, turned
                    // by the stored degrees, converted to radians, about origin.
                    case DrawType.BitmapSourceRotation:
                        Render.Draw(bdraw.texture, bdraw.target, bdraw.source, bdraw.foreColor, MathHelper.ToRadians(bdraw.rotation), bdraw.origin);
                        break;
                    case DrawType.Text:
                        if (backgroundMode == BackgroundMode.Background)
                        {
                            EraseWithBackground(bdraw.target, bdraw.backColor);
                        }
                        else if (backgroundMode == BackgroundMode.Opaque)
                        {
                            Render.Draw(Tex.white, bdraw.target, bdraw.backColor);
                        }
                        Render.DrawString(bdraw.font, bdraw.text, new Vector2(bdraw.target.X, bdraw.target.Y), bdraw.foreColor);
                        break;
                    case DrawType.Line:
                        Render.DrawLine(bdraw.position1, bdraw.position2, bdraw.foreColor);
                        break;
                    case DrawType.Fill:
                        Render.Draw(Tex.white, bdraw.target, bdraw.foreColor);
                        break;
                    case DrawType.Erase:
                        EraseWithBackground(bdraw.target, bdraw.backColor);
                        break;
                }
            }
            // Emptying the queue makes each script call draw once; the preserved target keeps the
            // result on later frames.
            drawList.Clear();
            // The mode set by the records is undone, so the script's own current mode carries on
            // unchanged.
            backgroundMode = backupBackgroundMode;
        }

        /// <summary>
        /// Repaints a display rectangle with the matching region of the backdrop texture, scaling
        /// from display to texture coordinates with rounding.
        /// </summary>
        public void EraseWithBackground(Rectangle target, MyColor defaultColor)
        {
            // Only acts while simulating, so design-mode callers leave their area untouched.
            if (!Simulator.active)
            {
                return;
            }
            if (displayBackground == null)
            {
                Render.Draw(Tex.white, target, defaultColor);
                return;
            }
            // Guards the divisions by display size below.
            if (displayWidth == 0 || displayHeight == 0)
            {
                return;
            }
            Rectangle source = Rectangle.Empty;
            // Each coordinate is scaled by texture size over display size and rounded to nearest
            // by adding half the divisor. A 640 by 480 backdrop on a 320 by 240 display maps
            // target (10, 10, 20, 20) to source (20, 20, 40, 40).
            source.X = (target.X * displayBackground.Width + (displayWidth / 2)) / displayWidth;
            source.Y = (target.Y * displayBackground.Height + (displayHeight / 2)) / displayHeight;
            source.Width = (target.Width * displayBackground.Width + (displayWidth / 2)) / displayWidth;
            source.Height = (target.Height * displayBackground.Height + (displayHeight / 2)) / displayHeight;
            Render.Draw(displayBackground, target, source, MyColor.White);
        }

        /// <summary>
        /// Drops parts and wires marked deleted and calls Update on the rest.
        /// </summary>
        public void Update()
        {
            int p;
            int count = partList.Count;
            for (p = 0; p < count; p++)
            {
                Part part = partList[p];
                // Removing shifts later entries down, so the index and the cached count both step
                // back to revisit the same slot.
                if (part.isDeleted)
                {
                    partList.Remove(part);
                    p--;
                    count--;
                    continue;
                }
                part.Update();
            }
            count = wireList.Count;
            for (p = 0; p < count; p++)
            {
                Wire wire = wireList[p];
                if (wire.isDeleted)
                {
                    wireList.Remove(wire);
                    p--;
                    count--;
                    continue;
                }
                wire.Update();
            }
        }

        /// <summary>
        /// Appends a new part to partList and returns it for the caller to fill in.
        /// </summary>
        public Part CreatePart()
        {
            Part part = new Part();
            partList.Add(part);
            return part;
        }

        public Wire CreateWire()
        {
            Wire wire = new Wire();
            wireList.Add(wire);
            return wire;
        }

        /// <summary>
        /// Builds an L-shaped wire on currentPage. Horizontal mode runs along start's row first and
        /// then vertically, and Vertical mode does the reverse. In Active mode nothing is added and
        /// the result is false.
        /// </summary>
        public bool AddWire(Position start, Position finish, DragMode dragMode)
        {
            if (dragMode == DragMode.Active) return false;
            Wire wire = CreateWire();
            // Horizontal from (0,0) to (50,30) gives (0,0)-(50,0) and (50,0)-(50,30); from (0,0)
            // to (0,30) the first leg would have zero length and is skipped.
            if (dragMode == DragMode.Horizontal)
            {
                if (start.Y == finish.Y)
                {
                    Segment segment = wire.CreateSegment();
                    segment.start = start;
                    segment.finish = finish;
                    segment.page = currentPage;
                }
                else
                {
                    if (start.X != finish.X)
                    {
                        Segment segment = wire.CreateSegment();
                        segment.start = start;
                        segment.finish = new Position(finish.X, start.Y);
                        segment.page = currentPage;
                    }
                    Segment segment2 = wire.CreateSegment();
                    segment2.start = new Position(finish.X, start.Y);
                    segment2.finish = finish;
                    segment2.page = currentPage;
                }
            }
            else if (dragMode == DragMode.Vertical)
            {
                if (start.X == finish.X)
                {
                    Segment segment = wire.CreateSegment();
                    segment.start = start;
                    segment.finish = finish;
                    segment.page = currentPage;
                }
                else
                {
                    if (start.Y != finish.Y)
                    {
                        Segment segment = wire.CreateSegment();
                        segment.start = start;
                        segment.finish = new Position(start.X, finish.Y);
                        segment.page = currentPage;
                    }
                    Segment segment2 = wire.CreateSegment();
                    segment2.start = new Position(start.X, finish.Y);
                    segment2.finish = finish;
                    segment2.page = currentPage;
                }
            }
            // The new wire absorbs every wire whose segment ends touch it, then pins at its ends
            // attach to it, then straight runs are joined. Merging first lets the connection check
            // see the combined wire.
            CombineWiresWithCommonEnds(wire);
            CheckForNewConnections(wire);
            CombineLinearSegments(wire);
            return true;
        }

        /// <summary>
        /// Returns the first live segment, in list order, that IsPointOnSegment reports as
        /// containing point on currentPage, along with its wire.
        /// </summary>
        public bool FindSegmentAtPoint(Position point, out Wire outWire, out Segment outSegment)
        {
            outWire = null;
            outSegment = null;
            foreach (Wire searchWire in wireList)
            {
                Wire wire = searchWire;
                if (wire.isDeleted) continue;
                foreach (Segment searchSegment in wire.segmentList)
                {
                    Segment segment = searchSegment;
                    if (segment.isDeleted) continue;
                    if (segment.IsPointOnSegment(point, currentPage))
                    {
                        outWire = wire;
                        outSegment = segment;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Merges into bwire every other live wire with a segment end touching one of bwire's ends.
        /// The merged wires are marked deleted, so bwire survives; a point in the middle of a
        /// segment does not count as a contact.
        /// </summary>
        public bool CombineWiresWithCommonEnds(Wire bwire)
        {
            bool anyDone = false;
            foreach (Wire searchWire in wireList)
            {
                Wire wire = searchWire;
                if (wire.isDeleted) continue;
                if (wire == bwire) continue;
                if (WiresShareEndpoints(wire, bwire))
                {
                    MergeWires(bwire, wire);
                    anyDone = true;
                }
            }
            return anyDone;
        }

        /// <summary>
        /// True when any live segment of one wire shares an end with any live segment of the other.
        /// </summary>
        public bool WiresShareEndpoints(Wire wire, Wire bwire)
        {
            foreach (Segment segment1 in wire.segmentList)
            {
                if (segment1.isDeleted) continue;
                foreach (Segment segment2 in bwire.segmentList)
                {
                    if (segment2.isDeleted) continue;
                    if (SegmentsShareEndpoints(segment1, segment2))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public bool SegmentsShareEndpoints(Segment segment1, Segment segment2)
        {
            // Segments on different pages never connect, even when their coordinates match.
            if (segment1.page != segment2.page) return false;
            if (segment1.start == segment2.start) return true;   // If starts same.
            if (segment1.start == segment2.finish) return true;   // If start at other finish.
            if (segment1.finish == segment2.start) return true;   // If finish at other start.
            if (segment1.finish == segment2.finish) return true;   // If finish at other finish.
            return false;
        }

        /// <summary>
        /// Moves wire2's live segments into wire1 and marks wire2's entries deleted. wire1 takes
        /// wire2's label if it has none, and pins that used wire2 are pointed at wire1 before wire2
        /// is marked deleted.
        /// </summary>
        public void MergeWires(Wire wire1, Wire wire2)
        {
            foreach (Segment segment in wire2.segmentList)
            {
                if (segment.isDeleted) continue;
                wire1.InsertSegment(segment);
                segment.isDeleted = true;
            }
            if (!wire1.hasLabel && wire2.hasLabel)
            {
                wire1.label = wire2.label;
            }
            // Repointing the pins leaves no live part referring to the deleted wire.
            foreach (Part part in partList)
            {
                if (part.isDeleted) continue;
                foreach (Pin pin in part.pinList)
                {
                    if (pin.connectedWire == wire2)
                    {
                        pin.connectedWire = wire1;
                    }
                }
            }
            wire2.isDeleted = true;
        }

        /// <summary>
        /// Attaches each pin of the part that sits on a live segment end on the part's page. A pin
        /// already connected elsewhere is overwritten, and pins not at any end are left as they
        /// are, never cleared.
        /// </summary>
        public bool CheckForNewConnections(Part part, Wire wire)
        {
            bool anyDone = false;
            Position position;
            foreach (Pin pin in part.pinList)
            {
                position = pin.position;
                foreach (Segment segment in wire.segmentList)
                {
                    if (segment.isDeleted) continue;
                    if (segment.page != part.page) continue;
                    if (segment.start == position)
                    {
                        pin.connectedWire = wire;
                        anyDone = true;
                    }
                    if (segment.finish == position)
                    {
                        pin.connectedWire = wire;
                        anyDone = true;
                    }
                }
            }
            return anyDone;
        }

        /// <summary>
        /// Tries the wire against every live part.
        /// </summary>
        public bool CheckForNewConnections(Wire wire)
        {
            bool anyDone = false;
            foreach (Part part in partList)
            {
                if (part.isDeleted) continue;
                if (CheckForNewConnections(part, wire)) anyDone = true;
            }
            return anyDone;
        }

        /// <summary>
        /// Tries every live wire against the part; when two wires end at the same pin, the one
        /// later in wireList wins.
        /// </summary>
        public bool CheckForNewConnections(Part part)
        {
            bool anyDone = false;
            foreach (Wire wire in wireList)
            {
                if (wire.isDeleted) continue;
                if (CheckForNewConnections(part, wire)) anyDone = true;
            }
            return anyDone;
        }

        /// <summary>
        /// Detaches all of a part's pins and reattaches those that still sit on a segment end, as
        /// needed after rotating or flipping. It returns true if any pin was connected before or is
        /// connected now.
        /// </summary>
        public bool ResetConnections(Part part)
        {
            bool anyDone = false;
            foreach (Pin pin in part.pinList)
            {
                if (pin.connectedWire != null)
                {
                    anyDone = true;
                    pin.connectedWire = null;
                }
            }
            if (CheckForNewConnections(part))
            {
                anyDone = true;
            }
            return anyDone;
        }

        /// <summary>
        /// True when some live part on currentPage has an unconnected pin exactly at position.
        /// </summary>
        public bool IsUnconnectedPinAtPosition(Position position)
        {
            foreach (Part part in partList)
            {
                if (part.isDeleted) continue;
                if (part.page != currentPage) continue;
                foreach (Pin pin in part.pinList)
                {
                    if (pin.connectedWire == null)
                    {
                        if (position == pin.position)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// True when any live segment on currentPage starts or ends at position.
        /// </summary>
        public bool IsSegmentEndAtPosition(Position position)
        {
            foreach (Wire wire in wireList)
            {
                if (wire.isDeleted) continue;
                foreach (Segment segment in wire.segmentList)
                {
                    if (segment.isDeleted) continue;
                    if (segment.page != currentPage) continue;
                    if (segment.start == position)
                    {
                        return true;
                    }
                    else if (segment.finish == position)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Clears every part and segment selection and also the move flags MoveSelected sets on
        /// segment ends; it returns whether anything was selected.
        /// </summary>
        public bool DeselectAll()
        {
            bool anyDone = false;
            foreach (Part part in partList)
            {
                if (part.isDeleted) continue;
                if (part.isSelected)
                {
                    anyDone = true;
                    part.selection = Selection.None;
                }
            }
            foreach (Wire wire in wireList)
            {
                if (wire.isDeleted) continue;
                foreach (Segment segment in wire.segmentList)
                {
                    if (segment.isDeleted) continue;
                    if (segment.isSelected)
                    {
                        anyDone = true;
                        segment.selection = Selection.None;
                    }
                    segment.moveStart = false;
                    segment.moveFinish = false;
                }
            }
            return anyDone;
        }

        /// <summary>
        /// Turns primary selections into secondary and keeps the selection set. It returns true
        /// when anything is selected, changed or not.
        /// </summary>
        public bool DemoteSelected()
        {
            bool anyDone = false;
            foreach (Part part in partList)
            {
                if (part.isDeleted) continue;
                if (part.isSelected)
                {
                    anyDone = true;
                    if (part.selection == Selection.Primary)
                    {
                        part.selection = Selection.Secondary;
                    }
                }
            }
            foreach (Wire wire in wireList)
            {
                if (wire.isDeleted) continue;
                foreach (Segment segment in wire.segmentList)
                {
                    if (segment.isDeleted) continue;
                    if (segment.isSelected)
                    {
                        anyDone = true;
                        if (segment.selection == Selection.Primary)
                        {
                            segment.selection = Selection.Secondary;
                        }
                    }
                }
            }
            return anyDone;
        }

        /// <summary>
        /// Makes the first secondary-selected part in list order primary and stops there; segments
        /// are never promoted.
        /// </summary>
        public bool PromoteSelected()
        {
            foreach (Part part in partList)
            {
                if (part.isDeleted) continue;
                if (part.isSelected)
                {
                    if (part.selection == Selection.Secondary)
                    {
                        part.selection = Selection.Primary;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Removes only secondary selections from parts and segments, leaving primaries selected.
        /// </summary>
        public bool DeselectSecondary()
        {
            bool anyDone = false;
            foreach (Part part in partList)
            {
                if (part.isDeleted) continue;
                if (part.selection == Selection.Secondary)
                {
                    anyDone = true;
                    part.selection = Selection.None;
                }
            }
            foreach (Wire wire in wireList)
            {
                if (wire.isDeleted) continue;
                foreach (Segment segment in wire.segmentList)
                {
                    if (segment.isDeleted) continue;
                    if (segment.selection == Selection.Secondary)
                    {
                        anyDone = true;
                        segment.selection = Selection.None;
                    }
                }
            }
            return anyDone;
        }

        /// <summary>
        /// Drags the selection by change. The first call of a drag shifts the ends of unselected
        /// segments that touch moved pins or selected segment ends and flags those ends. Later
        /// calls move selected segments whole plus the flagged ends, so attached wires stretch
        /// instead of detaching.
        /// </summary>
        public bool MoveSelected(Position change)
        {
            bool anyDone = false;
            if (firstMove)
            {
                // Flags left from an earlier drag would otherwise move the wrong ends.
                ClearWireMoveEnables();
            }
            foreach (Part part in partList)
            {
                if (part.isDeleted) continue;
                if (part.isSelected)
                {
                    anyDone = true;
                    if (firstMove)
                    {
                        foreach (Pin pin in part.pinList)
                        {
                            if (pin.connectedWire != null)
                            {
                                // Segment ends are matched before part.position changes, while
                                // pin.position is still read for the old location.
                                MoveSegmentAtPosition(pin.connectedWire, pin.position, part.page, change);
                            }
                        }
                    }
                    part.position += change;
                }
            }
            foreach (Wire wire in wireList)
            {
                if (wire.isDeleted) continue;
                foreach (Segment segment in wire.segmentList)
                {
                    if (segment.isDeleted) continue;
                    if (firstMove)
                    {
                        if (segment.isSelected)
                        {
                            anyDone = true;
                            // Neighbours are found at the old end positions, so these calls come
                            // before the segment itself moves.
                            MoveSegmentAtPosition(wire, segment.start, segment.page, change);
                            MoveSegmentAtPosition(wire, segment.finish, segment.page, change);
                            segment.start += change;
                            segment.finish += change;
                        }
                    }
                    else
                    {
                        anyDone = true;
                        if (segment.isSelected)
                        {
                            segment.start += change;
                            segment.finish += change;
                        }
                        else
                        {
                            if (segment.moveStart)
                            {
                                segment.start += change;
                            }
                            if (segment.moveFinish)
                            {
                                segment.finish += change;
                            }
                        }
                    }
                }
            }
            // Only the first call latches ends; firstMove must be set true again before the next
            // drag.
            firstMove = false;
            if (anyDone)
            {
                DocumentChanged();
            }
            return anyDone;
        }

        /// <summary>
        /// Shifts each end of an unselected live segment on page that lies at position and flags
        /// that end for later MoveSelected calls. Selected segments are skipped because
        /// MoveSelected moves them itself.
        /// </summary>
        public bool MoveSegmentAtPosition(Wire wire, Position position, int page, Position change)
        {
            bool anyDone = false;
            foreach (Segment segment in wire.segmentList)
            {
                if (segment.isDeleted) continue;
                if (segment.isSelected) continue;
                if (segment.page != page) continue;
                if (segment.start == position)
                {
                    segment.start += change;
                    segment.moveStart = true;
                    anyDone = true;
                }
                if (segment.finish == position)
                {
                    segment.finish += change;
                    segment.moveFinish = true;
                    anyDone = true;
                }
            }
            return anyDone;
        }

        /// <summary>
        /// Clears the per-end move flags on every live segment before a new drag latches its own.
        /// </summary>
        public void ClearWireMoveEnables()
        {
            foreach (Wire wire in wireList)
            {
                if (wire.isDeleted) continue;
                foreach (Segment segment in wire.segmentList)
                {
                    if (segment.isDeleted) continue;
                    segment.moveStart = false;
                    segment.moveFinish = false;
                }
            }
        }

        /// <summary>
        /// Moves selected display parts on the simulated screen, only outside simulation, and
        /// clamps each inside the display. DocumentChanged(false) keeps routed and compiled, since
        /// only draw coordinates change.
        /// </summary>
        public bool MoveDisplayElements(Position change)
        {
            bool anyDone = false;
            if (Simulator.active) return false;
            foreach (Part part in partList)
            {
                if (part.isDeleted) continue;
                if (part.isSelected && part.isDisplayElement)
                {
                    anyDone = true;
                    part.draw.X += change.X;
                    part.draw.Y += change.Y;
                    BoundDrawPosition(part);
                }
            }
            if (anyDone)
            {
                DocumentChanged(false);
            }
            return anyDone;
        }

        /// <summary>
        /// Returns the primary-selected display part if there is one, otherwise the last selected
        /// display part in list order, or null.
        /// </summary>
        public Part GetSelectedDisplayPart()
        {
            Part result = null;
            foreach (Part part in partList)
            {
                if (part.isDeleted) continue;
                if (part.isSelected && part.isDisplayElement)
                {
                    result = part;
                    if (part.selection == Selection.Primary) break;
                }
            }
            return result;
        }

        /// <summary>
        /// Deletes all selected parts and segments, removes wires left empty, splits wires that
        /// fell apart, and then re-derives pin connections. It returns whether anything changed.
        /// </summary>
        public bool Delete()
        {
            int p, j;
            bool anydeleted = false;

            for (p = 0; p < partList.Count; p++)
            {
                Part part = partList[p];

                if (part.isDeleted) continue;
                if (!part.isSelected) continue;
                part.isDeleted = true;
                anydeleted = true;
            }

            for (p = 0; p < wireList.Count; p++)
            {
                Wire wire = wireList[p];

                if (wire.isDeleted) continue;
                // anyDelete records whether this wire lost segments, and the pin pass below reads
                // it. Wires appended by SplitSeperatedWires during this loop are visited as well,
                // since Count is read again, and get it reset to false.
                wire.anyDelete = false;
                for (j = 0; j < wire.segmentList.Count; j++)
                {
                    Segment segment = wire.segmentList[j];

                    if (segment.isDeleted) continue;
                    if (!segment.isSelected) continue;
                    segment.isDeleted = true;
                    wire.anyDelete = true;
                    anydeleted = true;
                }
                // A wire left with no segments is deleted. One that lost only some is
                // straightened, and pieces no longer joined to its labelled or first segment move
                // to a new wire.
                if (!wire.AnySegments())
                {
                    wire.isDeleted = true;
                    anydeleted = true;
                }
                else if (wire.anyDelete)
                {
                    CombineLinearSegments(wire);
                    SplitSeperatedWires(wire);
                }
            }
            for (p = 0; p < partList.Count; p++)
            {
                Part part = partList[p];

                if (part.isDeleted) continue;

                // Pins on a shortened wire are detached, then reattached wherever a live segment
                // end still sits on them, which may be the original wire or a split-off one.
                foreach (Pin pin in part.pinList)
                {
                    if (pin.connectedWire != null)
                    {
                        if (pin.connectedWire.anyDelete)
                        {
                            pin.connectedWire = null;
                            anydeleted = true;
                        }
                    }
                }
                if (CheckForNewConnections(part)) anydeleted = true;
            }
            return anydeleted;
        }

        /// <summary>
        /// Selects every live part and segment on currentPage whose rectangle meets the box between
        /// the two corners, and returns whether any were found.
        /// </summary>
        public bool SelectRange(Position point1, Position point2)
        {
            Rectangle select;
            bool foundselect = false;
            int temp;
            bool first;

            // Orders the corners so point1 is top-left, whichever way the box was dragged.
            if (point1.X > point2.X)
            {
                temp = point1.X;
                point1.X = point2.X;
                point2.X = temp;
            }
            if (point1.Y > point2.Y)
            {
                temp = point1.Y;
                point1.Y = point2.Y;
                point2.Y = temp;
            }
            // The +1 makes the region inclusive, so a box whose corners coincide is still 1 by 1
            // and can intersect.
            Rectangle selectRegion = new Rectangle(point1.X, point1.Y,
                point2.X - point1.X + 1, point2.Y - point1.Y + 1);

            // The first hit, with parts checked before segments, becomes primary and every later
            // one secondary; selections outside the region are not cleared.
            first = true;
            foreach (Part part in partList)
            {
                if (part.isDeleted) continue;
                if (part.page != currentPage) continue;
                select = part.GetRectangle();
                if (selectRegion.Intersects(select))
                {
                    part.selection = first ? Selection.Primary : Selection.Secondary;
                    first = false;
                    foundselect = true;
                }
            }
            foreach (Wire wire in wireList)
            {
                if (wire.isDeleted) continue;
                foreach (Segment segment in wire.segmentList)
                {
                    if (segment.isDeleted) continue;
                    if (segment.page != currentPage) continue;
                    select = segment.GetRectangle();
                    if (selectRegion.Intersects(select))
                    {
                        segment.selection = first ? Selection.Primary : Selection.Secondary;
                        first = false;
                        foundselect = true;
                    }
                }
            }
            return foundselect;
        }

        /// <summary>
        /// Re-derives wiring once a drag ends. Pins of moved parts or wires are detached and
        /// re-checked, stretched wires are merged and straightened, zero-length segments are
        /// removed, and moved wires are merged, connected and straightened.
        /// </summary>
        public bool UpdateSelectedConnections()
        {
            Wire wire;
            bool selected;
            bool anydone = false;

            // If a part moved, then disconnect wires.
            foreach (Part part in partList)
            {
                if (part.isDeleted) continue;
                selected = part.isSelected;
                foreach (Pin pin in part.pinList)
                {
                    wire = pin.connectedWire;
                    if (wire == null) continue;
                    // Each pin of a moved part, or on a moved wire, is detached; it is reattached
                    // below only if a segment end still sits on it.
                    if (part.isSelected || wire.isSelected)
                    {
                        pin.connectedWire = null;
                        anydone = true;
                        selected = true;
                    }
                    // When a part moved but its wire did not, the wire was stretched, so touching
                    // wires are merged and runs that became straight are joined.
                    if (part.isSelected && !wire.isSelected)
                    {
                        if (CombineWiresWithCommonEnds(wire)) anydone = true;
                        if (CombineLinearSegments(wire)) anydone = true;
                    }
                }
                if (selected)
                {
                    if (CheckForNewConnections(part)) anydone = true;
                }
            }
            // Combine connected wires with no connectors and fix moved wires.
            foreach (Wire searchWire in wireList)
            {
                Wire wire1 = searchWire;
                if (wire1.isDeleted) continue;
                foreach (Segment segment in wire1.segmentList)
                {
                    if (segment.isDeleted) continue;
                    // A segment whose ends were dragged onto each other now has zero length and is
                    // deleted.
                    if (segment.start == segment.finish)
                    {
                        segment.isDeleted = true;
                    }
                }
                // A moved wire may now touch other wires or pins.
                if (wire1.isSelected)
                {
                    if (CombineWiresWithCommonEnds(wire1)) anydone = true;
                    if (CheckForNewConnections(wire1)) anydone = true;
                    if (CombineLinearSegments(wire1)) anydone = true;
                }
            }
            return anydone;
        }

        /// <summary>
        /// True as soon as any live part or live wire reports itself selected.
        /// </summary>
        public bool AnythingSelected()
        {
            foreach (Part part in partList)
            {
                if (part.isDeleted) continue;
                if (part.isSelected)
                {
                    return true;
                }
            }
            foreach (Wire wire in wireList)
            {
                if (wire.isDeleted) continue;
                if (wire.isSelected)
                {
                    return true;
                }
            }
            return false;
        }

        public void WriteDebug()
        {
            foreach (Part part in partList)
            {
                if (part.isDeleted) continue;
                foreach (Pin pin in part.pinList)
                {
                }
            }
            foreach (Wire wire in wireList)
            {
                if (wire.isDeleted) continue;
                foreach (Segment segment in wire.segmentList)
                {
                }
            }
        }

        /// <summary>
        /// Joins pairs of collinear segments of one wire that meet end to end into a single
        /// segment. It returns whether any pair was joined.
        /// </summary>
        public bool CombineLinearSegments(Wire wire)
        {
            bool anyDone = false;
            bool combine;
            foreach (Segment segment1 in wire.segmentList)
            {
                if (segment1.isDeleted) continue;
                foreach (Segment segment2 in wire.segmentList)
                {
                    if (segment2.isDeleted) continue;
                    if (segment1 == segment2) continue;
                    if (segment1.page != segment2.page) continue;

                    // Only join where exactly two segments meet.
                    combine = false;
                    // A third end at the shared point keeps it as a junction.
                    if (segment1.start == segment2.start && wire.GetEndpointCount(segment1.start, segment1.page) == 2) combine = true;
                    if (segment1.start == segment2.finish && wire.GetEndpointCount(segment1.start, segment1.page) == 2) combine = true;
                    if (segment1.finish == segment2.start && wire.GetEndpointCount(segment1.finish, segment1.page) == 2) combine = true;
                    if (segment1.finish == segment2.finish && wire.GetEndpointCount(segment1.finish, segment1.page) == 2) combine = true;
                    if (!combine) continue;

                    // Both horizontal on the same row or both vertical on the same column.
                    combine = false;
                    if (segment1.start.Y == segment1.finish.Y && segment1.start.Y == segment2.start.Y && segment2.start.Y == segment2.finish.Y) combine = true;
                    if (segment1.start.X == segment1.finish.X && segment1.start.X == segment2.start.X && segment2.start.X == segment2.finish.X) combine = true;
                    if (!combine) continue;

                    // The two direction vectors point away from the shared point. They must be
                    // opposite, so the pieces continue each other instead of overlapping.
                    if (segment1.start == segment2.start)
                    {
                        if (Position.OpposingVectors(segment1.finish - segment1.start, segment2.finish - segment2.start))
                        {
                            segment1.start = segment2.finish;
                            segment2.isDeleted = true;
                            // A label on the absorbed piece is kept on the surviving one.
                            if (segment2.label) segment1.label = true;
                            anyDone = true;
                        }
                    }
                    else if (segment1.start == segment2.finish)
                    {
                        if (Position.OpposingVectors(segment1.finish - segment1.start, segment2.start - segment2.finish))
                        {
                            segment1.start = segment2.start;
                            segment2.isDeleted = true;
                            if (segment2.label) segment1.label = true;
                            anyDone = true;
                        }
                    }
                    else if (segment1.finish == segment2.start)
                    {
                        // For example, (0,0)-(50,0) and (50,0)-(100,0) share (50,0) with vectors
                        // (-50,0) and (50,0), which oppose, so segment1 becomes (0,0)-(100,0).
                        if (Position.OpposingVectors(segment1.start - segment1.finish, segment2.finish - segment2.start))
                        {
                            segment1.finish = segment2.finish;
                            segment2.isDeleted = true;
                            if (segment2.label) segment1.label = true;
                            anyDone = true;
                        }
                    }
                    else if (segment1.finish == segment2.finish)
                    {
                        if (Position.OpposingVectors(segment1.start - segment1.finish, segment2.start - segment2.finish))
                        {
                            segment1.finish = segment2.start;
                            segment2.isDeleted = true;
                            if (segment2.label) segment1.label = true;
                            anyDone = true;
                        }
                    }
                }
            }
            return anyDone;
        }

        /// <summary>
        /// Splits segments at point without merging wires at the new end.
        /// </summary>
        public bool SplitWire(Position point)
        {
            return SplitSegment(point, false);
        }

        /// <summary>
        /// Cuts every live segment on currentPage that passes through point, but not at one of its
        /// ends, into two pieces meeting at point. Other wires or pins can then attach there, and
        /// when combine is set, wires touching the new ends are merged.
        /// </summary>
        public bool SplitSegment(Position point, bool combine)
        {
            int k;
            bool anyDone = false;
            foreach (Wire wire in wireList)
            {
                if (wire.isDeleted) continue;
                for (k = 0; k < wire.segmentList.Count; k++)
                {
                    Segment segment = wire.segmentList[k];
                    if (segment.isDeleted) continue;
                    if (segment.page != currentPage) continue;
                    if (point == segment.start) continue;
                    if (point == segment.finish) continue;
                    if (segment.IsPointOnSegment(point, currentPage, true))
                    {
                        // The new piece is appended to segmentList, so this loop reaches it but
                        // skips it, because point equals its start.
                        Segment newsegment = wire.CreateSegment();
                        newsegment.start = point;
                        newsegment.finish = segment.finish;
                        segment.finish = point;
                        newsegment.page = segment.page;
                        if (combine)
                        {
                            CombineWiresWithCommonEnds(wire);
                        }
                        anyDone = true;
                    }
                }
            }
            // A split records the document change and an undo snapshot itself.
            if (anyDone)
            {
                DocumentChanged();
                UpdateUndo();
            }
            return anyDone;
        }

        /// <summary>
        /// Keeps in the wire only the segments connected to its labelled segments, or to its first
        /// live segment when none are labelled, and moves every other segment to one new wire.
        /// </summary>
        public bool SplitSeperatedWires(Wire wire)
        {
            int count;

            bool anyDone = false;
            bool hasLabels = false;

            count = 0;
            // Labelled segments are the flood seeds when the wire has any; otherwise the first
            // live segment is the only seed.
            if (wire.AnyLabels())
            {
                hasLabels = true;
            }
            foreach (Segment segment in wire.segmentList)
            {
                if (segment.isDeleted) continue;
                count++;
                if (hasLabels)
                {
                    if (segment.label)
                    {
                        segment.flood = true;
                    }
                    else
                    {
                        segment.flood = false;
                    }
                }
                else
                {
                    if (count == 1)
                    {
                        segment.flood = true;
                    }
                    else
                    {
                        segment.flood = false;
                    }
                }
            }
            // With one live segment or none there is nothing to separate.
            if (count <= 1) return false;

            bool more;
            do
            {
                // Each pass spreads the mark to segments sharing an end with a marked one, and the
                // loop repeats until a pass marks nothing new.
                more = false;
                foreach (Segment searchSegment1 in wire.segmentList)
                {
                    Segment segment1 = searchSegment1;
                    if (segment1.isDeleted) continue;
                    if (!segment1.flood) continue;
                    foreach (Segment segment2 in wire.segmentList)
                    {
                        if (segment2.isDeleted) continue;
                        if (segment1 == segment2) continue;
                        if (segment2.flood) continue;
                        if (SegmentsShareEndpoints(segment1, segment2))
                        {
                            segment2.flood = true;
                            more = true;
                        }
                    }
                }
            } while (more);
            // Every unreached segment, whether one piece or several, goes to this single new wire.
            // The original keeps the reached part, and pins are not reconnected here.
            Wire newwire = CreateWire();
            count = 0;
            foreach (Segment segment1 in wire.segmentList)
            {
                if (segment1.isDeleted) continue;
                if (segment1.flood) continue;
                newwire.InsertSegment(segment1);
                segment1.isDeleted = true;
                anyDone = true;
                count++;
            }
            // A new wire that received nothing is marked deleted straight away.
            if (count == 0) newwire.isDeleted = true;
            return anyDone;
        }

        /// <summary>
        /// Moves the part of the wire reachable from startSegment through shared ends into a new
        /// wire and reconnects pins to it; the rest stays in the original wire.
        /// </summary>
        public bool SeperateConnectedSegments(Wire wire, Segment startSegment)
        {
            int count;
            bool anyDone = false;

            // Clear flood state.
            foreach (Segment segment in wire.segmentList)
            {
                if (segment.isDeleted) continue;
                segment.flood = false;
            }
            startSegment.flood = true;

            // Repeat thru segments spreading flood state.
            bool more;
            do
            {
                more = false;
                foreach (Segment segment1 in wire.segmentList)
                {
                    if (segment1.isDeleted) continue;
                    if (segment1.flood)
                    {
                        foreach (Segment segment2 in wire.segmentList)
                        {
                            if (segment2.isDeleted) continue;
                            if (segment1 == segment2) continue;
                            if (segment2.flood) continue;
                            if (SegmentsShareEndpoints(segment1, segment2))
                            {
                                segment2.flood = true;
                                more = true;
                            }
                        }
                    }
                }
            } while (more);

            // Move segments to new wire.
            Wire newwire = CreateWire();
            // Reached segments go to the new wire, which is the opposite of SplitSeperatedWires.
            count = 0;
            foreach (Segment segment in wire.segmentList)
            {
                if (segment.isDeleted) continue;
                if (!segment.flood) continue;
                newwire.InsertSegment(segment);
                segment.isDeleted = true;
                anyDone = true;
                count++;
            }
            if (count == 0)
            {
                newwire.isDeleted = true;
            }
            else
            {
                // Pins on the moved piece are pointed at the new wire; other pins are not touched.
                CheckForNewConnections(newwire);
            }
            return anyDone;
        }

        /// <summary>
        /// Writes the design as XML through Parse: settings, parts with pins, wires with segments,
        /// optional messages, and then the script as raw text after the Design element. It removes
        /// deleted objects from the lists first.
        /// </summary>
        public bool WriteXmlDocument()
        {
            // Records the current user's ID as the last modifier.
            modifiedGuid = Settings.guid;
            // Deleted parts, wires and segments are removed before writing, so the stored wire
            // indices have no gaps.
            for (int n = 0; n < partList.Count; n++)
            {
                if (partList[n].isDeleted)
                {
                    partList.RemoveAt(n); n--;
                }
            }
            for (int n = 0; n < wireList.Count; n++)
            {
                if (wireList[n].isDeleted)
                {
                    wireList.RemoveAt(n); n--;
                }
                else
                {
                    // index equals the wire's position after compaction. It is what pins write as
                    // their Wire reference, and ReadXmlDocument turns it back into
                    // wireList[index].
                    wireList[n].index = n;
                    for (int i = 0; i < wireList[n].segmentList.Count; i++)
                    {
                        if (wireList[n].segmentList[i].isDeleted)
                        {
                            wireList[n].segmentList.RemoveAt(i);
                            i--;
                        }
                    }
                }
            }
            Parse.WriteStartElement("Design");
            Parse.WriteString("GUID", documentGuid.ToString());
            Parse.WriteString("Modified", modifiedGuid.ToString());
            Parse.WriteString("Creator", creatorGuid.ToString());
            Parse.WriteInt32("DocumentVersion", saveVersion);
            Parse.WriteString("PublishFileName", publishFileName);
            Parse.WriteBoolean("PublishImages", publishImages, true);
            Parse.WriteBoolean("PublishCodeScript", publishCodeScript, false);
            Parse.WriteBoolean("PublishCombined", publishCombined, false);
            Parse.WriteInt32("DisplayWidth", displayWidth, 320);
            Parse.WriteInt32("DisplayHeight", displayHeight, 240);
            Parse.WriteString("DisplayModule", displayModule, "516CAND");
            Parse.WriteString("ConnectAddress", connectAddress, "1.2.3.4");
            Parse.WriteBoolean("AllowLowerCase", allowLowerCase, false);
            Parse.WriteInt32("HeapSize", codeHeapMemorySize);
            Parse.WriteString("ModuleTarget", moduleTarget, "");
            Parse.WriteString("ModuleRevision", moduleRevision, "");
            Parse.WriteString("CombinedFileName", combinedFileName, "Combined.hex");
            Parse.WriteBoolean("EnableEmail", enableEmail, false);
            Parse.WriteString("EmailUserName", emailUserName, "");
            Parse.WriteString("EmailPassword", emailPassword, "");
            Parse.WriteString("EmailFromAddress", emailFromAddress, "");
            Parse.WriteBoolean("AutoImportScript", autoImportScript, false);
            Parse.WriteString("CodeScriptFilename", codeScriptFilename, "*.c");
            Parse.WriteStartElement("Parts");
            foreach (Part part in partList)
            {
                Parse.WriteStartElement("Part");
                Parse.WriteBoolean("Delete", part.isDeleted, false);
                Parse.WriteString("Name", part.name);
                Parse.WriteInt32("X", part.position.X);
                Parse.WriteInt32("Y", part.position.Y);
                Parse.WriteInt32("Page", part.page, 1);
                Parse.WriteInt32("Rotation", part.rotation, 0);
                Parse.WriteBoolean("Flip", part.flip, false);
                Parse.WriteString("FileName", part.filename, "");
                Parse.WriteInt32("DrawX", part.draw.X, 0);
                Parse.WriteInt32("DrawY", part.draw.Y, 0);
                Parse.WriteString("Text", part.customText, "");
                Parse.WriteInt32("Width", part.width, 0);
                Parse.WriteInt32("Height", part.height, 0);
                // The unsigned ID and mask are written through an int cast and cast back to uint
                // on reading, which keeps all 32 bits.
                Parse.WriteInt32("CanID", (int)part.canID, 0);
                Parse.WriteInt32("CanMask", (int)part.canMask, 0x1FFFFFFF);
                Parse.WriteInt32("DrawPage", part.drawPage, 0);
                Parse.WriteInt32("Constant", part.constant, 0);
                Parse.WriteInt32("Timer", part.timer, 0);
                Parse.WriteString("Image", part.image, "");
                Parse.WriteInt32("Route", part.route, -1);
                Parse.WriteInt32("Red", part.color.R, 255);
                Parse.WriteInt32("Green", part.color.G, 255);
                Parse.WriteInt32("Blue", part.color.B, 255);
                Parse.WriteInt32("BackRed", part.background.R, 255);
                Parse.WriteInt32("BackGreen", part.background.G, 255);
                Parse.WriteInt32("BackBlue", part.background.B, 255);
                Parse.WriteBoolean("Transparent", part.transparent, false);
                Parse.WriteBoolean("PadZeroes", part.padZeros, false);
                Parse.WriteBoolean("DisableOverflow", part.disableOverflow, false);
                Parse.WriteBoolean("Tenths", part.tenths, false);
                Parse.WriteBoolean("Vertical", part.vertical, false);
                Parse.WriteString("Font", part.font.ToString(), "Large");
                Parse.WriteInt32("Decimal", part.decimalPos, 0);
                Parse.WriteStartElement("Pins");
                foreach (Pin pin in part.pinList)
                {
                    Parse.WriteStartElement("Pin");
                    // tempIndex -1 marks an unconnected pin.
                    pin.tempIndex = -1;
                    if (pin.connectedWire != null) pin.tempIndex = pin.connectedWire.index;
                    Parse.WriteInt32("Wire", pin.tempIndex, -1);
                    Parse.WriteBoolean("Invert", pin.isInverted, false);
                    Parse.WriteEndElement("Pin");
                }
                Parse.WriteEndElement("Pins");
                Parse.WriteEndElement("Part");
            }
            Parse.WriteEndElement("Parts");
            Parse.WriteStartElement("Wires");
            foreach (Wire wire in wireList)
            {
                Parse.WriteStartElement("Wire");
                Parse.WriteBoolean("Delete", wire.isDeleted, false);
                Parse.WriteString("Name", wire.saveLabel, "");
                Parse.WriteInt32("MemoryIndex", wire.memoryIndex);
                Parse.WriteString("MemoryType", Database.MemoryTypeToString(wire.memoryType));
                Parse.WriteInt32("SimulatorValue", wire.simulatorValue, 0);
                Parse.WriteStartElement("Segments");
                foreach (Segment segment in wire.segmentList)
                {
                    Parse.WriteStartElement("Segment");
                    Parse.WriteBoolean("Delete", segment.isDeleted, false);
                    Parse.WriteBoolean("Label", segment.label);
                    Parse.WriteInt32("StartX", segment.start.X);
                    Parse.WriteInt32("StartY", segment.start.Y);
                    Parse.WriteInt32("FinishX", segment.finish.X);
                    Parse.WriteInt32("FinishY", segment.finish.Y);
                    Parse.WriteInt32("Page", segment.page, 1);
                    Parse.WriteEndElement("Segment");
                }
                Parse.WriteEndElement("Segments");
                Parse.WriteEndElement("Wire");
            }
            Parse.WriteEndElement("Wires");
            // Messages are written only when there are some; reading treats the element as
            // optional.
            if (messageList.Count > 0)
            {
                Parse.WriteStartElement("Messages");
                foreach (DesignMessage dm in messageList)
                {
                    Parse.WriteStartElement("Message");
                    Parse.WriteString("Type", dm.Type.ToString());
                    Parse.WriteHexUInt32("ID", dm.ID);
                    Parse.WriteHexUInt32("Mask", dm.Mask);
                    Parse.WriteInt32("Len", dm.Len);
                    Parse.WriteInt32("Period", dm.Period);
                    // Len data bytes are written as Data1, Data2 and so on, numbered from 1.
                    for (int j = 0; j < dm.Len; j++)
                    {
                        Parse.WriteHexUInt32(string.Format("Data{0}", j + 1), dm.Data[j]);
                    }
                    foreach (DesignValue dv in dm.valueList)
                    {
                        Parse.WriteStartElement("Value");
                        Parse.WriteString("Label", dv.Label);
                        Parse.WriteInt32("BitOffset", dv.BitOffset);
                        Parse.WriteInt32("BitCount", dv.BitCount);
                        Parse.WriteBoolean("BigEndian", dv.BigEndian);
                        Parse.WriteFloat("Offset", dv.Offset);
                        Parse.WriteFloat("Scale", dv.Scale);
                        Parse.WriteString("Units", dv.Units);
                        Parse.WriteEndElement("Value");
                    }
                    Parse.WriteEndElement("Message");
                }
                Parse.WriteEndElement("Messages");
            }
            Parse.WriteEndElement("Design");
            // The script follows the closing Design element as raw text. A line break is appended
            // to the codeScript field itself when it does not already end in one.
            if (codeScript != "")
            {
                if (codeScript.Length > 0)
                {
                    int n = codeScript.Length - 1;
                    if (codeScript[n] != '\n' && codeScript[n] != '\r')
                    {
                        codeScript += "\r\n";
                    }
                }
                Parse.WriteStartElement("CodeScript");
                Parse.WriteRawText(codeScript);
                Parse.WriteEndElement("CodeScript");
            }
            return true;
        }

        /// <summary>
        /// Replaces the whole design with one read through Parse, applies migrations for older
        /// document versions, and then resolves pin-to-wire indices. The read order of elements
        /// matches WriteXmlDocument.
        /// </summary>
        public bool ReadXmlDocument()
        {
            int i, j, count;

            partList.Clear();
            wireList.Clear();
            messageList.Clear();
            Parse.ReadStartDocument();
            Parse.ReadStartElement("Design");
            string guid = Parse.ReadString("GUID");
            // An unreadable document ID is replaced by a new one; unreadable modifier and creator
            // IDs leave the current values in place.
            try
            {
                documentGuid = new Guid(guid);
            }
            catch
            {
                documentGuid = Guid.NewGuid();
            }
            guid = Parse.ReadString("Modified");
            try
            {
                modifiedGuid = new Guid(guid);
            }
            catch
            {
            }
            guid = Parse.ReadString("Creator");
            try
            {
                creatorGuid = new Guid(guid);
            }
            catch
            {
            }
            // Stored in the shared openVersion for the migrations below.
            openVersion = Parse.ReadInt32("DocumentVersion", 0);
            publishFileName = Parse.ReadString("PublishFileName", "START.CSC");
            publishImages = Parse.ReadBoolean("PublishImages", true);
            publishCodeScript = Parse.ReadBoolean("PublishCodeScript", false);
            publishCombined = Parse.ReadBoolean("PublishCombined", false);
            displayWidth = Parse.ReadInt32("DisplayWidth", 320);
            displayHeight = Parse.ReadInt32("DisplayHeight", 240);
            displayModule = Parse.ReadString("DisplayModule", "516CAND");
            allowLowerCase = Parse.ReadBoolean("AllowLowerCase", false);
            connectAddress = Parse.ReadString("ConnectAddress", "1.2.3.4");
            // The heap default depends on the module read just above, so DisplayModule must be
            // read first. The old iOS name is renamed only afterwards, so it gets the general
            // default of 4096.
            codeHeapMemorySize = Parse.ReadInt32("HeapSize", GetDefaultScriptMemorySize(displayModule));
            moduleTarget = Parse.ReadString("ModuleTarget", "");
            moduleRevision = Parse.ReadString("ModuleRevision", "");
            combinedFileName = Parse.ReadString("CombinedFileName", "Combined.hex");
            enableEmail = Parse.ReadBoolean("EnableEmail", false);
            emailUserName = Parse.ReadString("EmailUserName", "");
            emailPassword = Parse.ReadString("EmailPassword", "");
            emailFromAddress = Parse.ReadString("EmailFromAddress", "");
            if (displayModule == "iOS")
            {
                displayModule = "Mobile";
            }
            autoImportScript = Parse.ReadBoolean("AutoImportScript", false);
            codeScriptFilename = Parse.ReadString("CodeScriptFilename", "*.c");
            Parse.ReadStartElement("Parts");
            while (Parse.ReadStartElement("Part"))
            {
                Part part = CreatePart();
                part.isDeleted = Parse.ReadBoolean("Delete", false);
                string name = Parse.ReadString("Name");
                part.SetName(name);
                part.position.X = Parse.ReadInt32("X");
                part.position.Y = Parse.ReadInt32("Y");
                part.page = Parse.ReadInt32("Page", 1);
                part.rotation = Parse.ReadInt32("Rotation", 0);
                part.flip = Parse.ReadBoolean("Flip", false);
                part.filename = Parse.ReadString("FileName", "");
                part.draw.X = Parse.ReadInt32("DrawX", 0);
                part.draw.Y = Parse.ReadInt32("DrawY", 0);
                part.customText = Parse.ReadString("Text");
                part.width = Parse.ReadInt32("Width", 0);
                part.height = Parse.ReadInt32("Height", 0);
                part.canID = (uint)Parse.ReadInt32("CanID", 0);
                part.canMask = (uint)Parse.ReadInt32("CanMask", 0x1FFFFFFF);
                part.drawPage = Parse.ReadInt32("DrawPage", 0);
                part.constant = Parse.ReadInt32("Constant", 0);
                part.timer = Parse.ReadInt32("Timer", 0);
                part.image = Parse.ReadString("Image", "");
                part.route = Parse.ReadInt32("Route", -1);
                j = Parse.ReadInt32("Red", 255);
                i = Parse.ReadInt32("Green", 255);
                count = Parse.ReadInt32("Blue", 255);
                part.color = new MyColor(j, i, count);
                j = Parse.ReadInt32("BackRed", 255);
                i = Parse.ReadInt32("BackGreen", 255);
                count = Parse.ReadInt32("BackBlue", 255);
                part.background = new MyColor(j, i, count);
                part.transparent = Parse.ReadBoolean("Transparent", false);
                part.padZeros = Parse.ReadBoolean("PadZeroes", false);
                part.disableOverflow = Parse.ReadBoolean("DisableOverflow", false);
                part.tenths = Parse.ReadBoolean("Tenths", false);
                part.vertical = Parse.ReadBoolean("Vertical", false);
                part.font = Database.ConvertTextToDisplayFont(Parse.ReadString("Font"));
                part.decimalPos = Parse.ReadInt32("Decimal", 0);
                // Convert old displaytenths to new fix-point display.
                if (name == "VALUE" && part.tenths)
                {
                    part.decimalPos = 1;
                    part.tenths = false;
                }
                // Move timer values out of the constant in version 0 documents.
                if (openVersion == 0)
                {
                    if (name == "DELAYON" || name == "DELAYOFF")
                    {
                        part.timer = part.constant;
                        part.constant = 0;
                    }
                    else if (name == "TIMER")
                    {
                        part.timer = part.constant;
                        part.constant = 0;
                    }
                }
                // For documents of version 1 or earlier, an image name that is not found is
                // retried with the Library and then the User folder prefix, and the first prefix
                // that matches is kept.
                if (openVersion <= 1)
                {
                    if (part.image != "" && Library.GetImageWithNameNoEmpty(part.image) == null)
                    {
                        if (Library.GetImageWithNameNoEmpty(@"Library\" + part.image) != null)
                        {
                            part.image = @"Library\" + part.image;
                        }
                        else if (Library.GetImageWithNameNoEmpty(@"User\" + part.image) != null)
                        {
                            part.image = @"User\" + part.image;
                        }
                    }
                }
                // Init runs before the pins are read, because the loop below writes into
                // part.pinList up to part.pinCount.
                part.Init();
                Parse.ReadStartElement("Pins");
                count = part.pinCount;
                // At most pinCount Pin elements are read, and a shorter list stops the loop early.
                for (i = 0; i < count; i++)
                {
                    if (!Parse.ReadStartElement("Pin")) break;
                    // Wire references stay as indices until all wires are loaded, because wires
                    // follow parts in the file.
                    part.pinList[i].tempIndex = Parse.ReadInt32("Wire", -1);
                    part.pinList[i].isInverted = Parse.ReadBoolean("Invert", false);
                    Parse.ReadEndElement("Pin");
                }
                Parse.ReadEndElement("Pins");
                Parse.ReadEndElement("Part");
            }
            Parse.ReadEndElement("Parts");
            Parse.ReadStartElement("Wires");
            while (Parse.ReadStartElement("Wire"))
            {
                Wire wire = CreateWire();
                wire.isDeleted = Parse.ReadBoolean("Delete", false);
                wire.saveLabel = Parse.ReadString("Name", "");
                wire.memoryIndex = Parse.ReadInt32("MemoryIndex");
                wire.memoryType = Database.StringToMemoryType(Parse.ReadString("MemoryType"));
                wire.simulatorValue = Parse.ReadInt32("SimulatorValue", 0);
                Parse.ReadStartElement("Segments");
                while (Parse.ReadStartElement("Segment"))
                {
                    Segment segment = wire.CreateSegment();
                    segment.isDeleted = Parse.ReadBoolean("Delete", false);
                    segment.label = Parse.ReadBoolean("Label");
                    segment.start.X = Parse.ReadInt32("StartX");
                    segment.start.Y = Parse.ReadInt32("StartY");
                    segment.finish.X = Parse.ReadInt32("FinishX");
                    segment.finish.Y = Parse.ReadInt32("FinishY");
                    segment.page = Parse.ReadInt32("Page", 1);
                    Parse.ReadEndElement("Segment");
                }
                Parse.ReadEndElement("Segments");
                Parse.ReadEndElement("Wire");
            }
            Parse.ReadEndElement("Wires");
            if (Parse.ReadStartElement("Messages"))
            {
                while (Parse.ReadStartElement("Message"))
                {
                    DesignMessage message = new DesignMessage();
                    message.Type = DesignMessage.ConvertTextToType(Parse.ReadString("Type"));
                    // Each message field falls back to the value a new DesignMessage already holds
                    // when the element is absent.
                    message.ID = Parse.ReadHexUInt32("ID", message.ID);
                    message.Mask = Parse.ReadHexUInt32("Mask", message.Mask);
                    message.Len = Parse.ReadInt32("Len", message.Len);
                    message.Period = Parse.ReadInt32("Period", message.Period);
                    for (i = 0; i < message.Len; i++)
                    {
                        // Each data value is narrowed to a byte when stored.
                        message.Data[i] = (byte)Parse.ReadHexUInt32(string.Format("Data{0}", i + 1), message.Data[i]);
                    }
                    while (Parse.ReadStartElement("Value"))
                    {
                        DesignValue dv = new DesignValue();
                        dv.Label = Parse.ReadString("Label", dv.Label);
                        dv.BitOffset = Parse.ReadInt32("BitOffset", dv.BitOffset);
                        dv.BitCount = Parse.ReadInt32("BitCount", dv.BitCount);
                        dv.BigEndian = Parse.ReadBoolean("BigEndian", dv.BigEndian);
                        dv.Offset = Parse.ReadFloat("Offset", dv.Offset);
                        dv.Scale = Parse.ReadFloat("Scale", dv.Scale);
                        dv.Units = Parse.ReadString("Units", dv.Units);
                        Parse.ReadEndElement("Value");
                        message.valueList.Add(dv);
                    }
                    Parse.ReadEndElement("Message");
                    messageList.Add(message);
                }
                Parse.ReadEndElement("Messages");
            }
            // Parts get sequential indices in file order, and pin indices are resolved against
            // wireList; -1 or an index outside the list leaves the pin unconnected.
            count = 0;
            foreach (Part part in partList)
            {
                part.index = count;
                count++;
                foreach (Pin pin in part.pinList)
                {
                    int loadTempIndex = pin.tempIndex;
                    if (loadTempIndex == -1) continue;
                    if (loadTempIndex < 0) continue;
                    if (loadTempIndex >= wireList.Count) continue;
                    pin.connectedWire = wireList[pin.tempIndex];
                }
            }
            Parse.ReadEndElement("Design");
            // The script text is trimmed, which removes the line break that saving appends.
            codeScript = Parse.ReadString("CodeScript").Trim();
            return true;
        }

        /// <summary>
        /// Counts pins of live parts on the given page that sit exactly at position, using each
        /// part's computed pin positions.
        /// </summary>
        public int GetPositionPinCount(Position position, int page)
        {
            int count = 0;
            int i, n;
            foreach (Part part in partList)
            {
                if (part.isDeleted) continue;
                if (part.page != page) continue;
                n = part.pinCount;
                for (i = 0; i < n; i++)
                {
                    if (part.GetPinPosition(i) == position)
                    {
                        count++;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Merges every other live wire carrying the same label into wire; nothing happens when
        /// wire has no label.
        /// </summary>
        public bool MergeWiresSameName(Wire wire)
        {
            bool anyDone = false;
            foreach (Wire wire1 in wireList)
            {
                if (wire1.isDeleted) continue;
                if (wire1 == wire) continue;
                if (!wire.hasLabel) continue;
                if (!wire1.hasLabel) continue;
                if (wire.label != wire1.label) continue;
                MergeWires(wire, wire1);
                anyDone = true;
            }
            return anyDone;
        }

        /// <summary>
        /// Clears the wire's label when none of its live segments is labelled, and returns whether
        /// any is labelled.
        /// </summary>
        public bool CheckForNoLabels(Wire wire)
        {
            bool anyLabel = false;
            foreach (Segment segment in wire.segmentList)
            {
                if (segment.isDeleted) continue;
                if (segment.label)
                {
                    anyLabel = true;
                }
            }
            if (!anyLabel)
            {
                wire.label = null;
            }
            return anyLabel;
        }

        /// <summary>
        /// Returns the first live part on currentPage, in list order, whose area contains position,
        /// or null.
        /// </summary>
        public Part FindPartAtPosition(Position position)
        {
            int k;
            Part part;

            for (k = 0; k < partList.Count; k++)
            {
                part = partList[k];
                if (part.isDeleted) continue;
                if (part.page != currentPage) continue;
                if (part.IsPointInPart(position))
                {
                    return part;
                }
            }
            return null;
        }

        /// <summary>
        /// Highest page used by any live part or segment, never lower than currentPage.
        /// </summary>
        public int GetMaxPage()
        {
            int maxPage = currentPage;
            foreach (Part part in partList)
            {
                if (part.isDeleted) continue;
                if (part.page > maxPage)
                {
                    maxPage = part.page;
                }
            }
            foreach (Wire wire in wireList)
            {
                if (wire.isDeleted) continue;
                foreach (Segment segment in wire.segmentList)
                {
                    if (segment.isDeleted) continue;
                    if (segment.page > maxPage)
                    {
                        maxPage = segment.page;
                    }
                }
            }
            return maxPage;
        }

        /// <summary>
        /// Records the current design as a new undo snapshot at undoIndex, discarding undone states
        /// after it and the oldest entries beyond Settings.maxUndo.
        /// </summary>
        public void UpdateUndo()
        {
            Undo undo;

            // A maxUndo of 1 or less turns history off.
            if (Settings.maxUndo <= 1) return;
            // Snapshots after undoIndex belong to undone states and are removed before the new one
            // is added.
            while (undoList.Count > (undoIndex + 1))
            {
                undoList.Remove(undoList[undoList.Count - 1]);
            }
            undo = new Undo();
            undo.CopyFromDesign(this);
            undoList.Add(undo);
            undoIndex = undoList.Count - 1;
            // The oldest snapshots are dropped to stay within maxUndo, and the index moves with
            // them; with maxUndo 3, [A, B, C] at index 2 plus D becomes [B, C, D] at index 2.
            while (undoList.Count > Settings.maxUndo)
            {
                undoList.Remove(undoList[0]);
                undoIndex -= 1;
            }
        }

        /// <summary>
        /// Steps back one snapshot and copies it into this design; it returns false when there is
        /// nothing to step back to.
        /// </summary>
        public bool ProcessUndo()
        {
            Undo undo;

            // The newest snapshot is the current state, so at least two are needed to step back.
            if (undoList.Count <= 1) return false;
            undoIndex -= 1;
            // Stepping back from the oldest snapshot wraps round to the newest.
            if (undoIndex < 0)
            {
                undoIndex = undoList.Count - 1;
            }
            undo = undoList[undoIndex];
            undo.CopyToDesign(this);
            return true;
        }

        /// <summary>
        /// Clamps a display part's draw position so its last drawn size fits the display. The right
        /// and bottom checks run last, so a part larger than the display ends at a negative
        /// coordinate; with displayWidth 320, a width of 50 and draw.X 300, X becomes 270.
        /// </summary>
        public void BoundDrawPosition(Part part)
        {
            if (part.draw.X < 0) part.draw.X = 0;
            if (part.draw.Y < 0) part.draw.Y = 0;
            if ((part.draw.X + part.displayWidth) > displayWidth)
            {
                part.draw.X = displayWidth - part.displayWidth;
            }
            if ((part.draw.Y + part.displayHeight) > displayHeight)
            {
                part.draw.Y = displayHeight - part.displayHeight;
            }
        }

        /// <summary>
        /// Steps rotation through 0 to 3, backwards when flipped: flipped at 0 goes to 3, unflipped
        /// at 3 goes to 0. Pin connections are then recomputed, because the pins have moved.
        /// </summary>
        public void RotatePart(Part part)
        {
            if (part.flip)
            {
                part.rotation--;
                if (part.rotation < 0) part.rotation = 3;
            }
            else
            {
                part.rotation++;
                part.rotation %= 4;
            }
            ResetConnections(part);
        }

        /// <summary>
        /// Toggles the mirror state and recomputes pin connections for the moved pins.
        /// </summary>
        public void FlipPart(Part part)
        {
            part.flip = !part.flip;
            ResetConnections(part);
        }

        /// <summary>
        /// True when any live part refers to the image by its name.
        /// </summary>
        public bool UsesImage(MyImage image)
        {
            foreach (Part part in partList)
            {
                if (part.isDeleted) continue;
                if (part.image == image.name)
                {
                    return true;
                }
            }
            return false;
        }

        public void ClearDocumentChanged()
        {
            documentChanged = false;
        }

        public void DocumentChanged()
        {
            DocumentChanged(true);
        }

        /// <summary>
        /// Marks the document changed. With clearRoutedFlag set, routed and compiled are cleared as
        /// well, so both must be redone.
        /// </summary>
        public void DocumentChanged(bool clearRoutedFlag)
        {
            if (clearRoutedFlag)
            {
                routed = false;
                compiled = false;
            }
            documentChanged = true;
            // During simulation an edit must appear on screen, so every display part repaints.
            if (Simulator.active)
            {
                pageChanged = true;
            }
        }

        /// <summary>
        /// Copies the simulated screen into whatever target is currently bound, at display size; it
        /// does nothing before the surface exists.
        /// </summary>
        public void DrawDisplayForm()
        {
            if (displayRenderTarget == null) return;
            Render.Draw(displayRenderTarget, new Rectangle(0, 0, displayWidth, displayHeight), MyColor.White);
        }

        /// <summary>
        /// Reads the simulated value of the first wire stored as Int32 at address; it returns false
        /// with value 0 when none matches.
        /// </summary>
        public bool GetIntegerValue(int address, out int value)
        {
            foreach (Wire wire in wireList)
            {
                if (wire.memoryType == MemoryType.Int32 && wire.memoryIndex == address)
                {
                    value = wire.simulatorValue;
                    return true;
                }
            }
            value = 0;
            return false;
        }

        /// <summary>
        /// Writes the simulated value of the first wire stored as Int32 at address; it returns
        /// false when none matches.
        /// </summary>
        public bool SetIntegerValue(int address, int value)
        {
            foreach (Wire wire in wireList)
            {
                if (wire.memoryType == MemoryType.Int32 && wire.memoryIndex == address)
                {
                    wire.simulatorValue = value;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same lookup as GetIntegerValue, but for wires stored as Boolean.
        /// </summary>
        public bool GetBooleanValue(int address, out int value)
        {
            foreach (Wire wire in wireList)
            {
                if (wire.memoryType == MemoryType.Boolean && wire.memoryIndex == address)
                {
                    value = wire.simulatorValue;
                    return true;
                }
            }
            value = 0;
            return false;
        }

        /// <summary>
        /// Same as SetIntegerValue, but for wires stored as Boolean.
        /// </summary>
        public bool SetBooleanValue(int address, int value)
        {
            foreach (Wire wire in wireList)
            {
                if (wire.memoryType == MemoryType.Boolean && wire.memoryIndex == address)
                {
                    wire.simulatorValue = value;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Restarts simulation. Message lists, values and script state are cleared before the
        /// script's Init runs, text settings and a fresh surface are ready for Init's drawing,
        /// DrawSimulatorReset replays what Init queued, and only then does the first Update run.
        /// </summary>
        public void ResetSimulator()
        {
            simulatorNeedsReset = false;
            Connect.scriptFilterList.Clear();
            Connect.scriptMessageList.Clear();
            ResetSimulatorValues();
            CodeScript.CodeControl.SimulateReset(this);
            ResetTextSettings();
            InitDisplayRenderTarget();
            CodeScript.CodeControl.SimulateScript(this, "Init");
            DrawSimulatorReset();
            CodeScript.CodeControl.SimulateScript(this, "Update");
        }

        /// <summary>
        /// Puts the text cursor at the origin and restores the default colours with Opaque
        /// background mode.
        /// </summary>
        public void ResetTextSettings()
        {
            textOutPosition = Vector2.Zero;
            foregroundColor = defaultForegroundColor;
            backgroundColor = defaultBackgroundColor;
            backgroundMode = BackgroundMode.Opaque;
        }

        /// <summary>
        /// Zeroes simulation state on live parts and wires, resets the script's memory when a
        /// script exists, and calls Simulator.Init. Clearing memoryBool makes every display part
        /// repaint on its first simulated frame.
        /// </summary>
        public void ResetSimulatorValues()
        {
            foreach (Part part in partList)
            {
                if (part.isDeleted) continue;
                part.simulatorEnable = false;
                part.simulatorValue = 0;
                part.memory = 0;
                part.memoryBool = false;
                part.latchMemory = 0;
            }
            foreach (Wire wire in wireList)
            {
                if (wire.isDeleted) continue;
                wire.simulatorValue = 0;
            }
            if (script != null)
            {
                script.memory.Reset();
            }
            Simulator.Init();
        }

        //
        // Code Script Stuff
        //

        public void TextOut(char value)
        {
            // Queues one character at the text cursor with the current font, colours and
            // background mode, then advances the cursor by the character's measured width.
            string text = string.Format("{0}", value);
            Vector2 size = Render.MeasureString(displayFont, text);

            BatchDraw bdraw = new BatchDraw();
            bdraw.type = DrawType.Text;
            bdraw.target = new Rectangle((int)textOutPosition.X, (int)textOutPosition.Y, (int)size.X, (int)size.Y);
            bdraw.text = text;
            bdraw.font = displayFont;
            bdraw.foreColor = foregroundColor;
            bdraw.backColor = backgroundColor;
            bdraw.backgroundMode = backgroundMode;
            drawList.Add(bdraw);

            textOutPosition.X += size.X;
            // Wraps to the next row when the cursor reaches the right edge, and returns to the
            // top-left once it passes the bottom; on a 320-pixel display with 8-pixel characters,
            // the 40th character triggers the wrap.
            if (textOutPosition.X >= displayWidth)
            {
                textOutPosition.X = 0;
                textOutPosition.Y += size.Y;
            }
            if (textOutPosition.Y >= displayHeight)
            {
                textOutPosition = Vector2.Zero;
            }
        }

        public void TextLeft(int value)
        {
            // Sets only the horizontal cursor; TextTop sets the vertical one.
            textOutPosition.X = value;
        }

        public void TextTop(int value)
        {
            textOutPosition.Y = value;
        }

        public void GraphicsDrawBitmap(int x, int y, string filename)
        {
            // The image is looked up by file name without extension; an unknown name or a missing
            // texture queues nothing.
            MyImage image = Library.GetImageFromFilename(Path.GetFileNameWithoutExtension(filename));
            if (image == null) return;
            Texture2D texture = Library.GetImagePremultTexture(image.name);
            if (texture == null) return;

            // The bitmap is queued at its natural size with the current background mode.
            int width = texture.Width;
            int height = texture.Height;
            BatchDraw bdraw = new BatchDraw();
            bdraw.type = DrawType.Bitmap;
            bdraw.target = new Rectangle(x, y, width, height);
            bdraw.texture = texture;
            bdraw.backgroundMode = backgroundMode;
            drawList.Add(bdraw);
        }

        public void GraphicsDrawBitmap(int x, int y, string filename, int rotation, int originx, int originy)
        {
            // The rotation is in degrees about origin, which is relative to the target; the stored
            // background mode is not used when this record is replayed.
            MyImage image = Library.GetImageFromFilename(Path.GetFileNameWithoutExtension(filename));
            if (image == null) return;
            Texture2D texture = Library.GetImagePremultTexture(image.name);
            if (texture == null) return;

            int width = texture.Width;
            int height = texture.Height;
            BatchDraw bdraw = new BatchDraw();
            bdraw.type = DrawType.BitmapSourceRotation;
            bdraw.target = new Rectangle(x, y, width, height);
            bdraw.source = new Rectangle(0, 0, width, height);
            bdraw.texture = texture;
            bdraw.backgroundMode = backgroundMode;
            bdraw.rotation = rotation;
            bdraw.origin = new Vector2(originx, originy);
            drawList.Add(bdraw);
        }

        public void GraphicsDrawBitmapSource(int x, int y, int width, int height, string filename, int sx, int sy)
        {
            // Copies a width by height block starting at (sx, sy) in the image to (x, y) without
            // scaling.
            MyImage image = Library.GetImageFromFilename(Path.GetFileNameWithoutExtension(filename));
            if (image == null) return;
            Texture2D texture = Library.GetImagePremultTexture(image.name);
            if (texture == null) return;

            BatchDraw bdraw = new BatchDraw();
            bdraw.type = DrawType.BitmapSource;
            bdraw.target = new Rectangle(x, y, width, height);
            bdraw.source = new Rectangle(sx, sy, width, height);
            bdraw.texture = texture;
            bdraw.backgroundMode = backgroundMode;
            drawList.Add(bdraw);
        }

        public void GraphicsDrawBitmapTargetSource(int x, int y, int width, int height, string filename, int sx, int sy,
                                                   int sourceWidth, int sourceHeight, MyColor color)
        {
            // Scales a sourceWidth by sourceHeight region of the image onto the target rectangle,
            // tinted by color.
            MyImage image = Library.GetImageFromFilename(Path.GetFileNameWithoutExtension(filename));
            if (image == null) return;
            Texture2D texture = Library.GetImagePremultTexture(image.name);
            if (texture == null) return;

            BatchDraw bdraw = new BatchDraw();
            bdraw.type = DrawType.BitmapSource;
            bdraw.target = new Rectangle(x, y, width, height);
            bdraw.source = new Rectangle(sx, sy, sourceWidth, sourceHeight);
            bdraw.texture = texture;
            bdraw.backgroundMode = backgroundMode;
            bdraw.foreColor = color;
            drawList.Add(bdraw);
        }

        public void GraphicsDrawBitmapTargetSourceRotation(int x, int y, int width, int height, string filename, int sx, int sy,
                                                           int sourceWidth, int sourceHeight, MyColor color, int rotation,
                                                           int originx, int originy)
        {
            // Combines scaling, tinting and rotation about origin; like the other rotated form, it
            // draws without any background fill.
            MyImage image = Library.GetImageFromFilename(Path.GetFileNameWithoutExtension(filename));
            if (image == null) return;
            Texture2D texture = Library.GetImagePremultTexture(image.name);
            if (texture == null) return;

            BatchDraw bdraw = new BatchDraw();
            bdraw.type = DrawType.BitmapSourceRotation;
            bdraw.target = new Rectangle(x, y, width, height);
            bdraw.source = new Rectangle(sx, sy, sourceWidth, sourceHeight);
            bdraw.texture = texture;
            bdraw.backgroundMode = backgroundMode;
            bdraw.foreColor = color;
            bdraw.rotation = rotation;
            bdraw.origin = new Vector2(originx, originy);
            drawList.Add(bdraw);
        }

        public void GraphicsTextOut(int x, int y, string text)
        {
            // Uses the current colours, so it leaves them unchanged.
            GraphicsTextOut(x, y, text, foregroundColor, backgroundColor);
        }

        public void GraphicsTextOut(int x, int y, string text, MyColor fore, MyColor back)
        {
            // fore and back also become the current colours, so later TextOut and GraphicsTextOut
            // calls without colours reuse them.
            Vector2 size = Render.MeasureString(displayFont, text);
            foregroundColor = fore;
            backgroundColor = back;

            BatchDraw bdraw = new BatchDraw();
            bdraw.type = DrawType.Text;
            bdraw.text = text;
            bdraw.font = displayFont;
            bdraw.target = new Rectangle(x, y, (int)size.X, (int)size.Y);
            bdraw.foreColor = fore;
            bdraw.backColor = back;
            bdraw.backgroundMode = backgroundMode;
            drawList.Add(bdraw);
        }

        public void GraphicsSetFont(int font)
        {
            // The script passes the numeric value of the DisplayFont enum.
            displayFont = (DisplayFont)font;
        }

        public void GraphicsDrawLine(int x1, int y1, int x2, int y2, MyColor color)
        {
            // Queues a line in color; lines take no background fill.
            BatchDraw bdraw = new BatchDraw();
            bdraw.type = DrawType.Line;
            bdraw.position1 = new Position(x1, y1);
            bdraw.position2 = new Position(x2, y2);
            bdraw.foreColor = color;
            drawList.Add(bdraw);
        }

        public void GraphicsFillRegion(int x, int y, int width, int height, MyColor color)
        {
            // Queues a solid rectangle in color, regardless of background mode.
            BatchDraw bdraw = new BatchDraw();
            bdraw.type = DrawType.Fill;
            bdraw.target = new Rectangle(x, y, width, height);
            bdraw.foreColor = color;
            drawList.Add(bdraw);
        }

        public void GraphicsEraseRegion(int x, int y, int width, int height)
        {
            // Queues an erase that restores the backdrop in the area when replayed, or fills it
            // with the current background colour when there is no backdrop.
            BatchDraw bdraw = new BatchDraw();
            bdraw.type = DrawType.Erase;
            bdraw.target = new Rectangle(x, y, width, height);
            bdraw.backColor = backgroundColor;
            drawList.Add(bdraw);
        }

        public void GraphicsDrawBackground(string filename)
        {
            // Queues the image stretched over the whole display and makes it the backdrop for
            // later erases, switching the current mode to Background.
            MyImage image = Library.GetImageFromFilename(Path.GetFileNameWithoutExtension(filename));
            if (image == null) return;
            Texture2D texture = Library.GetImagePremultTexture(image.name);
            if (texture == null) return;

            int width = displayWidth;
            int height = displayHeight;
            BatchDraw bdraw = new BatchDraw();
            bdraw.type = DrawType.Bitmap;
            bdraw.target = new Rectangle(0, 0, width, height);
            bdraw.texture = texture;
            drawList.Add(bdraw);

            displayBackground = texture;
            backgroundMode = BackgroundMode.Background;
        }

        /// <summary>
        /// Derives the code file path from publishFileName. For the modules listed in
        /// truncateFileName the extension becomes .COD and the name is upper-cased, so
        /// Out\start.csc gives Out\START.COD; for other modules the extension is .cod and the case
        /// is kept.
        /// </summary>
        public string publishCodeFilename
        {
            get
            {
                if (truncateFileName)
                {
                    string path = Path.GetDirectoryName(publishFileName);
                    string filename = Path.GetFileNameWithoutExtension(publishFileName);
                    filename = filename.ToUpperInvariant();
                    return path + "\\" + filename + ".COD";
                }
                else
                {
                    string path = Path.GetDirectoryName(publishFileName);
                    string filename = Path.GetFileNameWithoutExtension(publishFileName);
                    return path + "\\" + filename + ".cod";
                }
            }
        }

        /// <summary>
        /// Returns the first wire in list order that has a label equal to label, or null.
        /// </summary>
        public Wire FindWireWithLabel(string label)
        {
            foreach (Wire wire in wireList)
            {
                if (wire.hasLabel && label == wire.label)
                {
                    return wire;
                }
            }
            return null;
        }

        /// <summary>
        /// Marks every live wire named label, or every element of an array whose base name is
        /// label, as read by the script: outputs becomes at least 1 and inputs goes up by one. It
        /// returns whether any wire matched.
        /// </summary>
        public bool CodeUsesVariable(string label)
        {
            int index;
            string arrayName;
            bool anyDone = false;

            foreach (Wire wire in wireList)
            {
                if (wire.isDeleted) continue;
                // When Global.IsArray reports the label as an array element, the comparison uses
                // the base name it returns.
                if (Global.IsArray(wire.label, out index, out arrayName))
                {
                    if (label != arrayName) continue;
                }
                else
                {
                    if (label != wire.label) continue;
                }
                wire.outputs = Math.Max(1, wire.outputs);
                wire.inputs++;
                anyDone = true;
            }
            return anyDone;
        }

        //
        // Static functions
        //

        public static int GetDefaultScriptMemorySize(string targetName)
        {
            // Script heap size for a module name; names not listed get 4096, the same as the field
            // default.
            switch (targetName)
            {
                case "SAMC21":
                    return 1024;
                case "Embedded":
                    return 512;
                case "750MDI":
                    return 65536;
            }
            return 4096;
        }

        public static int GetDefaultMaxCodeSize(string targetName)
        {
            // Code size limit for a module name; names not listed give 0.
            switch (targetName)
            {
                case "SAMC21":
                    return 24576;
                case "Embedded":
                    return 12288;
            }
            return 0;
        }

        /// <summary>
        /// True for the listed display module names, which makes publishCodeFilename produce the
        /// upper-case .COD form.
        /// </summary>
        public bool truncateFileName
        {
            get
            {
                switch (displayModule)
                {
                    case "PKD":
                    case "Mobile":
                    case "750MDI":
                    case "516CAND":
                    case "550MDI":
                    case "700MDI":
                        return true;
                    default:
                        break;
                }
                return false;
            }
        }
    }
}
