using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;

namespace Vellelor.Logic
{
	/// <summary>
	/// The class represents color transformation generator.
	/// </summary>
	public class ColorTransformGenerator : Vellelor.Utilities.IGenerator<ColorTransform>
	{
		/// <summary>
		/// Indicates the number of tetrahedrons each cube is divided into.
		/// </summary>
		public static readonly int NumberOfTetrahedronsInCube = 6; 	
		/// <summary>
		/// Indicates the number of nodes along each axis of the color table.
		/// </summary>
		public static readonly int NumberOfNodes = 17; 
		/// <summary>
		/// Indicates the number of cubes. It must be NumberOfNodes - 1.
		/// </summary>
		public static readonly int NumberOfCubes = NumberOfNodes - 1; 
		private static readonly double Epsilon = 1e-6; 
		private static readonly int Linear = 0;
		private Replacement[] replacements;
		private ColorTransformSettings settings;
		/// <summary>
		/// The class represents information about color with nodes in the cube or tetrahedron.
		/// </summary>
		public class CubeInfo
		{
			private Color	color = Color.Empty;
			private int		node;
			/// <summary>
			/// Initializes a new instance of the CubeInfo class.
			/// </summary>
			/// <param name="color">A Color instance.</param>
			/// <param name="node">The node this color belongs to.</param>
			public CubeInfo( Color color, int node )
			{
				this.color = color;
				this.node = node;
			}
			/// <summary>
			/// Initializes a new instance of the CubeInfo class.
			/// </summary>
			/// <param name="color">A Color instance.</param>
			public CubeInfo( Color color ) : this( color, 0 ){}
			/// <summary>
			/// Gets or sets color.
			/// </summary>
			public Color Color
			{
				set { this.color = value; }
				get { return this.color; }
			}
			/// <summary>
			/// Gets or sets node this color belongs to.
			/// </summary>
			public int Node
			{
				set { this.node = value; }
				get { return this.node; }
			}
			/// <summary>
			/// Returns a string representation for this object.
			/// </summary>
			/// <returns>A string representation for this object.</returns>
			public override string ToString()
			{
				return "RGB=(" + this.color.R + "," + this.color.G + "," + this.color.B + "), Node=" + this.node;
			}
			/// <summary>
			/// Determines whether the specified Object is equal to the current Object.
			/// </summary>
			/// <param name="obj">obj the Object to compare with the current Object.</param>
			/// <returns>true if the specified Object is equal to the current Object; otherwise, false.</returns>
			public override bool Equals( object obj )
			{
				bool result = false;
				if ( obj != null )
				{
					CubeInfo info = obj as CubeInfo;
					if ( info != null )
						result = info.color == this.color && info.node == this.node;
				}
				return result;
			}
			/// <summary>
			/// Gets a hash number of the current Object.
			/// </summary>
			/// <returns>A hash number of this object.</returns>
			public override int GetHashCode()
			{
				return ( this.color.GetHashCode() ^ this.node );
			}
		}
 
		/// <summary>
		/// The class represents hexahedron with 8 vertices of type CubeInfo.
		/// </summary>
		public class Cube : Vellelor.Utilities.Polyhedron<CubeInfo>
		{
			/// <summary>
			/// Initializes a new instance of the Cube class.
			/// </summary>
			public Cube() : base( 8 ){}
		}

		/// <summary>
		/// The class represents information about color which belongs to tetrahedron.
		/// </summary>
		public class TetraInfo : CubeInfo
		{
			private int volume;
			/// <summary>
			/// Initializes a new instance of the TetraInfo class.
			/// </summary>
			/// <param name="color">A Color instance.</param>
			/// <param name="node">The node this color belongs to.</param>
			/// <param name="volume">The volume associated with this vertex.</param>
			public TetraInfo( Color color, int node, int volume ) : base( color, node )
			{
				this.volume = volume;
			}
			/// <summary>
			/// Initializes a new instance of the TetraInfo class.
			/// </summary>
			/// <param name="color">A Color instance.</param>
			/// <param name="node">The node this color belongs to.</param>
			public TetraInfo( Color color, int node ) : this( color, node, 0 ){}
			/// <summary>
			/// Initializes a new instance of the TetraInfo class.
			/// </summary>
			/// <param name="color">A Color instance.</param>
			public TetraInfo( Color color ) : this( color, 0, 0 ){}
			/// <summary>
			/// Gets or sets volume associated with this vertex.
			/// </summary>
			public int Volume
			{
				set{ this.volume = value; }
				get{ return this.volume; }
			}
			/// <summary>
			/// Returns a string representation for this object.
			/// </summary>
			/// <returns>A string representation for this object.</returns>
			public override string ToString()
			{
				return "Volume=" + this.volume + ", " + base.ToString();
			}
		}

		/// <summary>
		/// The class represents tetrahedron with 4 vertices of type TetraInfo.
		/// </summary>
		public class Tetrahedron : Vellelor.Utilities.Polyhedron<TetraInfo>
		{
			/// <summary>
			/// Initializes a new instance of the Tetrahedron class.
			/// </summary>
			public Tetrahedron() : base( 4 ){}
		}

		/// <summary>
		/// The class represents information about colour.
		/// </summary>
		public class ColorInfo	
		{
			private Color colour = Color.Empty;
			private bool adjusted;
			/// <summary>
			/// Initializes a new instance of the ColorInfo class.
			/// </summary>
			/// <param name="color">A Color instance.</param>
			/// <param name="adjusted">Indicates whether the color is adjusted.</param>
			public ColorInfo( Color color, bool adjusted )
			{
				this.colour = color;
				this.adjusted = adjusted;
			}
			/// <summary>
			/// Initializes a new instance of the ColorInfo class.
			/// </summary>
			/// <param name="color">A Color instance.</param>
			public ColorInfo( Color color ) : this( color, false ){}
			/// <summary>
			/// Initializes a new instance of the ColorInfo class.
			/// </summary>
			public ColorInfo() : this( Color.Empty, false ) {}
			/// <summary>
			/// Gets or sets a color.
			/// </summary>
			public Color Color
			{
				set { this.colour = value; }
				get { return this.colour; }
			}
			/// <summary>
			/// Gets or sets a Boolean value indicating whether the color is adjusted.
			/// </summary>
			public bool Adjusted
			{
				set { this.adjusted = value; }
				get { return this.adjusted; }
			}
			/// <summary>
			/// Returns a string representation for this object.
			/// </summary>
			/// <returns>A string representation for this object.</returns>
			public override string ToString()
			{
				return "RGB=(" + this.colour.R + "," + this.colour.G + "," + this.colour.B + "), Adjusted=" + this.adjusted;
			}
			/// <summary>
			/// Determines whether the specified Object is equal to the current Object.
			/// </summary>
			/// <param name="obj">obj the Object to compare with the current Object.</param>
			/// <returns>true if the specified Object is equal to the current Object; otherwise, false.</returns>
			public override bool Equals( object obj )
			{
				bool result = false;
				if ( obj != null )
				{
					ColorInfo info = obj as ColorInfo;
					if ( info != null )
						result = info.colour == this.colour && info.adjusted == this.adjusted;
				}
				return result;
			}
			/// <summary>
			/// Gets a hash number of the current Object.
			/// </summary>
			/// <returns>A hash number of this object.</returns>
			public override int GetHashCode()
			{
				return ( this.colour.GetHashCode() ^ this.adjusted.GetHashCode() );
			}
		}

