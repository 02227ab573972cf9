/*
 * A common dialog that shows printer preferences for a page and printer setup, taken either from a
 * PrintDocument or from PageSettings and PrinterSettings set directly. Setting Document copies in
 * both of its settings, while setting either settings property detaches the document. RunDialog
 * then hands the current pair to PrinterHelper.
 */
using System;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Security.Permissions;
using System.Windows.Forms;

namespace Vellelor.Utilities
{
	[DefaultProperty("Document")]
	public sealed class PrintingPreferencesDialog : CommonDialog
	{
		private PageSettings pageSettings;
		private PrintDocument printDocument;
		private PrinterSettings printerSettings;

		public PrintingPreferencesDialog()
		{
			Reset();
		}

		public override void Reset()
		{
			this.pageSettings = null;
			this.printDocument = null;
			this.printerSettings = null;
		}

		protected override bool RunDialog(IntPtr hwndOwner)
		{
			if (this.pageSettings == null)
			{
				// A page setup must be supplied before the dialog is shown, either directly or
				// through Document.
				throw new ArgumentException("DSDcantShowWithoutPage");
			}

			return PrinterHelper.ShowPrintingPreferences(hwndOwner, pageSettings, printerSettings);
		}

		[DefaultValue(null)]
		public PrintDocument Document
		{
			get { return this.printDocument; }
			set
			{
				this.printDocument = value;
				// Assigning null clears the document but keeps the settings it copied earlier.
				if (this.printDocument != null)
				{
					this.pageSettings = this.printDocument.DefaultPageSettings;
					this.printerSettings = this.printDocument.PrinterSettings;
				}
			}
		}

		[DefaultValue(null), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PageSettings PageSettings
		{
			get { return this.pageSettings; }
			set
			{
				this.pageSettings = value;
				this.printDocument = null;
			}
		}

		[DefaultValue(null), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PrinterSettings PrinterSettings
		{
			get { return this.printerSettings; }
			set
			{
				this.printerSettings = value;
				this.printDocument = null;
			}
		}
	}
}
