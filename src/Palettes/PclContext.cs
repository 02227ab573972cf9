using System;

namespace Vellelor.Palettes
{
	using System.Collections.Generic;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Drawing.Printing;
	using System.IO;

	using Vellelor.Configuration;
	using Vellelor.Logic;
	using Vellelor.Utilities;
	using static Vellelor.Printing.Pcl;

	/// <summary>
	/// Contains and implementation of <see cref="IContext"/> for the
	/// Pcl driver.
	/// </summary>
	public sealed class PclContext : IContext, IDisposable
	{
		#region Static members

		/// <summary>
		/// Maps the standard paper kinds to the PCL media size codes. Any paper kind missing from
		/// this table falls back to a custom media size in BeginPage.
		/// </summary>
		private static readonly Dictionary<PaperKind, MediaSize> mediaSizes = InitializeMediaSizes();

		#endregion

		#region Data members

		private Writer writer; //< The pcl writer
		private Graphics context; //< The associated printer graphics context
		private PrinterSettings settings;
		private PrintConfiguration config;

		/// <summary>
		/// The values most recently requested through the Select methods. Nothing is written to the
		/// printer until a drawing call needs them.
		/// </summary>
		private Cache<Elements> currentValues; //< Cache for the current default values used in the rendering
		/// <summary>
		/// The values last sent to the writer. They are compared against the requested values so
		/// that repeated pen, brush and font commands are skipped.
		/// </summary>
		private Cache<Elements> selectedValues; //< Cache for the currently selected values

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="PclContext"/> class.
		/// </summary>
		/// <param name="settings">The printer settings to use.</param>
		/// <param name="stream">The stream to use as the output stream.</param>
		/// <param name="config">The configuration of the theme or visual parameters.</param>
		public PclContext(PrinterSettings settings, Stream stream, PrintConfiguration config)
		{
			this.settings = settings;

			// The measurement graphics supply the printer DPI for the session and the
			// page-to-device transform used for every coordinate. Text measurement also depends on
			// them.
			this.context = PrinterHelper.CreateMeasurementGraphics(settings);
			this.writer = new Writer(stream);

			// Initialize the caches
			this.currentValues = new Cache<Elements>();
			this.selectedValues = new Cache<Elements>();

			this.config = config;

			// Set the defaults
			SetCurrentDefaults();
		}

		#endregion

		#region IContext Members

		/// <summary>
		/// The order must be kept: begin the document, open the session with the device resolution,
		/// then open the data source. EndDocument closes these in the reverse order.
		/// </summary>
		void IContext.BeginDocument()
		{
			this.writer.BeginDocument();

			// Once we start a new document we need to open a new PJL session
			this.writer.BeginSession(Units.Inch,
				new SizeF(context.DpiX, context.DpiY));

			this.writer.OpenDataSource();
		}

