/*
 * Wizard page where the user picks a target cell on a palette grid, either by clicking the palette
 * or by typing a row and a column. The controller's TargetColorCell is the shared state: palette
 * clicks and valid typed text write it, and UpdateSelectedCellValue copies it back into the text
 * boxes and the RGB and HLS labels. Each keystroke is checked against the renderer's row and
 * column converters and the palette's bounds. Wizard steps are forwarded to the controller.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using Vellelor.Utilities;
using Vellelor.Palettes;
using Vellelor.Wizards;
using Vellelor.Properties;

namespace Vellelor.Logic.Pages
{
  public class MatchColor : Vellelor.Wizards.Page
  {
    public MatchColor()
    {
      InitializeComponent();
    }
    protected override void OnSetup(EventArgs e)
    {
      if (Controller != null)
        Controller.SetupMatchColor();
    }
    protected override void OnActivate(EventArgs e)
    {
      if (Controller != null)
      {
        // Palette and renderer are assigned before the selection and text refresh, since
        // validation and formatting read them through the palette control.
        palette.Palette = Controller.Palette;
        palette.Renderer = Controller.Renderer;
        palette.SelectedCell = Controller.TargetColorCell;
        UpdateSelectedCellValue();
      }
    }
    protected override void OnCanNext(CanEventArgs e)
    {
      if (Controller != null)
      {
        e.Can = Controller.CanNextAfterMatchColor();
        // The warning shows only when the target is valid yet the controller cannot create a color
        // transform.
        labelWarning.Visible = Controller.IsTargetColorValid() && !Controller.CanCreateColorTransform();
      }
    }
    protected override void OnNext(StepEventArgs e)
    {
      if (Controller != null)
        Controller.NextAfterMatchColor(e);
    }
    protected override void OnCommit(EventArgs e)
    {
      if (Controller != null)
        Controller.CommitMatchColor();
    }
    protected override void OnBack(StepEventArgs e)
    {
      if (Controller != null)
        Controller.BackBeforeMatchColor(e);
    }
    protected override void OnRollback(EventArgs e)
    {
      if (Controller != null)
        Controller.RollbackMatchColor();
    }
    private new Controller Controller
    {
      get { return base.Controller as Controller; }
    }

    private void textBox_GotFocus(object sender, EventArgs e)
    {
      TextBox textBox = sender as TextBox;
      if(textBox!=null)
        textBox.SelectAll();
    }
    private void textRow_TextChanged(object sender, EventArgs e)
    {
      // Invalid text resets both boxes from the stored cell; valid text changes only the target's
      // row.
      if(!IsRowValid(textRow.Text))
        UpdateSelectedCellValue();
      else
        UpdateSelectedRow(textRow.Text);
    }
    private void textColumn_TextChanged(object sender, EventArgs e)
    {
      if(!IsColumnValid(textColumn.Text))
        UpdateSelectedCellValue();
      else
        UpdateSelectedColumn(textColumn.Text);
    }
    private void textRow_KeyPress(object sender, KeyPressEventArgs e)
    {
      // Control keys such as Backspace pass. For other keys the text the box would hold is built
      // by deleting the selection and inserting the character at the caret: "12" with "2" selected
      // and "5" typed gives "15". The key is swallowed if that text is not a valid row.
      if(!char.IsControl(e.KeyChar))
      {
        string text = textRow.Text;
        if(textRow.SelectionLength != 0)
          text = text.Remove(textRow.SelectionStart, textRow.SelectionLength);
        text = text.Insert(textRow.SelectionStart, e.KeyChar.ToString());
        if(Controller != null)
          e.Handled = !IsRowValid(text);
      }
    }
    private void textColumn_KeyPress(object sender, KeyPressEventArgs e)
    {
      // Same prospective-text check as textRow_KeyPress, using the column rules.
      if(!char.IsControl(e.KeyChar))
      {
        string text = textColumn.Text;
        if(textColumn.SelectionLength != 0)
          text = text.Remove(textColumn.SelectionStart, textColumn.SelectionLength);
        text = text.Insert(textColumn.SelectionStart, e.KeyChar.ToString());
        if(Controller != null)
          e.Handled = !IsColumnValid(text);
      }
    }
    /// <summary>
    /// Accepts EmptyIndex or a row the palette reports valid. A FormatException shows an error box
    /// and yields false, so the key is rejected or the text restored.
    /// </summary>
    private bool IsRowValid(string text)
    {
      try
      {
        int row = palette.Renderer.RowConverter.FromString(text);
        return row == Cell.EmptyIndex || palette.Palette.IsRowValid(row);
      }
      catch(FormatException)
      {
        MessageBox.Show("You must enter a letter for Columns and a number for Rows", "Invalid entry", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
      return false;
    }
    /// <summary>
    /// Column counterpart of IsRowValid, with the same EmptyIndex and error handling.
    /// </summary>
    private bool IsColumnValid(string text)
    {
      try
      {
        int column = palette.Renderer.ColumnConverter.FromString(text);
        return column == Cell.EmptyIndex || palette.Palette.IsColumnValid(column);
      }
      catch(FormatException)
      {
        MessageBox.Show("You must enter a letter for Columns and a number for Rows", "Invalid entry", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
      return false;
    }
    /// <summary>
    /// Writes the controller first and reads it back, so the palette shows whatever the controller
    /// stores.
    /// </summary>
    private void UpdateSelectedCell(Cell cell)
    {
      Controller.TargetColorCell = cell;
      palette.SelectedCell = Controller.TargetColorCell;
    }
    /// <summary>
    /// Keeps the target's column and swaps in the parsed row: target (2,5) with text parsing to 7
    /// becomes (7,5).
    /// </summary>
    private void UpdateSelectedRow(string text)
    {
      try
      {
        int row = palette.Renderer.RowConverter.FromString(text);
        UpdateSelectedCell(new Cell(row, Controller.TargetColorCell.Column));
      }
      catch(FormatException)
      {
      }
    }
    private void UpdateSelectedColumn(string text)
    {
      try
      {
        int column = palette.Renderer.ColumnConverter.FromString(text);
        UpdateSelectedCell(new Cell(Controller.TargetColorCell.Row, column));
      }
      catch(FormatException)
      {
      }
    }
    /// <summary>
    /// Negative indexes show as empty text. A box is written only when its text differs, so a
    /// refresh does not raise TextChanged needlessly.
    /// </summary>
    private void UpdateSelectedCellValue()
    {
      Cell cell = Controller.TargetColorCell;
      string text = cell.Row < 0 ? string.Empty : palette.Renderer.RowConverter.ToString(cell.Row);
      if(textRow.Text != text)
        textRow.Text = text;
      text = cell.Column < 0 ? string.Empty : palette.Renderer.ColumnConverter.ToString(cell.Column);
      if(textColumn.Text != text)
        textColumn.Text = text;
      labelRgbValue.Text = FormatRgbValueText(cell);
      labelHlsValue.Text = FormatHlsValueText(cell);
    }
    private void palette_HoveredCellChanged(object sender, CellEventArgs e)
    {
      labelHoveredColumnValue.Text = FormatColumnValueText(e.Cell);
      labelHoveredRowValue.Text = FormatRowValueText(e.Cell);
      labelHoveredRgbValue.Text = FormatRgbValueText(e.Cell);
      labelHoveredHlsValue.Text = FormatHlsValueText(e.Cell);
    }
    /// <summary>
    /// Stores the clicked cell, refreshes boxes and labels, then has the controller update
    /// navigation for the new target.
    /// </summary>
    private void palette_SelectedCellChanged(object sender, Vellelor.Palettes.CellEventArgs e)
    {
      UpdateSelectedCell(e.Cell);
      UpdateSelectedCellValue();
      Controller.UpdateNavigation();
    }
    private string FormatRowValueText(Cell cell)
    {
      return cell.Row >= 0 ? palette.Renderer.RowConverter.ToString(cell.Row) : emptyValueText;
    }
    private string FormatColumnValueText(Cell cell)
    {
      return cell.Column >= 0 ? palette.Renderer.ColumnConverter.ToString(cell.Column) : emptyValueText;
    }
    /// <summary>
    /// Disallowed cells show emptyValueText; others show invariant-culture R,G,B such as
    /// "255,0,128".
    /// </summary>
    private string FormatRgbValueText(Cell cell)
    {
      if(!palette.Palette.IsCellAllowed(cell))
        return emptyValueText;
      Color color = palette.Palette[cell].Color;
      return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", color.R, color.G, color.B);
    }
    /// <summary>
    /// Hue is rounded to whole degrees; lightness and saturation are scaled by 100 and rounded, so
    /// lightness 0.504 shows 50%.
    /// </summary>
    private string FormatHlsValueText(Cell cell)
    {
      if(!palette.Palette.IsCellAllowed(cell))
        return emptyValueText;
      HlsColor color = HlsColor.FromColor(palette.Palette[cell].Color);
      return string.Format(CultureInfo.InvariantCulture, "{0}°,{1}%,{2}%", (int)Math.Round(color.Hue), (int)Math.Round(color.Lightness * 100), (int)Math.Round(color.Saturation * 100));
    }
    #region WinForm
    /// <summary>
    /// Placeholder for negative indexes and disallowed cells.
    /// </summary>
    private const string emptyValueText = "-";

    private System.ComponentModel.IContainer components = null;
    protected override void Dispose(bool disposing)
    {
      if(disposing && components != null)
        components.Dispose();
      base.Dispose(disposing);
    }
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MatchColor));
      this.header = new Vellelor.Wizards.Header();
      this.groupSelected = new System.Windows.Forms.GroupBox();
      this.labelHls = new System.Windows.Forms.Label();
      this.textColumn = new System.Windows.Forms.TextBox();
      this.labelRgb = new System.Windows.Forms.Label();
      this.textRow = new System.Windows.Forms.TextBox();
      this.labelColumn = new System.Windows.Forms.Label();
      this.labelHlsValue = new System.Windows.Forms.Label();
      this.labelRgbValue = new System.Windows.Forms.Label();
      this.labelRow = new System.Windows.Forms.Label();
      this.palette = new Vellelor.Palettes.PaletteControl();
      this.panel = new System.Windows.Forms.Panel();
      this.labelWarning = new System.Windows.Forms.Label();
      this.groupHovered = new System.Windows.Forms.GroupBox();
      this.labelHoveredHls = new System.Windows.Forms.Label();
      this.labelHoveredRgb = new System.Windows.Forms.Label();
      this.labelHoveredColumn = new System.Windows.Forms.Label();
      this.labelHoveredHlsValue = new System.Windows.Forms.Label();
      this.labelHoveredRgbValue = new System.Windows.Forms.Label();
      this.labelHoveredColumnValue = new System.Windows.Forms.Label();
      this.labelHoveredRowValue = new System.Windows.Forms.Label();
      this.labelHoveredRow = new System.Windows.Forms.Label();
      this.panelPalette = new System.Windows.Forms.Panel();
      this.toolTip = new System.Windows.Forms.ToolTip(this.components);
      this.labelPalette = new System.Windows.Forms.Label();
      this.groupSelected.SuspendLayout();
      this.panel.SuspendLayout();
      this.groupHovered.SuspendLayout();
      this.panelPalette.SuspendLayout();
      this.SuspendLayout();
      // 
      // header
      // 
      this.header.BackColor = System.Drawing.SystemColors.Control;
      this.header.CausesValidation = false;
      resources.ApplyResources(this.header, "header");
      this.header.Image = global::Vellelor.Properties.Resources.Header_Logo;
      this.header.Name = "header";
      this.header.TabStop = false;
      // 
      // groupSelected
      // 
      resources.ApplyResources(this.groupSelected, "groupSelected");
      this.groupSelected.Controls.Add(this.labelHls);
      this.groupSelected.Controls.Add(this.textColumn);
      this.groupSelected.Controls.Add(this.labelRgb);
      this.groupSelected.Controls.Add(this.textRow);
      this.groupSelected.Controls.Add(this.labelColumn);
      this.groupSelected.Controls.Add(this.labelHlsValue);
      this.groupSelected.Controls.Add(this.labelRgbValue);
      this.groupSelected.Controls.Add(this.labelRow);
      this.groupSelected.Name = "groupSelected";
      this.groupSelected.TabStop = false;
      // 
      // labelHls
      // 
      resources.ApplyResources(this.labelHls, "labelHls");
      this.labelHls.Name = "labelHls";
      // 
      // textColumn
      // 
      this.textColumn.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
      resources.ApplyResources(this.textColumn, "textColumn");
      this.textColumn.Name = "textColumn";
      this.toolTip.SetToolTip(this.textColumn, resources.GetString("textColumn.ToolTip"));
      this.textColumn.TextChanged += new System.EventHandler(this.textColumn_TextChanged);
      this.textColumn.GotFocus += new System.EventHandler(this.textBox_GotFocus);
      this.textColumn.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textColumn_KeyPress);
      // 
      // labelRgb
      // 
      resources.ApplyResources(this.labelRgb, "labelRgb");
      this.labelRgb.Name = "labelRgb";
      // 
      // textRow
      // 
      this.textRow.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
      resources.ApplyResources(this.textRow, "textRow");
      this.textRow.Name = "textRow";
      this.toolTip.SetToolTip(this.textRow, resources.GetString("textRow.ToolTip"));
      this.textRow.TextChanged += new System.EventHandler(this.textRow_TextChanged);
      this.textRow.GotFocus += new System.EventHandler(this.textBox_GotFocus);
      this.textRow.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textRow_KeyPress);
      // 
      // labelColumn
      // 
      resources.ApplyResources(this.labelColumn, "labelColumn");
      this.labelColumn.Name = "labelColumn";
      // 
      // labelHlsValue
      // 
      resources.ApplyResources(this.labelHlsValue, "labelHlsValue");
      this.labelHlsValue.Name = "labelHlsValue";
      this.toolTip.SetToolTip(this.labelHlsValue, resources.GetString("labelHlsValue.ToolTip"));
      // 
      // labelRgbValue
      // 
      resources.ApplyResources(this.labelRgbValue, "labelRgbValue");
      this.labelRgbValue.Name = "labelRgbValue";
      this.toolTip.SetToolTip(this.labelRgbValue, resources.GetString("labelRgbValue.ToolTip"));
      // 
      // labelRow
      // 
      resources.ApplyResources(this.labelRow, "labelRow");
      this.labelRow.Name = "labelRow";
      // 
      // palette
      // 
      this.palette.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
      this.palette.BackColor = System.Drawing.Color.Transparent;
      resources.ApplyResources(this.palette, "palette");
      this.palette.Name = "palette";
      this.palette.Selectable = false;
      this.palette.TabStop = false;
      this.toolTip.SetToolTip(this.palette, resources.GetString("palette.ToolTip"));
      this.palette.HoveredCellChanged += new System.EventHandler<Vellelor.Palettes.CellEventArgs>(this.palette_HoveredCellChanged);
      this.palette.SelectedCellChanged += new System.EventHandler<Vellelor.Palettes.CellEventArgs>(this.palette_SelectedCellChanged);
      // 
      // panel
      // 
      resources.ApplyResources(this.panel, "panel");
      this.panel.Controls.Add(this.labelWarning);
      this.panel.Controls.Add(this.groupHovered);
      this.panel.Controls.Add(this.panelPalette);
      this.panel.Controls.Add(this.groupSelected);
      this.panel.Name = "panel";
      // 
      // labelWarning
      // 
      this.labelWarning.AutoEllipsis = true;
      this.labelWarning.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
      resources.ApplyResources(this.labelWarning, "labelWarning");
      this.labelWarning.Name = "labelWarning";
      // 
      // groupHovered
      // 
      resources.ApplyResources(this.groupHovered, "groupHovered");
      this.groupHovered.Controls.Add(this.labelHoveredHls);
      this.groupHovered.Controls.Add(this.labelHoveredRgb);
      this.groupHovered.Controls.Add(this.labelHoveredColumn);
      this.groupHovered.Controls.Add(this.labelHoveredHlsValue);
      this.groupHovered.Controls.Add(this.labelHoveredRgbValue);
      this.groupHovered.Controls.Add(this.labelHoveredColumnValue);
      this.groupHovered.Controls.Add(this.labelHoveredRowValue);
      this.groupHovered.Controls.Add(this.labelHoveredRow);
      this.groupHovered.Name = "groupHovered";
      this.groupHovered.TabStop = false;
      // 
      // labelHoveredHls
      // 
      resources.ApplyResources(this.labelHoveredHls, "labelHoveredHls");
      this.labelHoveredHls.Name = "labelHoveredHls";
      // 
      // labelHoveredRgb
      // 
      resources.ApplyResources(this.labelHoveredRgb, "labelHoveredRgb");
      this.labelHoveredRgb.Name = "labelHoveredRgb";
      // 
      // labelHoveredColumn
      // 
      resources.ApplyResources(this.labelHoveredColumn, "labelHoveredColumn");
      this.labelHoveredColumn.Name = "labelHoveredColumn";
      // 
      // labelHoveredHlsValue
      // 
      resources.ApplyResources(this.labelHoveredHlsValue, "labelHoveredHlsValue");
      this.labelHoveredHlsValue.Name = "labelHoveredHlsValue";
      // 
      // labelHoveredRgbValue
      // 
      resources.ApplyResources(this.labelHoveredRgbValue, "labelHoveredRgbValue");
      this.labelHoveredRgbValue.Name = "labelHoveredRgbValue";
      // 
      // labelHoveredColumnValue
      // 
      resources.ApplyResources(this.labelHoveredColumnValue, "labelHoveredColumnValue");
      this.labelHoveredColumnValue.Name = "labelHoveredColumnValue";
      // 
      // labelHoveredRowValue
      // 
      resources.ApplyResources(this.labelHoveredRowValue, "labelHoveredRowValue");
      this.labelHoveredRowValue.Name = "labelHoveredRowValue";
      // 
      // labelHoveredRow
      // 
      resources.ApplyResources(this.labelHoveredRow, "labelHoveredRow");
      this.labelHoveredRow.Name = "labelHoveredRow";
      // 
      // panelPalette
      // 
      resources.ApplyResources(this.panelPalette, "panelPalette");
      this.panelPalette.BackColor = System.Drawing.Color.White;
      this.panelPalette.Controls.Add(this.labelPalette);
      this.panelPalette.Controls.Add(this.palette);
      this.panelPalette.Name = "panelPalette";
      // 
      // toolTip
      // 
      this.toolTip.ShowAlways = true;
      // 
      // labelPalette
      // 
      resources.ApplyResources(this.labelPalette, "labelPalette");
      this.labelPalette.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.labelPalette.ForeColor = System.Drawing.SystemColors.GrayText;
      this.labelPalette.Name = "labelPalette";
      // 
      // MatchColor
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.Controls.Add(this.panel);
      this.Controls.Add(this.header);
      this.Header = this.header;
      this.Name = "MatchColor";
      this.Panel = this.panel;
      this.PanelAlign = System.Drawing.ContentAlignment.MiddleCenter;
      this.Tag = "P_MatchColor";
      this.groupSelected.ResumeLayout(false);
      this.groupSelected.PerformLayout();
      this.panel.ResumeLayout(false);
      this.panel.PerformLayout();
      this.groupHovered.ResumeLayout(false);
      this.panelPalette.ResumeLayout(false);
      this.panelPalette.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    private Vellelor.Wizards.Header header;
    private System.Windows.Forms.GroupBox groupSelected;
    private Vellelor.Palettes.PaletteControl palette;
    private System.Windows.Forms.TextBox textRow;
    private System.Windows.Forms.Label labelColumn;
    private System.Windows.Forms.Label labelRow;
    private System.Windows.Forms.TextBox textColumn;
    private System.Windows.Forms.Panel panel;
    private Panel panelPalette;
    private GroupBox groupHovered;
    private Label labelHoveredColumn;
    private Label labelHoveredRow;
    private Label labelHoveredHls;
    private Label labelHoveredRgb;
    private Label labelHoveredHlsValue;
    private Label labelHoveredRgbValue;
    private Label labelHoveredColumnValue;
    private Label labelHoveredRowValue;
    private Label labelHls;
    private Label labelRgb;
    private Label labelHlsValue;
    private Label labelRgbValue;
    private System.Windows.Forms.Label labelWarning;
    private System.Windows.Forms.ToolTip toolTip;
    private System.Windows.Forms.Label labelPalette;
    #endregion
  }
}