		/// <summary>
		/// The class represents colors table, in which each node 
		/// contains information about color (RGB) and whether it was adjusted.
		/// </summary>
		public class TableInfo
		{
			private ColorInfo[,,] colorInfo;
			private int[] nodes;
			private List<int> fmnodes;
			/// <summary>
			/// Initializes a new instance of the TableInfo class.
			/// </summary>
			public TableInfo()
			{
				this.fmnodes = new List<int>();
				this.colorInfo = new ColorInfo[NumberOfNodes,NumberOfNodes,NumberOfNodes];
				this.Initialize();
			}
			/// <summary>
			/// Gets a ColorInfo object from the table.
			/// </summary>
			public ColorInfo this[ int i, int j, int k ]
			{
				set
				{
					if ( this.IsIndexesValid( i, j, k ) )
						this.colorInfo[i,j,k] = value;
				}
				get
				{
					ColorInfo info = null;
					if ( this.IsIndexesValid( i, j, k ) )
						info = this.colorInfo[i,j,k];
					return info;
				}
			}
			/// <summary>
			/// Gets or sets array of nodes this colors should be interpolated.
			/// </summary>
			public int[] Nodes
			{
				set { this.nodes = value; }
				get { return this.nodes; }
			}
			/// <summary>
			/// Gets the FM nodes.
			/// </summary>
			public List<int> FmNodes
			{
				get { return this.fmnodes; }
			}
			/// <summary>
			/// Returns a Color table based on object color table.
			/// </summary>
			/// <returns>A Color table.</returns>
			public Color[,,] GetColors()
			{
				Color[,,] colors = new Color[NumberOfNodes,NumberOfNodes,NumberOfNodes];
				for( int i = 0; i < NumberOfNodes; i++ )
				{
					for( int j = 0; j < NumberOfNodes; j++ )
					{
						for( int k = 0; k < NumberOfNodes; k++ )
							colors[i,j,k] = this.colorInfo[i,j,k].Color;
					}
				}
				return colors;
			}
			private void Initialize()
			{
				for( int i = 0; i < NumberOfNodes; i++ )
				{
					for( int j = 0; j < NumberOfNodes; j++ )
					{
						for( int k = 0; k < NumberOfNodes; k++ )
							this.colorInfo[i,j,k] = new ColorInfo();
					}
				}
			}
			/// <summary>
			/// Returns true if indexes are within rang; otherwise false.
			/// </summary>
			/// <param name="i">The first index.</param>
			/// <param name="j">The second index.</param>
			/// <param name="k">The third index.</param>
			/// <returns>true if indexes are within rang; otherwise false.</returns>
			public bool IsIndexesValid( int i, int j, int k )
			{
				return ( i >= 0 && i < NumberOfNodes && j >= 0 && j < NumberOfNodes && k >= 0 && k < NumberOfNodes );
			}
			/// <summary>
			/// Returns a string representation for this object.
			/// </summary>
			/// <returns>A string representation for this object.</returns>
			public override string ToString()
			{
				return	"ColorInfo = [" + NumberOfNodes + ", " + 
						NumberOfNodes + ", " + 
						NumberOfNodes + "], Nodes = " +
						( this.nodes == null ? "null" : "[" + this.nodes.Length + "]" );
			}
			/// <summary>
			/// Determines whether the specified Object is equal to the current Object.
			/// </summary>
			/// <param name="obj">obj the Object to compare with the current Object.</param>
			/// <returns>true if the specified Object is equal to the current Object; otherwise, false.</returns>
			public override bool Equals( object obj )
			{
				bool result = false;
				if ( obj != null )
				{
					TableInfo info = obj as TableInfo;
					if ( info != null )
					{
						if ( ( this.nodes == null ) == ( info.nodes == null ) &&
							( this.nodes == null || this.nodes.Length == info.nodes.Length ) )
						{
							result = true;
							if ( this.nodes != null )
							{
								for( int i = 0; i < this.nodes.Length && result; i++ )
								{
									if ( !this.nodes[i].Equals( info.nodes[i] ) )
										result = false;
								}
							}
							if ( result && this.colorInfo.Length == info.colorInfo.Length )
							{
								for( int i = 0; i < NumberOfNodes && result; i++ )
								{
									for( int j = 0; j < NumberOfNodes && result; j++ )
									{
										for( int k = 0; k < NumberOfNodes && result; k++ )
										{
											if ( !info.colorInfo[i,j,k].Equals( 
												this.colorInfo[i,j,k] ) )
												result = false;
										}
									}
								}
							}
							else
								result = false;
						}
					}
				}
				return result;
			}
			/// <summary>
			/// Gets a hash number of the current Object.
			/// </summary>
			/// <returns>A hash number of this object.</returns>
			public override int GetHashCode()
			{
				// Equal tables have equal node lists, so the node count keeps the hash consistent
				// with Equals; the identity table has no nodes.
				return ( this.nodes == null ? 0 : this.nodes.Length );
			}
		}

		/// <summary>
		/// Initializes a new instance of the ColorTransformGenerator class with specified 
		/// list of replacement colors and generation settings.
		/// <seealso cref="Replacement"/>
		/// <seealso cref="ColorTransformSettings"/>
		/// </summary>
		/// <param name="replacements">An array of Replacement instances.</param>
		/// <param name="settings">A ColorTransformSettings instance.</param>
		public ColorTransformGenerator( Replacement[] replacements, ColorTransformSettings settings )
		{
			this.replacements = replacements;
			this.settings = settings;
		}
		/// <summary>
		/// Initializes a new instance of the ColorTransformGenerator class with specified 
		/// list of replacement colors.
		/// <seealso cref="Replacement"/>
		/// </summary>
		/// <param name="replacements">An array of Replacement instances.</param>
		public ColorTransformGenerator( Replacement[] replacements ) : this( replacements, ColorTransformSettings.DefaultSettings ){}
		/// <summary>
		/// Gets replacement colors.
		/// </summary>
		public Replacement[] Replacements
		{
			get { return this.replacements; }
		}
		/// <summary>
		/// Gets generation settings.
		/// <seealso cref="ColorTransformSettings"/>
		/// </summary>
		public ColorTransformSettings Settings
		{
			get { return this.settings; }
		}
		/// <summary>
		/// Generates ColorTransform object.
		/// </summary>
		/// <returns>A ColorTransform instance.</returns>
		public ColorTransform Generate()
		{
			// Slot 0 holds the identity table and slot n holds the result after the nth
			// replacement, so the array needs one more slot than there are replacements.
			TableInfo[] tables = new TableInfo[this.replacements.Length + 1];
			tables[Linear] = CreateInitColorTable();
			int i = 0;
			foreach( Replacement replacement in this.replacements )
			{
				i++;
				tables[i] = new TableInfo();
			
				Color oldRGB = replacement.SourceColor;
				Color newRGB = replacement.TargetColor;
				
				Vellelor.Utilities.HlsColor oldColor = Vellelor.Utilities.HlsColor.FromColor( oldRGB );
				Vellelor.Utilities.HlsColor newColor = Vellelor.Utilities.HlsColor.FromColor( newRGB );

				// Make sure we can modify the oldcolor

				if ( oldColor.Saturation < settings.MinSaturation - Epsilon )
				{
					Trace.WriteLineIf( 
						Vellelor.Properties.Settings.Default.ColorTransformDiagnoctics,
						"Cannot modify oldRGB near the neutral axis" );

					throw new ApplicationException( "ColorNearNeutralAxis" );
				}

				// Make sure that the color IS in range
				if( !IsColorInRange( oldColor, newColor, this.settings ) )
				{
					Trace.WriteLineIf( 
						Vellelor.Properties.Settings.Default.ColorTransformDiagnoctics,
						"Color is out of range" );

					throw new ApplicationException( "ColorOutOfRange" );
				}

				// Find nodes neccessary to do tetra-inteprolation

				tables[i].Nodes = GetNodes( tables[Linear], oldRGB );

				// Only the first replacement skips this check; each later one must land on nodes
				// not used by any earlier replacement, otherwise two targets would compete for the
				// same node.
				if( (i != 1) && (!CheckNodes(tables, i)))
				{
					Trace.WriteLineIf( 
						Vellelor.Properties.Settings.Default.ColorTransformDiagnoctics,
						"Matches nodes" );

					throw new ApplicationException( "MatchesNodes" );
				}

				if( this.settings.SnapOnly )
					GetSnapTable( tables, i, newRGB );
				else
					GetBlendTable( tables, i, oldColor, newColor, newRGB, settings );

				// Blending starts from the second replacement, because only then can a node be
				// adjusted by more than one replacement.
				if( i > 1 ) ModifyTable( tables, i, replacements );
			}
			// i holds the index of the last table, so with no replacements this returns the
			// identity table tables[Linear].
			return new ColorTransform( tables[i].GetColors() );
		}		

