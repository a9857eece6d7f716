using System;
using System.Collections;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Infragistics.WebUI.UltraWebGrid.ExcelExport
{
	/// <summary>
	/// This is a simple wrapper to encapsulate the methods
	/// required for an object to assume all aspects of an
	/// Excel cell.
	/// </summary>
	internal class ExportCell
	{
		/// <summary>
		/// Both line-feed and carriage-return end a line when measuring the widest line, so "\r\n"
		/// counts as two breaks with an empty segment between them.
		/// </summary>
		public static char [] LF_CR = new char[]{'\n', '\r'};
		private Infragistics.Excel.Workbook workbook;
		private ExportCursor mCursor;
		private ColumnDesc mDesc;
		private Infragistics.Excel.IWorksheetCellFormat cellFormat;
		private string cellText;
		private GridItemStyle cellStyle;
		private FireExportEvent[] fireEvent;

		/// <summary>
		/// Creates a new ExportCell instance
		/// </summary>
		/// <param name="wb"></param>
		/// <param name="pfnOnEventMethods"></param>
		/// <param name="desc"></param>
		public ExportCell(Infragistics.Excel.Workbook wb, FireExportEvent[] pfnOnEventMethods, ColumnDesc desc)
		{
			fireEvent = pfnOnEventMethods;
			mCursor = null;
			mDesc = desc;
			cellText = string.Empty;
			this.cellFormat = null;
			this.workbook = wb;
		}

		/// <summary>
		/// Gets / Sets the cursor object into the virtual spreadsheet
		/// </summary>
		public ExportCursor Cursor
		{
			get { return mCursor; }
			set { mCursor = value; }
		}

		/// <summary>
		/// Gets / Sets the text used when the cell is not bound to a row
		/// </summary>
		public string CellText
		{
			get { return cellText; }
			set { cellText = value; }
		}

		/// <summary>
		/// Returns an IWorksheetCellFormat instance for this cell's data
		/// </summary>
		public Infragistics.Excel.IWorksheetCellFormat CellFormat
		{
			get { return cellFormat; }
		}

		/// <summary>
		/// Used to get the cellStyle pointer after the grid is exported.  It should be the 
		/// same as the Style pointer used in Grid.Rows[x].Cells[y].Style
		/// </summary>
		public GridItemStyle CellStyle 
		{
			set
			{
				if ( value != this.cellStyle )
				{
					this.cellStyle = value;
					// A new format is made only when the style reference changes; assigning the
					// same style again leaves the earlier format in place.
					this.cellFormat = this.workbook.CreateNewWorksheetCellFormat();
					ResolvedXFCell();
				}
			}
		}

		/// <summary>
		/// Returns the ColumnDesc used by this ExportCell
		/// </summary>
		public ColumnDesc Description
		{
			set
			{
				mDesc = value;
			}

			get
			{
				return mDesc;
			}
		}

		/// <summary>
		/// Thickness picks the weight: Dashed becomes MediumDashed from 3 up, and Solid, Ridge and
		/// Outset become Thin below 2, Medium for 2 to 4 and Thick from 5 up.
		/// </summary>
		private Infragistics.Excel.CellBorderLineStyle ConvertWebToExcelBorderStyle( System.Web.UI.WebControls.BorderStyle web, int thickness )
		{
			Infragistics.Excel.CellBorderLineStyle result;

			switch ( web )
			{
				case System.Web.UI.WebControls.BorderStyle.Dashed:
					result = ( thickness < 3 ) ? Infragistics.Excel.CellBorderLineStyle.Dashed : Infragistics.Excel.CellBorderLineStyle.MediumDashed;
					break;

				case System.Web.UI.WebControls.BorderStyle.Dotted:
					result = Infragistics.Excel.CellBorderLineStyle.Dotted;
					break;

				case System.Web.UI.WebControls.BorderStyle.Double:
				case System.Web.UI.WebControls.BorderStyle.Groove:
					result = Infragistics.Excel.CellBorderLineStyle.Double;
					break;

				case System.Web.UI.WebControls.BorderStyle.Inset:
					result = Infragistics.Excel.CellBorderLineStyle.Hair;
					break;

				case System.Web.UI.WebControls.BorderStyle.None:
					result = Infragistics.Excel.CellBorderLineStyle.None;
					break;

				case System.Web.UI.WebControls.BorderStyle.Solid:
				case System.Web.UI.WebControls.BorderStyle.Ridge:
				case System.Web.UI.WebControls.BorderStyle.Outset:
					result = ( thickness < 2 ) ? Infragistics.Excel.CellBorderLineStyle.Thin : ( thickness < 5 ) ? Infragistics.Excel.CellBorderLineStyle.Medium : Infragistics.Excel.CellBorderLineStyle.Thick;
					break;

				// NotSet and any unlisted style both fall back to a thin border.
				case System.Web.UI.WebControls.BorderStyle.NotSet:		// default to THIN
				default:
					result = Infragistics.Excel.CellBorderLineStyle.Thin;
					break;
			}

			return result;
		}

		private Infragistics.Excel.IWorksheetCellFormat GetCellFormatFromAppearanceData( AppearanceWarehouse apData )
		{
			Infragistics.Excel.IWorksheetCellFormat result = null;

			// The existing cell format is reused when there is one, so the settings below are
			// written onto it instead of onto a fresh format.
			if ( null == this.cellFormat )
			{
				result = this.workbook.CreateNewWorksheetCellFormat();
			}
			else
			{
				result = this.cellFormat;
			}

			// create a new format
			if ( System.Drawing.Color.Empty != apData.BackColor )
			{
				// The cell format doesn't really need a new FillPattern instance
				// because the Fill Pattern colors are set via the FillBackgroundColor
				// and FillForegroundColors.  These fields will set the associated
				// fill pattern bits on the XF in the Excel.
				if ( System.Drawing.Color.White.ToArgb() != apData.BackColor.ToArgb() )
				{
					result.FillPatternForegroundColor	= apData.BackColor;
					result.FillPattern					= Infragistics.Excel.FillPatternStyle.Solid;
				}
			}

			// setup border colors
			if ( System.Drawing.Color.Empty != apData.BorderColor )
			{
				// One overall border colour overrides the four per-side colours.
				result.LeftBorderColor = result.RightBorderColor = result.TopBorderColor = result.BottomBorderColor = apData.BorderColor;
			}
			else
			{
				result.LeftBorderColor = apData.LeftBorderColor;
				result.RightBorderColor = apData.RightBorderColor;
				result.TopBorderColor = apData.TopBorderColor;
				result.BottomBorderColor = apData.BottomBorderColor;
			}

			// setup border style
			int width = ( -1 == apData.BorderWidth ) ? apData.LeftBorderWidth : apData.BorderWidth;
			result.LeftBorderStyle		= ConvertWebToExcelBorderStyle( apData.BorderStyle, width );
			width = ( -1 == apData.BorderWidth ) ? apData.TopBorderWidth : apData.BorderWidth;
			result.TopBorderStyle		= ConvertWebToExcelBorderStyle( apData.BorderStyle, width );
			width = ( -1 == apData.BorderWidth ) ? apData.RightBorderWidth : apData.BorderWidth;
			result.RightBorderStyle		= ConvertWebToExcelBorderStyle( apData.BorderStyle, width );
			width = ( -1 == apData.BorderWidth ) ? apData.BottomBorderWidth : apData.BorderWidth;
			result.BottomBorderStyle	= ConvertWebToExcelBorderStyle( apData.BorderStyle, width );

			Infragistics.Excel.IWorkbookFont cellFont = this.workbook.CreateNewWorkbookFont();
			cellFont.Color = apData.ForeColor;

			// set fonts and styles
			if ( null != apData.FontData )
			{
				cellFont.Name	= apData.FontData.Name;

				switch ( apData.FontData.Size.Type )
				{
					case FontSize.AsUnit:
						if ( apData.FontData.Size.Unit.Type == UnitType.Point )
						{
							// Excel font height is in twentieths of a point, so 12pt gives 240;
							// pixel sizes are scaled the same way without conversion.
							cellFont.Height		= (int)( apData.FontData.Size.Unit.Value * 20 );
						}
						else if ( apData.FontData.Size.Unit.Type == UnitType.Pixel )
						{
							cellFont.Height		= (int)( apData.FontData.Size.Unit.Value * 20 );
						}
						else
						{
							// Units other than points or pixels fall back to 240, which is 12pt.
							cellFont.Height		= 240;
						}
						break;
					case FontSize.XXSmall:
						cellFont.Height		= 160;
						break;
					case FontSize.XSmall:
						cellFont.Height		= 180;
						break;
					case FontSize.Small:
					case FontSize.Smaller:
						cellFont.Height		= 200;
						break;
					case FontSize.Medium:
						cellFont.Height		= 240;
						break;
					case FontSize.Large:
					case FontSize.Larger:
						cellFont.Height		= 280;
						break;
					case FontSize.XLarge:
						cellFont.Height		= 360;
						break;
					case FontSize.XXLarge:
						cellFont.Height		= 480;
						break;
					case FontSize.NotSet:
					default:
						cellFont.Height		= 240;
						break;
				}

				if ( apData.FontData.Bold )
				{
					cellFont.Bold				= Infragistics.Excel.ExcelDefaultableBoolean.True;
				}

				if ( apData.FontData.Italic )
				{
					cellFont.Italic			= Infragistics.Excel.ExcelDefaultableBoolean.True;
				}

				if ( apData.FontData.Strikeout )
				{
					cellFont.Strikeout		= Infragistics.Excel.ExcelDefaultableBoolean.True;
				}

				if ( apData.FontData.Underline )
				{
					cellFont.UnderlineStyle = Infragistics.Excel.FontUnderlineStyle.Single;
				}

				// Font settings are copied onto the format only when the style has font data; the
				// fore colour alone is never applied otherwise.
				result.Font.SetFontFormatting( cellFont );

			}

			
			// set horizontal alignment
			switch ( apData.TextHAlign )
			{
				case HorizontalAlign.Center:
					result.Alignment			= Infragistics.Excel.HorizontalCellAlignment.Center;
					break;

				case HorizontalAlign.Left:
					result.Alignment			= Infragistics.Excel.HorizontalCellAlignment.Left;
					break;

				case HorizontalAlign.Right:
					result.Alignment			= Infragistics.Excel.HorizontalCellAlignment.Right;
					break;

				case HorizontalAlign.Justify:
					result.Alignment			= Infragistics.Excel.HorizontalCellAlignment.Justify;
					break;

				default:
					result.Alignment			= Infragistics.Excel.HorizontalCellAlignment.General;
					break;
			}

			// set vertical alignment
			switch ( apData.TextVAlign )
			{
				case VerticalAlign.Top:
					result.VerticalAlignment	= Infragistics.Excel.VerticalCellAlignment.Top;
					break;
				
				case VerticalAlign.Middle:
					result.VerticalAlignment	= Infragistics.Excel.VerticalCellAlignment.Center;
					break;

				case VerticalAlign.Bottom:
					result.VerticalAlignment	= Infragistics.Excel.VerticalCellAlignment.Bottom;
					break;

				default:
					result.VerticalAlignment    = Infragistics.Excel.VerticalCellAlignment.Default;
					break;
			}

			return result;
		}

		private Infragistics.Excel.IWorksheetCellFormat ResolvedXFCell()
		{
			AppearanceWarehouse apData = new AppearanceWarehouse();

			GridItemStyle style = this.cellStyle;

			// Initialize the appearance data with the style
			apData.BackColor = style.BackColor;
			apData.ForeColor = style.ForeColor;
			apData.BorderColor = style.BorderColor;

			// Border colours and widths must be set before the format is built, because
			// GetCellFormatFromAppearanceData reads them.
			ApplyBorderStyles( ref apData, style );

			apData.TextHAlign = style.HorizontalAlign;
			apData.TextVAlign = style.VerticalAlign;
			if ( null != style.Font )
				apData.FontData = style.Font;

			return GetCellFormatFromAppearanceData( apData );
		}

		private void ApplyBorderStyles( ref AppearanceWarehouse apData, GridItemStyle styleToUse )
		{
			if ( System.Drawing.Color.Empty != styleToUse.BorderColor )
			{
				apData.BorderColor = styleToUse.BorderColor;
			}
			else
			{
				apData.BorderColor = System.Drawing.Color.Empty;
				apData.TopBorderColor = styleToUse.BorderDetails.ColorTop;
				apData.LeftBorderColor = styleToUse.BorderDetails.ColorLeft;
				apData.BottomBorderColor = styleToUse.BorderDetails.ColorBottom;
				apData.RightBorderColor = styleToUse.BorderDetails.ColorRight;
			}

			// EXCEL does not seem to allow for differing top/bottom/left/right pixel widths at
			// least through the UI.  This does not preclude this from happening if we create our 
			// own XLS formats by hand.
			int sides = 0;
			if ( System.Web.UI.WebControls.Unit.Empty != styleToUse.BorderDetails.WidthTop )
			{
				apData.TopBorderWidth = (int)styleToUse.BorderDetails.WidthTop.Value;
				sides++;
			}
			if ( System.Web.UI.WebControls.Unit.Empty != styleToUse.BorderDetails.WidthLeft )
			{
				apData.LeftBorderWidth = (int)styleToUse.BorderDetails.WidthLeft.Value;
				sides++;
			}
			if ( System.Web.UI.WebControls.Unit.Empty != styleToUse.BorderDetails.WidthBottom )
			{
				apData.BottomBorderWidth = (int)styleToUse.BorderDetails.WidthBottom.Value;
				sides++;
			}
			if ( System.Web.UI.WebControls.Unit.Empty != styleToUse.BorderDetails.WidthRight )
			{
				apData.RightBorderWidth = (int)styleToUse.BorderDetails.WidthRight.Value;
				sides++;
			}
			// if all sides (top, bottom, left, right) were set explicitly we don't need to set them all to BorderWidth
			if ( 0 == sides || System.Drawing.Color.Transparent == styleToUse.BorderColor )
			{
				apData.BorderWidth = (int)styleToUse.BorderWidth.Value;
			}
			else
			{
				// -1 tells GetCellFormatFromAppearanceData to use the per-side widths.
				apData.BorderWidth = -1;
			}

			apData.BorderStyle = styleToUse.BorderStyle;
		}

		protected int GetWidestLine( string cellText )
		{
			// Make guess at Maximum width
			int maxWidth = 0;
			int lastIndex = 0, tmpIndex = 0;
			// Each break found closes a segment; lastIndex moves past it. For "ab\ncde" the
			// segments are 2 and 3, so the result is 3.
			while ( -1 != (tmpIndex = cellText.IndexOfAny( LF_CR, tmpIndex )) )
			{
				maxWidth = Math.Max( tmpIndex - lastIndex, maxWidth );
				lastIndex = ++tmpIndex;
			}
			// The text after the last break is counted too, covering text with no breaks at all.
			maxWidth = Math.Max( cellText.Length - lastIndex, maxWidth );
			return maxWidth;
		}

		protected  string GetExcelFormatString( Hashtable knownExcelFormats, object key )
		{
			object retValue = null;


			// Fire the ExcelFormatRequired event if we haven't already done so.
			if ( false == knownExcelFormats.ContainsKey( key ) )
			{
				// The key must be an UltraGridColumn; any other key type throws on the cast.
				InitializeColumnEventArgs evtArg = new InitializeColumnEventArgs( ((UltraGridColumn)key).Format, null, (UltraGridColumn)key );
				fireEvent[(int)ExportEvent.InitializeColumn]( evtArg );

				// An empty format string is stored as null, so it counts as no format.
				if ( string.Empty == evtArg.ExcelFormatString )	evtArg.ExcelFormatString = null;

				// Update our cross-reference so we don't have to ask the client more than once per Export
				knownExcelFormats.Add( key, evtArg.ExcelFormatString );
				retValue = evtArg.ExcelFormatString;
			}
			else
			{
				retValue = knownExcelFormats[key];
			}

			return retValue as string;
		}

		protected void SetColumnWidth( UltraGridExporterHelper exportHelper, string cellContent )
		{
			Infragistics.Excel.WorksheetColumn column = exportHelper.CurrentWorksheet.Columns[mCursor.Column];

			int nWidth;
			if ( this.Description.MultiLine == CellMultiline.Yes )
			{
				int maxWidth = GetWidestLine( cellContent );
				// Width is characters times 320 (256 + 64). For 10 characters that is 3200.
				nWidth = (maxWidth << 8) +(maxWidth << 6);
			}
			else
			{
				nWidth = (cellContent.Length << 8) + (cellContent.Length << 6);
			}

			// Update the width of the column...
			nWidth = Math.Max( this.Description.MaxWidth, nWidth );
			this.Description.Width = nWidth;
			// Excel column width only ever grows, so the widest cell in the column wins.
			column.Width = Math.Max( column.Width, nWidth );
		}

		public void Export(UltraGridExporterHelper exportHelper, UltraGridRow row )
		{
			// First check to see if we're a link...		
			bool processAsLink = false;

			// Set the logical starting position of the cell (presented to clients as Row/Column)
			exportHelper.currentPos.X = mCursor.Column;
			exportHelper.currentPos.Y = mCursor.Row;
			CellExportingEventArgs exportingArgs = new CellExportingEventArgs( exportHelper, row, Description.Key );
			bool canContinue = fireEvent[(int)ExportEvent.CellExporting]( exportingArgs );

			// When a CellExporting handler returns false the cell is left unwritten and
			// CellExported does not fire.
			if ( canContinue )
			{
				object cellDataValue = null;

				// set the value of the cell...
				if ( null != row )
				{
					object	  rawData = row.GetCellValue( Description.Key );

					// Skip additional checks for built-in Types
					if ( Description.ValueList != null && Description.ValueList.ValueListItems.Count > 0
						|| Description.DataType.IsEnum || Description.Key.Type != ColumnType.NotSet )
					{
						switch ( Description.Key.Type )
						{
							case ColumnType.NotSet:
								cellDataValue = row.GetCellText( Description.Key );
								break;

							case ColumnType.CheckBox:
								cellDataValue = rawData;
								break;

								// Link Processing...
							case ColumnType.HyperLink:
								processAsLink = true;
								cellDataValue = row.GetCellText( Description.Key );
								break;

							case ColumnType.DropDownList:
							case ColumnType.Button:
								cellDataValue = row.GetCellText( Description.Key );
								break;

							case ColumnType.Custom:
								if ( Description.Key.EditorControlID != null )
								{
									// Cells with an editor control export their displayed text,
									// not the raw value.
									cellDataValue = row.Cells[Description.Key.Index].GetText();
								}
								else if ( null != rawData &&
									Infragistics.Excel.WorksheetCell.IsCellTypeSupported( rawData.GetType() ) )
								{
									cellDataValue = rawData;
								}
								else
								{
									cellDataValue = string.Empty;
								}
								break;

							default:
								break;
						}
					}
					else if ( null != rawData &&
						Infragistics.Excel.WorksheetCell.IsCellTypeSupported( rawData.GetType() ) )
					{
						cellDataValue = rawData;
					}

					// ----------------------------------------------------
					// See if we should change the string's case or cap it...
					// ----------------------------------------------------

					// check for strings because the case can only apply to string values
					if ( cellDataValue is string )
					{
						// -----------
						// Set the data with the appropriate capitalization changes if any
						// ----------

						string strData = cellDataValue as string;
						// Assign the appropriate cell case
						switch ( Description.Case )
						{
							case Case.LowerCase:
								strData = strData.ToLower();
								break;
							case Case.UpperCase:
								strData = strData.ToUpper();
								break;
							case Case.NotSet:
							default:
								break;
						}
						cellDataValue = strData;

						SetColumnWidth( exportHelper, strData );
					}
					else if ( null != cellDataValue )
					{
						SetColumnWidth( exportHelper, cellDataValue.ToString() );
					}
				}
				else
				{
					// A null row means header or footer text from CellText is written instead of
					// row data.
					if ( null != cellText )
						SetColumnWidth( exportHelper, cellText );

					cellDataValue = cellText;
				}

				// ----------------
				// Update the cell's value with the capitialization changes to the
				// string value -
				// ----------------
				Infragistics.Excel.WorksheetRow worksheetRow = exportHelper.CurrentWorksheet.Rows[mCursor.Row];
				Infragistics.Excel.WorksheetCell cell = worksheetRow.Cells[mCursor.Column];
				cell.Value = cellDataValue;

				// If we have a custom format, apply it...
				if ( null != this.cellFormat )
				{
					this.cellFormat.FormatString = GetExcelFormatString(
						exportHelper.columnExcelFormats, Description.Key );
					string formatString = GetExcelFormatString(
						exportHelper.columnExcelFormats, Description.Key );

					if ( null != formatString )
					{
						this.CellFormat.FormatString = formatString;
					}
					cell.CellFormat.SetFormatting( this.cellFormat );
				}
				// Otherwise, use the Grid's active style.
				// ---------------------------------------------------
				// Set up the cell's cell formatting.  Here's where we will take care of the
				// links.
				// ---------------------------------------------------
				else if ( null != row )
				{
					UltraGridCell uwgCell = row.Cells[Description.Key.Index];
					// The resolver context must be set to cell appearance before resolving,
					// because the same resolver also serves headers and footers.
					Description.Resolver.Context = StyleContext.CellAppearance;

					// Resolve all the appearances too please...
					GridItemStyle  gridStyle = Description.Resolver.Resolve( uwgCell );
					this.CellStyle = gridStyle;

					// if we have a Style...
					if ( null != this.cellFormat )
					{
						/****
						*  SPECIAL LINK PROCESSING!!!!
						*/
						if ( processAsLink )
						{
							// -----------
							// Set the style for links (underlined)...
							// -----------
							this.cellFormat.Font.Color = Description.Key.ChangeLinksColor ?
								gridStyle.ForeColor : System.Drawing.Color.Blue;
							this.cellFormat.Font.UnderlineStyle = Infragistics.Excel.FontUnderlineStyle.Single;
						}

						this.cellFormat.FormatString = GetExcelFormatString(
							exportHelper.columnExcelFormats, Description.Key );
						string formatString = GetExcelFormatString(
							exportHelper.columnExcelFormats, Description.Key );

						if ( null != formatString )
						{
							this.CellFormat.FormatString = formatString;
						}
						cell.CellFormat.SetFormatting( this.cellFormat );
					}

					/****
					 *  END OF LINK / CELL STYLE PROCESSING
					 */
				}

				// CellExported receives the final value, after any case change.
				CellExportedEventArgs exportedArgs = new CellExportedEventArgs( exportHelper, row, Description.Key, cellDataValue );
				fireEvent[(int)ExportEvent.CellExported]( exportedArgs );				
			}
		}
	}
}
