using System;
using System.Text;
using System.ComponentModel;
using System.ComponentModel.Design;        // DesignerVerb
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Security.Permissions;
using System.Reflection;                  // BindingFlags

namespace Vellelor.Wizards
{
    [Designer(typeof(NavigationDesigner))]
    public partial class Navigation : UserControl
    {
        private string titleNext;       // Title of the Next button.
        private string titleFinish;     // Title of the Finish button.

        /// <summary>
        /// Default constructor. Creates a NavigationControl instance.
        /// </summary>
        public Navigation()
        {
            // The Finish title comes from the hidden buttonFinish resource, so only buttonNext's
            // text ever changes between the two titles.
            System.ComponentModel.ComponentResourceManager resources = 
                new System.ComponentModel.ComponentResourceManager(typeof(Navigation));
            titleNext = resources.GetString("buttonNext.Text");
            titleFinish = resources.GetString("buttonFinish.Text");
            InitializeComponent();
        }

        // ================================================================


        #region ( Properties )

        // ----------------------------------------------------------------

        #region Common Properties

        #region Back

        /// <summary>
        /// Gets the Back button.
        /// </summary>
        [Category("Wizard")]
        public Button Back
        {
            get { return buttonBack; }
        }

        #endregion Back

        #region Next

        /// <summary>
        /// Gets the Next button.
        /// </summary>
        [Category("Wizard")]
        public Button Next
        {
            get { return buttonNext; }
        }

        #endregion Next

        #region Cancel

        /// <summary>
        /// Gets the Cancel button.
        /// </summary>
        [Category("Wizard")]
        public Button Cancel
        {
            get { return buttonCancel; }
        }

        #endregion Cancel

        #endregion Common Properties

        // ------------------------------------------------------------------

        #region Finish

        /// <summary>
        /// Gets or sets the Finish attribute of the control.
        /// </summary>
        [Category("Wizard")]
        public bool Finish
        {
            get { return finish; }
            set
            {
                // This only acts on a change, so buttonNext keeps its resource text while finish
                // is still false.
                if (finish != value)
                {
                    finish = value;
                    if (finish)
                    {
                        buttonNext.Text = titleFinish;
                        // With OK set, a click closes a modal parent form. The Click event still
                        // reaches NextEvent handlers.
                        buttonNext.DialogResult = DialogResult.OK;
                    }
                    else
                    {
                        buttonNext.Text = titleNext;
                        // None keeps a Next click from closing the dialog.
                        buttonNext.DialogResult = DialogResult.None;
                    }
                }
            }
        }

        #endregion Finish

        #endregion ( Properties )

        // ================================================================

        #region (Events)

        #region Back

        /// <summary>
        /// Handlers of the Back event.
        /// </summary>
        private EventHandler<EventArgs> backHandler;
        /// <summary>
        /// Adds a designer visible event which makes it 
        /// easy to create an associated event handler.
        /// </summary>
        [Category("Wizard")]
        public event EventHandler<EventArgs> BackEvent
        {
            // Handlers are stored in a private field so that button clicks can re-raise them with
            // this control as sender.
            add { backHandler += value; }
            remove { backHandler -= value; }
        }

        #endregion Back

        #region Next

        /// <summary>
        /// Handlers of the Next event.
        /// </summary>
        private EventHandler<EventArgs> nextHandler;
        /// <summary>
        /// Adds a designer visible event which makes it 
        /// easy to create an associated event handler.
        /// </summary>
        [Category("Wizard")]
        public event EventHandler<EventArgs> NextEvent
        {
            add { nextHandler += value; }
            remove { nextHandler -= value; }
        }

        #endregion Next

        #region Cancel

        /// <summary>
        /// Handlers of the Cancel event.
        /// </summary>
        private EventHandler<EventArgs> cancelHandler;
        /// <summary>
        /// Adds a designer visible event which makes it 
        /// easy to create an associated event handler.
        /// </summary>
        [Category("Wizard")]
        public event EventHandler<EventArgs> CancelEvent
        {
            add { cancelHandler += value; }
            remove { cancelHandler -= value; }
        }

        #endregion Cancel

        #endregion (Events)

        // =================================================================

        #region (Event Handlers)

        #region OnLayout

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);

            // custom sizing code to force the buttons to all be the same
            // width and in order, aligned to the right.
            panel3dDark.Height = 1;
            // Both 3D lines are forced to 1 pixel on every layout, overriding their resource
            // height.
            panel3dLight.Height = 1;