		/// <summary>
		/// Initial color table that doesn't change anything.
		/// </summary>
		/// <returns>A TableInfo instance.</returns>
		private static TableInfo CreateInitColorTable()
		{
			TableInfo table = new TableInfo();
			for( int i = 0; i < NumberOfNodes; i++ )
			{
				for( int j = 0; j < NumberOfNodes; j++ )
				{
					for( int k = 0; k < NumberOfNodes; k++ )
						table[i,j,k].Color = Color.FromArgb( 
							Vellelor.Utilities.Geometry.Clip( i * NumberOfCubes ),
							Vellelor.Utilities.Geometry.Clip( j * NumberOfCubes ),
							Vellelor.Utilities.Geometry.Clip( k * NumberOfCubes ) );
				}
			}
			return table;
		}

		/// <summary>
		/// Checks whether specified oldcolor and newcolor are in range with 
		/// specified settings.
		/// </summary>
		/// <param name="oldColor">The oldcolor.</param>
		/// <param name="newColor">The newcolor.</param>
		/// <param name="settings">The ColorTransformSettings object.</param>
		/// <returns>true if oldcolor and newcolor are in range; otherwise false.</returns>
		private static bool IsColorInRange( Vellelor.Utilities.HlsColor oldColor, 
			Vellelor.Utilities.HlsColor newColor, ColorTransformSettings settings )
		{
			bool result = false;
			double neutralL = 0;
			// Rejects targets that are too pale or outside the lightness band for their
			// saturation: at saturation 1 only lightness 0.5 passes (within Epsilon).
			if( newColor.Saturation < settings.MinSaturation || 
				newColor.Saturation > ( 1.0 + Epsilon ) ||
				newColor.Lightness < 0.5 * newColor.Saturation - Epsilon ||
				newColor.Lightness > 1.0 - 0.5 * newColor.Saturation + Epsilon )
			{
				Trace.WriteLineIf( 
					Vellelor.Properties.Settings.Default.ColorTransformDiagnoctics,
					"New color {0:s} is outside of hue leaf limits", newColor.ToString() );
			}
			else
			{
				// Make sure the proposed change doesn't change hue by too much
				double hueShift = newColor.Hue - oldColor.Hue;
				if( hueShift > 180.0 )
					hueShift -= 360.0;
				if( hueShift < -180.0 )
					hueShift = 360.0 + hueShift;
				if( Math.Abs( hueShift ) > settings.HueRange + settings.HueTolerance + Epsilon )
				{
					Trace.WriteLineIf( 
						Vellelor.Properties.Settings.Default.ColorTransformDiagnoctics,
						"New color {0:s} is outside of hue leaf limits", newColor.ToString() );
				}
				else
				{
					for( int i = 0; i < NumberOfNodes; i++ )
					{
						// Steps the grey axis from lightness 0 to 1 in 16 equal parts.
						double oldNeutralL = (double) i / NumberOfCubes;
						double distanceOld = Vellelor.Utilities.Geometry.Distance( oldColor.Saturation, oldColor.Lightness, neutralL, oldNeutralL );

						if( distanceOld > 0 )
						{
							if ( ( Math.Abs( newColor.Saturation - neutralL ) / distanceOld > settings.MaxNeutralCompression ) ||
								( Math.Abs( newColor.Lightness - oldNeutralL ) / distanceOld > settings.MaxNeutralCompression ))
							{
								Trace.WriteLineIf( 
									Vellelor.Properties.Settings.Default.ColorTransformDiagnoctics,
									"New color {0:s} is too compressed near the neutral axis", newColor.ToString() );
								break;
							}
						}
					}
					// Set even after the compression break above, so the compression test only
					// writes a trace message and never rejects a colour.
					result = true;
				}
			}
			return result;
		}

		/// <summary>
		/// Gets tetrahedron based on cube and its index. The cube will be divided
		/// on 6 tetrahedrons when index is in range of [0;5]. 
		/// </summary>
		/// <param name="cube">A Cube instance</param>
		/// <param name="n">An index of the tetrahedron which belongs to the cube.</param>
		/// <returns>A Tetrahedron instance.</returns>
		private static Tetrahedron GetTetrahedron( Cube cube, int n )
		{
			Tetrahedron tetra = new Tetrahedron();
			tetra[0] = new TetraInfo( cube[0].Color, cube[0].Node );
			tetra[1] = new TetraInfo( cube[7].Color, cube[7].Node );
			switch( n )
			{
				case 0:
					tetra[2] = new TetraInfo( cube[4].Color, cube[4].Node );
					tetra[3] = new TetraInfo( cube[6].Color, cube[6].Node );
					break;
				case 1:
					tetra[2] = new TetraInfo( cube[6].Color, cube[6].Node );
					tetra[3] = new TetraInfo( cube[2].Color, cube[2].Node );
					break;
				case 2:
					tetra[2] = new TetraInfo( cube[2].Color, cube[2].Node );
					tetra[3] = new TetraInfo( cube[3].Color, cube[3].Node );
					break;
				case 3:
					tetra[2] = new TetraInfo( cube[3].Color, cube[3].Node );
					tetra[3] = new TetraInfo( cube[1].Color, cube[1].Node );
					break;
				case 4:
					tetra[2] = new TetraInfo( cube[1].Color, cube[1].Node );
					tetra[3] = new TetraInfo( cube[5].Color, cube[5].Node );
					break;
				case 5:
					tetra[2] = new TetraInfo( cube[5].Color, cube[5].Node );
					tetra[3] = new TetraInfo( cube[4].Color, cube[4].Node );
					break;
			}
			return tetra;
		}

		/// <summary>
		/// Gets a hexahedron based on index and colors table.
		/// </summary>
		/// <param name="ncube">The index of the hexahedron which ranges from 0 to 4095.</param>
		/// <param name="table">A TableInfo instance.</param>
		/// <returns>A Cube instance.</returns>
		private static Cube GetCube( int ncube, TableInfo table )
		{
			// Splits a cube index into (i, j, k) in base 16; for example 4095 gives (15, 15, 15),
			// the last cube.
			int i = ncube / ( NumberOfCubes * NumberOfCubes );
			int j = ( ncube % ( NumberOfCubes * NumberOfCubes ) ) / NumberOfCubes;
			int k = ( ncube % ( NumberOfCubes * NumberOfCubes ) ) % NumberOfCubes;

			int n = 0;
			Cube cube = new Cube();
			for( int ii = 0; ii <= 1; ii++ )
			{
				for( int jj = 0; jj <= 1; jj++ )
				{
					for( int kk = 0; kk <= 1; kk++ )
						cube[n++] = new CubeInfo( table[i + ii, j + jj, k + kk].Color, 
							NumberOfNodes * NumberOfNodes * ( i + ii ) + NumberOfNodes * ( j + jj ) + ( k + kk ) );
				}
			}
			return cube;
		}

		/// <summary>
		/// Calculates the volumes of the tetrahedrons.
		/// </summary>
		/// <param name="tetra">A Tetrahedron instance.</param>
		/// <param name="color">A Color instance.</param>
		private static void CalculateTetrahedronVolumes( Tetrahedron tetra, Color color )
		{
			Vellelor.Utilities.Vector3 a = Vellelor.Utilities.Vector3.FromColor( tetra[0].Color );
			Vellelor.Utilities.Vector3 p = Vellelor.Utilities.Vector3.FromColor( tetra[1].Color );
			Vellelor.Utilities.Vector3 r = Vellelor.Utilities.Vector3.FromColor( tetra[2].Color );
			Vellelor.Utilities.Vector3 u = Vellelor.Utilities.Vector3.FromColor( tetra[3].Color );
			Vellelor.Utilities.Vector3 s = Vellelor.Utilities.Vector3.FromColor( color );
			Vellelor.Utilities.Vector3 V1 = Vellelor.Utilities.Vector3.FromXyz( p.X - a.X, p.Y - a.Y, p.Z - a.Z );
			Vellelor.Utilities.Vector3 V2 = Vellelor.Utilities.Vector3.FromXyz( r.X - a.X, r.Y - a.Y, r.Z - a.Z );
			Vellelor.Utilities.Vector3 V3 = Vellelor.Utilities.Vector3.FromXyz( u.X - a.X, u.Y - a.Y, u.Z - a.Z );
			Vellelor.Utilities.Vector3 V4 = Vellelor.Utilities.Vector3.FromXyz( s.X - a.X, s.Y - a.Y, s.Z - a.Z );
			// Each vertex weight is the volume of the sub-tetrahedron opposite that vertex, so a
			// point on vertex 0 gives all the weight to vertex 0.
			tetra[3].Volume = Vellelor.Utilities.Geometry.Volume( V1, V2, V4 );
			tetra[1].Volume = Vellelor.Utilities.Geometry.Volume( V2, V3, V4 );
			tetra[2].Volume = Vellelor.Utilities.Geometry.Volume( V3, V1, V4 );
			// The fourth weight is the whole volume minus the other three, so the four weights
			// always add up to the full tetrahedron volume and no fourth determinant is needed.
			tetra[0].Volume = Vellelor.Utilities.Geometry.Volume( V1, V2, V3 ) - 
				tetra[1].Volume - tetra[2].Volume - tetra[3].Volume;
		}