		void IContext.BeginPage()
		{
			// The device is looked up by driver name on every page. When no device is configured,
			// the tray, media type and colour treatment are left at their defaults.
			PrinterInfo info = PrinterHelper.GetPrinterInfo(settings.PrinterName);
			Device device = DevicesConfiguration.Instance.Devices[info.DriverName];

			using(BeginPageParameters parameters = new BeginPageParameters())
			{
				// Begin a new PCL page by setting some of the known properties
				// Resolve the media size
				parameters.Orientation = Orientation.Portrait;

				MediaSize mediaSize;
				// PaperSize width and height are in hundredths of an inch, and a custom size is sent
				// in tenths of a millimetre, so a size of 850 x 1100 becomes 2159 x 2794.
				if(mediaSizes.TryGetValue(settings.DefaultPageSettings.PaperSize.Kind, out mediaSize))
					parameters.MediaSize = mediaSize;
				else
					parameters.SetCustomMediaSize(new Size(settings.DefaultPageSettings.PaperSize.Width * 254 / 100,
						settings.DefaultPageSettings.PaperSize.Height * 254 / 100), Units.TenthsOfAMillimeter);

				if(device != null)
				{
					// Resolve the paper source
					string value = device.PclConfiguration.PaperSources[settings.DefaultPageSettings.PaperSource.RawKind];
					if(string.IsNullOrEmpty(value) == false)
					{
						try
						{
							// The configured string must parse as an integer. The cast to byte
							// keeps only the low 8 bits, so 257 becomes 1. A string that does not
							// parse leaves the tray unset.
							parameters.MediaSourceRaw = (MediaSource)(byte)int.Parse(value);
						}
						catch(FormatException)
						{ /* Ignore */ }
					}

					// Resolve the paper type
					PaperType paperType = PrinterHelper.GetPaperType(settings);
					if(paperType != null)
					{
						// The paper type's raw kind is used as the key into the device's table of
						// media type names.
						value = device.PclConfiguration.PaperTypes[paperType.RawKind];
						if(string.IsNullOrEmpty(value) == false)
						{
							parameters.MediaType = value;
						}
					}
				}

				// Start a new page
				this.writer.BeginPage(parameters);
			}

			// A new page starts from the printer's defaults, so nothing selected on an earlier
			// page counts as sent.
			this.selectedValues = new Cache<Elements>();

			// Set the clip mode
			this.writer.SetClipMode(ClipMode.NonZeroWinding);

			// Now we have a clean new page, we can start by setting the
			// defaults on the page
			this.writer.SetPageDefaultCTM();
			// Every transform is reset on each page so that coordinates from TransformPoints map
			// one-to-one onto the page.
			this.writer.SetPageOrigin(new PointF(0, 0));
			this.writer.SetPageRotation(0);
			this.writer.SetPageScale(new SizeF(1, 1));
			this.writer.SetColorSpace(ColorSpace.RGB);

			// Also set the color treatment
			ColorTreatment treatment = ColorTreatment.NoTreatment;
			if(device != null)
			{
				// The colour treatment is keyed by the id of the base theme. When the treatment is
				// NoTreatment, no command is sent.
				string value = device.PclConfiguration.Themes[this.config.BaseTheme.Id];
				if(string.IsNullOrEmpty(value) == false)
				{
					try
					{
						// The same rule as the paper source applies here. The value is truncated
						// to a byte, and a string that does not parse leaves NoTreatment in place.
						treatment = (ColorTreatment)(byte)int.Parse(value);
					}
					catch(FormatException)
					{ /* Ignore */ }
				}
			}
			if(treatment != ColorTreatment.NoTreatment)
				this.writer.SetColorTreatment(treatment);

			// Immediately set the default clip region, which is the page size
			this.writer.SetClipToPage();

			// Set the pen to empty
			this.writer.SetPenSource(Color.Empty);

			// And initialize the remaining defaults
			this.writer.SetPaintTxMode(TxMode.Opaque);
			this.writer.SetSourceTxMode(TxMode.Opaque);
			// The pen is set to empty directly through the writer and not through SetPen, so
			// selectedValues does not record this state.
			this.writer.SetNeutralAxis();
		}

		void IContext.SelectFont(string family, float height)
		{
			// The size is in pixels, so GraphicsUnit.Pixel is used. SetFont later converts the
			// height to device units with TransformY.
			this.currentValues.SetValue(Elements.Font, new Font(family, height, GraphicsUnit.Pixel));
		}

		void IContext.SelectStringAlignment(ContentAlignment alignment)
		{
			this.currentValues.SetValue(Elements.StringAlignment, alignment);
		}

		void IContext.SelectBrush(Color color)
		{
			this.currentValues.SetValue(Elements.BrushColor, color);
		}

		void IContext.SelectPen(Color color, float width)
		{
			this.currentValues.SetValue(Elements.PenColor, color);
			this.currentValues.SetValue(Elements.PenWidth, width);
		}

		void IContext.DrawString(string text, RectangleF bounds)
		{
			// When no font is present, the text is dropped without any error. SetCurrentDefaults
			// always provides a font, so this guard only matters if that entry is removed. An
			// empty string has no characters to place and draws nothing.
			if(this.currentValues.HasValue(Elements.Font) == true && text.Length > 0)
			{
				float[] spacing;
				PointF textLocation = GetTextLocation(text, bounds, out spacing);

				// Text is filled with the brush, so the pen is cleared first. Otherwise the glyphs
				// would also be outlined.
				SetNullPen();
				SetCurrentBrush();
				SetCurrentFont();

				this.writer.Comment("(DrawString: \"{0}\" at \"{1}\")", text, textLocation);

				this.writer.SetCursor(textLocation);
				this.writer.Text(text, spacing);
			}
		}

