using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using Vellelor.Palettes;
using Vellelor.Properties;
using Vellelor.Utilities;
using Vellelor.Wizards;

namespace Vellelor.Logic
{
    /// <summary>
    /// Summary description for Controller.
    /// </summary>
    public class Controller : Wizards.Controller
    {
        #region Constructor

        public Controller()
        {
            Initialize();
            InitializeComponent();
        }

        /// <summary>
        /// Constructor that allows the user to initialize the Controller
        /// directory from a Container that manages the Controller's life.
        /// </summary>
        /// <param name="container">
        /// A non-null IContainer.
        /// </param>
        public Controller(IContainer container)
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add(this);

            Initialize();
            InitializeComponent();
        }
        #endregion Constructor

        #region Public Properites
        /// <summary>
        /// Checks if a theme has been added, modified or deleted.
        /// </summary>
        /// <value>True if the theme was modified.</value>
        public bool IsModified
        {
            get
            {
                // On the SelectTheme page the chosen action is still a default from
                // SetupSelectTheme and not yet a change, so it never counts as modified there.
                return (themeAction != Action.None && Wizard.Page != pageSelectTheme);
            }
        }
        #endregion Public Properties

        #region SelectPrinter Methods and Properties
        /// <summary>
        /// Gets the list of printers the user can choose from.
        /// </summary>
        /// <value>A list of printers to choose from.</value>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Printer[] Printers
        {
            get
            {
                return printers;
            }
        }

        /// <summary>
        /// Gets or sets the index of the printer to use.
        /// </summary>
        /// <value>
        /// A zero-based index of the Printers' list, element of the printer to use.
        /// </value>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int PrinterIndex
        {
            get
            {
                return printerIndex;
            }

            set
            {
                if (printerIndex != value)
                {
                    printerIndex = value;
                    UpdateNavigation();
                }
            }
        }

        /// <summary>
        /// Enumerate the list of printers.
        /// </summary>
        public void SetupSelectPrinter()
        {
            UpdatePrinters();
        }

        /// <summary>
        /// Determines whether Wizard.Next is allowed based on the state of the
        /// Controller.
        /// </summary>
        /// <returns>
        /// True if Wizard.Next is allowed to occur.
        /// </returns>
        public bool CanNextAfterSelectPrinter()
        {
            return (printerIndex != -1);
        }

        /// <summary>
        /// Saves the printer selection in settings and creates a new print
        /// document.
        /// </summary>
        public void CommitSelectPrinter()
        {
            Settings.Default.PrinterHistory = printers[printerIndex].Name;

            printDocument.PrinterSettings = new PrinterSettings();
            printDocument.PrinterSettings.PrinterName = printers[printerIndex].Name;
        }
        #endregion SelectPrinter Methods and Properties

        #region SelectTheme Methods and Properties
        /// <summary>
        /// Gets a list of [supported] base themes.
        /// </summary>
        /// <value>A list of BaseTheme's described by BaseTheme instances.</value>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BaseTheme[] BaseThemes
        {
            get
            {
                return baseThemes;
            }
        }

        /// <summary>
        /// Gets or sets the index of the list of base themes.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int BaseThemeIndex
        {
            get
            {
                return baseThemeIndex;
            }

            set
            {
                if (baseThemeIndex != value)
                {
                    baseThemeIndex = value;
                }
            }
        }

        /// <summary>
        /// Gets the list of themes that the printer has while statisfying
        /// the minimum theme requirements.
        /// </summary>
        /// <value>An array of theme name strings.</value>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string[] ExistingThemes
        {
            get
            {
                return existingThemes;
            }
        }

        /// <summary>
        /// Gets or sets the index of the list of themes on the os/printer.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int ExistingThemeIndex
        {
            get
            {
                return existingThemeIndex;
            }

            set
            {
                if (existingThemeIndex != value)
                {
                    existingThemeIndex = value;
                }
            }
        }

        /// <summary>
        /// Indicates if theme addition was requested.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AddTheme
        {
            get
            {
                return (themeAction == Action.Add);
            }

            set
            {
                if (value && themeAction != Action.Add)
                {
                    themeAction = Action.Add;
                    UpdateNavigation();
                }
            }
        }

        /// <summary>
        /// Indicates if theme modification was requested.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ModifyTheme
        {
            get
            {
                return (themeAction == Action.Modify);
            }

            set
            {
                if (value && themeAction != Action.Modify)
                {
                    themeAction = Action.Modify;
                    UpdateNavigation();
                }
            }
        }

        /// <summary>
        /// Indicates if theme modification is an option.
        /// </summary>
        [Browsable(false)]
        public bool CanModifyTheme
        {
            get
            {
                return (existingThemes.Length > 0);
            }
        }

        /// <summary>
        /// Gets or sets if theme deletion was requested.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DeleteTheme
        {
            get
            {
                return (themeAction == Action.Delete);
            }

            set
            {
                if (value)
                {
                    themeAction = Action.Delete;
                }
            }
        }

        /// <summary>
        /// Indicates if theme deletion is an option.
        /// </summary>
        [Browsable(false)]
        public bool CanDeleteTheme
        {
            get
            {
                return (existingThemes.Length > 0);
            }
        }