		/// <summary>
		/// Gets the number of nodes if color is inside tetrahedron.
		/// </summary>
		/// <param name="tetra">A Terahedron instance.</param>
		/// <param name="color">A Color instance.</param>
		/// <returns>The number of nodes if color is inside tetrahedron.</returns>
		private static int GetNumberOfNodesIfColorIsInsideTetra( Tetrahedron tetra, Color color )
		{
			int result = 0;
			CalculateTetrahedronVolumes( tetra, color );
			for( int i = 0; i < tetra.Dimensions; i++ )
			{
				// A zero weight means the colour lies on the face opposite that vertex; the vertex
				// is left out of the node list but the tetrahedron still counts as containing the
				// colour.
				if( tetra[i].Volume > 0 )
					result++;
				// A negative weight means the colour is outside this tetrahedron, so the count is
				// reset to 0 to signal "not inside".
				if( tetra[i].Volume < 0 )
				{
					result = 0;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Gets nodes for specified color if it is inside of tetrahedron.
		/// </summary>
		/// <param name="tetra">A Tetrahedron instance.</param>
		/// <param name="color">A Color instance.</param>
		/// <returns>Returns nodes for specified color if it is inside of tetrahedron</returns>
		private static int[] GetNodesIfColorIsInsideTetra( Tetrahedron tetra, Color color )
		{
			int[] nodes = null;
			int cnt = GetNumberOfNodesIfColorIsInsideTetra( tetra, color );
			if( cnt != 0 )
			{
				nodes = new int[cnt];
				int j = 0; 
				int k = 0;
				// j walks over all vertices while k counts the positive ones, so the loop ends
				// after exactly cnt nodes have been collected.
				while  ( k < cnt )
				{
					if( tetra[j++].Volume > 0 )
					{
						nodes[k] = tetra[j-1].Node;
						k++;
					}
				}
			}
			return nodes;
		}

		/// <summary>
		/// Gets nodes for specified color and color table.
		/// </summary>
		/// <param name="table">A TableInfo instance.</param>
		/// <param name="color">A Color instance.</param>
		/// <returns>Nodes for specified color and color table.</returns>
		private static int[] GetNodes( TableInfo table, Color color )
		{
			int[] nodes = null;
			// Get initial nodes based on specified color
			Cube cube = GetCube( NumberOfCubes * NumberOfCubes * ( color.R / NumberOfCubes ) 
								+ NumberOfCubes * ( color.G / NumberOfCubes ) 
								+ ( color.B / NumberOfCubes ), table );
			
			//Find the tetrahedron that contains the node
			for( int i = 0; i < NumberOfTetrahedronsInCube; i++ )
			{
				Tetrahedron tetra = GetTetrahedron( cube, i );
				nodes = GetNodesIfColorIsInsideTetra( tetra, color );
				if( nodes != null ) break;
			}
			// Stays null if no tetrahedron reports the colour as inside.
			return nodes;
		}

		/// <summary>
		/// Check nodes of the specified tables at iteration. Returns false if iteration
		/// not equals to one and there is some similarity between nodes of the specified
		/// iteration and the remains.
		/// </summary>
		/// <param name="tables">An array of TableInfo instance.</param>
		/// <param name="iteration">An array of nodes.</param>
		/// <returns>false if there is some similarity between interation nodes and the remains; otherwise true.</returns>
		private static bool CheckNodes( TableInfo[] tables, int iteration )
		{
			bool result = true;
			for( int i = 0; i < tables[iteration].Nodes.Length && result != false; i++ )
			{
				for( int j = 1; j < iteration && result != false; j++ )
				{
					for( int n = 0; n < tables[j].Nodes.Length; n++ )
					{
						if( tables[iteration].Nodes[i] == tables[j].Nodes[n] )
						{
							result = false;
							break;
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Interpolates the color based on the specified color table and color.
		/// </summary>
		/// <param name="table">A TableInfo instance.</param>
		/// <param name="color">The color for interpolation</param>
		/// <returns>The interpolated color.</returns>
		private static Color InterpolateColor( TableInfo table, Color color )
		{
			Color result = color;
			// Get initial nodes based on specified color
			Cube cube = GetCube( 
				NumberOfCubes * NumberOfCubes * ( color.R / NumberOfCubes ) 
				+ NumberOfCubes * ( color.G / NumberOfCubes ) 
				+ ( color.B / NumberOfCubes ), table );
			//Find the tetrahedron that contains the node
			for( int i = 0; i < NumberOfTetrahedronsInCube; i++ )
			{
				Tetrahedron tetra = GetTetrahedron( cube, i );
				if( GetNumberOfNodesIfColorIsInsideTetra( tetra, color ) > 0 )
				{
					int sum = 0, j;
					for( j = 0; j < tetra.Dimensions; j++ )
					{
						sum += tetra[j].Volume;
					}
					// Adding half of sum before the integer division rounds to the nearest value
					// instead of truncating.
					int red = sum / 2, green = sum / 2, blue = sum / 2;
					for( j = 0; j < tetra.Dimensions; j++ )
					{
						red += tetra[j].Color.R * tetra[j].Volume;
						green += tetra[j].Color.G * tetra[j].Volume;
						blue += tetra[j].Color.B * tetra[j].Volume;
					}
					// Avoids a division by zero; with sum set to 1, red, green and blue are the
					// raw weighted totals.
					if( sum == 0 ) sum = 1;
					result = Color.FromArgb( 
						Vellelor.Utilities.Geometry.Clip( red / sum ),
						Vellelor.Utilities.Geometry.Clip( green / sum ),
						Vellelor.Utilities.Geometry.Clip( blue / sum ) );
					break;
				}
			}
			// Stays the colour itself if no tetrahedron contained it.
			return result;
		}

		/// <summary>
		/// Gets blended table for specified table at iteration. The blended table
		/// contains colors reided in the specified order:
		/// oldVideoCoordinate (oldRGB)
		/// oldVideoCoordinate + Hue range
		/// oldVideoCoordinate - Hue range
		/// newVideoCoordinate (newRGB)
		/// newVideoCoordinate + Hue range
		/// newVideoCoordinate - Hue range
		/// </summary>
		/// <param name="tables">An array of TableInfo instance.</param>
		/// <param name="iteration">The iteration in tables array.</param>
		/// <param name="oldColor">The oldcolor.</param>
		/// <param name="newColor">The newcolor.</param>
		/// <param name="newRgbColor">The newcolor.</param>
		/// <param name="settings">The ColorTransformSettings object.</param>
		private static void GetBlendTable( TableInfo[] tables, int iteration, 
			Vellelor.Utilities.HlsColor oldColor, Vellelor.Utilities.HlsColor newColor, 
			Color newRgbColor, ColorTransformSettings settings )
		{
			double dA, HueDifPlus, HueDifMinus;
			double alpha = 0;
			// Every hue is turned so the old hue sits at 180, away from the 0/360 wrap, so the
			// wedge and each mix of two hues below stay on one scale; the mapped hue is turned
			// back before its colour is made.
			double hueTurn = 180.0 - oldColor.Hue;
			oldColor.Hue += hueTurn;
			newColor.Hue += hueTurn;
			// Wraps the hue shift into -180..180 and rewrites newColor.Hue as oldColor.Hue plus
			// that shift, so both ends of the wedge use the same unwrapped hue scale.
			dA = newColor.Hue - oldColor.Hue;
			if( dA > 180.0 ) dA-= 360.0;
			if( dA < -180.0 ) dA = 360.0 + dA;
			newColor.Hue = oldColor.Hue + dA;

			// dA becomes the width of the blend zone beyond each end: a fixed width when
			// HueBlending is positive, or derived from HueRange otherwise, and at least HueRange/2
			// once HueRange is applied.
			if( settings.HueBlending > 0.0 )
			{
				if( dA >= 0 )
					dA = settings.HueBlending; 
				else
					dA = - settings.HueBlending;
			}
			else if ( settings.HueBlending == 0.0 )
			{
				if( Math.Abs( dA ) < settings.HueRange / 2.0 )
				{
					if( dA < 0.0 ) dA = - settings.HueRange / 2.0;
					if( dA >= 0.0 ) dA = settings.HueRange / 2.0;
				}
				if( Math.Abs( dA ) > 30.0 )
				{
					if( dA < 0.0 ) dA = - settings.HueRange;
					if( dA >= 0.0 ) dA = settings.HueRange;
				}
			}
			else
			{
				dA *= - settings.HueBlending;
				if( Math.Abs( dA) < settings.HueRange / 2.0 )
				{
					if( dA < 0.0 ) dA = - settings.HueRange / 2.0;
					if( dA >= 0.0 ) dA = settings.HueRange / 2.0;
				}
				if( Math.Abs( dA ) > 30.0 )
				{
					if( dA < 0.0 ) dA = - settings.HueRange;
					if( dA >= 0.0 ) dA = settings.HueRange;
				}
			}

			// HueDifMinus is below the old hue and HueDifPlus above the new hue when the shift is
			// positive (the other way round when negative); nodes between them are blended.
			HueDifMinus = oldColor.Hue - dA;
			HueDifPlus = newColor.Hue + dA;

			for( int i = 0; i < NumberOfNodes; i++ )
			{
				int red = Vellelor.Utilities.Geometry.Clip( NumberOfCubes * i );
				
				for ( int j = 0; j < NumberOfNodes; j++ )
				{
					int green = Vellelor.Utilities.Geometry.Clip( NumberOfCubes * j );
					
					for( int k = 0; k < NumberOfNodes; k++ )
					{
						int blue = Vellelor.Utilities.Geometry.Clip( NumberOfCubes * k );
						int nodeno = NumberOfNodes * NumberOfNodes * i + NumberOfNodes * j + k;
						Vellelor.Utilities.HlsColor vellelorAdjusted = Vellelor.Utilities.HlsColor.FromRgb( red, green, blue );
						vellelorAdjusted.Hue += hueTurn;
						Vellelor.Utilities.HlsColor vellelorMappedG = vellelorAdjusted;
						Vellelor.Utilities.HlsColor vellelorMappedL = vellelorAdjusted;

						// With Snap, the nodes around the source colour are set to the exact
						// target, and the rest of the loop is skipped for them.
						if( settings.Snap )
						{
							int n;
							for( n = 0; n < tables[iteration].Nodes.Length; n++ )
							{
								if( nodeno ==  tables[iteration].Nodes[n] )
								{
									tables[iteration][i,j,k].Color = newRgbColor;
									tables[iteration][i,j,k].Adjusted = true;
									break;
								}
							}
							if( n < tables[iteration].Nodes.Length )
								continue;
						}

						// The Area triples split the saturation/lightness plane into three
						// triangles that meet at the old colour; the checks below find which
						// triangle holds the node and its barycentric weights.
						double AreaY = Vellelor.Utilities.Geometry.Area(1,0.5,0,1,oldColor.Saturation,oldColor.Lightness);
						double AreaX = Vellelor.Utilities.Geometry.Area(0,1,0,0,oldColor.Saturation,oldColor.Lightness);
						double AreaZ = Vellelor.Utilities.Geometry.Area(0,0,1,0.5,oldColor.Saturation,oldColor.Lightness);
						double DeltaY = Vellelor.Utilities.Geometry.Area(1,.5,0,1,vellelorAdjusted.Saturation,vellelorAdjusted.Lightness);
						double DeltaZ = Vellelor.Utilities.Geometry.Area(0,1,oldColor.Saturation,oldColor.Lightness,vellelorAdjusted.Saturation,vellelorAdjusted.Lightness);
						double DeltaX = Vellelor.Utilities.Geometry.Area(oldColor.Saturation,oldColor.Lightness,1,0.5,vellelorAdjusted.Saturation,vellelorAdjusted.Lightness);
						double AlphaX = Vellelor.Utilities.Geometry.Area(oldColor.Saturation,oldColor.Lightness,0,1,vellelorAdjusted.Saturation,vellelorAdjusted.Lightness);
						double AlphaY = Vellelor.Utilities.Geometry.Area(0,1,0,0,vellelorAdjusted.Saturation,vellelorAdjusted.Lightness);
						double AlphaZ = Vellelor.Utilities.Geometry.Area(0,0,oldColor.Saturation,oldColor.Lightness,vellelorAdjusted.Saturation,vellelorAdjusted.Lightness);
						double BetaX = Vellelor.Utilities.Geometry.Area(1,.5,oldColor.Saturation,oldColor.Lightness,vellelorAdjusted.Saturation,vellelorAdjusted.Lightness);
						double BetaZ = Vellelor.Utilities.Geometry.Area(oldColor.Saturation,oldColor.Lightness,0,0,vellelorAdjusted.Saturation,vellelorAdjusted.Lightness);
						double BetaY = Vellelor.Utilities.Geometry.Area(0,0,1,0.5,vellelorAdjusted.Saturation,vellelorAdjusted.Lightness);	
						int Areatype = 0;
						
						if(AreaX > Epsilon && AlphaX > (-Epsilon) && AlphaY > (-Epsilon) && AlphaZ > (-Epsilon))
						{
							if(AlphaX < 0.0)
								AlphaX = 0.0;
							if(AlphaY < 0.0)
								AlphaY = 0.0;
							AlphaX /= AreaX;
							AlphaY /= AreaX;
							AlphaZ = 1.0 - AlphaX - AlphaY;
							alpha = AlphaY;
							// In this triangle the old colour moves toward the new one while the
							// corner at lightness 1 and saturation 0 stays fixed.
							vellelorMappedG.Lightness = AlphaX * 0.0 + AlphaY * newColor.Lightness + AlphaZ * 1.0;
							vellelorMappedG.Saturation = AlphaX * 0.0 + AlphaY * newColor.Saturation + AlphaZ * 0.0;
							Areatype = 2;
						}
						else if( AreaY > Epsilon && DeltaY > (-Epsilon) && DeltaZ > (-Epsilon) && DeltaX > (-Epsilon))
						{
							if(DeltaY < 0.0)
								DeltaY = 0.0;
							if(DeltaZ < 0.0)
								DeltaZ = 0.0;
							DeltaY /= AreaY;
							DeltaZ /= AreaY;
							DeltaX = 1.0 - DeltaY - DeltaZ;
							alpha = DeltaY;
							vellelorMappedG.Lightness = DeltaY * newColor.Lightness + DeltaZ * 0.5 + DeltaX * 1.0;
							vellelorMappedG.Saturation = DeltaY * newColor.Saturation + DeltaZ * 1.0 + DeltaX * 0.0;
						
							Areatype = 1;
						}
						else if(AreaZ > Epsilon && BetaZ > (-Epsilon) && BetaX > (-Epsilon) && BetaY > (-Epsilon))
						{
							if(BetaZ < 0.0)
								BetaZ = 0.0;
							if(BetaX < 0.0)
								BetaX = 0.0;
							BetaZ /= AreaZ;
							BetaX /= AreaZ;
							BetaY = 1.0 - BetaX - BetaZ;
							alpha = BetaY;
							vellelorMappedG.Lightness = BetaX * 0.0 + BetaZ * 0.5 + BetaY * newColor.Lightness;
							vellelorMappedG.Saturation = BetaX * 0.0 + BetaZ * 1.0 + BetaY * newColor.Saturation;

							Areatype = 3;
						}
						if(Areatype == 0)
						{
							System.Diagnostics.Trace.WriteLineIf( 
								Vellelor.Properties.Settings.Default.ColorTransformDiagnoctics,
								"Did not find area" );
							// A node that fits none of the three triangles aborts the whole
							// generation.
							throw new ApplicationException( "Did not find area" );
						}
						{
							bool hueok;
							double beta, alphabeta;
							if((HueDifPlus>(oldColor.Hue) && vellelorAdjusted.Hue>=(oldColor.Hue) && vellelorAdjusted.Hue <=(HueDifPlus)) || (HueDifPlus < (oldColor.Hue) &&
								vellelorAdjusted.Hue<=(oldColor.Hue) && vellelorAdjusted.Hue>=(HueDifPlus)))
							{
								hueok = true;
								// beta is 1 at the old hue and 0 at the wedge end, so how strongly
								// a node moves fades with its hue distance.
								beta = (vellelorAdjusted.Hue-HueDifPlus)/(oldColor.Hue-HueDifPlus);
								vellelorMappedG.Lightness = vellelorAdjusted.Lightness + beta * ( vellelorMappedG.Lightness - vellelorAdjusted.Lightness );
								vellelorMappedG.Saturation = vellelorAdjusted.Saturation + beta * ( vellelorMappedG.Saturation - vellelorAdjusted.Saturation );

								vellelorMappedL.Lightness = oldColor.Lightness + beta * ( newColor.Lightness - oldColor.Lightness );
								vellelorMappedL.Saturation = oldColor.Saturation + beta * ( newColor.Saturation - oldColor.Saturation );

								if(alpha>0.0)
								{
									alphabeta = Vellelor.Utilities.Geometry.Blend(alpha,settings.Blending);
									// Blend reshapes the weight alpha; dividing by alpha keeps the
									// result a mix of the original and mapped values, and the
									// alpha>0 check avoids a division by zero.
									vellelorMappedG.Lightness = vellelorAdjusted.Lightness*(alpha-alphabeta)/alpha+vellelorMappedG.Lightness*alphabeta/alpha;
									vellelorMappedG.Saturation = vellelorAdjusted.Saturation*(alpha-alphabeta)/alpha+vellelorMappedG.Saturation*alphabeta/alpha;
								}
								if(settings.ConstHue)
								{
									vellelorMappedG.Hue = HueDifPlus + beta * ( newColor.Hue - HueDifPlus );
									if(beta>0.0)
									{
										alphabeta = Vellelor.Utilities.Geometry.Blend(beta,settings.Blending);
										vellelorMappedG.Hue = vellelorAdjusted.Hue*(beta-alphabeta)/beta + vellelorMappedG.Hue*alphabeta/beta;
									}
									vellelorMappedL.Hue = vellelorMappedG.Hue;
								}
								else
								{
									vellelorMappedG.Hue = HueDifPlus + beta * ( newColor.Hue - HueDifPlus );
									if(beta>0.0)
									{
										alphabeta = Vellelor.Utilities.Geometry.Blend(beta,settings.Blending);
										vellelorMappedG.Hue = vellelorAdjusted.Hue*(beta-alphabeta)/beta + vellelorMappedG.Hue*alphabeta/beta;
									}
									vellelorMappedL.Hue = vellelorMappedG.Hue;
									// Without ConstHue, the hue shift is also scaled by alpha, so
									// nodes far from the old colour in saturation and lightness
									// keep more of their own hue.
									vellelorMappedG.Hue = vellelorAdjusted.Hue + alpha * ( vellelorMappedG.Hue - vellelorAdjusted.Hue );
									if(alpha>0.0)
									{
										alphabeta = Vellelor.Utilities.Geometry.Blend(alpha,settings.Blending);
										vellelorMappedG.Hue = vellelorAdjusted.Hue*(alpha-alphabeta)/alpha+vellelorMappedG.Hue*alphabeta/alpha;
									}
								}
							}
							else if((HueDifMinus>(oldColor.Hue) && vellelorAdjusted.Hue>=(oldColor.Hue) && vellelorAdjusted.Hue <=(HueDifMinus)) || (HueDifMinus < (oldColor.Hue) &&
								vellelorAdjusted.Hue<=(oldColor.Hue) && vellelorAdjusted.Hue>=(HueDifMinus)))
							{
								hueok = true;
								beta = (vellelorAdjusted.Hue-HueDifMinus)/(oldColor.Hue-HueDifMinus);
								vellelorMappedG.Lightness = vellelorAdjusted.Lightness + beta * ( vellelorMappedG.Lightness - vellelorAdjusted.Lightness );
								vellelorMappedG.Saturation = vellelorAdjusted.Saturation + beta * ( vellelorMappedG.Saturation - vellelorAdjusted.Saturation );
								if(alpha>0.0)
								{
									alphabeta = Vellelor.Utilities.Geometry.Blend(alpha,settings.Blending);
									vellelorMappedG.Lightness = vellelorAdjusted.Lightness*(alpha-alphabeta)/alpha+vellelorMappedG.Lightness*alphabeta/alpha;
									vellelorMappedG.Saturation = vellelorAdjusted.Saturation*(alpha-alphabeta)/alpha+vellelorMappedG.Saturation*alphabeta/alpha;
								}


								vellelorMappedL.Lightness = oldColor.Lightness + beta * ( newColor.Lightness - oldColor.Lightness );
								vellelorMappedL.Saturation = oldColor.Saturation + beta * ( newColor.Saturation - oldColor.Saturation );

								if(settings.ConstHue)
								{
									vellelorMappedG.Hue = HueDifMinus + beta * ( newColor.Hue - HueDifMinus );
									if(beta>0.0)
									{
										alphabeta = Vellelor.Utilities.Geometry.Blend(beta,settings.Blending);
										vellelorMappedG.Hue = vellelorAdjusted.Hue*(beta-alphabeta)/beta + vellelorMappedG.Hue*alphabeta/beta;
									}
									vellelorMappedL.Hue = vellelorMappedG.Hue;
								}
								else
								{
									vellelorMappedG.Hue = HueDifMinus + beta * ( newColor.Hue - HueDifMinus );
									if(beta>0.0)
									{
										alphabeta = Vellelor.Utilities.Geometry.Blend(beta,settings.Blending);
										vellelorMappedG.Hue = vellelorAdjusted.Hue*(beta-alphabeta)/beta + vellelorMappedG.Hue*alphabeta/beta;
									}
									vellelorMappedL.Hue = vellelorMappedG.Hue;
									vellelorMappedG.Hue = vellelorAdjusted.Hue + alpha * ( vellelorMappedG.Hue - vellelorAdjusted.Hue );
									if(alpha>0.0)
									{
										alphabeta = Vellelor.Utilities.Geometry.Blend(alpha,settings.Blending);
										vellelorMappedG.Hue = vellelorAdjusted.Hue*(alpha-alphabeta)/alpha+vellelorMappedG.Hue*alphabeta/alpha;
									}
								}
							}
							else
							{
								hueok = false;
								vellelorMappedG.Lightness = vellelorAdjusted.Lightness;
								vellelorMappedG.Saturation = vellelorAdjusted.Saturation;
								vellelorMappedG.Hue = vellelorAdjusted.Hue;
							}
							if(hueok)
							{
								if(Areatype == 1 || Areatype == 3)
								{

									// Distance in the plane with saturation halved, matching the
									// scale where saturation runs 0..1 while lightness spans 0..1.
									double Delta = Vellelor.Utilities.Geometry.Distance(oldColor.Saturation/2.0,oldColor.Lightness,vellelorAdjusted.Saturation/2.0,vellelorAdjusted.Lightness);
									double dSatEdge, dLightEdge, dHueEdge;
									if(Delta>0.0)
									{
										dSatEdge = (vellelorMappedG.Saturation-vellelorMappedL.Saturation)/Delta/2.0;
										dLightEdge = (vellelorMappedG.Lightness-vellelorMappedL.Lightness)/Delta;
										dHueEdge = vellelorMappedG.Saturation*(vellelorMappedG.Hue-vellelorMappedL.Hue)/Delta/60.0;
									}
									else
									{
										dSatEdge = 0.0;
										dLightEdge = 0.0;
										dHueEdge = 0.0;
									}
									// Limits how steeply the mapping may change between the edge
									// mapping and the node mapping; steeper changes are scaled
									// down to MaxEdgeCompression.
									if(Math.Abs(dSatEdge) > settings.MaxEdgeCompression/settings.Blending || Math.Abs(dLightEdge) > settings.MaxEdgeCompression/settings.Blending)
									{
										double LFIcang = settings.MaxEdgeCompression/Math.Max(Math.Abs(dSatEdge),Math.Abs(dLightEdge));
										vellelorMappedG.Saturation = Delta*LFIcang*dSatEdge+vellelorMappedL.Saturation;
										vellelorMappedG.Lightness = Delta*LFIcang*dLightEdge+vellelorMappedL.Lightness;
									}
									if(Math.Abs(dHueEdge) > settings.MaxEdgeCompression/settings.Blending)
									{
										double LFIcang = settings.MaxEdgeCompression/Math.Abs(dHueEdge);
										// Hue steps are weighted by saturation, so the limit is
										// divided back out here; this assumes
										// vellelorMappedG.Saturation is not zero.
										vellelorMappedG.Hue = 60.0*Delta*LFIcang*dHueEdge/vellelorMappedG.Saturation + vellelorMappedL.Hue;
									}
								}
								vellelorMappedG.Hue -= hueTurn;
								Color color = vellelorMappedG.ToColor();

								// The blended colour is pushed through the previous table, so this
								// replacement is composed on top of every earlier one instead of
								// overwriting them.
								color = InterpolateColor( tables[iteration-1], color );

								tables[iteration][i,j,k].Color = color;
								tables[iteration][i,j,k].Adjusted = true;
							}
							else
							{
								// Nodes outside the hue wedge copy the previous table unchanged,
								// which keeps earlier replacements intact and marks the node as
								// not adjusted for ModifyTable.
								tables[iteration][i,j,k].Color = tables[iteration-1][i,j,k].Color;
								tables[iteration][i,j,k].Adjusted = false;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets snaptable for specified tavle at iteration. The snaptable changes colors
		/// to one that specified which mean: replace node's color with specified
		/// if according node takes place. All other nodes will not be changed.
		/// </summary>
		/// <param name="tables">An array of TableInfo instance.</param>
		/// <param name="iteration">The iteration in tables array.</param>
		/// <param name="newColor">The newcolor.</param>
		private static void GetSnapTable( TableInfo[] tables, int iteration, Color newColor )
		{
			for( int i = 0; i < NumberOfNodes; i++ )
			{
				for ( int j = 0; j < NumberOfNodes; j++ )
				{					
					for( int k = 0; k < NumberOfNodes; k++ )
					{
						int nodeno = NumberOfNodes * NumberOfNodes * i + NumberOfNodes * j + k;
						// Starts each node from the previous table, so only this replacement's
						// nodes change.
						tables[iteration][i,j,k].Color = tables[iteration-1][i,j,k].Color;
						tables[iteration][i,j,k].Adjusted = false;
						for( int n = 0; n < tables[iteration].Nodes.Length; n++ )
						{
							if( nodeno == tables[iteration].Nodes[n] )
							{
								tables[iteration][i,j,k].Color = newColor;
								tables[iteration][i,j,k].Adjusted = true; 
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Modifies the table betwean the specified table and iteration for 
		/// the specified array of replacement colors.
		/// </summary>
		/// <param name="tables">An array of TableInfo instances.</param>
		/// <param name="iteration">The iteration inside tables array.</param>
		/// <param name="replacements">An array of Replacement instances.</param>
		private static void ModifyTable( TableInfo[] tables, int iteration, Replacement[] replacements )
		{
			// singles[m-1] holds the RGB distance from this node to the source colour of
			// replacement m, or 0 when the node belongs to that replacement's tetrahedron.
			double[] singles = new double[iteration];
			for( int i = 0; i < NumberOfNodes; i++ )
			{
				int red = Vellelor.Utilities.Geometry.Clip( NumberOfCubes * i );
				
				for ( int j = 0; j < NumberOfNodes; j++ )
				{
					int green = Vellelor.Utilities.Geometry.Clip( NumberOfCubes * j );
					
					for( int k = 0; k < NumberOfNodes; k++ )
					{
						int blue = Vellelor.Utilities.Geometry.Clip( NumberOfCubes * k );
						int nodeno = NumberOfNodes * NumberOfNodes * i + NumberOfNodes * j + k;
						bool adjacent = false;

						int n;
						for( n = 1; n < iteration; n++ )
						{
							if( tables[n][i,j,k].Adjusted )
								adjacent = true;
						}

						bool nodeadjusted;
						if( tables[iteration][i,j,k].Adjusted )
							nodeadjusted = true;
						else
							nodeadjusted = false;

						// Only nodes touched by both an earlier replacement and this one are
						// reblended; all other nodes keep this table's value.
						if( adjacent )
						{
							if( nodeadjusted )
							{
								for( int m = 1; m <= iteration; m++ )
								{
									Color color = replacements[m-1].SourceColor;
									singles[m-1] = Vellelor.Utilities.Geometry.Distance( red, green, blue, color.R, color.G, color.B );
									for( n = 0; n < tables[m].Nodes.Length; n++ )
									{
										if( nodeno == tables[m].Nodes[n] )
											singles[m-1] = 0;
									}
								}
							
								double sum = 0.0;
								for( n = 1; n < iteration; n++ )
								{
									if( tables[n][i,j,k].Adjusted )
									{
										if (singles[n-1] == 0) 
										{
											// A node owned by an earlier replacement gives sum 0,
											// so XX is 0 and YY is 1 and this table's value is
											// kept.
											sum = 0.0; 
											break;
										}
										sum = sum + (1.0/singles[n-1]);
									}
								}

								// sum becomes the harmonic combination of the earlier distances,
								// so many nearby earlier replacements pull harder.
								if( sum > 0.0 ) sum = (1.0 / sum);
								double totaldis = singles[iteration-1];
								double total = sum + totaldis;

								if( total > 0 )
								{
									// Inverse-distance weights: XX favours the previous table when
									// this source is far, YY this table when earlier sources are
									// far; XX + YY = 1.
									double XX = ( total - sum ) / total;
									double YY = ( total - totaldis ) / total;

									Vellelor.Utilities.HlsColor hls = Vellelor.Utilities.HlsColor.FromColor( tables[iteration-1][i,j,k].Color );
									Vellelor.Utilities.HlsColor hlr = Vellelor.Utilities.HlsColor.FromColor( tables[iteration][i,j,k].Color );
									hlr.Lightness = XX * hls.Lightness + YY * hlr.Lightness;
									hlr.Saturation = XX * hls.Saturation + YY * hlr.Saturation;
									// Hue is averaged the short way round, so a pair across 0/360
									// such as 350 and 10 blends through 0.
									double hueShift = hls.Hue - hlr.Hue;
									if( hueShift > 180 ) hueShift -= 360;
									if( hueShift < -180 ) hueShift += 360;
									hlr.Hue = hlr.Hue + XX * hueShift;
									tables[iteration][i,j,k].Color = hlr.ToColor();
								}
								else
									throw new ApplicationException( "Total distance is zero" );
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Rates how much the shift from identity at node (i,j,k) peaks compared with its
		/// neighbours along each axis; it counts only where the node is a local maximum or minimum.
		/// </summary>
		private static int CurvatureRGB( TableInfo[] tables, int iteration, int i, int j, int k )
		{
			int node001, node100, node010;
			int ir001, ir010, ir100, ir_100, ir0_10, ir00_1;
			int rr001, rr010, rr100;

			// Neighbour indices are clamped to 0..16, so at the edges the node is compared with
			// itself.
			int a = i-1;
			if ( a < 0 ) 
				a=0;
			int b = i+1;
			if ( b > NumberOfCubes ) 
				b = NumberOfCubes;
			int c = j-1;
			if ( c < 0 ) 
				c = 0;
			int d = j+1;
			if ( d > NumberOfCubes ) 
				d = NumberOfCubes;
			int e = k-1;
			if ( e < 0 ) 
				e = 0;
			int f = k+1;
			if ( f > NumberOfCubes ) 
				f = NumberOfCubes;

			rr001 = 8 * ( tables[iteration][i,j,k].Color.R - tables[Linear][i,j,k].Color.R );
			rr010 = 8 * ( tables[iteration][i,j,k].Color.G - tables[Linear][i,j,k].Color.G );
			rr100 = 8 * ( tables[iteration][i,j,k].Color.B - tables[Linear][i,j,k].Color.B );
			ir100 = 4 * ( tables[iteration][b,j,k].Color.R - tables[Linear][b,j,k].Color.R );
			ir010 = 4 * ( tables[iteration][i,d,k].Color.G - tables[Linear][i,d,k].Color.G );
			ir001 = 4 * ( tables[iteration][i,j,f].Color.B - tables[Linear][i,j,f].Color.B );
			ir_100 = 4 * ( tables[iteration][a,j,k].Color.R - tables[Linear][a,j,k].Color.R );
			ir0_10 = 4 * ( tables[iteration][i,c,k].Color.G - tables[Linear][i,c,k].Color.G );
			ir00_1 = 4 * ( tables[iteration][i,j,e].Color.B - tables[Linear][i,j,e].Color.B );
			node001 = 0;
			if ( rr001 < 0 && rr001 - ir100 <= 0 && rr001 - ir_100 <= 0 )
				node001 = node001 + ( ir100 - rr001 ) + ( ir_100 - rr001 );
			if ( rr001 > 0 && rr001 - ir100 >= 0 && rr001 - ir_100 >= 0 )
				node001 = node001 + ( rr001 - ir100 ) + ( rr001 - ir_100 );
			node010 = 0;
			if ( rr010 < 0 && rr010 - ir010 <= 0 && rr010 - ir0_10 <= 0 )
				node010 = node010 + ( ir010 - rr010 ) + ( ir0_10 - rr010 );
			if ( rr010 > 0 && rr010 - ir010 >= 0 && rr010 - ir0_10 >= 0 )
				node010 = node010 + ( rr010 - ir010 ) + ( rr010 - ir0_10 );
			node100 = 0;
			if ( rr100 < 0 && rr100 - ir001 <= 0 && rr100 - ir00_1 <= 0 )
				node100 = node100 + ( ir001 - rr100 ) + ( ir00_1 - rr100 );
			if ( rr100 > 0 && rr100 - ir001 >= 0 && rr100 - ir00_1 >= 0 )
				node100 = node100 + ( rr100 - ir001 ) + ( rr100 - ir00_1 );
			return node001 + node010 + node100;
		}
		private static double SubtractHue( double H1, double H2 )
		{
			double dA = H1 - H2;
			// Every value below 180 gets 360 added, so the result is H1-H2 moved into -180..180
			// only when the input lies in -540..540.
			if ( dA < 180.0 ) dA += 360.0;
			if ( dA > 180.0 ) dA -= 360.0;
			return dA;
		}
		private static void FindMod( TableInfo[] tables, int iteration )
		{
			double[] hue = new double[iteration];
			double[] sat = new double[iteration];
			double[] light = new double[iteration];
			double[] dhue = new double[iteration];
			double[] dsat = new double[iteration];
			double[] dlight = new double[iteration];
			int[] rr = new int[iteration];
			int[] rg = new int[iteration];
			int[] rb = new int[iteration];
			int[] ir_F_100 = new int[iteration + 1];
			int[] ir_F_010 = new int[iteration + 1];
			int[] ir_F_001 = new int[iteration + 1];
			double[] Norm = new double[iteration + 1];
			for ( int space = 1; space <= iteration; space++ )
			{
				int bestCurve = 0;
				for ( int i = 0; i < NumberOfNodes; i++ )
				{
					int r = Vellelor.Utilities.Geometry.Clip( NumberOfCubes * i );
					for ( int j = 0; j < NumberOfNodes; j++ )
					{
						int g = Vellelor.Utilities.Geometry.Clip( NumberOfCubes * j );
						for ( int k = 0; k < NumberOfNodes; k++ )
						{

							int b = Vellelor.Utilities.Geometry.Clip( NumberOfCubes * k );
							int Node = NumberOfNodes * NumberOfNodes * i + NumberOfNodes * j + k;
							Color cMEU = tables[iteration][i,j,k].Color;
							int n = cMEU.R - r;
							int o = cMEU.G - g;
							int p = cMEU.B - b;

							Vellelor.Utilities.HlsColor mod = Vellelor.Utilities.HlsColor.FromRgb( r, g, b );
							Vellelor.Utilities.HlsColor meu = Vellelor.Utilities.HlsColor.FromColor( cMEU );
							double L = meu.Lightness - mod.Lightness;
							double S = meu.Saturation - mod.Saturation;
							double H = meu.Hue - mod.Hue;
							if ( H < 180 ) H += 360;
							if ( H > 180 ) H -= 360;
							
							// Saturation is halved before squaring, the same scale used in
							// GetBlendTable.
							double Dist = L * L + S * S / 2.0 / 2.0;
							int tCurve = CurvatureRGB( tables, iteration, i, j, k );
							if ( tCurve > bestCurve )
							{
								bool redo = false;
								for( int x = 1; x <= space; x++ )
								{
									for( int y = 0; y < tables[x].FmNodes.Count; y++ ) {
										if( tables[x].FmNodes[y] == Node )
											redo = true;
									}
									// A candidate is skipped when it is close to an already chosen
									// node in lightness, saturation or hue, when its RGB shift is
									// close to one, or when the shift points the same way (cosine
									// at least 0.9).
									if( Math.Abs(mod.Lightness-light[x-1]) <= 0.1 && Math.Abs(mod.Saturation-sat[x-1]) <= .1 && Math.Abs(SubtractHue(mod.Hue, hue[x-1])) <= 15.0 )
										redo = true;
									if( Math.Abs(n-ir_F_100[x-1]) <= 8 && Math.Abs(o-ir_F_010[x-1]) <=8 && Math.Abs(p-ir_F_001[x-1]) <=8 )
										redo = true;
									double ang = n*ir_F_100[x-1] + o*ir_F_010[x-1] + p*ir_F_001[x-1];
									ang /= (Vellelor.Utilities.Geometry.Length(n,o,p));
									ang /= (Vellelor.Utilities.Geometry.Length(ir_F_100[x-1],ir_F_010[x-1],ir_F_001[x-1]));
									if(ang >= 0.9)
										redo = true;
								}
								if(!redo)
								{
									bestCurve = tCurve;
									tables[space].FmNodes.Clear();
									tables[space].FmNodes.Insert(0, Node);
									rr[space - 1] = r;
									rg[space - 1] = g;
									rb[space - 1] = b;
									ir_F_100[space - 1] = n;
									ir_F_010[space - 1] = o;
									ir_F_001[space - 1] = p;
									light[space - 1] = mod.Lightness;
									sat[space - 1] = mod.Saturation;
									hue[space - 1] = mod.Hue;
									dlight[space - 1] = L;
									dsat[space - 1] = S;
									dhue[space - 1] = H;
									Norm[space - 1] = Dist;
								}
							}
						}
					}
				}
				// These three lines invert the node numbering used above for Node.
				int mr = tables[space].FmNodes[0] / ( NumberOfNodes * NumberOfNodes );
				int mg = ( tables[space].FmNodes[0] / NumberOfNodes ) % NumberOfNodes;
				int mb = tables[space].FmNodes[0] % NumberOfNodes;
				for( int i = 0; i < NumberOfNodes; i++ )
				{
					for( int j = 0; j < NumberOfNodes; j++ )
					{
						for( int k = 0; k < NumberOfNodes; k++ )
						{
							int checknode = NumberOfNodes * NumberOfNodes * i + NumberOfNodes * j + k;
							// Then collects every other node whose colour equals the chosen node's
							// colour.
							if( checknode != tables[space].FmNodes[0] )
							{
								if( tables[space][i,j,k].Color.Equals( tables[space][mr,mg,mb].Color ) )
									tables[space].FmNodes.Add( checknode ); 
							}
						}
					}
				}
			}
		}
	}
}