		void IContext.DrawArc(RectangleF rect, float startAngle, float sweepAngle)
		{
			SetCurrentPen();
			SetCurrentPenWidth();
			SetNullBrush();

			this.writer.Comment("(DrawArc: \"{0}\", \"{1}\", \"{2}\")",
				Transform(rect), Transform(GetArcPoint(rect, startAngle)),
				Transform(GetArcPoint(rect, startAngle + sweepAngle)));

			this.writer.NewPath();
			// The start and end points are computed on the untransformed ellipse, then transformed
			// together with the rect. With an angle of 0 the point is the middle of the right
			// edge.
			this.writer.ArcPath(Transform(rect), Transform(GetArcPoint(rect, startAngle)),
				Transform(GetArcPoint(rect, startAngle + sweepAngle)));
			this.writer.PaintPath();
			// A fresh path is started again after painting, so the next path command cannot add to
			// this arc.
			this.writer.NewPath();
		}

		void IContext.DrawLine(PointF startPoint, PointF endPoint)
		{
			SetCurrentPen();
			SetCurrentPenWidth();
			SetNullBrush();

			this.writer.Comment("(DrawLine: \"{0}\", \"{1}\")", Transform(startPoint), Transform(endPoint));

			this.writer.NewPath();
			this.writer.SetCursor(Transform(startPoint));
			this.writer.LinePath(new PointF[] { Transform(endPoint) });
			this.writer.PaintPath();
			this.writer.NewPath();
		}

		void IContext.DrawRectangle(RectangleF rect)
		{
			PointF[] points = new PointF[]
			{
				new PointF(rect.Left, rect.Top),
				new PointF(rect.Left, rect.Bottom),
				new PointF(rect.Right, rect.Bottom),
				new PointF(rect.Right, rect.Top)
			};

			PointF[] transformedPoints = TransformPoints(points);

			SetNullBrush();
			SetCurrentPen();
			SetCurrentPenWidth();

			this.writer.Comment("(DrawRectangle: \"{0}\", \"{1}\", \"{2}\", \"{3}\")",
				transformedPoints[0], transformedPoints[1], transformedPoints[2], transformedPoints[3]);

			this.writer.NewPath();
			// The cursor is placed at the first corner and all four corners are passed to
			// LinePath, including the first one. CloseSubPath then joins the last corner back to
			// the first.
			this.writer.SetCursor(transformedPoints[0]);
			this.writer.LinePath(transformedPoints);
			this.writer.CloseSubPath();
			this.writer.PaintPath();
		}

		void IContext.FillRectangle(RectangleF rect)
		{
			SetNullPen();
			SetCurrentBrush();

			this.writer.Comment("(FillRectangle: \"{0}\")", Transform(rect));

			this.writer.Rectangle(Transform(rect));
		}

		void IContext.FillEllipse(RectangleF rect)
		{
			SetNullPen();
			SetCurrentBrush();

			this.writer.Comment("(FillEllipse: \"{0}\")", Transform(rect));

			this.writer.Ellipse(Transform(rect));
		}

		void IContext.FillPolygon(PointF[] points)
		{
			// A polygon with fewer than three points encloses no area, so it is ignored without
			// drawing anything.
			if(points != null && points.Length > 2)
			{
				PointF[] transformedPoints = TransformPoints(points);

				SetNullPen();
				SetCurrentBrush();

				// We'll have to create a path to fill, since PCL apparently dow not
				// have a polygon filling function
				this.writer.NewPath();
				this.writer.SetCursor(transformedPoints[0]);
				this.writer.LinePath(transformedPoints);
				this.writer.PaintPath();
				this.writer.NewPath();
			}
		}

		void IContext.EndPage()
		{
			// Ending a page should flush the data to the printer.
			this.writer.EndPage(settings.Copies);
		}

		void IContext.EndDocument()
		{
			// End the data source
			this.writer.CloseDataSource();

			// We need to close the session here, since we opened one when we
			// started. A document may have more than a single page.
			this.writer.EndSession();

			// End the document
			this.writer.EndDocument();
		}

		#endregion

		#region IDisposable Members

		void IDisposable.Dispose()
		{
			this.context.Dispose();
		}

		#endregion

		#region Supporting member functions

		/// <summary>
		/// Sets the color of the pen if required.
		/// </summary>
		/// <param name="color">The new color to use for the pen.</param>
		private void SetPen(Color color)
		{
			// Every Set method below sends a command only when the value differs from the one last
			// selected. Any state set directly on the writer must be recorded here as well, or
			// commands will be skipped.
			Color current;

			// Ensure the pen is currently set to the given color. This
			// will reduce the size of the output file considerably.
			if(this.selectedValues.TryGetValue<Color>(Elements.PenColor, out current) == false ||
				color.Equals(current) == false)
			{
				this.selectedValues.SetValue(Elements.PenColor, color);
				this.writer.Comment("(SetPenSource: \"{0}\")", color);
				this.writer.SetPenSource(color);
			}
		}

