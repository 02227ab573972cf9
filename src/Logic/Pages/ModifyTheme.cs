namespace Vellelor.Logic.Pages {
	using System.ComponentModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using System.Windows.Forms;
	using Vellelor.Wizards;
	using Drawing = System.Drawing;

	/// <summary>
	/// Wizard page used to modify the current theme. The user can add
	/// new replacements to an existing theme, delete replacements from
	/// an existing theme, or modify replacements in an existing theme.
	/// </summary>
	public class ModifyTheme: Vellelor.Wizards.Page {
		#region Fields

		/// <summary>
		/// Built lazily from Controller.Replacements. Null means the next virtual item request
		/// rebuilds it. Its length must match listReplacements.VirtualListSize, which OnActivate
		/// sets from the same count.
		/// </summary>
		ListViewItem[] replacementItemsCache;
		/// <summary>
		/// Set when the list's selection should be put back to Controller.ReplacementIndex.
		/// RestoreSelection clears it once it has done so.
		/// </summary>
		bool restoreSelection = false;

		#endregion

		#region Controls

		IContainer components;
		Header header;
		Panel panel;
		ListView listReplacements;
		RadioButton radioModify;
		RadioButton radioAdd;
		ColumnHeader columnHeaderSource;
		ColumnHeader columnHeaderTarget;
		RadioButton radioDelete;
		ToolTip toolTip;
		ImageList imageListReplacements;

		#endregion

		#region Constructors

		/// <summary>
		/// Constructs a ModifyTheme page.
		/// </summary>
		public ModifyTheme() {
			InitializeComponent();
		}

		#endregion

		#region Methods

		/// <summary>
		/// Called when page is about to be shown for the first time.
		/// Allows the page to initialize itself.
		/// </summary>
		/// <param name="e">Event data for the event.</param>
		protected override void OnSetup(System.EventArgs e) {
			if (Controller != null) {
				Controller.SetupModifyTheme();
			}
		}

		/// <summary>
		/// Called when page is shown. Allows the page to initialize itself.
		/// </summary>
		/// <param name="e">Event data for the event.</param>
		protected override void OnActivate(System.EventArgs e) {
			if (Controller != null) {
				listReplacements.BeginUpdate();
				listReplacements.VirtualListSize = Controller.Replacements.Count;
				listReplacements.EndUpdate();

				// VirtualListSize was just taken from the current replacement count. Items built
				// on an earlier visit may no longer match the replacements, so they are dropped
				// and rebuilt on the next request.
				ClearItemsCache();
				// The list keeps no selection across visits. The flag makes RestoreSelection
				// reselect the controller's current index.
				RequestRestoreSelection();
			}
		}

		/// <summary>
		/// Called when the page needs to determine whether the wizard can display
		/// the next page in the page sequences. If the controller can move to
		/// the next page, the wizard's Next button is enabled.
		/// </summary>
		/// <param name="e">Event data for the event.</param>
		protected override void OnCanNext(CanEventArgs e) {
			if (Controller != null) {
				e.Can = Controller.CanNextAfterModifyTheme();
				// This does nothing unless a restore was requested. A request made in OnActivate
				// is carried out here.
				RestoreSelection();
			}
		}

		/// <summary>
		/// Called when page needs to perform before-step processing after
		/// the user has clicked Next button to advance to the next page.
		/// </summary>
		/// <param name="e">Event data for the event.</param>
		/// <remarks>
		/// There is no corresponding OnBack event for when the user
		/// advances to the previous page. Use the Shown event.
		/// </remarks>
		protected override void OnNext(StepEventArgs e) {
			if (Controller != null) {
				Controller.NextAfterModifyTheme(e);
			}
		}

		/// <summary>
		/// Called to handle commit event.
		/// </summary>
		/// <param name="e">Event data for the event.</param>
		protected override void OnCommit(System.EventArgs e) {
			if (Controller != null) {
				Controller.CommitModifyTheme();
			}
		}

		/// <summary>
		/// Called to handle roll back event.
		/// </summary>
		/// <param name="e">Event data for the event.</param>
		protected override void OnRollback(System.EventArgs e) {
			if (Controller != null) {
				Controller.RollbackModifyTheme();
			}
		}

		/// <summary>
		/// Gets the controller.
		/// </summary>
		/// <returns>
		/// The controller's instance.
		/// </returns>
		new Logic.Controller Controller {
			// Null when the wizard's controller is of another type, which is why every override
			// checks for null first.
			get { return base.Controller as Logic.Controller; }
		}

		/// <summary>
		/// Handles the CheckChanged event of the radio controls. Updates
		/// their values.
		/// </summary>
		/// <param name="sender">The event sender.</param>
		/// <param name="e">The event arguments.</param>
		void radio_CheckedChanged(object sender, System.EventArgs e) {
			RadioButton radioControl = sender as RadioButton;
			// Only the button that becomes checked writes its bindings, and the one being
			// unchecked is skipped. WriteValue pushes the value now instead of waiting for
			// validation.
			if (radioControl != null && radioControl.Checked) {
				foreach (Binding binding in radioControl.DataBindings) {
					binding.WriteValue();
				}
			}
		}

		/// <summary>
		/// Formats a given color as text.
		/// </summary>
		/// <param name="color">The color to format.</param>
		/// <returns>
		/// The textual representation of the color.
		/// </returns>
		[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "color")]
		static string FormatColor(Drawing.Color color) {
			// Invariant culture keeps the comma separator fixed. Alpha is dropped, so 255,128,0
			// reads the same at any opacity.
			return (string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", color.R, color.G, color.B));
		}

		/// <summary>
		/// Handles virtual mode retrieval of a replacements item.
		/// </summary>
		/// <param name="sender">The event sender.</param>
		/// <param name="e">The event arguments.</param>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0"), SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
		void listReplacements_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e) {
			// Retrieval can come before any CacheVirtualItems call, or after OnActivate cleared
			// the cache.
			if (replacementItemsCache == null) {
				CreateItemsCache();
			}

			// e.ItemIndex is below VirtualListSize. That matches the cache length only while
			// Controller.Replacements keeps the count it had in OnActivate.
			e.Item = replacementItemsCache[e.ItemIndex];
		}

		/// <summary>
		/// Handles the view change of the selection.
		/// </summary>
		/// <param name="sender">The event sender.</param>
		/// <param name="e">The event arguments.</param>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0"), SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
		void listReplacements_SelectedIndexChanged(object sender, System.EventArgs e) {
			// With MultiSelect off, a zero count means the selection was cleared. If a restore was
			// requested, the controller's index is reselected, so the list does not stay empty.
			if (listReplacements.SelectedIndices.Count == 0) {
				RestoreSelection();
			}
		}

		/// <summary>
		/// Handles changes in the selection state.
		/// </summary>
		/// <param name="sender">The event sender.</param>
		/// <param name="e">The event arguments.</param>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0"), SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
		void listReplacements_ItemSelectionChanged(object sender, System.Windows.Forms.ListViewItemSelectionChangedEventArgs e) {
			// Deselection is ignored. ReplacementIndex therefore keeps the last selected item, and
			// RestoreSelection can bring it back.
			if (e.IsSelected) {
				Controller.ReplacementIndex = e.ItemIndex;
			}
		}

		/// <summary>
		/// Handles cache hit event notification, i.e. a need by the framework to cache additional
		/// items.
		/// </summary>
		/// <param name="sender">The event sender.</param>
		/// <param name="e">The event arguments.</param>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0"), SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
		void listReplacements_CacheVirtualItems(object sender, System.Windows.Forms.CacheVirtualItemsEventArgs e) {
			// The requested range is not used; the whole cache and all swatches are rebuilt.
			CreateItemsCache();
		}

		/// <summary>
		/// Handles mouse down by a list item.
		/// </summary>
		/// <param name="sender">The event sender.</param>
		/// <param name="e">The event arguments.</param>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0"), SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
		void listReplacements_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
			ListViewItem item = listReplacements.GetItemAt(e.X, e.Y);
			if (item == null) {
				// A click outside any item may clear the selection. Requesting a restore lets the
				// SelectedIndexChanged handler put the controller's selection back.
				RequestRestoreSelection();
			}
		}

		/// <summary>
		/// Creates the cache for the underlying target items.
		/// </summary>
		void CreateItemsCache() {
			System.Collections.ObjectModel.ReadOnlyCollection<Replacement> replacements = Controller.Replacements;

			// Create image list. We cannot use the reference list from
			// the palette, since the image list indices need to match the
			// indices in the ListView, which might be different due to the
			// need to flatten.
			imageListReplacements.Images.Clear();
			System.Drawing.Size imageSize = imageListReplacements.ImageSize;
			// Swatch i must be image i, because item i below sets ImageIndex = i. Clearing first
			// keeps the image count equal to the replacement count on every rebuild.
			for (int i = 0; i < replacements.Count; i++) {
				System.Drawing.Bitmap image = new System.Drawing.Bitmap(imageSize.Width, imageSize.Height);
				using (Drawing.Graphics g = Drawing.Graphics.FromImage(image)) {
					using (Drawing.Brush brush = new Drawing.SolidBrush(replacements[i].SourceColor)) {
						g.FillRectangle(brush, 0, 0, imageSize.Width, imageSize.Height);
					}
				}
				imageListReplacements.Images.Add(image);
			}

			// Create item cache.
			replacementItemsCache = new ListViewItem[replacements.Count];
			for (int i = 0; i < replacements.Count; i++) {
				Replacement replacement = replacements[i];

				// The first column shows the source color and the subitem shows the target, both
				// as "R,G,B".
				ListViewItem item = new ListViewItem(FormatColor(replacement.SourceColor));
				item.ImageIndex = i;
				item.SubItems.Add(new ListViewItem.ListViewSubItem(item, FormatColor(replacement.TargetColor)));
				replacementItemsCache[i] = item;
			}
		}

		/// <summary>
		/// Clears the item cache.
		/// </summary>
		void ClearItemsCache() {
			replacementItemsCache = null;
		}

		/// <summary>
		/// Requests a restore of the selection, which will happen when the page is
		/// visited the next time.
		/// </summary>
		void RequestRestoreSelection() {
			restoreSelection = true;
		}

		/// <summary>
		/// Restores the selection by updating it to the controller's current
		/// selection.
		/// </summary>
		void RestoreSelection() {
			if (restoreSelection) {
				listReplacements.SelectedIndices.Clear();
				// A negative index means the controller has no current replacement, and the list
				// is left with nothing selected.
				if (Controller.ReplacementIndex >= 0) {
					listReplacements.SelectedIndices.Add(Controller.ReplacementIndex);
				}
				// Cleared so that later selection changes by the user are not overridden until the
				// next request.
				restoreSelection = false;
			}
		}

		/// <summary>
		/// Cleans up after the page.
		/// </summary>
		/// <param name="disposing">
		/// True to release both managed and unmanaged resources; false to release only unmanaged resources.
		/// </param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Method for designer support - to refresh design of the form.
		/// </summary>
		void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModifyTheme));
			this.header = new Vellelor.Wizards.Header();
			this.panel = new System.Windows.Forms.Panel();
			this.radioDelete = new System.Windows.Forms.RadioButton();
			this.radioModify = new System.Windows.Forms.RadioButton();
			this.radioAdd = new System.Windows.Forms.RadioButton();
			this.listReplacements = new System.Windows.Forms.ListView();
			this.columnHeaderSource = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.columnHeaderTarget = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.imageListReplacements = ((System.Windows.Forms.ImageList)(new System.Windows.Forms.ImageList(this.components)));
			this.toolTip = ((System.Windows.Forms.ToolTip)(new System.Windows.Forms.ToolTip(this.components)));
			this.panel.SuspendLayout();
			this.SuspendLayout();
			// 
			// header
			// 
			this.header.BackColor = System.Drawing.Color.Transparent;
			this.header.CausesValidation = false;
			resources.ApplyResources(this.header, "header");
			this.header.Image = global::Vellelor.Properties.Resources.Header_Logo;
			this.header.Name = "header";
			this.header.TabStop = false;
			// 
			// panel
			// 
			resources.ApplyResources(this.panel, "panel");
			this.panel.Controls.Add(this.radioDelete);
			this.panel.Controls.Add(this.radioModify);
			this.panel.Controls.Add(this.radioAdd);
			this.panel.Controls.Add(this.listReplacements);
			this.panel.Name = "panel";
			// 
			// radioDelete
			// 
			resources.ApplyResources(this.radioDelete, "radioDelete");
			this.radioDelete.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this, "Controller.DeleteReplacement", true));
			this.radioDelete.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", this, "Controller.CanDeleteReplacement", true));
			this.radioDelete.Name = "radioDelete";
			this.radioDelete.TabStop = true;
			this.toolTip.SetToolTip(this.radioDelete, resources.GetString("radioDelete.ToolTip"));
			this.radioDelete.UseVisualStyleBackColor = true;
			this.radioDelete.CheckedChanged += new System.EventHandler(this.radio_CheckedChanged);
			// 
			// radioModify
			// 
			resources.ApplyResources(this.radioModify, "radioModify");
			this.radioModify.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this, "Controller.ModifyReplacement", true));
			this.radioModify.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", this, "Controller.CanModifyReplacement", true));
			this.radioModify.Name = "radioModify";
			this.radioModify.TabStop = true;
			this.toolTip.SetToolTip(this.radioModify, resources.GetString("radioModify.ToolTip"));
			this.radioModify.UseVisualStyleBackColor = true;
			this.radioModify.CheckedChanged += new System.EventHandler(this.radio_CheckedChanged);
			// 
			// radioAdd
			// 
			resources.ApplyResources(this.radioAdd, "radioAdd");
			this.radioAdd.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this, "Controller.AddReplacement", true));
			this.radioAdd.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", this, "Controller.CanAddReplacement", true));
			this.radioAdd.Name = "radioAdd";
			this.radioAdd.TabStop = true;
			this.toolTip.SetToolTip(this.radioAdd, resources.GetString("radioAdd.ToolTip"));
			this.radioAdd.UseVisualStyleBackColor = true;
			this.radioAdd.CheckedChanged += new System.EventHandler(this.radio_CheckedChanged);
			// 
			// listReplacements
			// 
			this.listReplacements.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
						this.columnHeaderSource,
						this.columnHeaderTarget});
			this.listReplacements.FullRowSelect = true;
			this.listReplacements.GridLines = true;
			this.listReplacements.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listReplacements.HideSelection = false;
			resources.ApplyResources(this.listReplacements, "listReplacements");
			this.listReplacements.MultiSelect = false;
			this.listReplacements.Name = "listReplacements";
			this.listReplacements.ShowGroups = false;
			this.listReplacements.SmallImageList = this.imageListReplacements;
			this.toolTip.SetToolTip(this.listReplacements, resources.GetString("listReplacements.ToolTip"));
			this.listReplacements.UseCompatibleStateImageBehavior = false;
			this.listReplacements.View = System.Windows.Forms.View.Details;
			this.listReplacements.VirtualMode = true;
			this.listReplacements.SelectedIndexChanged += new System.EventHandler(this.listReplacements_SelectedIndexChanged);
			this.listReplacements.RetrieveVirtualItem += new System.Windows.Forms.RetrieveVirtualItemEventHandler(this.listReplacements_RetrieveVirtualItem);
			this.listReplacements.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listReplacements_MouseDown);
			this.listReplacements.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.listReplacements_ItemSelectionChanged);
			this.listReplacements.CacheVirtualItems += new System.Windows.Forms.CacheVirtualItemsEventHandler(this.listReplacements_CacheVirtualItems);
			// 
			// columnHeaderSource
			// 
			resources.ApplyResources(this.columnHeaderSource, "columnHeaderSource");
			// 
			// columnHeaderTarget
			// 
			resources.ApplyResources(this.columnHeaderTarget, "columnHeaderTarget");
			// 
			// imageListReplacements
			// 
			this.imageListReplacements.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			resources.ApplyResources(this.imageListReplacements, "imageListReplacements");
			this.imageListReplacements.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// toolTip
			// 
			this.toolTip.ShowAlways = true;
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.panel);
			this.Controls.Add(this.header);
			this.Header = this.header;
			this.Name = "ModifyTheme";
			this.Panel = this.panel;
			this.PanelAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.Tag = "P_ModifyTheme";
			this.panel.ResumeLayout(false);
			this.panel.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