        /// <summary>
        /// Saves current choices, resets the state before
        /// configuring the page, so that the state reflects
        /// an "Add" theme choice, and pushes the saved state
        /// onto a history stack for rollback.
        /// </summary>
        public void SetupSelectTheme()
        {
            // The previous actions are captured by value in the closure, so the later overwrite
            // below cannot affect what rollback restores.
            Action previousThemeAction = themeAction;
            Action previousReplacementAction = replacementAction;
            History.Action rollback = delegate()
            {
                themeAction = previousThemeAction;
                replacementAction = previousReplacementAction;
            };

            // Every Setup method pushes exactly one entry and every Rollback pops one, so Back has
            // to call Rollback once per page entered to keep the stack in step.
            history.Push(pageSelectTheme.Name, rollback);
            // Entering the page resets both actions to Add, whatever was chosen on the previous
            // pass.
            themeAction = Action.Add;
            replacementAction = Action.Add;
        }

        /// <summary>
        /// Updates pages that depend on information from SelectTheme page.
        /// </summary>
        public void UpdateSelectTheme()
        {
            UpdateBaseThemes(printers[printerIndex]);
            UpdateExistingThemes(printers[printerIndex]);
        }

        /// <summary>
        /// Determines last action on SelectTheme if action is
        /// Add and next page defaults to selecting a color,
        /// Modify and next page defaults to modifying,
        /// Delete and next page defaults to RepeatMatch.
        /// </summary>
        /// <param name="e">The Wizard.Next event args.</param>
        public void NextAfterSelectTheme(StepEventArgs e)
        {
            switch (themeAction)
            {
                case Action.Add:
                    e.Page = pageSelectColor;
                    break;

                case Action.Modify:
                    e.Page = pageModifyTheme;
                    break;

                case Action.Delete:
                    e.Page = pageRepeatMatch;
                    break;
            }
        }