		/// <summary>
		/// Sets the pen width.
		/// </summary>
		/// <param name="width">The width of the pen.</param>
		private void SetPenWidth(float width)
		{
			float current;

			if(this.selectedValues.TryGetValue<float>(Elements.PenWidth, out current) == false ||
				width != current)
			{
				this.selectedValues.SetValue(Elements.PenWidth, width);
				// The width is converted as an X distance only. A nonuniform device scale is not
				// reflected in the pen width.
				this.writer.Comment("(SetPenWidth: \"{0}\")", TransformX(width));
				this.writer.SetPenWidth(TransformX(width));
			}
		}

		/// <summary>
		/// Sets the brush color if required.
		/// </summary>
		/// <param name="color">The brush color to use.</param>
		private void SetBrush(Color color)
		{
			Color current;

			// Ensure the brush is currently set to the given color. This
			// will reduce the size of the output file considerably.
			if(this.selectedValues.TryGetValue<Color>(Elements.BrushColor, out current) == false ||
				color.Equals(current) == false)
			{
				this.selectedValues.SetValue(Elements.BrushColor, color);
				this.writer.Comment("(SetBrushSource: \"{0}\")", color);
				this.writer.SetBrushSource(color);
			}
		}

		/// <summary>
		/// Sets the current font.
		/// </summary>
		/// <param name="font">The font to set.</param>
		private void SetFont(Font font)
		{
			Font current;

			// Ensure the font is currently set to the given font. This
			// will reduce the size of the output file considerably.
			if(this.selectedValues.TryGetValue<Font>(Elements.Font, out current) == false ||
				font.Equals(current) == false)
			{
				this.selectedValues.SetValue(Elements.Font, font);
				// Font.Equals compares name, size and style, so an equal font from a separate
				// SelectFont call is not sent again.
				this.writer.Comment("(SetFont: \"{0}\", \"{1}\")", font.Name, TransformY(font.Size));
				this.writer.SetFont(font.Name, TransformY(font.Size));
			}
		}

		/// <summary>
		/// Sets an empty pen.
		/// </summary>
		private void SetNullPen()
		{
			SetPen(Color.Empty);
		}

		/// <summary>
		/// Sets an empty brush.
		/// </summary>
		private void SetNullBrush()
		{
			SetBrush(Color.Empty);
		}

		/// <summary>
		/// Sets the default brush.
		/// </summary>
		private void SetCurrentBrush()
		{
			SetBrush(this.currentValues.GetValue<Color>(Elements.BrushColor));
		}

		/// <summary>
		/// Sets the default pen.
		/// </summary>
		private void SetCurrentPen()
		{
			SetPen(this.currentValues.GetValue<Color>(Elements.PenColor));
		}

		/// <summary>
		/// Sets the pen width to <see cref="Elements.PenWidth"/>
		/// </summary>
		private void SetCurrentPenWidth()
		{
			SetPenWidth(this.currentValues.GetValue<float>(Elements.PenWidth));
		}

		/// <summary>
		/// Sets the font to the default font.
		/// </summary>
		private void SetCurrentFont()
		{
			SetFont(this.currentValues.GetValue<Font>(Elements.Font));
		}

		/// <summary>
		/// Sets the current defaults.
		/// </summary>
		private void SetCurrentDefaults()
		{
			this.currentValues.SetValue(Elements.BrushColor, Color.Black);
			this.currentValues.SetValue(Elements.PenColor, Color.Black);
			this.currentValues.SetValue(Elements.Font, SystemFonts.DefaultFont.Clone());
			// A width of 0 is stored as an int. GetValue<float> in SetCurrentPenWidth reads this
			// default until SelectPen stores a float.
			this.currentValues.SetValue(Elements.PenWidth, 0);
			this.currentValues.SetValue(Elements.StringAlignment, ContentAlignment.MiddleCenter);
		}

		/// <summary>
		/// Transforms the given X coordinate from client coordinates to device coordinates.
		/// </summary>
		/// <param name="x">The X coordinate to transform.</param>
		/// <returns>The transformed coordinate.</returns>
		private float TransformX(float x)
		{
			// This transforms a point and not a length, so any translation in the page transform
			// is included in the result.
			return Transform(new PointF(x, 0)).X;
		}