            // A zero Size given to GetPreferredSize means no size constraint, so each button is
            // measured from its text alone.
            Size zero = new Size(0, 0);
            this.buttonBack.Size = zero;
            this.buttonNext.Size = zero;
            this.buttonFinish.Size = zero;
            this.buttonCancel.Size = zero;

            // overall size of the buttons (take the largest of each)
            Size backSize = buttonBack.GetPreferredSize(zero);
            Size nextSize = buttonNext.GetPreferredSize(zero);
            Size finishSize = buttonFinish.GetPreferredSize(zero);
            Size cancelSize = buttonCancel.GetPreferredSize(zero);

            // buttonFinish is measured even though it is only placed in design mode. This makes
            // buttonNext wide enough for the Finish title too.
            int maxButtonWidth = Math.Max(Math.Max(backSize.Width, nextSize.Width),
                                          Math.Max(finishSize.Width, cancelSize.Width));
            int maxButtonHeight = Math.Max(Math.Max(backSize.Height, nextSize.Height),
                                           Math.Max(finishSize.Height, cancelSize.Height));
            // The width is padded by the height. For example, a largest preferred size of 75x23
            // gives 98x23 for every button.
            Size maxSize = new Size(maxButtonWidth + maxButtonHeight, 
                                    maxButtonHeight);

            this.buttonBack.Size = maxSize;
            this.buttonNext.Size = maxSize;
            this.buttonFinish.Size = maxSize;
            this.buttonCancel.Size = maxSize;

            // compute the available width (right align the buttons)
            int availableWidth = this.Width
                - ((this.DesignMode) ? this.buttonFinish.Width + this.buttonFinish.Margin.Horizontal : 0)
                - (this.buttonBack.Width + this.buttonBack.Margin.Horizontal)
                - (this.buttonNext.Width + this.buttonNext.Margin.Horizontal)
                - (this.buttonCancel.Width + this.buttonCancel.Margin.Horizontal);

            int buttonTop = 2;

            // now, dynamically place the buttons
            if (this.DesignMode)
            {
                // Only in design mode does the Finish button get a slot, to the left of Back.
                availableWidth += this.buttonFinish.Margin.Left;
                this.buttonFinish.Location = 
                new Point(availableWidth, buttonTop+buttonFinish.Margin.Top);
                availableWidth += this.buttonFinish.Width + this.buttonFinish.Margin.Right;
            }

            // Buttons go left to right from the start of the right-aligned block: Back, Next,
            // Cancel. For example, with Width 400, 98-pixel buttons and 3-pixel margins, the start
            // is 88, so Back is at 91, Next at 195 and Cancel at 299, ending at 397 plus a 3-pixel
            // right margin. If the control is narrower than the buttons, the start is negative and
            // Back is cut off at the left.
            availableWidth += this.buttonBack.Margin.Left;
            this.buttonBack.Location =
                new Point(availableWidth, buttonTop + this.buttonBack.Margin.Top);
            availableWidth += this.buttonBack.Width + this.buttonBack.Margin.Right;

            availableWidth += this.buttonNext.Margin.Left;
            this.buttonNext.Location =
                new Point(availableWidth, buttonTop + this.buttonNext.Margin.Top);
            availableWidth += this.buttonNext.Width + this.buttonNext.Margin.Right;

            availableWidth += this.buttonCancel.Margin.Left;
            this.buttonCancel.Location =
                new Point(availableWidth, buttonTop + this.buttonCancel.Margin.Top);
        }

        #endregion OnLayout

        #region buttons

        #region Back

        private void buttonBack_Click(object sender, EventArgs e)
        {
            // The field is null when nothing is subscribed. Handlers receive this control as
            // sender, not the button.
            if (backHandler != null)
                backHandler(this, e);
        }

        #endregion Back

        #region Next

        private void buttonNext_Click(object sender, EventArgs e)
        {
            if (nextHandler != null)
                nextHandler(this, e);
        }

        #endregion Next

        #region Cancel

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            if (cancelHandler != null)
                cancelHandler(this, e);
        }

        #endregion Cancel

        #endregion buttons

        #endregion ( Event Handlers )

        // =================================================================

        #region ( Dispose )

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer never assigns components, so it can still be null here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion ( Dispose ) 
    }
}
