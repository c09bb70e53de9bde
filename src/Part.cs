using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CANcreate
{
	/// <summary>
	/// A part placed on a design page. position is the top-left corner of its rotated outline on
	/// the schematic; draw is where a display element sits on the simulated display.
	/// </summary>
	class Part
	{
		public string name = "";
		public int basePartIndex;
		public int index;
		public bool isDeleted;
		public Position position;
		public Position draw;
		public int rotation;
		public bool flip;
		public int page = 1;
		public int drawPage;
		public Selection selection = Selection.None;
		public int width;
		public int height;
		public int displayWidth;
		public int displayHeight;
		public List<Pin> pinList = new List<Pin>();

		public string filename = "";
		public string customText = "";
		public string image = "";
		public uint canID;
		public uint canMask = 0x1FFFFFFF;
		public int constant;
		public int timer;
		public int route = -1;
		public MyColor color = MyColor.White;
		public MyColor background = MyColor.White;
		public bool transparent;
		public bool padZeros;
		public bool disableOverflow;
		public bool tenths;
		public bool vertical;
		public DisplayFont font = DisplayFont.Large;
		public int decimalPos;

		public int memoryIndex = -1;
		public int analogMemoryIndex = -1;

		public bool simulatorEnable;
		public int simulatorValue;
		public int memory;
		public bool memoryBool;
		public uint latchMemory;
		public int timerMemory;

		public bool isSelected
		{
			get { return selection != Selection.None; }
		}

		public int pinCount
		{
			get { return pinList.Count; }
		}

		public bool isDisplayElement
		{
			get { return Database.partList[basePartIndex].displayElement; }
		}

		public bool enableDrawPosition
		{
			get { return Database.partList[basePartIndex].enableDrawPosition; }
		}

		/// <summary>
		/// Option bits published after the count limit of COUNTER and TIMERCOUNTER.
		/// </summary>
		public int options
		{
			get { return disableOverflow ? 1 : 0; }
		}

		public string refDesText
		{
			get { return string.Format("U{0}", index + 1); }
		}

		/// <summary>
		/// Looks the base part up by name; an unknown name keeps the current base part.
		/// </summary>
		public void SetName(string name)
		{
			this.name = name;
			for (int i = 0; i < Database.partList.Count; i++)
			{
				if (string.Compare(Database.partList[i].name, name, true) == 0)
				{
					basePartIndex = i;
					break;
				}
			}
		}

		/// <summary>
		/// Takes the name from the base part and makes its pins, unconnected.
		/// </summary>
		public void Init()
		{
			name = Database.GetPartName(basePartIndex);
			pinList.Clear();
			for (int i = 0; i < Database.GetPartPinCount(basePartIndex); i++)
			{
				pinList.Add(new Pin(this, i));
			}
		}

		public void SetDefaultColor(Design design)
		{
			color = design.defaultForegroundColor;
			background = design.defaultBackgroundColor;
		}

		/// <summary>
		/// Copies every field and makes the target's pins; the pins' wires are left for the caller
		/// to link, since they belong to another wire list.
		/// </summary>
		public void CopyTo(Part target)
		{
			target.name = name;
			target.basePartIndex = basePartIndex;
			target.index = index;
			target.isDeleted = isDeleted;
			target.position = position;
			target.draw = draw;
			target.rotation = rotation;
			target.flip = flip;
			target.page = page;
			target.drawPage = drawPage;
			target.selection = selection;
			target.width = width;
			target.height = height;
			target.displayWidth = displayWidth;
			target.displayHeight = displayHeight;
			target.filename = filename;
			target.customText = customText;
			target.image = image;
			target.canID = canID;
			target.canMask = canMask;
			target.constant = constant;
			target.timer = timer;
			target.route = route;
			target.color = color;
			target.background = background;
			target.transparent = transparent;
			target.padZeros = padZeros;
			target.disableOverflow = disableOverflow;
			target.tenths = tenths;
			target.vertical = vertical;
			target.font = font;
			target.decimalPos = decimalPos;
			target.memoryIndex = memoryIndex;
			target.analogMemoryIndex = analogMemoryIndex;
			target.simulatorEnable = simulatorEnable;
			target.simulatorValue = simulatorValue;
			target.memory = memory;
			target.memoryBool = memoryBool;
			target.latchMemory = latchMemory;
			target.timerMemory = timerMemory;
			target.pinList.Clear();
			foreach (Pin pin in pinList)
			{
				Pin targetPin = new Pin(target, pin.pin);
				targetPin.isInverted = pin.isInverted;
				target.pinList.Add(targetPin);
			}
		}

		public void Update()
		{
		}

		public void GetSizeRotated(out int width, out int height)
		{
			Database.GetPartSize(basePartIndex, out width, out height);
			if ((rotation & 1) != 0)
			{
				int temp = width;
				width = height;
				height = temp;
			}
		}

		public Rectangle GetRectangle()
		{
			int width, height;
			GetSizeRotated(out width, out height);
			return new Rectangle(position.X, position.Y, width + 1, height + 1);
		}

		/// <summary>
		/// The outline's edges count as inside, so pins on them hit the part.
		/// </summary>
		public bool IsPointInPart(Position point)
		{
			int width, height;
			GetSizeRotated(out width, out height);
			return point.X >= position.X && point.X <= position.X + width && point.Y >= position.Y && point.Y <= position.Y + height;
		}

		public Position GetPinPosition(int pin)
		{
			return position + RotatePoint(basePartIndex, Database.GetPartPinPosition(basePartIndex, pin), rotation, flip);
		}

		public Pin GetPinAtPosition(Position point)
		{
			foreach (Pin pin in pinList)
			{
				if (pin.position == point)
				{
					return pin;
				}
			}
			return null;
		}

		public bool IsConnectedTo(Wire wire)
		{
			foreach (Pin pin in pinList)
			{
				if (pin.connectedWire == wire)
				{
					return true;
				}
			}
			return false;
		}

		public bool FindText(string text, bool partialMatch)
		{
			foreach (string field in new string[] { name, refDesText, customText, filename, image })
			{
				if (partialMatch ? field.Contains(text) : field == text)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// A click inside a DISPLAY part's screen area: while simulating it touches the simulated
		/// display; otherwise it selects, or on a double click edits, the display element there.
		/// Returns false when the click is for the part itself.
		/// </summary>
		public bool ClickDisplay(DocForm form, Design design, Position point, bool doubleClick)
		{
			if (name != "DISPLAY")
			{
				return false;
			}
			Position local = point - position - new Position(20);
			if (local.X < 0 || local.Y < 0 || local.X >= design.displayWidth || local.Y >= design.displayHeight)
			{
				return false;
			}
			if (Simulator.active)
			{
				if (Simulator.touchSimulateEnable && !doubleClick)
				{
					Simulator.SetTouchSimulateRaw(local);
				}
				return true;
			}
			Part element = null;
			foreach (Part part in design.partList)
			{
				if (part.isDeleted || !part.isDisplayElement) continue;
				if (part.drawPage != 0 && design.simulatePage != 0 && part.drawPage != design.simulatePage) continue;
				if (local.X >= part.draw.X && local.Y >= part.draw.Y &&
					local.X < part.draw.X + part.displayWidth && local.Y < part.draw.Y + part.displayHeight)
				{
					element = part;
				}
			}
			if (element == null)
			{
				return false;
			}
			if (doubleClick)
			{
				form.ShowPartProperties(element);
				return true;
			}
			if (!form.multipleSelections)
			{
				design.DeselectAll();
			}
			design.DemoteSelected();
			element.selection = Selection.Primary;
			return true;
		}

		public void ReleaseClick()
		{
			Simulator.touchSimulate = new Position(-1);
		}

		public void Draw(Design design)
		{
			int width, height;
			GetSizeRotated(out width, out height);

			Draw(basePartIndex, position, MyColor.White, false, rotation, flip);

			if (name == "DISPLAY" && design.displayRenderTarget != null)
			{
				Render.Draw(design.displayRenderTarget, new Rectangle(position.X + 20, position.Y + 20, design.displayWidth, design.displayHeight), MyColor.White);
			}

			foreach (Pin pin in pinList)
			{
				Position pinPosition = pin.position;
				if (pin.isInverted)
				{
					Render.Draw(Tex.notDot, new Rectangle(pinPosition.X - 3, pinPosition.Y - 3, 7, 7), MyColor.Black);
				}
				else if (pin.connectedWire == null)
				{
					Render.Draw(Tex.white, new Rectangle(pinPosition.X - 1, pinPosition.Y - 1, 3, 3), MyColor.Black);
				}
			}

			if (isSelected)
			{
				Render.DrawBorder(position.X - 8, position.Y - 8, width + 17, height + 17,
					selection == Selection.Primary ? MyColor.Yellow : MyColor.Magenta, Tex.selector);
			}
		}

		/// <summary>
		/// Draws a base part's outline, picture and name. With centered set, position is the
		/// cursor and the part lands where DocForm.DrawPartClick would place it.
		/// </summary>
		public static void Draw(int basePartIndex, Position position, MyColor color, bool centered, int rotation, bool flip)
		{
			BasePart basePart = Database.partList[basePartIndex];
			int x, y, width, height;
			Texture2D texture = (Texture2D)Database.GetPartTexture(basePartIndex, out x, out y, out width, out height);

			if (centered)
			{
				position -= new Position((width / 10) % 2 == 0 ? width / 2 : width / 2 + 5,
					(height / 10) % 2 == 0 ? height / 2 : height / 2 + 5);
			}
			if (basePart.disableRotate)
			{
				rotation = 0;
				flip = false;
			}

			// The sprite turns about its top-left corner, so that corner is moved to where it
			// lands in the rotated outline. A flip mirrors the outline after the turn, which is
			// the same as mirroring the sprite and turning it the other way.
			int turn = flip ? (4 - rotation) % 4 : rotation;
			Position corner = position;
			if (turn == 1) corner += new Position(height, 0);
			if (turn == 2) corner += new Position(width, height);
			if (turn == 3) corner += new Position(0, width);
			if (texture != null)
			{
				Render.Draw(texture, new Rectangle(corner.X, corner.Y, width, height), new Rectangle(x, y, basePart.width, basePart.height),
					color, MathHelper.ToRadians(turn * 90), Vector2.Zero, flip ? MySpriteEffects.FlipHorizontally : MySpriteEffects.None);
			}

			Position size = (rotation & 1) != 0 ? new Position(height, width) : new Position(width, height);
			MyColor lineColor = new MyColor(0, 0, 0, color.A);
			// Lines keep one screen pixel however far the view is zoomed out.
			int lineWidth = Render.activeDrawDesign == null ? 1 : Math.Max(1, (int)(1 / Render.activeDrawDesign.zoomLevel));
			Render.DrawBox(position, position + size, lineColor, lineWidth);
			if (basePart.showName)
			{
				Render.DrawString(DisplayFont.Small, basePart.name,
					new Vector2(position.X + (size.X - basePart.name.Length * 6) / 2, position.Y + (size.Y - 7) / 2), lineColor);
			}
		}

		/// <summary>
		/// Maps a point of the unturned part into its outline after turning it rotation quarter
		/// turns clockwise and, with flip, mirroring it left to right.
		/// </summary>
		static Position RotatePoint(int basePartIndex, Position point, int rotation, bool flip)
		{
			int width, height;
			Database.GetPartSize(basePartIndex, out width, out height);
			if (flip)
			{
				point.X = width - point.X;
				rotation = (4 - rotation) % 4;
			}
			switch (rotation)
			{
				case 1: return new Position(height - point.Y, point.X);
				case 2: return new Position(width - point.X, height - point.Y);
				case 3: return new Position(point.Y, width - point.X);
			}
			return point;
		}
	}
}