		/// <summary>
		/// Transforms the given Y coordinate from client coordinates to device coordinates.
		/// </summary>
		/// <param name="y">The Y coordinate to transform.</param>
		/// <returns>The transformed coordinate.</returns>
		private float TransformY(float y)
		{
			return Transform(new PointF(0, y)).Y;
		}

		/// <summary>
		/// Transforms the given <see cref="Rectangle"/> from client coordinates
		/// to device coordinates.
		/// </summary>
		/// <param name="rect">The rectangle to transform.</param>
		/// <returns>The transformed rectangle.</returns>
		private RectangleF Transform(RectangleF rect)
		{
			PointF[] points = TransformPoints(new PointF[]
			{
				new PointF(rect.Left, rect.Top),
				new PointF(rect.Right, rect.Bottom)
			});

			// The size is taken from the two transformed corners. A transform that flips an axis
			// gives a negative width or height.
			return new RectangleF(points[0], new SizeF(points[1].X - points[0].X, points[1].Y - points[0].Y));
		}

		/// <summary>
		/// Transforms the given <see cref="PointF"/> from client coordinates
		/// to device coordinates.
		/// </summary>
		/// <param name="point">The point to transform.</param>
		/// <returns>The transformed point.</returns>
		private PointF Transform(PointF point)
		{
			return TransformPoints(new PointF[] { point })[0];
		}

		/// <summary>
		/// Transforms the given array of <see cref="PointF"/> instances to
		/// device coordinates.
		/// </summary>
		/// <param name="points">The points to transform.</param>
		/// <returns>The transformed points, which is also the parameter <paramref name="points"/>.</returns>
		private PointF[] TransformPoints(params PointF[] points)
		{
			// An empty array is also rejected, and ArgumentNullException is thrown in both cases.
			if(points == null || points.Length == 0)
				throw new ArgumentNullException("points");

			// The array is transformed in place. Callers get back the same array they passed in,
			// including the array built in DrawRectangle.
			this.context.TransformPoints(CoordinateSpace.Device, CoordinateSpace.Page, points);
			return points;
		}

		/// <summary>
		/// Gets the arc point for the given angle.
		/// </summary>
		/// <param name="rect">The rectangle.</param>
		/// <param name="angle">The angle.</param>
		private static PointF GetArcPoint(RectangleF rect, double angle)
		{
			PointF center = new PointF(rect.Left + rect.Width / 2f, rect.Top + rect.Height / 2f);
			PointF position = new PointF(center.X, center.Y);

			// The angle is in degrees and is converted to radians. Because the Y axis points down,
			// positive angles run clockwise on the page.
			angle = angle * Math.PI / 180;

			position.X += (float)(rect.Width / 2f * Math.Cos(angle));
			position.Y += (float)(rect.Height / 2f * Math.Sin(angle));

			return position;
		}

		/// <summary>
		/// Gets the string format, based on the <see cref="ContentAlignment"/>
		/// </summary>
		private StringFormat GetStringFormat()
		{
			// A copy of GenericTypographic, so changing it here does not affect other callers.
			// Any alignment not listed in the switch keeps the MiddleRight default set below.
			StringFormat format = new StringFormat(StringFormat.GenericTypographic);
			format.Alignment = StringAlignment.Far;
			format.LineAlignment = StringAlignment.Center;

			ContentAlignment alignment = currentValues.GetValue<ContentAlignment>(Elements.StringAlignment);
			switch(alignment)
			{
				case ContentAlignment.TopLeft:
					format.Alignment = StringAlignment.Near;
					format.LineAlignment = StringAlignment.Near;
					break;
				case ContentAlignment.TopRight:
					format.Alignment = StringAlignment.Far;
					format.LineAlignment = StringAlignment.Near;
					break;
				case ContentAlignment.TopCenter:
					format.Alignment = StringAlignment.Center;
					format.LineAlignment = StringAlignment.Near;
					break;
				case ContentAlignment.MiddleLeft:
					format.Alignment = StringAlignment.Near;
					format.LineAlignment = StringAlignment.Center;
					break;
				case ContentAlignment.MiddleCenter:
					format.Alignment = StringAlignment.Center;
					format.LineAlignment = StringAlignment.Center;
					break;
				case ContentAlignment.MiddleRight:
					format.Alignment = StringAlignment.Far;
					format.LineAlignment = StringAlignment.Center;
					break;
				case ContentAlignment.BottomRight:
					format.Alignment = StringAlignment.Far;
					format.LineAlignment = StringAlignment.Far;
					break;
				case ContentAlignment.BottomLeft:
					format.Alignment = StringAlignment.Near;
					format.LineAlignment = StringAlignment.Far;
					break;
				case ContentAlignment.BottomCenter:
					format.Alignment = StringAlignment.Center;
					format.LineAlignment = StringAlignment.Far;
					break;
			}

			return format;
		}

