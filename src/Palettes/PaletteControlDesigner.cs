using System;
using System.Collections;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using Vellelor.Utilities;

namespace Vellelor.Palettes
{
#if !PocketPC
	internal class PaletteControlDesigner : System.Windows.Forms.Design.ControlDesigner
	{
		private Color color = Color.Red;
		private IComponentChangeService changeService;
		private ISelectionService selectionService;
		private BehaviorService behaviorService;
		private Adorner colorAdorner;

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.behaviorService != null)
			{
				this.behaviorService.Adorners.Remove(colorAdorner);
			}
			base.Dispose(disposing);
		}

		public Color Color
		{
			set
			{
				this.color = value;
			}

			get
			{
				return this.color;
			}
		}

		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			this.InitializeServices();
			this.InitializeColorAdorner();
		}

		protected override void PreFilterProperties(IDictionary properties)
		{
			base.PreFilterProperties(properties);
			properties["Color"] = TypeDescriptor.CreateProperty(this.GetType(), 
					"Color", typeof(Color), 
					new Attribute[] { CategoryAttribute.Design, 
						DesignOnlyAttribute.Yes });
		}


		public override void DoDefaultAction() { }

		private void InitializeColorAdorner()
		{
			this.colorAdorner = new Adorner();
			this.behaviorService.Adorners.Add(colorAdorner);
			this.colorAdorner.Glyphs.Add(new ColorGlyph(this.behaviorService, 
				this.changeService, this.selectionService, 
				this, this.colorAdorner));
		}

		private void InitializeServices()
		{
			this.changeService = this.GetService(typeof(IComponentChangeService)) 
				as IComponentChangeService;
			this.selectionService = this.GetService(typeof(ISelectionService)) 
				as ISelectionService;
			this.behaviorService = this.GetService(typeof(BehaviorService)) 
				as BehaviorService;
		}



		internal class ColorBehavior : Behavior
		{
			public ColorBehavior() { }
		}


		public class ColorGlyph : Glyph
		{
			private BehaviorService behaviorService;
			private IComponentChangeService changeService;
			private ISelectionService selectionService;
			private PaletteControlDesigner designer;
			private Adorner adorner;
			private PaletteControl control;

			public ColorGlyph(BehaviorService behaviorService,
				IComponentChangeService changeService, 
				ISelectionService selectionService, 
				IDesigner designer, 
				Adorner adorner)
				: base(new ColorBehavior())
			{
				if (designer == null)
					throw new ArgumentNullException("designer");
				if (changeService == null)
					throw new ArgumentNullException("changeService");

				this.behaviorService = behaviorService;
				this.changeService = changeService;
				this.selectionService = selectionService;
				this.adorner = adorner;

				PaletteControlDesigner concreteDesigner = designer 
					as PaletteControlDesigner;

				if(concreteDesigner != null)
				{
					this.designer = concreteDesigner;
					if(this.designer.Component != null)
					{
						PaletteControl c = this.designer.Component 
							as PaletteControl;

						if(c != null)
						{
							this.control = c;
							IGenerator<Palette> gen = new CoarsePaletteGenerator(
								concreteDesigner.Color);

							this.control.Palette = gen.Generate();
							this.control.Renderer = new StandardPaletteRenderer();
							this.control.Invalidate();

						}
					}
				}

				// Make sure the control is invalidated whenever the member
				// "Color" changes.
				this.changeService.ComponentChanged += delegate(object sender,
					ComponentChangedEventArgs e)
				{
					if(object.ReferenceEquals(e.Component, this.control))
					{
						if (e.Member != null && e.Member.Name == "Color")
						{
							IGenerator<Palette> gen = new CoarsePaletteGenerator(
								this.designer.Color);

							this.control.Palette = gen.Generate();
							this.control.Invalidate();
						}
					}
				};
			}

			public override Cursor GetHitTest(Point p)
			{
				return null;
			}

			public override void Paint(PaintEventArgs pe)
			{
			}
		}
	}
#endif // !PocketPC
}