        /// <summary>
        /// Creates a ThemeBuilder instance based on action
        /// of Adding, Modifying and Deleting themes.
        /// </summary>
        public void CommitSelectTheme()
        {
            // Add builds a new theme under a generated name; Modify and Delete load the stored
            // theme named by existingThemeIndex, which must be valid (not -1) in those cases.
            switch (themeAction)
            {
                case Action.Add:
                    themeBuilder = new ThemeBuilder
                        (printers[printerIndex], GenerateThemeName(printers[printerIndex]));
                    // The chosen base theme id is remembered in settings, so UpdateBaseThemes
                    // preselects it next time.
                    Settings.Default.BaseThemeHistory = baseThemes[baseThemeIndex].Id;
                    themeBuilder.BaseTheme = baseThemes[baseThemeIndex].Id;
                    break;

                case Action.Modify:
                    Theme theme = ThemeSerializer.Deserialize(printers[printerIndex], existingThemes[existingThemeIndex]);
                    themeBuilder = new ThemeBuilder(theme);
                    // The name is remembered so UpdateExistingThemes can preselect it next time;
                    // an index of -1 stores an empty name.
                    Settings.Default.ExistingThemeHistory =
                        (existingThemeIndex >= 0) ? existingThemes[existingThemeIndex] : String.Empty;
                    break;

                case Action.Delete:
                    theme = ThemeSerializer.Deserialize(printers[printerIndex], existingThemes[existingThemeIndex]);
                    themeBuilder = new ThemeBuilder(theme);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Rolls back Add/Modify/Delete state choices.
        /// </summary>
        public void RollbackSelectTheme()
        {
            history.Pop();
        }
        #endregion SelectTheme Methods and Properties

        #region ModifyTheme Methods and Properties
        /// <summary>
        /// Gets the list of replacements of the theme being edited.
        /// </summary>
        /// <value>A read-only collection of replacements.</value>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ReadOnlyCollection<Replacement> Replacements
        {
            get
            {
                // A new read-only wrapper is made on each get, so the UI cannot change the
                // builder's list through it.
                return new ReadOnlyCollection<Replacement>(themeBuilder.Replacements);
            }
        }

        /// <summary>
        /// Gets or sets the index of the replacement being worked on.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int ReplacementIndex
        {
            get
            {
                return replacementIndex;
            }

            set
            {
                if (replacementIndex != value)
                {
                    replacementIndex = value;
                    UpdateNavigation();
                }
            }
        }

        /// <summary>
        /// Indicates if replacement addition was requested.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AddReplacement
        {
            get
            {
                Trace.WriteLineIf(Settings.Default.WizardDiagnoctics,
                    string.Format("get AddReplacement {0}", replacementAction == Action.Add));
                return (replacementAction == Action.Add);
            }

            set
            {
                if (value && replacementAction != Action.Add)
                {
                    Trace.WriteLineIf(Settings.Default.WizardDiagnoctics, "set AddReplacement true");
                    replacementAction = Action.Add;
                    UpdateNavigation();
                }
            }
        }

        /// <summary>
        /// Indicates if replacement addition is an option.
        /// </summary>
        [Browsable(false)]
        public bool CanAddReplacement
        {
            get
            {
                // At most three replacements per theme; at three, Add is no longer offered.
                return (themeBuilder.Replacements.Count < 3);
            }
        }

        /// <summary>
        /// Indicates if replacement modification was requested.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ModifyReplacement
        {
            get
            {
                Trace.WriteLineIf(Settings.Default.WizardDiagnoctics,
                    string.Format("get ModifyReplacement {0}", replacementAction == Action.Modify));
                return (replacementAction == Action.Modify);
            }

            set
            {
                if (value && replacementAction != Action.Modify)
                {
                    Trace.WriteLineIf(Settings.Default.WizardDiagnoctics, "set ModifyReplacement true");
                    replacementAction = Action.Modify;
                    UpdateNavigation();
                }
            }
        }

        /// <summary>
        /// Indicates if replacement modification is an option.
        /// </summary>
        [Browsable(false)]
        public bool CanModifyReplacement
        {
            get
            {
                return (themeBuilder.Replacements.Count > 0);
            }
        }

        /// <summary>
        /// Gets or sets if replacement deletion was requested.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DeleteReplacement
        {
            get
            {
                Trace.WriteLineIf(Settings.Default.WizardDiagnoctics,
                    string.Format("get DeleteReplacement {0}", replacementAction == Action.Delete));
                return (replacementAction == Action.Delete);
            }

            set
            {
                if (value && replacementAction != Action.Delete)
                {
                    Trace.WriteLineIf(Settings.Default.WizardDiagnoctics, "set DeleteReplacement true");
                    replacementAction = Action.Delete;
                    UpdateNavigation();
                }
            }
        }

        /// <summary>
        /// Indicates if replacement deletion is an option.
        /// </summary>
        [Browsable(false)]
        public bool CanDeleteReplacement
        {
            get
            {
                // Deletion needs more than one replacement, so it can never empty a theme's list.
                return (themeBuilder.Replacements.Count > 1);
            }
        }

        /// <summary>
        /// Determines whether proceed after adding or modifying replacements is an option.
        /// </summary>
        /// <returns>True if the conditions are favorable.</returns>
        public bool CanNextAfterModifyTheme()
        {
            // Add needs no selection, but Modify and Delete need a chosen replacement index, which
            // is -1 when nothing is chosen.
            return (replacementAction == Action.Add ||
                ((replacementAction == Action.Modify  ||
                    replacementAction == Action.Delete) &&
                    replacementIndex >= 0));
        }

        /// <summary>
        /// If the last action was Delete, goes to SaveTheme;
        /// otherwise the default next page is kept.
        /// </summary>
        /// <param name="e">The Wizard.Next event args.</param>
        public void NextAfterModifyTheme(StepEventArgs e)
        {
            switch (replacementAction)
            {
                case Action.Add:
                case Action.Modify:
                    break;

                case Action.Delete:
                    e.Page = pageSaveTheme;
                    break;
            }
        }

        /// <summary>
        /// Saves current choices, resets the state before
        /// configuring the page, so that the state reflects
        /// an initial configuration.  Defaults to add if possible,
        /// otherwise to modify, with the first replacement selected.
        /// </summary>
        public void SetupModifyTheme()
        {
            Action previousReplacementAction = replacementAction;
            int previousReplacementIndex = replacementIndex;
            History.Action rollback = delegate()
            {
                replacementAction = previousReplacementAction;
                replacementIndex = previousReplacementIndex;
            };

            // This pushes under pageSelectTheme's name, not pageModifyTheme's; each Rollback
            // method pops one entry in any case.
            history.Push(pageSelectTheme.Name, rollback);
            // A new replacement is the default while fewer than three exist; at three the page
            // falls back to Modify.
            if (CanAddReplacement)
            {
                replacementAction = Action.Add;
            }
            else
            {
                replacementAction = Action.Modify;
            }
            // With no replacements the index is -1, which keeps Next disabled for Modify and
            // Delete in CanNextAfterModifyTheme.
            if (themeBuilder.Replacements.Count > 0)
            {
                replacementIndex = 0;
            }
            else
            {
                replacementIndex = -1;
            }
        }

        /// <summary>
        /// Evaluates the last action on ModifyTheme.
        /// </summary>
        public void CommitModifyTheme()
        {
            switch (replacementAction)
            {
                case Action.Add:
                    break;

                case Action.Modify:
                    break;

                case Action.Delete:
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Rolls back replacement action change.
        /// </summary>
        public void RollbackModifyTheme()
        {
            history.Pop();
        }
        #endregion ModifyTheme Methods and Properties

        #region SelectColor Methods and Properties
        /// <summary>
        /// Gets or sets the source color.
        /// </summary>
        /// <value>The source color.</value>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color SourceColor
        {
            get
            {
                return sourceColor;
            }

            set
            {
                if (sourceColor != value)
                {
                    // Next depends on the color's alpha and on whether a transform can be made
                    // from it, so any change refreshes navigation.
                    sourceColor = value;
                    UpdateNavigation();
                }
            }
        }

        /// <summary>
        /// Initializes the SelectColor page.  Rollbacks choices to previous selection when
        /// modifying a replacement, or sets the source color as empty if creating a new
        /// replacement.
        /// </summary>
        public void SetupSelectColor()
        {
            Color previousSourceColor = sourceColor;
            bool previousNeedQualifyingPalette = needQualifyingPalette;
            History.Action rollback = delegate()
            {
                sourceColor = previousSourceColor;
                needQualifyingPalette = previousNeedQualifyingPalette;
            };

            history.Push(pageSelectColor.Name, rollback);
            // When modifying, the page starts from the existing replacement's source color;
            // otherwise it starts empty, so Next stays disabled until a color is picked.
            if (replacementAction == Action.Modify)
            {
                sourceColor = themeBuilder.Replacements[replacementIndex].SourceColor;
            }
            else
            {
                sourceColor = Color.Empty;
            }
            targetColor = Color.Empty;
            needQualifyingPalette = false;
        }

        /// <summary>
        /// Returns whether navigation to the next page, from SelectColor page, is allowed.
        /// </summary>
        /// <returns>True if navigation can occur.</returns>
        public bool CanNextAfterSelectColor()
        {
            // source color is valid if alpha component is 255
            return IsSourceColorValid() && CanCreateColorTransform();
        }

        /// <summary>
        /// Determines whether or not the source color is valid.
        /// </summary>
        /// <returns>True if the source color is a valid color.</returns>
        public bool IsSourceColorValid()
        {
            // Only fully opaque colors count; any alpha below 255 is rejected.
            return (!sourceColor.IsEmpty && sourceColor.A == 255);
        }

        /// <summary>
        /// Determines whether a color transformation can be created with this source
        /// color and the core content transformation.
        /// </summary>
        /// <param name="exception">The exception messages upon failure to create
        /// color transform.</param>
        /// <returns>True if the color transform can be created.</returns>
        public bool CanCreateColorTransform(out Exception exception)
        {
            // Make a copy of the original list of replacements.
            ReplacementCollection replacements = new ReplacementCollection(themeBuilder.Replacements);

            bool empty = targetColor.IsEmpty;
            if (empty)
            {
                // Make the target color sufficiently different so that it always pass the related
                // tests.
                targetColor = Color.FromArgb
                    (sourceColor.R, (sourceColor.G < 128) ? sourceColor.G + 1 : sourceColor.G - 1, sourceColor.B);
            }

            // The trial runs on the copy, so the builder's real replacements are only changed
            // later, in SetupSaveTheme.
            ModifyReplacements(replacements);

            if (empty)
            {
                targetColor = Color.Empty;
            }

            // Any exception from building or generating the transform is returned to the caller as
            // a false result and never rethrown.
            try
            {
                ColorTransformGenerator generator = new ColorTransformGenerator
                    (replacements.ToArray(), themeBuilder.ColorTransformSettings);
                generator.Generate();
            }
            catch (Exception e)
            {
                exception = e;
                return false;
            }

            exception = null;
            return true;
        }

        /// <summary>
        /// Determines whether a color transformation can be created with this source
        /// color and the core content transformation.
        /// </summary>
        /// <returns>True if the color transform can be created.</returns>
        public bool CanCreateColorTransform()
        {
            Exception e;
            return CanCreateColorTransform(out e);
        }

        /// <summary>
        /// Commits source color change to replacement pending an exactness
        /// test.
        /// </summary>
        public void CommitSelectColor()
        {

        }

        /// <summary>
        /// Rolls back source color change to replacement.
        /// </summary>
        public void RollbackSelectColor()
        {
            history.Pop();
        }
        #endregion SelectColor Methods and Properties

        #region PrintPalette Methods and Properties
        /// <summary>
        /// Gets the palette that was last generated, upon entering the
        /// PrintPalette page.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Palette Palette
        {
            get
            {
                return palette;
            }
        }

        /// <summary>
        /// Gets the object that offers rendering capabilities to palette types.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PaletteRenderer Renderer
        {
            get
            {
                return renderer;
            }
        }

        /// <summary>
        /// Indicates whether a fine palette is necessary.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool NeedQualifyingPalette
        {
            get
            {
                return needQualifyingPalette;
            }
        }

        /// <summary>
        /// Indicates whether to skip printing palette (when testing).
        /// </summary>
        /// <remarks>Provided for test purposes only.</remarks>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool SkipPrinting
        {
            get
            {
                return skipPrinting;
            }

            set
            {
                skipPrinting = value;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PaperSource[] PaperSources
        {
            get
            {
                return paperSources;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int PaperSourceIndex
        {
            get
            {
                return paperSourceIndex;
            }

            set
            {
                paperSourceIndex = value;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PaperType[] PaperTypes
        {
            get
            {
                return paperTypes;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int PaperTypeIndex
        {
            get
            {
                return paperTypeIndex;
            }

            set
            {
                paperTypeIndex = value;
            }
        }

        /// <summary>
        /// Selects the appropriate type of palette generator (Fine or Coarse) based
        /// on the flag that indicates if fine palette is required.  Generates the
        /// palette.
        /// </summary>
        public void SetupPrintPalette()
        {
            Palette previousPalette = palette;
            // The settings are cloned because the print dialog and ApplyPrinterSettings change
            // printDocument's settings in place; rollback puts the clone back.
            PrinterSettings previousPrinterSettings = (PrinterSettings)printDocument.PrinterSettings.Clone();
            History.Action rollback = delegate()
            {
                palette = previousPalette;
                printDocument.PrinterSettings = previousPrinterSettings;
            };

            history.Push(pagePrintPalette.Name, rollback);

            IGenerator<Palettes.Palette> paletteGenerator;
            // The coarse palette depends only on the source color; the fine palette, used after a
            // failed confirmation, also centres on the previously matched target.
            if (needQualifyingPalette)
            {
                paletteGenerator = new FinePaletteGenerator(sourceColor, targetColor);
            }
            else
            {
                paletteGenerator = new CoarsePaletteGenerator(sourceColor);
            }
            palette = paletteGenerator.Generate();
        }

        public void UpdatePrintPalette()
        {
            UpdatePaperSources();
            UpdatePaperTypes();
        }

        public void ShowPrintingPreferences()
        {
            using (PrintingPreferencesDialog dialog = new PrintingPreferencesDialog())
            {
                dialog.Document = printDocument;
                dialog.ShowDialog();
            }
        }

        private void ApplyPrinterSettings()
        {
            // apply the selected paper source, ignoring failures.
            if(paperSourceIndex != -1)
            {
                try
                {
                    printDocument.PrinterSettings.DefaultPageSettings.PaperSource =
                        paperSources[paperSourceIndex];
                }
                catch (Exception)
                {
                    // ignore error
                }
            }

            // apply the selection for paper type expecting that it wont throw.
            PrinterHelper.SetPaperTypeIndex(printDocument.PrinterSettings, paperTypeIndex);
        }

        /// <summary>
        /// Initiates printing of palette.
        /// </summary>
        public void Print()
        {
            ApplyPrinterSettings();

            // The printer settings are still applied when printing is skipped, so tests exercise
            // the same settings path.
            if (!skipPrinting)
            {
                PrintStrategy strategy = PrintStrategyFactory.CreatePrintStrategy(printers[printerIndex]);
                strategy.Print(printDocument, palette, renderer, new PrintConfiguration(baseThemes[baseThemeIndex]));
            }
        }

        /// <summary>
        /// Applies the selected printer settings.
        /// </summary>
        public void CommitPrintPalette()
        {
            ApplyPrinterSettings();
        }

        /// <summary>
        /// Rolls back printing the palette.
        /// </summary>
        public void RollbackPrintPalette()
        {
            history.Pop();
        }
        #endregion PrintPalette Methods and Properties

        #region MatchColor Methods and Properties
        /// <summary>
        /// Gets or sets the target color cell.
        /// </summary>
        /// <value>The target color cell on the original source palette.</value>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Cell TargetColorCell
        {
            get
            {
                return targetColorCell;
            }

            set
            {
                if (targetColorCell != value)
                {
                    UpdateTargetCellAndColor(value);
                }
            }
        }

        /// <summary>
        /// Gets the target color.
        /// </summary>
        /// <value>The target color.</value>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color TargetColor
        {
            get
            {
                return targetColor;
            }
        }

        /// <summary>
        /// Initializes state of the controller, and rolls back the previous choice.
        /// </summary>
        public void SetupMatchColor()
        {
            Cell previousTargetColorCell = targetColorCell;
            Color previousTargetColor = targetColor;
            History.Action rollback = delegate()
            {
                targetColorCell = previousTargetColorCell;
                targetColor = previousTargetColor;
            };

            history.Push(pageMatchColor.Name, rollback);
            // Entering the match page always clears both cell and color, so a choice from an
            // earlier palette cannot carry over.
            targetColorCell = Cell.Empty;
            targetColor = Color.Empty;
        }

        /// <summary>
        /// Checks if the choice for target color was made.
        /// </summary>
        /// <returns>True if a target cell has been chosen.</returns>
        public bool IsTargetColorValid()
        {
            return !targetColor.IsEmpty;
        }

        /// <summary>
        /// Determines whether navigation can occur after the MatchColor page.
        /// </summary>
        /// <returns>True if the target color is valid.</returns>
        public bool CanNextAfterMatchColor()
        {
            return IsTargetColorValid() && CanCreateColorTransform();
        }

        /// <summary>
        /// Determines the next page of navigation, after the
        /// MatchColor page.  If a fine palette is used, goes to
        /// the Save theme wizard step.
        /// </summary>
        /// <param name="e">The Wizard.Next event args.</param>
        public void NextAfterMatchColor(StepEventArgs e)
        {
            // After a fine palette the match is final, so the confirmation step is skipped.
            if (needQualifyingPalette)
            {
                e.Page = pageSaveTheme;
            }
        }

        /// <summary>
        /// Determines if previous page upon back is PrintPalette.
        /// </summary>
        /// <param name="e">The Wizard.Back event args.</param>
        public void BackBeforeMatchColor(StepEventArgs e)
        {
            // Back always goes to the print page; confirmation may have looped back here through
            // it.
            e.Page = pagePrintPalette;
        }

        /// <summary>
        /// Commits target color change to the target color on ColorTransform pending an
        /// exactness test.
        /// </summary>
        public void CommitMatchColor()
        {
        }

        /// <summary>
        /// Rolls back target color change to target color on ColorTransform.
        /// </summary>
        public void RollbackMatchColor()
        {
            history.Pop();
        }
        #endregion MatchColor Methods and Properties

        #region ConfirmColor Methods and Properties
        /// <summary>
        /// Gets or sets a flag that indicates if the target color is an exact match to the source color.
        /// </summary>
        /// <value>True if the target color is exact.</value>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsColorExact
        {
            get
            {
                return isColorExact;
            }

            set
            {
                isColorExact = value;
            }
        }

        /// <summary>
        /// Initializes the controller to the Confirm Color use case (exactness test).
        /// </summary>
        public void SetupConfirmColor()
        {
            bool previousIsColorExact = isColorExact;
            bool previousNeedQualifyingPalette = needQualifyingPalette;
            History.Action rollback = delegate()
            {
                isColorExact = previousIsColorExact;
                needQualifyingPalette = previousNeedQualifyingPalette;
            };

            history.Push(pageConfirmColor.Name, rollback);
            // The page starts as if the match were exact; the user clears it to ask for a finer
            // palette.
            isColorExact = true;
        }

        /// <summary>
        /// Determines the next page of navigation, after the
        /// ConfirmColor page.  If the color is not exact, goes
        /// to the print palette page.
        /// </summary>
        /// <param name="e">The Wizard.Next event args.</param>
        public void NextAfterConfirmColor(StepEventArgs e)
        {
            // A color that is not exact loops back to print a palette again, and
            // CommitConfirmColor makes that palette fine.
            if (!isColorExact)
            {
                e.Page = pagePrintPalette;
            }
        }

        /// <summary>
        /// Remembers whether a fine palette is required.
        /// </summary>
        public void CommitConfirmColor()
        {
            // The flag is only ever set here, never cleared; it is cleared again in
            // SetupSelectColor or by rollback.
            if (!isColorExact)
            {
                needQualifyingPalette = true;
            }
        }

        /// <summary>
        /// Rolls back ConfirmColor checkbox value and fine palette determination.
        /// </summary>
        public void RollbackConfirmColor()
        {
            history.Pop();
        }
        #endregion ConfirmColor Methods and Properties

        #region SaveTheme Methods and Properites
        /// <summary>
        /// Gets or sets the name of the theme to create.
        /// </summary>
        /// <value>The name of what the new theme shall be called.</value>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ThemeName
        {
            get
            {
                return themeBuilder.Name;
            }

            set
            {
                themeBuilder.Name = value;
            }
        }

        /// <summary>
        /// Determines whether the specified name is a valid theme name.
        /// </summary>
        /// <param name="name">Name of the specified theme.</param>
        /// <returns>True if the name is valid.</returns>
        public bool IsThemeNameValid(string name)
        {
            // Every character must be a letter, digit, space, hyphen or underscore; an empty name
            // passes because TrueForAll holds on an empty array.
            char[] characters = name.ToCharArray();
            return Array.TrueForAll(characters, CreateValidateThemeNameCharPredicate());
        }

        /// <summary>
        /// Initializes the controller for the SaveTheme wizard step, stores previous
        /// replacements, applies the updated replacement to ThemeBuilder's ReplacementCollection,
        /// and sets the state for rollback.
        /// </summary>
        public void SetupSaveTheme()
        {
            // The current list is copied before it is changed, so rollback can hand back the list
            // as it was when this page was entered.
            ReplacementCollection previousReplacements = new ReplacementCollection(themeBuilder.Replacements);
            History.Action rollback = delegate()
                {
                    themeBuilder.Replacements = previousReplacements;
                };

            // This pushes under pageConfirmColor's name, like SetupConfirmColor, so one
            // RollbackSaveTheme pop restores the replacement list saved here.
            history.Push(pageConfirmColor.Name, rollback);
            // This is where the chosen source and target colors are written into the builder's own
            // list; earlier pages only try them on a copy.
            ModifyReplacements(themeBuilder.Replacements);
        }

        public void UpdateSaveTheme()
        {
            UpdateExistingThemes(printers[printerIndex]);
        }

        /// <summary>
        /// Evaluates navigation of the step following SaveTheme.
        /// </summary>
        /// <param name="e">The Wizard.Next event args.</param>
        public void NextAfterSaveTheme(StepEventArgs e)
        {

        }

        /// <summary>
        /// Commits completely modified replacements.
        /// </summary>
        public void CommitSaveTheme()
        {

        }

        /// <summary>
        /// Rolls back completely modified replacements.
        /// </summary>
        public void RollbackSaveTheme()
        {
            history.Pop();
        }
        #endregion SaveTheme Methods and Properites

        #region RepeatMatch Methods and Properites
        /// <summary>
        /// Indicates if a color match is to be repeated.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool RepeatColorMatch
        {
            get
            {
                return repeatColorMatch;
            }

            set
            {
                repeatColorMatch = value;
            }
        }

        /// <summary>
        /// Initializes repeat color match (multimatch) choice to false.
        /// </summary>
        public void SetupRepeatMatch()
        {
            repeatColorMatch = false;
        }

        /// <summary>
        /// Determines the next page of navigation, after the
        /// RepeatMatch page.  If a repeated match is requested,
        /// goes to the Select Theme page, again.
        /// </summary>
        /// <param name="e">The Wizard.Next event args.</param>
        public void NextAfterRepeatMatch(StepEventArgs e)
        {
            if (repeatColorMatch)
            {
                e.Page = pageSelectTheme;
            }
        }

        /// <summary>
        /// Saves or removes the theme depending on the
        /// last action (Add Modify Delete), then clears the history.
        /// </summary>
        public void CommitRepeatMatch()
        {
            switch (themeAction)
            {
                case Action.Add:
                case Action.Modify:
                    try
                    {
                        // A failure while building or saving the theme is shown to the user, and
                        // the wizard still goes on to reset its state below.
                        Theme theme = themeBuilder.CreateTheme();
                        ThemeSerializer.Serialize(theme);
                    }
                    catch(Exception e)
                    {
                        MessageBox.Show(e.ToString());
                    }
                    break;

                case Action.Delete:
                    // Delete removes the theme by the name chosen on SelectTheme, so
                    // existingThemeIndex must still point at it here.
                    ThemeSerializer.Remove(printers[printerIndex], existingThemes[existingThemeIndex]);
                    break;

                default:
                    break;
            }

            // Once the theme is saved or removed the state goes back to None and both undo
            // histories are cleared, so Back cannot step into a finished pass.
            themeAction = Action.None;
            history.Clear();
            Wizard.ClearHistory();
        }

        public bool DeletingMode()
        {
            return themeAction == Action.Delete;
        }

        /// <summary>
        /// Rolls back choice to repeat multimatch.
        /// </summary>
        public void RollbackRepeatMatch()
        {
            history.Pop();
        }
        #endregion RepeatMatch Methods and Properties

        #region Finish Methods and Properties
        /// <summary>
        /// Evaluates navigation of the step following Finish. It is disallowed.
        /// </summary>
        /// <param name="e">The Wizard.Next event args.</param>
        public void NextAfterFinish(StepEventArgs e)
        {

        }

        /// <summary>
        /// Commits execution of Finish.
        /// </summary>
        public void CommitFinish()
        {

        }

        /// <summary>
        /// Rolls back execution of Finish.
        /// </summary>
        public void RollbackFinish()
        {

        }
        #endregion Finish Methods and Properties

        #region Protected Methods
        /// <summary>
        /// Skips the welcome page if checkbox is set in settings.
        /// </summary>
        /// <param name="e">The wizard start event args.</param>
        protected override void OnStart(StepEventArgs e)
        {
            // When the welcome page is turned off in settings, the wizard starts at printer
            // selection.
            if (!Settings.Default.ShowWelcomePage)
            {
                e.Page = pageSelectPrinter;
            }
        }

        /// <summary>
        /// No placeholder for finish action.
        /// </summary>
        /// <param name="e">The wizard finish event args.</param>
        protected override void OnFinish(EventArgs e)
        {

        }
        #endregion Protected Methods

        #region Private
        private enum Action
        {
            None,
            Add,
            Modify,
            Delete
        }

        private PrintDocument printDocument;
        private ThemeBuilder themeBuilder;
        private Printer[] printers;
        private int printerIndex;
        private BaseTheme[] baseThemes;
        private int baseThemeIndex;
        private string[] existingThemes;
        private int existingThemeIndex;
        private PaletteRenderer renderer;
        private Action themeAction;
        private Action replacementAction;
        private int replacementIndex;
        private PaperSource[] paperSources;
        private int paperSourceIndex;
        private PaperType[] paperTypes;
        private int paperTypeIndex;
        private History history;
        private Color sourceColor;
        private Color targetColor = Color.Empty;
        private Palette palette;
        private Cell targetColorCell = Cell.Empty;
        private bool skipPrinting;
        private bool isColorExact;
        private bool needQualifyingPalette;
        private bool repeatColorMatch;

        private IContainer components;
        private HeaderLayouter headerLayouter;
        private WatermarkLayouter watermarkLayouter;
        private Pages.Welcome pageWelcome;
        private Pages.SelectPrinter pageSelectPrinter;
        private Pages.SelectTheme pageSelectTheme;
        private Pages.ModifyTheme pageModifyTheme;
        private Pages.SelectColor pageSelectColor;
        private Pages.PrintPalette pagePrintPalette;
        private Pages.MatchColor pageMatchColor;
        private Pages.ConfirmColor pageConfirmColor;
        private Pages.SaveTheme pageSaveTheme;
        private Pages.RepeatMatch pageRepeatMatch;
        private Pages.Finish pageFinish;

        private void Initialize()
        {
            printDocument = new PrintDocument();
            printDocument.DocumentName = "IXVEVO Basic Color Match Palette";
            renderer = new StandardPaletteRenderer();
            history = new History();
            // The pages bind to these before any step has run, so they start empty.
            themeBuilder = new ThemeBuilder();
            printers = new Printer[0];
            baseThemes = new BaseTheme[0];
            existingThemes = new string[0];
            printerIndex = baseThemeIndex = existingThemeIndex = paperSourceIndex = paperTypeIndex = -1;
        }

        private static Predicate<Printer> CreatePrinterPredicate()
        {
            return delegate(Printer printer)
            {
                return Settings.Default.PrinterHistory != null &&
                    printer.Name == Settings.Default.PrinterHistory;
            };
        }

        /// <summary>
        /// Finds the printers and records the index of most recently selected printer.
        /// </summary>
        private void UpdatePrinters()
        {
            printers = new PrinterEnumerator().Enumerate();
            if (printers.Length > 0)
            {
                int index = Array.FindIndex(printers, CreatePrinterPredicate());
                // The printer last used is preselected; if it is gone, the first printer is
                // chosen, and with no printers the index is -1, which blocks Next.
                printerIndex = (index >= 0) ? index : 0;
            }
            else
            {
                printerIndex = -1;
            }
        }

        private static Predicate<BaseTheme> CreateThemePredicate()
        {
            return delegate(BaseTheme theme)
            {
                return Settings.Default.BaseThemeHistory != null &&
                    theme.Id == Settings.Default.BaseThemeHistory;
            };
        }

        private void UpdateBaseThemes(Printer printer)
        {
            baseThemes = new BaseThemeEnumerator(printer).Enumerate();
            if (baseThemes.Length > 0)
            {
                int index = Array.FindIndex(baseThemes, CreateThemePredicate());
                // The last used base theme is preselected, else the first; -1 when the printer has
                // none.
                baseThemeIndex = (index >= 0) ? index : 0;
            }
            else
            {
                baseThemeIndex = -1;
            }
        }

        private void UpdateTargetCellAndColor(Cell cell)
        {
            int row = cell.Row;
            int column = cell.Column;
            // A row or column of -1 is kept, but any other value out of range keeps the current
            // cell's coordinate on that axis instead.
            if (row < -1 || row >= palette.NumberOfRows)
            {
                row = targetColorCell.Row;
            }

            if (column < -1 || column >= palette.NumberOfColumns)
            {
                column = targetColorCell.Column;
            }

            targetColorCell = new Cell(row, column);
            // Cells the palette does not allow give an empty target, which keeps Next disabled on
            // the match page.
            if (palette.IsCellAllowed(targetColorCell))
            {
                targetColor = palette[targetColorCell].Color;
            }
            else
            {
                targetColor = Color.Empty;
            }
        }

        private string GenerateThemeName(Printer printer)
        {
            // The list is refreshed first, so the generated name is checked against the themes
            // stored right now.
            UpdateExistingThemes(printer);
            string baseName = Resources.BaseThemeName;
            int index = 1;
            // Numbers are tried from 1 upward and the first one not in use is taken; the loop ends
            // because the list is finite. Example: if names ending 1 and 2 exist, the name ending
            // 3 is returned.
            for ( ; ; )
            {
                string name = String.Format("{0}{1}", baseName, index);
                if (!Array.Exists(existingThemes, CreateExistingThemeNamePredicate(name)))
                {
                    return name;
                }

                ++index;
            }
        }

        private static Predicate<string> CreateExistingThemeNamePredicate(string name)
        {
            return delegate(string existingName)
            {
                return existingName == name;
            };
        }

        private static Predicate<char> CreateValidateThemeNameCharPredicate()
        {
            return delegate(char singleChar)
            {
                return Char.IsLetterOrDigit(singleChar) || singleChar == ' ' || singleChar == '-' || singleChar == '_';
            };
        }

        private static Predicate<string> CreateExistingThemePredicate()
        {
            return delegate(string theme)
            {
                return Settings.Default.ExistingThemeHistory != null &&
                    theme == Settings.Default.ExistingThemeHistory;
            };
        }

        private void UpdateExistingThemes(Printer printer)
        {
            existingThemes = new ThemeEnumerator(printer).Enumerate();
            if (existingThemes.Length > 0)
            {
                int index = Array.FindIndex(existingThemes, CreateExistingThemePredicate());
                // The last edited theme is preselected, else the first; -1 when none exist, which
                // also disables Modify and Delete.
                existingThemeIndex = (index >= 0) ? index : 0;
            }
            else
            {
                existingThemeIndex = -1;
            }
        }

        private static Predicate<PaperSource> CreatePaperSourcePredicate(PaperSource paperSource)
        {
            return delegate(PaperSource source)
            {
                return source.RawKind == paperSource.RawKind;
            };
        }

        private void UpdatePaperSources()
        {
            // paper source may throw an exception (just ignore)
            try
            {
                paperSources = new PaperSource[printDocument.PrinterSettings.PaperSources.Count];
                // Through ICollection: Mono's typed CopyTo throws NotImplementedException.
                ((System.Collections.ICollection)printDocument.PrinterSettings.PaperSources).CopyTo(paperSources, 0);
                PaperSource paperSource = printDocument.PrinterSettings.DefaultPageSettings.PaperSource;
                // Sources are matched by RawKind so the printer's current default source is
                // preselected, else the first, else -1.
                paperSourceIndex = Array.FindIndex(paperSources, CreatePaperSourcePredicate(paperSource));
                if (paperSourceIndex == -1)
                {
                    paperSourceIndex = (paperSources.Length > 0) ? 0 : -1;
                }
            }
            catch(Exception)
            {
                paperSources = new PaperSource[0];
                paperSourceIndex = -1;
            }
        }

        private void UpdatePaperTypes()
        {
            paperTypes = PrinterHelper.PaperTypes(printDocument.PrinterSettings);
            paperTypeIndex = PrinterHelper.GetPaperTypeIndex(printDocument.PrinterSettings);
        }

        private void ModifyReplacements(ReplacementCollection replacements)
        {
            switch (replacementAction)
            {
                case Action.Add:
                    replacements.Add(new Replacement(sourceColor, targetColor));
                    break;

                case Action.Modify:
                    // Modify and Delete both need replacementIndex to be a valid position in the
                    // list passed in.
                    replacements[replacementIndex] = new Replacement(sourceColor, targetColor);
                    break;

                case Action.Delete:
                    replacements.RemoveAt(replacementIndex);
                    break;
            }
        }
        #endregion Private

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    // The pages go together with the print document.
                    components.Dispose();
                    // Pages
                    pageWelcome.Dispose();
                    pageSelectPrinter.Dispose();
                    pageSelectTheme.Dispose();
                    pageModifyTheme.Dispose();
                    pageSelectColor.Dispose();
                    pagePrintPalette.Dispose();
                    pageMatchColor.Dispose();
                    pageConfirmColor.Dispose();
                    pageSaveTheme.Dispose();
                    pageRepeatMatch.Dispose();
                    pageFinish.Dispose();

                    printDocument.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion Dispose

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            headerLayouter = new HeaderLayouter();
            watermarkLayouter = new WatermarkLayouter();
            pageWelcome = new Pages.Welcome();
            pageSelectPrinter = new Pages.SelectPrinter();
            pageSelectTheme = new Pages.SelectTheme();
            pageModifyTheme = new Pages.ModifyTheme();
            pageSelectColor = new Pages.SelectColor();
            pagePrintPalette = new Pages.PrintPalette();
            pageMatchColor = new Pages.MatchColor();
            pageConfirmColor = new Pages.ConfirmColor();
            pageSaveTheme = new Pages.SaveTheme();
            pageRepeatMatch = new Pages.RepeatMatch();
            pageFinish = new Pages.Finish();

            // Initialize the elements, Pages, Layouters.
            //
            // pageWelcome
            //
            pageWelcome.Name = "pageWelcome";

            //
            // pageSelectPrinter
            //
            pageSelectPrinter.Name = "pageSelectPrinter";

            //
            // pageSelectTheme
            //
            pageSelectTheme.Name = "pageSelectTheme";

            //
            // pageModifyTheme
            //
            pageModifyTheme.Name = "pageModifyTheme";

            //
            // pageSelectColor
            //
            pageSelectColor.Name = "pageSelectColor";

            //
            // pagePrintPalette
            //
            pagePrintPalette.Name = "pagePrintPalette";

            //
            // pageMatchColor
            //
            pageMatchColor.Name = "pageMatchColor";

            //
            // pageConfirmColor
            //
            pageConfirmColor.Name = "pageConfirmColor";

            //
            // pageSaveTheme
            //
            pageSaveTheme.Name = "pageSaveTheme";

            //
            // pageRepeatMatch
            //
            pageRepeatMatch.Name = "pageRepeatMatch";

            //
            // pageFinish
            //
            pageFinish.Name = "pageFinish";

            //
            // Controller (IContainer)
            //
            Layouters.AddRange(new Layouter[]{headerLayouter, watermarkLayouter});
            this.Pages.AddRange(new Page[]{pageWelcome, pageSelectPrinter, pageSelectTheme, pageModifyTheme,
                pageSelectColor, pagePrintPalette, pageMatchColor, pageConfirmColor, pageSaveTheme, pageRepeatMatch,
                pageFinish});
        }
        #endregion Component Designer generated code
    }
}