		/// <summary>
		/// Gets the text location and the spacing, based on the current
		/// settings and the given bounds.
		/// </summary>
		/// <param name="text">The text.</param>
		/// <param name="bounds">The bounds.</param>
		/// <param name="xSpacing">The starting space after each character.</param>
		/// <returns>The location at which the text will be completely inside the bounds, taking into account
		/// the rendering height and the string alignment.</returns>
		private PointF GetTextLocation(string text, RectangleF bounds, out float[] xSpacing)
		{
			// One spacing value is produced per character. It is the measured width of that
			// character, converted to device units.
			xSpacing = new float[text.Length];

			Font font = this.currentValues.GetValue<Font>(Elements.Font);

			// We need to compute the boundaries of each of the characters, so we
			// can then alter them to align to the bounds.
			CharacterRange[] ranges = new CharacterRange[text.Length];
			for(int i = 0; i < text.Length; i++)
				ranges[i] = new CharacterRange(i, 1);

			StringFormat format = GetStringFormat();
			// MeasureCharacterRanges with one range per character lets each glyph's advance be
			// measured separately.
			format.SetMeasurableCharacterRanges(ranges);


			Region[] regions = context.MeasureCharacterRanges(text,
				font, bounds, format);
			format.Dispose();

			// Calculate the required distance to align to the alignment
			float ceiling = font.FontFamily.GetCellAscent(font.Style) /
				(float)font.FontFamily.GetEmHeight(font.Style) *
				font.Size;

			// The first character's box sets the text position. DrawString passes no empty string,
			// so there is always one.
			PointF location = regions[0].GetBounds(this.context).Location;
			// The cell ascent scaled to the font size moves the point from the top of the cell
			// down to the baseline. For example, an ascent of 1854 with an em height of 2048 at
			// size 20 gives about 18.1.
			location.Y += ceiling;

			for(int i = 0; i < regions.Length; i++)
			{
				xSpacing[i] = TransformX(regions[i].GetBounds(this.context).Width);
				regions[i].Dispose();
			}

			return Transform(location);
		}

		/// <summary>
		/// Initializes the medias sizes
		/// </summary>
		private static Dictionary<PaperKind, MediaSize> InitializeMediaSizes()
		{
			Dictionary<PaperKind, MediaSize> mediaSizes = new Dictionary<PaperKind, MediaSize>();
			mediaSizes[PaperKind.Letter] = MediaSize.LetterPaper;
			mediaSizes[PaperKind.Legal] = MediaSize.LegalPaper;
			mediaSizes[PaperKind.A4] = MediaSize.A4Paper;
			mediaSizes[PaperKind.Executive] = MediaSize.ExecutivePaper;
			mediaSizes[PaperKind.Ledger] = MediaSize.LedgerPaper;
			mediaSizes[PaperKind.A3] = MediaSize.A3Paper;
			mediaSizes[PaperKind.MonarchEnvelope] = MediaSize.MonarchEnvelope;
			mediaSizes[PaperKind.C5Envelope] = MediaSize.C5Envelope;
			mediaSizes[PaperKind.DLEnvelope] = MediaSize.DLEnvelope;
			mediaSizes[PaperKind.B4] = MediaSize.JB4Paper;
			mediaSizes[PaperKind.B5] = MediaSize.B5Paper;
			mediaSizes[PaperKind.B5Envelope] = MediaSize.B5Envelope;
			mediaSizes[PaperKind.JapanesePostcard] = MediaSize.JPostcard;
			mediaSizes[PaperKind.JapaneseDoublePostcard] = MediaSize.JDoublePostcard;
			mediaSizes[PaperKind.A5] = MediaSize.A5Paper;
			mediaSizes[PaperKind.A6] = MediaSize.A6Paper;

			return mediaSizes;
		}

		#endregion

		#region Nested classes

		/// <summary>
		/// Contains the elements that need to be set on the printer device.
		/// </summary>
		private enum Elements
		{
			/// <summary>
			/// These are the keys into both caches. Each one pairs with a SetValue and GetValue
			/// type that must stay the same between them.
			/// </summary>
			PenColor,
			PenWidth,
			BrushColor,
			Font,
			StringAlignment
		}

		#endregion
	}
}
