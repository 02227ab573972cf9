/*
 * Serializes page-setup and drawing commands into the binary PCL XL stream format and, in debug
 * builds, checks each command's attributes against a table of known operators. Writer is the entry
 * point: each of its methods turns its inputs into Argument objects through the Create* factories
 * and hands them to Write, which emits every attribute first, then the operator byte, then any
 * embedded data block. Each attribute writes a type tag and its values, then an attribute tag and
 * its id. All primitive output passes through a writer table keyed by type name and ends in
 * WriteBytes, which traces every byte as hex when PclDiagnoctics is on. Validate reads the static
 * commandValidators table and sets per-attribute IsSet flags on it, which persist between calls
 * and are reset at the start of each one.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Diagnostics;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Vellelor.Properties;
using Vellelor.Utilities;

namespace Vellelor.Printing
{
    /// <summary>
    /// Everything is static or nested. The static dictionaries (the writer callbacks, the per-class
    /// type tags and the command validators) are built by type initializers on first use and only
    /// read afterwards, except for the IsSet flags inside commandValidators, which Validate changes
    /// on every call.
    /// </summary>
    public static class Pcl
    {
        /// <summary>
        /// Compiled only into DEBUG builds: elsewhere the compiler removes calls to Validate
        /// together with the evaluation of their arguments. Looks up the operator byte in
        /// commandValidators, checks each argument against that command's attribute table, then
        /// confirms that every required attribute appeared. When PclDiagnoctics is set it traces
        /// one line per command: the name, then the attributes in parentheses.
        /// </summary>
        [Conditional("DEBUG")]
        public static void Validate(byte command, params Argument[] args)
        {
            if (commandValidators.ContainsKey(command))
            {
                Trace.WriteIf(Settings.Default.PclDiagnoctics, String.Format("\n{0}", commandValidators[command].Name));
                if (commandValidators[command].Arguments != null)
                {
	                // The IsSet flags live in the shared table and survive from one call to the
	                // next, so they are cleared before this command's arguments are marked.
	                // Without the reset, a second Validate of the same command would report each
	                // attribute as already set.
	                commandValidators[command].Arguments.Reset();
	                Trace.WriteIf(Settings.Default.PclDiagnoctics, " ("); 
	                
	                // Errors from CheckArgument are rethrown below as a plain Exception whose
	                // message adds the command name, so the caller learns which operator the bad
	                // attribute belonged to.
	                try
	                {
	                    foreach (Argument arg in args)
	                    {
	                        CheckArgument(arg, commandValidators[command].Arguments);
	                        Trace.WriteIf(Settings.Default.PclDiagnoctics, " ");
	                    }
	                }
	                catch (PclException pclex)
	                {
	                    // The caught PclException is not passed on as InnerException; only its
	                    // message text carries over into the new exception.
	                    throw new Exception(String.Format("{0} for command \"{1}\"", pclex.Message, commandValidators[command].Name));
	                }
	                Trace.WriteIf(Settings.Default.PclDiagnoctics, ")");
                }
                else if (args != null && args.Length != 0)
                {
                    // Commands registered with the one-argument CommandInfo constructor, such as
                    // EndSession, have a null table and accept no arguments. A null or empty args
                    // array is fine for them, but anything else is rejected here.
                    throw new PclException("Command \"{0}\" without arguments receive arguments", commandValidators[command].Name);
                }
                Trace.WriteIf(Settings.Default.PclDiagnoctics, "\n");
                // Runs after every argument has been marked, so it can report a required attribute
                // that never appeared, for example BeginSession called without UnitsPerMeasure.
                // For commands without a table it does nothing.
                commandValidators[command].Check();
            }
            else
            {
                // The byte is formatted in hex without a prefix, so an unregistered operator 0x9B
                // appears as "Unknown command: 9B".
                throw new PclException("Unknown command: {0:X}", command);
            }
        }

        // Utility functions

        #region Utility functions

        private static void CheckArgument(Argument arg, ArgumentsCollection args)
        {
            // Embedded data blocks carry no attribute id and are listed in no table, so they pass
            // with no check and no trace output.
            if (!arg.IsEmbeded)
            {
                // Every attribute built by the Create* factories has a Byte id. An argument that
                // is not a BaseArgument<byte> therefore cannot be matched against the table and is
                // rejected.
                BaseArgument<byte> attr = arg as BaseArgument<byte>;

                if (attr == null)
                {
                    throw new PclException("Invalid attribute");
                }
                // Rejects any attribute the command does not list. A table with no entries rejects
                // every attribute. The id is printed in hex, for example 0x28 for Orientation
                // (40).
                if (args == null || args.Count == 0 || !args.ContainsKey(attr.Id))
                {
                    throw new PclException("Invalid attribute: 0x{0:X}", attr.Id);
                }
                Trace.WriteIf(Settings.Default.PclDiagnoctics, String.Format("{0}=\"{1}\"", args[attr.Id].Name, attr));
                // A second attribute with the same id in one command is an error. The flag tested
                // here was cleared by Reset at the start of Validate.
                if (args[attr.Id].IsSet)
                {
                    throw new PclException("The attribute \"{0}\" already set", args[attr.Id].Name);
                }
                // Only one-byte enumerated values are checked against allowed values. Pairs,
                // boxes, arrays, text, and scalars of other types pass on their id alone.
                ValueArgument<byte, byte> value = attr as ValueArgument<byte, byte>;
                
                // The ArgumentInfo constructor sorted Values, which BinarySearch needs, and an
                // empty list means any value is allowed. Example: SetClipMode lists eEvenOdd (1)
                // and eNonZeroWinding (0), stored as {0, 1}. A value of 1 is found; a value of 2
                // gives a negative index and throws.
                if (value != null && args[attr.Id].Values.Length != 0 && Array.BinarySearch(args[attr.Id].Values, value.Value) < 0)
                {
                    throw new PclException("The attribute \"{0}\" can not take the \"{1}\" value", args[attr.Id].Name, value.Value);
                }
                // CommandInfo.Check reads this flag once all arguments are processed, to confirm
                // that required attributes were supplied.
                args[attr.Id].IsSet = true;
            }
        }

        #region Entities

        /// <summary>
        /// Each public enum here is a byte enum whose members take their values from
        /// AttributeNames. Casting a member to Byte therefore yields the exact code Writer emits;
        /// for example, (Byte)TxMode.Transparent is 1.
        /// </summary>
        public enum TxMode : byte { Opaque = AttributeNames.eOpaque, Transparent = AttributeNames.eTransparent }
        public enum ClipMode : byte { NonZeroWinding = AttributeNames.eNonZeroWinding, EvenOdd = AttributeNames.eEvenOdd } 
        public enum ColorTreatment : byte { NoTreatment = AttributeNames.eNoTreatment, 
			ScreenMatch = AttributeNames.eScreenMatch, Vivid = AttributeNames.eVivid, Photo = 8, AdobeRGB = AttributeNames.eAdobeRGB }
        /// <summary>
        /// Sent by Writer.BeginPage as a one-byte MediaSource value. The named alternative, a
        /// string, is set through BeginPageParameters.MediaSourceName instead.
        /// </summary>
        public enum MediaSource : byte { Default = AttributeNames.eDefaultSource, AutoSelect = AttributeNames.eAutoSelect, ManualFeed = AttributeNames.eManualFeed, 
			MultiPurposeTray = AttributeNames.eMultiPurposeTray, UpperCassette = AttributeNames.eUpperCassette,  
			LowerCassette = AttributeNames.eLowerCassette, EnvelopeTray = AttributeNames.eEnvelopeTray, ThirdCassette = AttributeNames.eThirdCassette }
        public enum MediaDestination : byte { Default = AttributeNames.eDefaultBin, FaceDownBin = AttributeNames.eFaceDownBin, 
			FaceUpBin = AttributeNames.eFaceUpBin, JobOffsetBin = AttributeNames.eJobOffsetBin }
        public enum Orientation : byte { Portrait = AttributeNames.ePortraitOrientation, Landscape = AttributeNames.eLandscapeOrientation, 
			ReversePortrait = AttributeNames.eReversePortrait, ReverseLandscape = AttributeNames.eReverseLandscape, Default = AttributeNames.eDefault }
        /// <summary>
        /// Each member is a code from AttributeNames; codes from different enums overlap, so a
        /// value only has meaning next to the attribute id it is sent with.
        /// </summary>
        public enum MediaSize : byte { LetterPaper = AttributeNames.eLetterPaper, LegalPaper = AttributeNames.eLegalPaper, A4Paper = AttributeNames.eA4Paper, 
			ExecutivePaper = AttributeNames.eExecPaper, LedgerPaper = AttributeNames.eLedgerPaper, A3Paper = AttributeNames.eA3Paper, COM10Envelope = AttributeNames.eCOM10Envelope, 
			MonarchEnvelope = AttributeNames.eMonarchEnvelope, C5Envelope = AttributeNames.eC5Envelope, DLEnvelope = AttributeNames.eDLEnvelope, JB4Paper = AttributeNames.eJB4Paper, 
			JB5Paper = AttributeNames.eJB5Paper, B5Envelope = AttributeNames.eB5Envelope, B5Paper = AttributeNames.eB5Paper, JPostcard = AttributeNames.eJPostcard, 
			JDoublePostcard = AttributeNames.eJDoublePostcard, A5Paper = AttributeNames.eA5Paper, A6Paper = AttributeNames.eA6Paper, JB6Paper = AttributeNames.eJB6Paper, 
			JIS8KPaper = AttributeNames.eJIS8KPaper, JIS16KPaper = AttributeNames.eJIS16KPaper, JISExecPaper = AttributeNames.eJISExecPaper, 
			/// <summary>
			/// Default is 96 (eDefaultMediaSize), well apart from the named sizes, which run from 0
			/// to 21.
			/// </summary>
			Default = AttributeNames.eDefaultMediaSize /* 0x60 */}
        /// <summary>
        /// Has a single member. Setting it on BeginPageParameters selects simplex and removes any
        /// duplex settings.
        /// </summary>
        public enum SimplexPageMode : byte { SimplexFrontSide = AttributeNames.eSimplexFrontSide }
        public enum DuplexPageMode : byte { DuplexHorizontalBinding = AttributeNames.eDuplexHorizontalBinding, 
			DuplexVerticalBinding = AttributeNames.eDuplexVerticalBinding }
        public enum DuplexPageSide : byte { FrontMediaSide = AttributeNames.eFrontMediaSide, BackMediaSide = AttributeNames.eBackMediaSide }
        /// <summary>
        /// Used for the session measure in BeginSession and for the units of a custom page size.
        /// </summary>
        public enum Units : byte { Inch = AttributeNames.eInch, Millimeter = AttributeNames.eMillimeter, TenthsOfAMillimeter = AttributeNames.eTenthsOfAMillimeter }
        /// <summary>
        /// Sent as a one-byte value by Writer.SetColorSpace.
        /// </summary>
        public enum ColorSpace : byte { BiLevel = AttributeNames.eBiLevel, Gray = AttributeNames.eGray, RGB = AttributeNames.eRGB, SRGB = AttributeNames.eSRGB,
            GraySub = AttributeNames.eGraySub }

        #endregion

        #region Argument classes

        /// <summary>
        /// Base of every value that Writer.Write can emit. IsEmbeded separates attributes, which
        /// are written before the operator byte, from data blocks, which are written after it. The
        /// static Write helpers give subclasses one way to serialize any registered primitive type.
        /// </summary>
        public abstract class Argument
        {
            protected Argument() { }

            public abstract void Write(BinaryWriter writer);
            /// <summary>
            /// Writer.Write reads this twice per argument, once per pass, so each subclass returns
            /// a constant answer.
            /// </summary>
            public abstract bool IsEmbeded { get; }

            /// <summary>
            /// Maps a type's short Name, such as "Int16" or "Byte[]", to the Pcl method that writes
            /// it. Keys are names rather than Type objects, so any two types sharing a Name would
            /// share an entry.
            /// </summary>
            static Dictionary<String, WriteDelegate> valueWriters = RegisterCallbacks();

            /// <summary>
            /// Writes one scalar by looking up its type name. The target is called through its
            /// MethodInfo with a null instance, which works because every registered writer is
            /// static; any exception it throws reaches the caller wrapped in a
            /// TargetInvocationException. A type with no entry, such as SByte or Char, writes
            /// nothing and raises no error.
            /// </summary>
            protected static void Write<T>(BinaryWriter writer, T value)
            {
                String typeName = typeof(T).Name;

                if (valueWriters.ContainsKey(typeName))
                {
                    valueWriters[typeName].Method.Invoke(null, new Object[] { writer, value });
                }
            }

            /// <summary>
            /// Writes a whole array in one call when the array type itself is registered, which of
            /// the registered keys holds only for Byte[]. Otherwise it writes element by element
            /// through the scalar overload. Example: an Int16[] of 4 values becomes four WriteInt16
            /// calls producing 8 bytes.
            /// </summary>
            protected static void Write<T>(BinaryWriter writer, T[] values)
            {
                String typeName = typeof(T[]).Name;

                if (valueWriters.ContainsKey(typeName))
                {
                    valueWriters[typeName](writer, values);
                }
                else
                {
                    foreach (T value in values)
                    {
                        Write<T>(writer, value);
                    }
                }
            }

            /// <summary>
            /// Builds the writer table once, for the type initializer. Every value is a
            /// WriteDelegate taking (BinaryWriter, Object). That is why the Byte[] entry binds to
            /// WriteBytes(BinaryWriter, Object) rather than the Byte[] overload: only that
            /// overload's parameter list fits the delegate.
            /// </summary>
            private static Dictionary<String, WriteDelegate> RegisterCallbacks()
            {
                Dictionary<String, WriteDelegate> callbacks = new Dictionary<String, WriteDelegate>();

                callbacks[typeof(Byte).Name] = new WriteDelegate(Pcl.WriteByte);
                callbacks[typeof(Int16).Name] = new WriteDelegate(Pcl.WriteInt16);
                callbacks[typeof(UInt16).Name] = new WriteDelegate(Pcl.WriteUInt16);
                callbacks[typeof(Int32).Name] = new WriteDelegate(Pcl.WriteInt32);
                callbacks[typeof(UInt32).Name] = new WriteDelegate(Pcl.WriteUInt32);
                callbacks[typeof(Single).Name] = new WriteDelegate(Pcl.WriteSingle);
                callbacks[typeof(String).Name] = new WriteDelegate(Pcl.WriteString);
                callbacks[typeof(Byte[]).Name] = new WriteDelegate(Pcl.WriteBytes);

                return callbacks;
            }

            private delegate void WriteDelegate(BinaryWriter writer, object obj);
        }

        private abstract class BaseArgument<I> : Argument
        {
            /// <summary>
            /// Only Byte and UInt16 ids have a tag here. For any other I, Write throws
            /// KeyNotFoundException at the lookup.
            /// </summary>
            static Dictionary<String, Byte> types = RegisterTypes();
            private I id;

            public BaseArgument(I id)
            {
                this.id = id;
            }

            public I Id { get { return id; } }
            public override bool IsEmbeded { get { return false; } }

            /// <summary>
            /// Example: CreateValue&lt;Byte&gt;(Attributes.Orientation, 1) writes 192 1 248 40.
            /// These are the ubyte type tag, the Landscape value, the ubyte attribute tag and the
            /// Orientation id.
            /// </summary>
            public sealed override void Write(BinaryWriter writer)
            {
                WriteValues(writer);
                Write<Byte>(writer, types[typeof(I).Name]);
                Write<I>(writer, id);
            }
            public abstract void WriteValues(BinaryWriter writer);

            /// <summary>
            /// Empty by default. The subclasses here override it so the Validate trace can show
            /// their values.
            /// </summary>
            public override String ToString()
            {
                return String.Empty;
            }

            /// <summary>
            /// Builds the id-type table once per closed generic type, because each
            /// BaseArgument&lt;I&gt; gets its own static field.
            /// </summary>
            private static Dictionary<String, Byte> RegisterTypes()
            {
                Dictionary<String, Byte> types = new Dictionary<string, byte>();

                types[typeof(Byte).Name] = AttributeTags.ubyte;
                types[typeof(UInt16).Name] = AttributeTags.uint16;

                return types;
            }
        }

        /// <summary>
        /// Sends a string as an unsigned byte array: type tag 200, length tag 193, a UInt16 count,
        /// then the bytes from Tools.StringToBytes. The count written is the string's character
        /// count. For example, "Hi" writes 200 193, then the count 2, then its bytes.
        /// </summary>
        private class TextArgument<I> : BaseArgument<I>
        {
            private String value;
            public TextArgument(I id, String value)
                : base(id)
            {
                this.value = value;
            }
            /// <summary>
            /// Lets a subclass start with an empty value and fill it in later through SetValue, as
            /// FontNameArgument does.
            /// </summary>
            protected TextArgument(I id) : this(id, String.Empty) { }

            protected void SetValue(String s)
            {
                value = s;
            }

            public String Value { get { return value; } }

            public override void WriteValues(BinaryWriter writer)
            {
                Write<Byte>(writer, TypeTags.ubyte_array);
                Write<Byte>(writer, TypeTags.uint16);
                // A null string still writes the type and length tags, followed by a count of 0
                // and no data bytes.
                if (value != null)
                {
                    Write<UInt16>(writer, (UInt16)value.Length);
                    Write<String>(writer, value);
                }
                else
                {
                    Write<UInt16>(writer, 0);
                }
            }

            public override String ToString()
            {
                return value;
            }
        }

        /// <summary>
        /// Maps any requested font name onto one entry of a fixed printer font list and sends that
        /// entry, trailing spaces included. A name that matches nothing becomes the Arial entry.
        /// </summary>
        private class FontNameArgument<I> : TextArgument<I>
        {
            /// <summary>
            /// Position in PrinterFonts of the fallback entry "Arial"; it has to point at a valid
            /// entry if the list is edited.
            /// </summary>
            static readonly int DefaultFontIndex = 2;
            /// <summary>
            /// The entries carry trailing spaces. The padding is sent as part of the name, while
            /// matching uses the trimmed form. List order settles ties: the first entry whose
            /// trimmed name appears in the requested name wins.
            /// </summary>
            static readonly String[] PrinterFonts = new String[]
            {
                "Albertus        ",
                "Antique Olive   ",
                "Arial           ",
                "CG Omega        ",
                "CG Times        ",
                "Clarendon       ",
                "Coronet         ",
                "Courier         ",
				"Garamond Antiqua",
                "Letter Gothic   ",
                "Marigold        ",
                "Symbol          ",
                "Times New       ",
                "Univers         ",
                "Wingdings       "
            };

            public FontNameArgument(I id, String name)
                : base(id)
            {
                String  fontName = PrinterFonts[DefaultFontIndex];

                // Matching is a case-sensitive substring test. "Times New Roman" maps to the
                // "Times New" entry and "Courier New" to "Courier", while "courier" in lower case
                // matches nothing and falls back to Arial. A null name throws
                // NullReferenceException.
                foreach (String knownFontName in PrinterFonts)
                {
                    if (name.Contains(knownFontName.Trim()))
                    {
                        fontName = knownFontName;
                        break;
                    }
                }
                // Stores the padded entry, not the requested name, so WriteValues always sends one
                // of the listed strings.
                SetValue(fontName);
            }
        }

        /// <summary>
        /// Writes the array type tag for T, the uint16 length tag 193, a UInt16 element count, then
        /// each element through Argument.Write. T must be Byte, UInt16, UInt32, Int16, Int32 or
        /// Single, or WriteValues throws KeyNotFoundException.
        /// </summary>
        private class ArrayArgument<I, T> : BaseArgument<I>
        {
            /// <summary>
            /// Array type tags per element type, built separately for each closed generic type.
            /// </summary>
            static Dictionary<String, Byte> types = RegisterTypes();

            private T[] values;

            public ArrayArgument(I id, T[] values) : base(id)
            {
                this.values = values;
            }

            public T[] Values { get { return values; } }

            public override void WriteValues(BinaryWriter writer)
            {
                Write<Byte>(writer, types[typeof(T).Name]);
                Write<Byte>(writer, TypeTags.uint16);

                // A null array still writes both tags, followed by a count of 0.
                if (values != null)
                {
                    Write<UInt16>(writer, (UInt16)values.Length);
                    foreach (T value in values)
                    {
                        Write<T>(writer, value);
                    }
                }
                else
                {
                    Write<UInt16>(writer, 0);
                }
            }

            public override string ToString()
            {
                StringBuilder builder = new StringBuilder();

                if (values != null)
                {
                    // Joins the elements with ", " and leaves no trailing separator, so {1, 2, 3}
                    // gives "1, 2, 3".
                    for (int i = 0; i < values.Length - 1; ++i)
                    {
                        builder.AppendFormat("{0}, ", values[i]);
                    }
                    builder.AppendFormat("{0}", values[values.Length - 1]);
                }
                return builder.ToString();
            }

            private static Dictionary<String, Byte> RegisterTypes()
            {
                Dictionary<String, Byte> types = new Dictionary<string, byte>();
                types[typeof(Byte).Name] = TypeTags.ubyte_array;
                types[typeof(UInt16).Name] = TypeTags.uint16_array;
                types[typeof(UInt32).Name] = TypeTags.uint32_array;
                types[typeof(Int16).Name] = TypeTags.sint16_array;
                types[typeof(Int32).Name] = TypeTags.sint32_array;
                types[typeof(Single).Name] = TypeTags.real32_array;
                return types;
            }
        }

        /// <summary>
        /// A data block written after the operator byte rather than as an attribute. It carries no
        /// id and no type tag, only a length prefix and the raw bytes.
        /// </summary>
        private class EmbedData<T> : Argument
        {
            private T[] data;

            public EmbedData(T[] data)
            {
                this.data = data;
            }

            public override bool IsEmbeded { get { return true; } }

            public override void Write(BinaryWriter writer)
            {
                // The elements are serialized into a memory buffer first, so the total byte length
                // is known before anything reaches the real writer.
                MemoryStream stream = new MemoryStream();
                BinaryWriter memoryWriter = new BinaryWriter(stream);

                foreach (T value in data)
                {
                    Write<T>(memoryWriter, value);
                }
                // Lengths up to 255 use the short form, tag 251 and a single length byte; longer
                // blocks use tag 250 and a UInt32. Example: 3 points give 6 Int16 values, or 12
                // bytes, written as 251 12 and the 12 bytes. 200 points give 800 bytes, written as
                // 250, then 800 in four bytes.
                if (stream.Length > Byte.MaxValue)
                {
                    Write<Byte>(writer, EmbedDataTags.dataLength);
                    Write<UInt32>(writer, (UInt32)stream.Length);
                }
                else
                {
                    Write<Byte>(writer, EmbedDataTags.dataLengthByte);
                    Write<Byte>(writer, (Byte)stream.Length);
                }
                // Calling Write<Byte> with a Byte[] selects the array overload. Byte[] is
                // registered, so the buffer goes out in a single WriteBytes call.
                Write<Byte>(writer, stream.ToArray());
            }
        }

        /// <summary>
        /// A single scalar attribute: a scalar type tag from 192 to 197 chosen by T, followed by
        /// the value. T must be Byte, UInt16, UInt32, Int16, Int32 or Single; for any other type
        /// the tag lookup throws KeyNotFoundException.
        /// </summary>
        private class ValueArgument<I, T> : BaseArgument<I>
        {
            static Dictionary<String, Byte> types = RegisterTypes();

            private T val;
            public ValueArgument(I id, T val)
                : base(id)
            {
                this.val = val;
            }

            public T Value { get { return val; } }

            /// <summary>
            /// Example: CreateValue&lt;UInt16&gt;(Attributes.PageCopies, 2) writes 193, then 2 as
            /// two bytes, then 248 49.
            /// </summary>
            public override void WriteValues(BinaryWriter writer)
            {
                Write<Byte>(writer, types[typeof(T).Name]);
                Write<T>(writer, val);
            }

            public override string ToString()
            {
                return String.Format("{0}", val);
            }

            private static Dictionary<String, Byte> RegisterTypes()
            {
                Dictionary<String, Byte> types = new Dictionary<string, byte>();
                types[typeof(Byte).Name] = TypeTags.ubyte;
                types[typeof(UInt16).Name] = TypeTags.uint16;
                types[typeof(UInt32).Name] = TypeTags.uint32;
                types[typeof(Int16).Name] = TypeTags.sint16;
                types[typeof(Int32).Name] = TypeTags.sint32;
                types[typeof(Single).Name] = TypeTags.real32;
                return types;
            }
        }

        /// <summary>
        /// Four values in left, top, right, bottom order behind one box type tag from 224 to 229.
        /// </summary>
        private class ValueBoxArgument<I, T> : BaseArgument<I>
        {
            static Dictionary<String, Byte> types = RegisterTypes();

            #region Private members

            private T left;
            private T top;
            private T right;
            private T bottom;

            #endregion

            public ValueBoxArgument(I id, T left, T top, T right, T bottom) : base(id)
            {
                this.left = left;
                this.top = top;
                this.right = right;
                this.bottom = bottom;
            }
            /// <summary>
            /// Reads only the first four elements; a shorter array throws IndexOutOfRangeException.
            /// CreateBox rejects any length other than 4 before reaching this constructor.
            /// </summary>
            public ValueBoxArgument(I id, T[] box)
                : this(id, box[0], box[1], box[2], box[3])
            {
            }

            #region Public properties

            public T Left { get { return left; } }
            public T Top { get { return top; } }
            public T Right { get { return right; } }
            public T Bottom { get { return bottom; } }

            #endregion

            /// <summary>
            /// Example: a UInt16 box for the rectangle 10,20 to 110,70 writes 225, then 10, 20, 110
            /// and 70 as two bytes each.
            /// </summary>
            public override void WriteValues(BinaryWriter writer)
            {
                Write<Byte>(writer, types[typeof(T).Name]);
                Write<T>(writer, left);
                Write<T>(writer, top);
                Write<T>(writer, right);
                Write<T>(writer, bottom);
            }

            public override string ToString()
            {
                return String.Format("{0}, {1}, {2}, {3}", left, top, right, bottom);
            }

            private static Dictionary<String, Byte> RegisterTypes()
            {
                Dictionary<String, Byte> types = new Dictionary<string, byte>();
                types[typeof(Byte).Name] = TypeTags.ubyte_box;
                types[typeof(UInt16).Name] = TypeTags.uint16_box;
                types[typeof(UInt32).Name] = TypeTags.uint32_box;
                types[typeof(Int16).Name] = TypeTags.sint16_box;
                types[typeof(Int32).Name] = TypeTags.sint32_box;
                types[typeof(Single).Name] = TypeTags.real32_box;
                return types;
            }
        }

        /// <summary>
        /// Two values in x, y order behind one xy type tag from 208 to 213. Example:
        /// CreatePair&lt;UInt16&gt;(Attributes.UnitsPerMeasure, 600, 600) writes 209, then 600
        /// twice as two-byte values, then 248 137.
        /// </summary>
        private class ValuePairArgument<I, T> : BaseArgument<I>
        {
            static Dictionary<String, Byte> types = RegisterTypes();

            #region Private members

            private T x;
            private T y;

            #endregion

            public ValuePairArgument(I id, T x, T y)
                : base(id)
            {
                this.x = x;
                this.y = y;
            }
            /// <summary>
            /// Reads only the first two elements. CreatePair checks that the length is exactly 2
            /// before calling this.
            /// </summary>
            public ValuePairArgument(I id, T[] pair)
                : this(id, pair[0], pair[1])
            {
            }

            #region Public properties

            public T X { get { return x; } }
            public T Y { get { return y; } }

            #endregion

            public override void WriteValues(BinaryWriter writer)
            {
                Write<Byte>(writer, types[typeof(T).Name]);
                Write<T>(writer, x);
                Write<T>(writer, y);
            }

            public override string ToString()
            {
                return String.Format("{0}, {1}", x, y);
            }

            private static Dictionary<String, Byte> RegisterTypes()
            {
                Dictionary<String, Byte> types = new Dictionary<string, byte>();
                types[typeof(Byte).Name] = TypeTags.ubyte_xy;
                types[typeof(UInt16).Name] = TypeTags.uint16_xy;
                types[typeof(UInt32).Name] = TypeTags.uint32_xy;
                types[typeof(Int16).Name] = TypeTags.sint16_xy;
                types[typeof(Int32).Name] = TypeTags.sint32_xy;
                types[typeof(Single).Name] = TypeTags.real32_xy;
                return types;
            }
        }

        /// <summary>
        /// Sends a Color as a three-byte ubyte array in R, G, B order and drops the alpha channel.
        /// Example: pure red writes 200 193, a count of 3, then 255 0 0.
        /// </summary>
        private class ColorArgument<I> : ArrayArgument<I, Byte>
        {
            public ColorArgument(I id, Color color)
                : base(id, new Byte[] { color.R, color.G, color.B })
            {
            }
        }

        #endregion

        #region Command classes

        /// <summary>
        /// Carries validation errors. The message always starts with "PCL error: " followed by the
        /// formatted text.
        /// </summary>
        private class PclException : Exception
        {
            public PclException(String format, params Object[] args)
                : base("PCL error: " + String.Format(format, args))
            {
            }
        }

        /// <summary>
        /// Describes one attribute a command accepts: its trace name, whether Check requires it,
        /// its allowed byte values, and the IsSet flag that Validate uses during a single call.
        /// </summary>
        private class ArgumentInfo
        {
            private String name;
            private Boolean isOptional;
            private Boolean isSet;
            private Byte[] values;

            /// <summary>
            /// An optional attribute with no value restriction.
            /// </summary>
            public ArgumentInfo(String name)
                : this(name, true, new Byte[0])
            {
            }
            /// <summary>
            /// An empty values array means any value is allowed. With params, an omitted list
            /// arrives as an empty array, not null.
            /// </summary>
            public ArgumentInfo(String name, Boolean isOptional, params Byte[] values)
            {
                this.name = name;
                this.isOptional = isOptional;
                this.values = values;
                this.isSet = false;
                // Sorts the caller's array in place so that CheckArgument can use
                // Array.BinarySearch. The order in which allowed values are listed therefore does
                // not matter.
                Array.Sort(values);
            }
            
            public String Name { get { return name; } }
            public Boolean IsSet { get { return isSet; } set { isSet = value; } }
            public Boolean IsOptional { get { return isOptional; } }
            public Byte[] Values { get { return values; } }
        }

        /// <summary>
        /// A key and value pair, so a whole ArgumentsCollection can be built in one params
        /// expression.
        /// </summary>
        private struct ArgumentPair
        {
            private Byte key;
            private ArgumentInfo value;

            public ArgumentPair(Byte key, ArgumentInfo value)
            {
                this.key = key;
                this.value = value;
            }

            public Byte Key { get { return key; } }
            public ArgumentInfo Value { get { return value; } }
        }

        /// <summary>
        /// Maps an attribute id to its ArgumentInfo for one command. The constructor assigns
        /// through the indexer rather than Add, so a later pair with the same key silently replaces
        /// an earlier one.
        /// </summary>
        private class ArgumentsCollection : Dictionary<Byte, ArgumentInfo>
        {
            public ArgumentsCollection(params ArgumentPair[] args)
            {
                if (args != null)
                {
                    foreach (ArgumentPair arg in args)
                    {
                        this[arg.Key] = arg.Value;
                    }
                }
            }
            /// <summary>
            /// Clears every IsSet flag. Changing a property of a stored ArgumentInfo does not
            /// modify the dictionary itself, so the enumerator stays valid during the loop.
            /// </summary>
            public void Reset()
            {
                Dictionary<Byte, ArgumentInfo>.Enumerator enumerator = this.GetEnumerator();

                while (enumerator.MoveNext())
                {
                    enumerator.Current.Value.IsSet = false;
                }
            }
        }

        /// <summary>
        /// The validation entry for one operator: its display name and an optional attribute table.
        /// A null table means the command takes no attributes.
        /// </summary>
        private class CommandInfo
        {
            private ArgumentsCollection arguments;
            private String name;

            public CommandInfo(String name) : this(name, null)
            {
            }
            public CommandInfo(String name, ArgumentsCollection arguments)
            {
                // The name is required because every error message and trace line uses it.
                if (name == null) throw new ArgumentNullException("name");
                this.name = name;
                this.arguments = arguments;
            }

            public String Name { get { return name; } }
            public ArgumentsCollection Arguments { get { return arguments; } }
            /// <summary>
            /// Called after the arguments have been marked. Throws for the first non-optional
            /// attribute whose flag is still clear. When several are missing, the dictionary's
            /// enumeration order decides which one is reported.
            /// </summary>
            public void Check()
            {
                if (arguments != null)
                {
                    Dictionary<Byte, ArgumentInfo>.Enumerator enumerator = arguments.GetEnumerator();

                    while (enumerator.MoveNext())
                    {
                        ArgumentInfo info = enumerator.Current.Value;
                        if (!info.IsOptional && info.IsSet == false)
                        {
                            throw new PclException("Requered argument \"{0}\" for command \"{1}\" is not set", info.Name, name);
                        }
                    }
                }
            }
        }

        #endregion

        // Public members

        #region Public members

        public enum Parameters
        {
            /// <summary>
            /// Keys for BeginPageParameters. Each key names one optional BeginPage setting, and
            /// some keys are alternatives that the setters keep mutually exclusive.
            /// </summary>
            Orientation,
            MediaSize,
            CustomMediaSize,
            CustomMediaSizeUnits,
            MediaType,
            MediaSourceRaw,
            MediaSourceName,
            MediaDestination,
            SimplexPageMode,
            DuplexPageMode,
            DuplexPageSide
        }

        /// <summary>
        /// Collects the optional settings for one BeginPage call. The setters are write-only and
        /// store boxed values under a Parameters key, and some of them remove conflicting keys so
        /// Writer.BeginPage sees one choice per alternative. Disposing clears the stored values.
        /// </summary>
        public sealed class BeginPageParameters : IDisposable
        {
            private Dictionary<Parameters, Object> parameters;
            public BeginPageParameters()
            {
                parameters = new Dictionary<Parameters, Object>();
            }

            /// <summary>
            /// Throws KeyNotFoundException for a parameter that was never set, so check ContainsKey
            /// first, as Writer.BeginPage does. The boxed type depends on the key: Orientation
            /// holds an Orientation value, while MediaType holds a String.
            /// </summary>
            public Object this[Parameters parameter]
            {
                get
                {
                    return parameters[parameter];
                }
            }

            #region Public properties

            public Boolean ContainsKey(Parameters parameter)
            {
                return parameters.ContainsKey(parameter);
            }

            public Orientation Orientation
            {
                set
                {
                    parameters[Parameters.Orientation] = value;
                }
            }
            /// <summary>
            /// Choosing a standard size removes any custom size and its units, and
            /// SetCustomMediaSize does the reverse, so the last call wins.
            /// </summary>
            public MediaSize MediaSize
            {
                set
                {
                    parameters[Parameters.MediaSize] = value;
                    parameters.Remove(Parameters.CustomMediaSize);
                    parameters.Remove(Parameters.CustomMediaSizeUnits);
                }
            }

            /// <summary>
            /// Size and units are stored together, so BeginPage always finds units beside a custom
            /// size.
            /// </summary>
            public void SetCustomMediaSize(Size size, Units units)
            {
                parameters[Parameters.CustomMediaSize] = size;
                parameters[Parameters.CustomMediaSizeUnits] = units;
                parameters.Remove(Parameters.MediaSize);
            }

            public String MediaType
            {
                set
                {
                    parameters[Parameters.MediaType] = value;
                }
            }
            /// <summary>
            /// The raw tray code and the named source are alternatives for the same MediaSource
            /// attribute; setting one removes the other.
            /// </summary>
            public MediaSource MediaSourceRaw
            {
                set
                {
                    parameters[Parameters.MediaSourceRaw] = value;
                    parameters.Remove(Parameters.MediaSourceName);
                }
            }
            /// <summary>
            /// The name is sent as text under the same attribute id that MediaSourceRaw uses.
            /// </summary>
            public String MediaSourceName
            {
                set
                {
                    parameters[Parameters.MediaSourceName] = value;
                    parameters.Remove(Parameters.MediaSourceRaw);
                }
            }
            public MediaDestination MediaDestination
            {
                set
                {
                    parameters[Parameters.MediaDestination] = value;
                }
            }
            /// <summary>
            /// Choosing simplex drops both duplex settings, and setting either duplex setting drops
            /// simplex, so the last choice wins.
            /// </summary>
            public SimplexPageMode SimplexPageMode
            {
                set
                {
                    parameters[Parameters.SimplexPageMode] = value;
                    parameters.Remove(Parameters.DuplexPageMode);
                    parameters.Remove(Parameters.DuplexPageSide);
                }
            }
            public DuplexPageMode DuplexPageMode
            {
                set
                {
                    parameters[Parameters.DuplexPageMode] = value;
                    parameters.Remove(Parameters.SimplexPageMode);
                }
            }
            public DuplexPageSide DuplexPageSide
            {
                set
                {
                    parameters[Parameters.DuplexPageSide] = value;
                    parameters.Remove(Parameters.SimplexPageMode);
                }
            }

            #endregion

            #region IDisposable Members

            /// <summary>
            /// Implemented explicitly, so it is reached through a using block or a cast to
            /// IDisposable. It only empties the dictionary, and the object remains usable
            /// afterwards.
            /// </summary>
            void IDisposable.Dispose()
            {
                parameters.Clear();
            }

            #endregion
        }

        /// <summary>
        /// These factories are the public way to build attribute arguments. All of them use Byte
        /// ids, so every attribute they produce is written with the 248 attribute tag.
        /// </summary>
        public static Argument CreateValue<T>(Byte id, T value)
        {
            return new ValueArgument<Byte, T>(id, value);
        }

        /// <summary>
        /// Checks the length up front, so a wrong-sized array fails with a clear ArgumentException
        /// instead of an index error. A null array throws NullReferenceException at the Length
        /// check.
        /// </summary>
        public static Argument CreatePair<T>(Byte id, T[] pair)
        {
            if (pair.Length != 2)
            {
                throw new ArgumentException("Pair argument must have 2 parameters");
            }
            return new ValuePairArgument<Byte, T>(id, pair);
        }

        public static Argument CreatePair<T>(Byte id, T x, T y)
        {
            return new ValuePairArgument<Byte, T>(id, x, y);
        }

        /// <summary>
        /// Same guard as CreatePair, for exactly four values in left, top, right, bottom order.
        /// </summary>
        public static Argument CreateBox<T>(Byte id, T[] box)
        {
            if (box.Length != 4)
            {
                throw new ArgumentException("Box argument must have 4 parameters");
            }
            return new ValueBoxArgument<Byte, T>(id, box);
        }

        public static Argument CreateBox<T>(Byte id, T left, T top, T right, T bottom)
        {
            return new ValueBoxArgument<Byte, T>(id, left, top, right, bottom);
        }

        /// <summary>
        /// The element type picks the array type tag. An unsupported T fails only when the argument
        /// is written, not here.
        /// </summary>
        public static Argument CreateArray<T>(Byte id, T[] array)
        {
            return new ArrayArgument<Byte, T>(id, array);
        }

        public static Argument CreateText(Byte id, String text)
        {
            return new TextArgument<Byte>(id, text);
        }

        /// <summary>
        /// The name is matched against the printer font list at construction time, as described on
        /// FontNameArgument.
        /// </summary>
        public static Argument CreateFontName(Byte id, String name)
        {
            return new FontNameArgument<Byte>(id, name);
        }

        /// <summary>
        /// The colour's alpha channel is not sent.
        /// </summary>
        public static Argument CreateColor(Byte id, Color color)
        {
            return new ColorArgument<Byte>(id, color);
        }

        /// <summary>
        /// Embedded data has no id, so Validate skips it and Writer.Write places it after the
        /// operator byte.
        /// </summary>
        public static Argument CreateEmbedData<T>(T[] data)
        {
            return new EmbedData<T>(data);
        }

        #endregion

        // Utility functions

        #region Utility functions

        private static void WriteBytes(BinaryWriter writer, Byte[] bytes)
        {
            // Writes the whole array; a null array throws at bytes.Length.
            WriteBytes(writer, bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Every byte the Writer emits passes through here, so the hex trace shows the exact stream
        /// content, one call at a time.
        /// </summary>
        private static void WriteBytes(BinaryWriter writer, Byte[] bytes, Int32 index, Int32 length)
        {
            Trace.WriteIf(Settings.Default.PclDiagnoctics, Tools.BytesToHexString(bytes, index, length));
            writer.Write(bytes, index, length);
        }

        /// <summary>
        /// Each writer below checks that the boxed value has exactly the expected type and throws a
        /// bare ArgumentException otherwise. A boxed Int32 passed where a Byte is expected is
        /// rejected, not converted.
        /// </summary>
        private static void WriteByte(BinaryWriter writer, Object obj)
        {
            if (!(obj is Byte))
            {
                throw new ArgumentException();
            }
            // Widens the value to Int16 before calling BitConverter and keeps only the first
            // Marshal.SizeOf(Byte), which is 1 byte. On a little-endian machine that first byte is
            // the value itself: 0x9B gives {0x9B, 0x00}, and 0x9B is written.
            WriteBytes(writer, BitConverter.GetBytes((Int16)(Byte)obj), 0, Marshal.SizeOf(typeof(Byte)));
        }

        private static void WriteUInt16(BinaryWriter writer, Object obj)
        {
            if (!(obj is UInt16))
            {
                throw new ArgumentException();
            }
            // BitConverter returns the machine's byte order. On a little-endian host this matches
            // the eBinaryLowByteFirst order that OpenDataSource declares, so 600 goes out as 0x58
            // 0x02.
            WriteBytes(writer, BitConverter.GetBytes((UInt16)obj), 0, Marshal.SizeOf(typeof(UInt16)));
        }

        private static void WriteInt16(BinaryWriter writer, Object obj)
        {
            if (!(obj is Int16))
            {
                throw new ArgumentException();
            }
            WriteBytes(writer, BitConverter.GetBytes((Int16)obj), 0, Marshal.SizeOf(typeof(Int16)));
        }

        private static void WriteUInt32(BinaryWriter writer, Object obj)
        {
            if (!(obj is UInt32))
            {
                throw new ArgumentException();
            }
            // Four bytes in machine order, written the same way as the two-byte values.
            WriteBytes(writer, BitConverter.GetBytes((UInt32)obj), 0, Marshal.SizeOf(typeof(UInt32)));
        }

        private static void WriteInt32(BinaryWriter writer, Object obj)
        {
            if (!(obj is Int32))
            {
                throw new ArgumentException();
            }
            WriteBytes(writer, BitConverter.GetBytes((Int32)obj), 0, Marshal.SizeOf(typeof(Int32)));
        }

        private static void WriteSingle(BinaryWriter writer, Object obj)
        {
            if (!(obj is Single))
            {
                throw new ArgumentException();
            }
            // The IEEE single-precision bytes in machine order, used for real32 values such as
            // CharSize and PageScale.
            WriteBytes(writer, BitConverter.GetBytes((Single)obj), 0, Marshal.SizeOf(typeof(Single)));
        }

        /// <summary>
        /// The byte encoding of the string comes from Tools.StringToBytes.
        /// </summary>
        private static void WriteString(BinaryWriter writer, Object obj)
        {
            if (!(obj is String))
            {
                throw new ArgumentException();
            }
            WriteBytes(writer, Tools.StringToBytes((String)obj));
        }

        /// <summary>
        /// The registry entry for Byte[]; it delegates to the array overload once the type check
        /// passes.
        /// </summary>
        private static void WriteBytes(BinaryWriter writer, Object obj)
        {
            if (!(obj is Byte[]))
            {
                throw new ArgumentException();
            }
            WriteBytes(writer, (Byte[])obj);
        }

        #endregion

        #region Writer class

        /// <summary>
        /// A thin wrapper over a BinaryWriter on the caller's stream, where each public method
        /// emits one operator with its attributes. It keeps no state beyond the writer, so the
        /// nesting PCL XL expects is left to the caller: BeginDocument, BeginSession,
        /// OpenDataSource, pages between BeginPage and EndPage, then CloseDataSource, EndSession
        /// and EndDocument.
        /// </summary>
        public class Writer
        {
            #region Private members

            private BinaryWriter writer;

            #endregion

            /// <summary>
            /// Only wraps the stream; nothing in Writer flushes or closes it.
            /// </summary>
            public Writer(Stream stream)
            {
                writer = new BinaryWriter(stream);
            }

            // Start the PCL XL stream
            public void BeginDocument()
            {
                // The universal exit string comes first, so the printer leaves its current
                // language before the PJL command that selects PCL XL.
                Pcl.WriteString(writer, StreamTags.UniversalExitLanguage);
                // The PJL "ENTER LANGUAGE=<pdl>" command is used to announce the beginning of a job in 
				// the specified page description language. 
                Pjl.WriteCommand(writer, 
					Pjl.Commands.Enter, Pjl.CreateOption<String>(Pjl.Options.Language, Pjl.OptionNames.Languages.PclXl));
                // The stream header follows the PJL command and precedes the first PCL XL
                // operator.
                Pcl.WriteString(writer, StreamTags.PclXlStreamHeader);
            }

            // End the PCL XL stream
            public void EndDocument()
            {
                // Another universal exit string ends the job and returns the printer to PJL.
                Pcl.WriteString(writer, StreamTags.UniversalExitLanguage);
            }

            #region Command's stream support

            /// <summary>
            /// Units are truncated to UInt16, so SizeF(600, 600) with Units.Inch declares 600 units
            /// per inch in each direction. Error reporting is always set to eNoReporting.
            /// </summary>
            public void BeginSession(Pcl.Units measure, SizeF units)
            {
                Write(Operators.BeginSession,
                    Pcl.CreateValue<Byte>(Attributes.Measure, (Byte)measure),
                    Pcl.CreatePair<UInt16>(Attributes.UnitsPerMeasure, (UInt16)units.Width, (UInt16)units.Height),
                    Pcl.CreateValue<Byte>(Attributes.ErrorReport, AttributeNames.eNoReporting));
            }
            /// <summary>
            /// Declares the default data source and low-byte-first binary data, which matches the
            /// byte order that BitConverter produces on little-endian hosts.
            /// </summary>
            public void OpenDataSource()
            {
                Write(Operators.OpenDataSource,
                    Pcl.CreateValue<Byte>(Attributes.SourceType, AttributeNames.eDefaultDataSource),
                    Pcl.CreateValue<Byte>(Attributes.DataOrg, AttributeNames.eBinaryLowByteFirst));
            }
            /// <summary>
            /// Turns each parameter that is present into an attribute, in a fixed order. The
            /// setters already remove conflicting keys, and the else branches below also let only
            /// one of standard or custom size, and simplex or duplex, through.
            /// </summary>
            public void BeginPage(BeginPageParameters parameters)
            {
                List<Pcl.Argument> args = new List<Pcl.Argument>();

                // The stored value is a boxed Orientation enum. Unboxing it straight to Byte works
                // because the enum's underlying type is byte.
                if (parameters.ContainsKey(Pcl.Parameters.Orientation))
                {
                    args.Add(Pcl.CreateValue<Byte>(Attributes.Orientation, (Byte)parameters[Parameters.Orientation]));
                }
                if (parameters.ContainsKey(Pcl.Parameters.MediaSize))
                {
                    args.Add(Pcl.CreateValue<Byte>(Attributes.MediaSize, (Byte)parameters[Parameters.MediaSize]));
                }
                else if (parameters.ContainsKey(Pcl.Parameters.CustomMediaSize))
                {
                    // Width and Height are cast to UInt16. The units go in a separate attribute,
                    // which SetCustomMediaSize always stores together with the size.
                    Size size = (Size)parameters[Pcl.Parameters.CustomMediaSize];
                    args.Add(Pcl.CreatePair<UInt16>(Attributes.CustomMediaSize, (UInt16)size.Width, (UInt16)size.Height));
                    args.Add(Pcl.CreateValue<Byte>(Attributes.CustomMediaSizeUnits, (Byte)parameters[Parameters.CustomMediaSizeUnits]));
                }
                if (parameters.ContainsKey(Pcl.Parameters.MediaType))
                {
                    // Media type is free text, sent as a ubyte array.
                    args.Add(Pcl.CreateText(Attributes.MediaType, (String)parameters[Parameters.MediaType]));
                }
                // Only one of the two MediaSource forms can be present, because each setter
                // removes the other.
                if (parameters.ContainsKey(Pcl.Parameters.MediaSourceRaw))
                {
                    args.Add(Pcl.CreateValue<Byte>(Attributes.MediaSource, (Byte)parameters[Parameters.MediaSourceRaw]));
                }
                if (parameters.ContainsKey(Pcl.Parameters.MediaSourceName))
                {
                    args.Add(Pcl.CreateText(Attributes.MediaSource, (String)parameters[Parameters.MediaSourceName]));
                }
                if (parameters.ContainsKey(Pcl.Parameters.MediaDestination))
                {
                    args.Add(Pcl.CreateValue<Byte>(Attributes.MediaDestination, (Byte)parameters[Parameters.MediaDestination]));
                }
                // Simplex is checked first. Otherwise either or both duplex attributes are sent,
                // since setting one duplex attribute does not remove the other.
                if (parameters.ContainsKey(Pcl.Parameters.SimplexPageMode))
                {
                    args.Add(Pcl.CreateValue<Byte>(Attributes.SimplexPageMode, (Byte)parameters[Parameters.SimplexPageMode]));
                }
                else
                {
                    if (parameters.ContainsKey(Pcl.Parameters.DuplexPageMode))
                    {
                        args.Add(Pcl.CreateValue<Byte>(Attributes.DuplexPageMode, (Byte)parameters[Parameters.DuplexPageMode]));
                    }
                    if (parameters.ContainsKey(Pcl.Parameters.DuplexPageSide))
                    {
                        args.Add(Pcl.CreateValue<Byte>(Attributes.DuplexPageSide, (Byte)parameters[Parameters.DuplexPageSide]));
                    }
                }
                // An empty list is accepted: BeginPage with no parameters writes only the operator
                // byte.
                Write(Operators.BeginPage, args.ToArray());
            }
            public void SetClipMode(ClipMode clipMode)
            {
                Write(Operators.SetClipMode,
                    Pcl.CreateValue<Byte>(Attributes.ClipMode, (Byte)clipMode));
            }
            public void SetPageDefaultCTM()
            {
                Write(Operators.SetPageDefaultCTM);
            }
            /// <summary>
            /// Coordinates are truncated toward zero to Int16.
            /// </summary>
            public void SetPageOrigin(PointF point)
            {
                Write(Operators.SetPageOrigin,
                    Pcl.CreatePair<Int16>(Attributes.PageOrigin, (Int16)point.X, (Int16)point.Y));
            }
            /// <summary>
            /// The angle is truncated toward zero, so 90.7 is sent as 90.
            /// </summary>
            public void SetPageRotation(Single angle)
            {
                Write(Operators.SetPageRotation,
                    Pcl.CreateValue<Int16>(Attributes.PageAngle, (Int16)angle));
            }
            /// <summary>
            /// Scale factors go out unchanged as real32 values.
            /// </summary>
            public void SetPageScale(SizeF scale)
            {
                Write(Operators.SetPageScale,
                    Pcl.CreatePair<Single>(Attributes.PageScale, scale.Width, scale.Height));
            }
            public void SetColorSpace(ColorSpace colorSpace)
            {
                Write(Operators.SetColorSpace,
                    Pcl.CreateValue<Byte>(Attributes.ColorSpace, (Byte)colorSpace));
            }
            public void SetClipToPage()
            {
                Write(Operators.SetClipToPage);
            }
            /// <summary>
            /// Color.Empty selects a null pen instead of a colour. Only the default Color value is
            /// empty, so a fully transparent colour is still sent as RGB, with its alpha dropped.
            /// </summary>
            public void SetPenSource(Color color)
            {
                if (color.IsEmpty)
                {
                    Write(Operators.SetPenSource,
                        Pcl.CreateValue<Byte>(Attributes.NullPen, 0));
                }
                else
                {
                    Write(Operators.SetPenSource,
                        Pcl.CreateColor(Attributes.RGBColor, color));
                }
            }
            /// <summary>
            /// Same rule as SetPenSource: Color.Empty gives a null brush, and any other colour is
            /// sent as RGB.
            /// </summary>
            public void SetBrushSource(Color color)
            {
                if (color.IsEmpty)
                {
                    Write(Operators.SetBrushSource,
                        Pcl.CreateValue<Byte>(Attributes.NullBrush, 0));
                }
                else
                {
                    Write(Operators.SetBrushSource,
                        Pcl.CreateColor(Attributes.RGBColor, color));
                }
            }
            /// <summary>
            /// Width is truncated to a byte, so fractional widths lose their fraction; for example,
            /// 2.9 is sent as 2.
            /// </summary>
            public void SetPenWidth(Single width)
            {
                Write(Operators.SetPenWidth,
                    Pcl.CreateValue<Byte>(Attributes.PenWidth, (Byte)width));
            }
            public void SetPaintTxMode(TxMode txMode)
            {
                Write(Operators.SetPaintTxMode,
                    Pcl.CreateValue<Byte>(Attributes.TxMode, (Byte)txMode));
            }
            public void SetSourceTxMode(TxMode txMode)
            {
                Write(Operators.SetSourceTxMode,
                    Pcl.CreateValue<Byte>(Attributes.TxMode, (Byte)txMode));
            }
            public void SetColorTreatment(ColorTreatment treatment)
            {
                Write(Operators.SetColorTreatment, Pcl.CreateValue<Byte>(Attributes.ColorTreatment, (Byte)treatment));
            }
            /// <summary>
            /// Sends 1 for text, raster and vector objects in a single operator.
            /// </summary>
            public void SetNeutralAxis()
            {
                Write(Operators.SetNeutralAxis,
                    Pcl.CreateValue<Byte>(Attributes.TextObjects, 1),
                    Pcl.CreateValue<Byte>(Attributes.RasterObjects, 1),
                    Pcl.CreateValue<Byte>(Attributes.VectorObjects, 1));
            }
            public void CloseDataSource()
            {
                Write(Operators.CloseDataSource);
            }
            public void EndSession()
            {
                Write(Operators.EndSession);
            }
            /// <summary>
            /// The copy count is cast to UInt16.
            /// </summary>
            public void EndPage(Int32 copies)
            {
                Write(Operators.EndPage,
                    Pcl.CreateValue<UInt16>(Attributes.PageCopies, (UInt16)copies));
            }

            public void NewPath()
            {
                Write(Operators.NewPath);
            }
            public void SetCursor(PointF point)
            {
                Write(Operators.SetCursor,
                    Pcl.CreatePair<Int16>(Attributes.Point, GetPoints(point)));
            }
            /// <summary>
            /// A single point goes out as an EndPoint pair. Any other count, including zero, uses
            /// the multi-point form, with the coordinates in an embedded block after the operator.
            /// </summary>
            public void LinePath(params PointF[] points)
            {
                if (points.Length == 1)
                {
                    Write(Operators.LinePath,
                        Pcl.CreatePair<Int16>(Attributes.EndPoint, GetPoints(points[0])));
                }
                else
                {
                    // Example with three points: NumberOfPoints 3 and PointType eSInt16 as
                    // attributes, then operator 155, then 251 12 and twelve bytes holding the x, y
                    // pairs.
                    Write(Operators.LinePath,
                        Pcl.CreateValue<UInt16>(Attributes.NumberOfPoints, (UInt16)points.Length),
                        Pcl.CreateValue<Byte>(Attributes.PointType, AttributeNames.eSInt16),
                        Pcl.CreateEmbedData<Int16>(GetPoints(points)));
                }
            }
            /// <summary>
            /// The arc always runs clockwise. The bounding box is cast to unsigned 16-bit values,
            /// while the start and end points are signed.
            /// </summary>
            public void ArcPath(RectangleF rect, PointF startPoint, PointF endPoint)
            {
                Write(Operators.ArcPath,
                    Pcl.CreateBox<UInt16>(Attributes.BoundingBox, GetRectangle(rect)),
                    Pcl.CreatePair<Int16>(Attributes.StartPoint, GetPoints(startPoint)),
                    Pcl.CreatePair<Int16>(Attributes.EndPoint, GetPoints(endPoint)),
                    Pcl.CreateValue<Byte>(Attributes.ArcDirection, AttributeNames.eClockWise));
            }
            public void Ellipse(RectangleF rect)
            {
                Write(Operators.Ellipse,
                    Pcl.CreateBox<UInt16>(Attributes.BoundingBox, GetRectangle(rect)));
            }
            public void Rectangle(RectangleF rect)
            {
                Write(Operators.Rectangle,
                    Pcl.CreateBox<UInt16>(Attributes.BoundingBox, GetRectangle(rect)));
            }
            public void CloseSubPath()
            {
                Write(Operators.CloseSubPath);
            }
            public void PaintPath()
            {
                Write(Operators.PaintPath);
            }
            /// <summary>
            /// A one-character string is sent without spacing data. Otherwise each xSpacing entry
            /// becomes one byte of XSpacingData, truncated toward zero; xSpacing must then be
            /// non-null, and its length is not checked against the text.
            /// </summary>
            public void Text(String text, Single[] xSpacing)
            {
                if (text.Length == 1)
                {
                    Write(Operators.Text,
                        Pcl.CreateText(Attributes.TextData, text));
                }
                else
                {
                    Write(Operators.Text,
                        Pcl.CreateText(Attributes.TextData, text),
                        Pcl.CreateArray<Byte>(Attributes.XSpacingData, GetXSpacing(xSpacing)));
                }
            }
            public void SystemText(String text)
            {
                Write(Operators.SystemText,
                    Pcl.CreateText(Attributes.TextData, text));
            }
            /// <summary>
            /// The name is mapped through FontNameArgument, the size goes out as real32, and the
            /// symbol set is always Windows_3_1_Latin_1 (629).
            /// </summary>
            public void SetFont(String name, Single fontSize)
            {
                Write(Operators.SetFont,
                    Pcl.CreateFontName(Attributes.FontName, name),
                    Pcl.CreateValue<Single>(Attributes.CharSize, fontSize),
                    Pcl.CreateValue<UInt16>(Attributes.SymbolSet, SymbolSets.Windows_3_1_Latin_1));
            }
            /// <summary>
            /// Compiled in only when TRACE is defined, and then written only if the PclComments
            /// setting is on. The text travels as a ubyte array under CommentData.
            /// </summary>
            [Conditional("TRACE")]
            public void Comment(String comment)
            {
                if (Settings.Default.PclComments)
                {
                    Write(Operators.Comment,
                        Pcl.CreateArray<Byte>(Attributes.CommentData, Tools.StringToBytes(comment)));
                }
            }
            /// <summary>
            /// Formats the text first, then defers to the single-string overload and its setting
            /// check.
            /// </summary>
            [Conditional("TRACE")]
            public void Comment(String format, params Object[] args)
            {
                this.Comment(String.Format(format, args));
            }
            #endregion

            /// <summary>
            /// Emits one operator in postfix order: every attribute first, then the operator byte,
            /// then any embedded data. The first pass writes attributes and notes whether an
            /// embedded argument exists. The second pass, run only in that case, writes the
            /// embedded blocks in list order.
            /// </summary>
            public void Write(Byte command, params Argument[] args)
            {
                bool embeded = false;

                // A null args array writes only the operator byte.
                if (args != null)
                {
                    foreach (Argument argument in args)
                    {
                        if (!argument.IsEmbeded)
                        {
                            argument.Write(writer);
                            Trace.WriteIf(Settings.Default.PclDiagnoctics, " ");
                        }
                        else
                        {
                            embeded = true;
                        }
                    }
                }
                // The operator goes straight to Pcl.WriteByte, bypassing the type table and its
                // reflection call.
                Pcl.WriteByte(writer, command);
                Trace.WriteIf(Settings.Default.PclDiagnoctics, " ");
                if (embeded)
                {
                    foreach (Argument argument in args)
                    {
                        if (argument.IsEmbeded)
                        {
                            argument.Write(writer);
                            Trace.WriteIf(Settings.Default.PclDiagnoctics, " ");
                        }
                    }
                }
            }

            // Utility functions

            #region Utility functions

            private static Int16[] GetPoints(params PointF[] points)
            {
                // Interleaves the coordinates as x0, y0, x1, y1 and so on, truncating each toward
                // zero: the point (1.9, -2.5) gives {1, -2}.
                Int16[] array = new Int16[points.Length * 2];

                Int32 j = 0;
                foreach (PointF point in points)
                {
                    array[j++] = (Int16)point.X;
                    array[j++] = (Int16)point.Y;
                }
                return array;
            }
            /// <summary>
            /// The order matches the box layout: left, top, right, bottom. Right and Bottom are
            /// Left + Width and Top + Height.
            /// </summary>
            private static UInt16[] GetRectangle(RectangleF rect)
            {
                return new UInt16[] { (UInt16)rect.Left, (UInt16)rect.Top, (UInt16)rect.Right, (UInt16)rect.Bottom };
            }
            /// <summary>
            /// One byte per spacing value, truncated toward zero.
            /// </summary>
            private static Byte[] GetXSpacing(Single[] xSpacing)
            {
                Byte[] array = new Byte[xSpacing.Length];

                for (Int32 i = 0; i < xSpacing.Length; ++i)
                {
                    array[i] = (Byte)xSpacing[i];
                }
                return array;
            }

            #endregion
        }

        #endregion

        #endregion

        #region Constants definition

        // PCL XL enumerations constants

        #region Attribute names

        /// <summary>
        /// Required by PCL XL specification
        /// </summary>
        private static class AttributeNames
        {
            /// <summary>
            /// Byte codes for enumerated attribute values. Different attributes reuse the same
            /// numbers (eA3Paper and eLowerCassette are both 5), so a value only has meaning next
            /// to its attribute id.
            /// </summary>
            internal const Byte eAutoSelect = 1;
            internal const Byte eDefaultSource = 0;
            internal const Byte eEnvelopeTray = 6;
            internal const Byte eLowerCassette = 5;
            internal const Byte eThirdCassette = 7;
            internal const Byte eManualFeed = 2;
            internal const Byte eA3Paper = 5;
            internal const Byte eA4Paper = 2;
            internal const Byte eA5Paper = 16;
            internal const Byte eB5Envelope = 12;
            internal const Byte eLedgerPaper = 4;
            internal const Byte eLegalPaper = 1;
            internal const Byte eLetterPaper = 0;
            internal const Byte eB5Paper = 13;
            internal const Byte eJIS8KPaper = 19;
            internal const Byte eJIS16KPaper = 20;
            internal const Byte eJISExecPaper = 21;
            internal const Byte eC5Envelope = 8;
            internal const Byte eDLEnvelope = 9;
            internal const Byte eExecPaper = 3;
            internal const Byte eJPostcard = 14;
            internal const Byte eBackChAndErrPage = 3;
            internal const Byte eBackChannel = 1;
            internal const Byte eNWBackChAndErrPage = 6;
            internal const Byte eNWBackChannel = 4;
            internal const Byte eNWErrorPage = 5;
            internal const Byte eCommandsDiag = 2;
            internal const Byte eBackMediaSide = 1;
            internal const Byte eBevelJoin = 2;
            internal const Byte eBiLevel = 0;
            internal const Byte eBinaryHighByteFirst = 0;
            internal const Byte eBinaryLowByteFirst = 1;
            internal const Byte eButtCap = 0;
            internal const Byte eClockWise = 0;
            internal const Byte eCOM10Envelope = 6;
            internal const Byte eCounterClockWise = 1;
            internal const Byte eDefaultDataSource = 0;
            internal const Byte eDeviceBest = 0;
            internal const Byte eDirectPixel = 0;
            internal const Byte eDuplexHorizontalBinding = 0;
            internal const Byte eDuplexVerticalBinding = 1;
            internal const Byte eErrorPage = 2;
            internal const Byte eEvenOdd = 1;
            internal const Byte eExterior = 1;
            internal const Byte eFilterDiag = 1;
            internal const Byte eFrontMediaSide = 0;
            internal const Byte eGray = 1;
            internal const Byte eInch = 0;
            internal const Byte eInterior = 0;
            internal const Byte eMillimeter = 1;
            internal const Byte eMiterJoin = 0;
            internal const Byte eMonarchEnvelope = 7;
            internal const Byte eMultiPurposeTray = 3;
            internal const Byte eNoCompression = 0;
            internal const Byte eNoJoin = 3;
            internal const Byte eNoSubstitution = 0;
            internal const Byte eVerticalSubstitution = 1;
            internal const Byte eNonZeroWinding = 0;
            internal const Byte eNoReporting = 0;
            internal const Byte eOpaque = 0;
            internal const Byte ePageDiag = 4;
            internal const Byte ePagePattern = 1;
            internal const Byte eIndexedPixel = 1;
            internal const Byte ePersonalityDiag = 3;
            internal const Byte ePortraitOrientation = 0;
            internal const Byte eLandscapeOrientation = 1;
            internal const Byte eReverseLandscape = 3;
            internal const Byte eReversePortrait = 2;
            /// <summary>
            /// Used as the Default member of the public Orientation enum.
            /// </summary>
            internal const Byte eDefault = 4;
            /// <summary>
            /// DontCare is the same value as Default
            /// </summary>
            internal const Byte eDontCare = eDefault;

            internal const Byte eAdd180Degrees = 1;
            internal const Byte eAdd0Degrees = 0;
            internal const Byte eRGB = 2;
            internal const Byte eSRGB = 6;
            internal const Byte eGraySub = 7;
            internal const Byte eRLECompression = 1;
            internal const Byte eRoundCap = 1;
            internal const Byte eRoundJoin = 1;
            internal const Byte eSByte = 1;
            internal const Byte eSessionPattern = 2;
            internal const Byte eSimplexFrontSide = 0;
            internal const Byte eSInt16 = 3;
            internal const Byte eSquareCap = 2;
            internal const Byte eTempPattern = 0;
            internal const Byte eTenthsOfAMillimeter = 2;
            internal const Byte eTransparent = 1;
            internal const Byte eTriangleCap = 3;
            internal const Byte eUByte = 0;
            internal const Byte eUInt16 = 2;
            internal const Byte eReal32 = 4;
            internal const Byte eUpperCassette = 4;
            internal const Byte eJB4Paper = 10;
            internal const Byte eJB5Paper = 11;
            internal const Byte eJDoublePostcard = 15;
            internal const Byte e1Bit = 0;
            internal const Byte e4Bit = 1;
            internal const Byte e8Bit = 2;
            internal const Byte eDirectPlane = 2;
            internal const Byte eVertical = 1;
            internal const Byte eVerticalRotated = 1;
            internal const Byte eHorizontal = 0;

            /// <summary>
            /// ROP3 codes, with one constant for each byte value from 0 to 255. Each is named after
            /// its raster-operation expression over destination (D), pattern (P) and source (S).
            /// </summary>
            internal const Byte e_0 = 0;
            internal const Byte e_DPSoon = 1;
            internal const Byte e_DPSona = 2;
            internal const Byte e_PSon = 3;
            internal const Byte e_SDPona = 4;
            internal const Byte e_DPon = 5;
            internal const Byte e_PDSxnon = 6;
            internal const Byte e_PDSaon = 7;
            internal const Byte e_SDPnaa = 8;
            internal const Byte e_PDSxon = 9;
            internal const Byte e_DPna = 10;
            internal const Byte e_PSDnaon = 11;
            internal const Byte e_SPna = 12;
            internal const Byte e_PDSnaon = 13;
            internal const Byte e_PDSonon = 14;
            internal const Byte e_Pn = 15;
            internal const Byte e_PDSona = 16;
            internal const Byte e_DSon = 17;
            internal const Byte e_SDPxnon = 18;
            internal const Byte e_SDPaon = 19;
            internal const Byte e_DPSxnon = 20;
            internal const Byte e_DPSaon = 21;
            internal const Byte e_PSDPSanaxx = 22;
            internal const Byte e_SPxDSxaxn = 23;
            internal const Byte e_SPxPDxa = 24;
            internal const Byte e_SDPSanaxn = 25;
            internal const Byte e_PDSPaox = 26;
            internal const Byte e_SDPSxaxn = 27;
            internal const Byte e_PSDPaox = 28;
            internal const Byte e_DSPDxaxn = 29;
            internal const Byte e_PDSox = 30;
            internal const Byte e_PDSoan = 31;
            internal const Byte e_DPSnaa = 32;
            internal const Byte e_SDPxon = 33;
            internal const Byte e_DSna = 34;
            internal const Byte e_SPDnaon = 35;
            internal const Byte e_SPxDSxa = 36;
            internal const Byte e_PDSPanaxn = 37;
            internal const Byte e_SDPSaox = 38;
            internal const Byte e_SDPSxnox = 39;
            internal const Byte e_DPSxa = 40;
            internal const Byte e_PSDPSaoxxn = 41;
            internal const Byte e_DPSana = 42;
            internal const Byte e_SSPxPDxaxn = 43;
            internal const Byte e_SPDSoax = 44;
            internal const Byte e_PSDnox = 45;
            internal const Byte e_PSDPxox = 46;
            internal const Byte e_PSDnoan = 47;
            internal const Byte e_PSna = 48;
            internal const Byte e_SDPnaon = 49;
            internal const Byte e_SDPSoox = 50;
            internal const Byte e_Sn = 51;
            internal const Byte e_SPDSaox = 52;
            internal const Byte e_SPDSxnox = 53;
            internal const Byte e_SDPox = 54;
            internal const Byte e_SDPoan = 55;
            internal const Byte e_PSDPoax = 56;
            internal const Byte e_SPDnox = 57;
            internal const Byte e_SPDSxox = 58;
            internal const Byte e_SPDnoan = 59;
            internal const Byte e_PSx = 60;
            internal const Byte e_SPDSonox = 61;
            internal const Byte e_SPDSnaox = 62;
            internal const Byte e_PSan = 63;
            internal const Byte e_PSDnaa = 64;
            internal const Byte e_DPSxon = 65;
            internal const Byte e_SDxPDxa = 66;
            internal const Byte e_SPDSanaxn = 67;
            internal const Byte e_SDna = 68;
            internal const Byte e_DPSnaon = 69;
            internal const Byte e_DSPDaox = 70;
            internal const Byte e_PSDPxaxn = 71;
            internal const Byte e_SDPxa = 72;
            internal const Byte e_PDSPDaoxxn = 73;
            internal const Byte e_DPSDoax = 74;
            internal const Byte e_PDSnox = 75;
            internal const Byte e_SDPana = 76;
            internal const Byte e_SSPxDSxoxn = 77;
            internal const Byte e_PDSPxox = 78;
            internal const Byte e_PDSnoan = 79;
            internal const Byte e_PDna = 80;
            internal const Byte e_DSPnaon = 81;
            internal const Byte e_DPSDaox = 82;
            internal const Byte e_SPDSxaxn = 83;
            internal const Byte e_DPSonon = 84;
            internal const Byte e_Dn = 85;
            internal const Byte e_DPSox = 86;
            internal const Byte e_DPSoan = 87;
            internal const Byte e_PDSPoax = 88;
            internal const Byte e_DPSnox = 89;
            internal const Byte e_DPx = 90;
            internal const Byte e_DPSDonox = 91;
            internal const Byte e_DPSDxox = 92;
            internal const Byte e_DPSnoan = 93;
            internal const Byte e_DPSDnaox = 94;
            internal const Byte e_DPan = 95;
            internal const Byte e_PDSxa = 96;
            internal const Byte e_DSPDSaoxxn = 97;
            internal const Byte e_DSPDoax = 98;
            internal const Byte e_SDPnox = 99;
            internal const Byte e_SDPSoax = 100;
            internal const Byte e_DSPnox = 101;
            internal const Byte e_DSx = 102;
            internal const Byte e_SDPSonox = 103;
            internal const Byte e_DSPDSonoxxxn = 104;
            internal const Byte e_PDSxxn = 105;
            internal const Byte e_DPSax = 106;
            internal const Byte e_PSDPSoaxn = 107;
            internal const Byte e_SDPax = 108;
            internal const Byte e_PDSPDoaxxn = 109;
            internal const Byte e_SDPSnoax = 110;
            internal const Byte e_PDSxnan = 111;
            internal const Byte e_PDSana = 112;
            internal const Byte e_SSDxPDxaxn = 113;
            internal const Byte e_SDPSxox = 114;
            internal const Byte e_SDPnoan = 115;
            internal const Byte e_DSPDxox = 116;
            internal const Byte e_DSPnoan = 117;
            internal const Byte e_SDPSnaox = 118;
            internal const Byte e_DSan = 119;
            internal const Byte e_PDSax = 120;
            internal const Byte e_DSPDSoaxxn = 121;
            internal const Byte e_DPSDnoax = 122;
            internal const Byte e_SDPxnan = 123;
            internal const Byte e_SPDSnoax = 124;
            internal const Byte e_DPSxnan = 125;
            internal const Byte e_SPxDSxo = 126;
            internal const Byte e_DPSaan = 127;
            internal const Byte e_DPSaa = 128;
            internal const Byte e_SPxDSxon = 129;
            internal const Byte e_DPSxna = 130;
            internal const Byte e_SPDSnoaxn = 131;
            internal const Byte e_SDPxna = 132;
            internal const Byte e_PDSPnoaxn = 133;
            internal const Byte e_DSPDSoaxx = 134;
            internal const Byte e_PDSaxn = 135;
            internal const Byte e_DSa = 136;
            internal const Byte e_SDPSnaoxn = 137;
            internal const Byte e_DSPnoa = 138;
            internal const Byte e_DSPDxoxn = 139;
            internal const Byte e_SDPnoa = 140;
            internal const Byte e_SDPSxoxn = 141;
            internal const Byte e_SSDxPDxax = 142;
            internal const Byte e_PDSanan = 143;
            internal const Byte e_PDSxna = 144;
            internal const Byte e_SDPSnoaxn = 145;
            internal const Byte e_DPSDPoaxx = 146;
            internal const Byte e_SPDaxn = 147;
            internal const Byte e_PSDPSoaxx = 148;
            internal const Byte e_DPSaxn = 149;
            internal const Byte e_DPSxx = 150;
            internal const Byte e_PSDPSonoxx = 151;
            internal const Byte e_SDPSonoxn = 152;
            internal const Byte e_DSxn = 153;
            internal const Byte e_DPSnax = 154;
            internal const Byte e_SDPSoaxn = 155;
            internal const Byte e_SPDnax = 156;
            internal const Byte e_DSPDoaxn = 157;
            internal const Byte e_DSPDSaoxx = 158;
            internal const Byte e_PDSxan = 159;
            internal const Byte e_DPa = 160;
            internal const Byte e_PDSPnaoxn = 161;
            internal const Byte e_DPSnoa = 162;
            internal const Byte e_DPSDxoxn = 163;
            internal const Byte e_PDSPonoxn = 164;
            internal const Byte e_PDxn = 165;
            internal const Byte e_DSPnax = 166;
            internal const Byte e_PDSPoaxn = 167;
            internal const Byte e_DPSoa = 168;
            internal const Byte e_DPSoxn = 169;
            internal const Byte e_D = 170;
            internal const Byte e_DPSono = 171;
            internal const Byte e_SPDSxax = 172;
            internal const Byte e_DPSDaoxn = 173;
            internal const Byte e_DSPnao = 174;
            internal const Byte e_DPno = 175;
            internal const Byte e_PDSnoa = 176;
            internal const Byte e_PDSPxoxn = 177;
            internal const Byte e_SSPxDSxox = 178;
            internal const Byte e_SDPanan = 179;
            internal const Byte e_PSDnax = 180;
            internal const Byte e_DPSDoaxn = 181;
            internal const Byte e_DPSDPaoxx = 182;
            internal const Byte e_SDPxan = 183;
            internal const Byte e_PSDPxax = 184;
            internal const Byte e_DSPDaoxn = 185;
            internal const Byte e_DPSnao = 186;
            internal const Byte e_DSno = 187;
            internal const Byte e_SPDSanax = 188;
            internal const Byte e_SDxPDxan = 189;
            internal const Byte e_DPSxo = 190;
            internal const Byte e_DPSano = 191;
            internal const Byte e_PSa = 192;
            internal const Byte e_SPDSnaoxn = 193;
            internal const Byte e_SPDSonoxn = 194;
            internal const Byte e_PSxn = 195;
            internal const Byte e_SPDnoa = 196;
            internal const Byte e_SPDSxoxn = 197;
            internal const Byte e_SDPnax = 198;
            internal const Byte e_PSDPoaxn = 199;
            internal const Byte e_SDPoa = 200;
            internal const Byte e_SPDoxn = 201;
            internal const Byte e_DPSDxax = 202;
            internal const Byte e_SPDSaoxn = 203;
            internal const Byte e_S = 204;
            internal const Byte e_SDPono = 205;
            internal const Byte e_SDPnao = 206;
            internal const Byte e_SPno = 207;
            internal const Byte e_PSDnoa = 208;
            internal const Byte e_PSDPxoxn = 209;
            internal const Byte e_PDSnax = 210;
            internal const Byte e_SPDSoaxn = 211;
            internal const Byte e_SSPxPDxax = 212;
            internal const Byte e_DPSanan = 213;
            internal const Byte e_PSDPSaoxx = 214;
            internal const Byte e_DPSxan = 215;
            internal const Byte e_PDSPxax = 216;
            internal const Byte e_SDPSaoxn = 217;
            internal const Byte e_DPSDanax = 218;
            internal const Byte e_SPxDSxan = 219;
            internal const Byte e_SPDnao = 220;
            internal const Byte e_SDno = 221;
            internal const Byte e_SDPxo = 222;
            internal const Byte e_SDPano = 223;
            internal const Byte e_PDSoa = 224;
            internal const Byte e_PDSoxn = 225;
            internal const Byte e_DSPDxax = 226;
            internal const Byte e_PSDPaoxn = 227;
            internal const Byte e_SDPSxax = 228;
            internal const Byte e_PDSPaoxn = 229;
            internal const Byte e_SDPSanax = 230;
            internal const Byte e_SPxPDxan = 231;
            internal const Byte e_SSPxDSxax = 232;
            internal const Byte e_DSPDSanaxxn = 233;
            internal const Byte e_DPSao = 234;
            internal const Byte e_DPSxno = 235;
            internal const Byte e_SDPao = 236;
            internal const Byte e_SDPxno = 237;
            internal const Byte e_DSo = 238;
            internal const Byte e_SDPnoo = 239;
            internal const Byte e_P = 240;
            internal const Byte e_PDSono = 241;
            internal const Byte e_PDSnao = 242;
            internal const Byte e_PSno = 243;
            internal const Byte e_PSDnao = 244;
            internal const Byte e_PDno = 245;
            internal const Byte e_PDSxo = 246;
            internal const Byte e_PDSano = 247;
            internal const Byte e_PDSao = 248;
            internal const Byte e_PDSxno = 249;
            internal const Byte e_DPo = 250;
            internal const Byte e_DPSnoo = 251;
            internal const Byte e_PSo = 252;
            internal const Byte e_PSDnoo = 253;
            internal const Byte e_DPSoo = 254;
            internal const Byte e_1 = 255;

            /// <summary>
            /// Generic off and on values.
            /// </summary>
            internal const Byte eDisable = 0;
            internal const Byte eEnable = 1;

            internal const Byte eHighLPI = 0;
            internal const Byte eMediumLPI = 1;
            internal const Byte eLowLPI = 2;

            internal const Byte eErrorDiff = 4;

            internal const Byte eMax = 1;
            internal const Byte eLight = 3;
            internal const Byte eNormal = 2;

            internal const Byte eTonerBlack = 0;
            internal const Byte eProcessBlack = 1;

            /// <summary>
            /// Values for the ColorTreatment attribute, which the public ColorTreatment enum
            /// exposes.
            /// </summary>
            internal const Byte eNoTreatment = 0;
            internal const Byte eVivid = 2;
            internal const Byte eScreenMatch = 1;

            internal const Byte eImage = 8;
            internal const Byte eAdobeRGB = 11;

            internal const Byte eA6Paper = 17;
            internal const Byte eJB6Paper = 18;

            internal const Byte eJPEGCompression = 2;
            internal const Byte eDeltaRowCompression = 3;

            internal const Byte eDefaultBin = 0;
            internal const Byte eFaceDownBin = 1;
            internal const Byte eFaceUpBin = 2;
            internal const Byte eJobOffsetBin = 3;

            /// <summary>
            /// The value behind MediaSize.Default.
            /// </summary>
            internal const Byte eDefaultMediaSize = 96;

            #region HP Specific

            /// <summary>
            /// The HP and JetReady entries are UInt32 values, unlike the byte codes above, so none
            /// of them fits a one-byte attribute value without a narrowing cast.
            /// </summary>
            internal const UInt32 HP_SetColorTreatment = 0x68701001;
            internal const UInt32 HP_SetHalftoneMethod = 0x68701002;
            internal const UInt32 HP_DownloadColorTable = 0x68701003;
            internal const UInt32 HP_SelectMediaFinish = 0x68702002;
            internal const UInt32 HP_JetReady1p0 = 0x68702101;
            internal const UInt32 HP_SetInternalLUT = 0x68702004;
            internal const UInt32 HP_SelectTrayBinByString = 0x68702005;

            #endregion

            #region JetReady 2.0 Specific

            /* Image Compression Method */
            internal const Byte eFXCompression = 6;

            /* Image Commands */
            internal const UInt32 JR3BeginImage = 0x68704000;
            internal const UInt32 JR3ReadImage = 0x68704001;
            internal const UInt32 JR3EndImage = 0x68704002;
            internal const UInt32 JR3ExecStream = 0x68704003;

            internal const UInt32 JR4ScanImage = 0x68704012;

            #endregion
        }

        #endregion

        #region Attribute tags

        /// <summary>
        /// The tag written before an attribute id, chosen in BaseArgument by the id's type: 248
        /// before a one-byte id, 249 before a two-byte id.
        /// </summary>
        private static class AttributeTags
        {
            internal const Byte ubyte = 248;
            internal const Byte uint16 = 249;
        }

        #endregion

        #region Attributes

        /// <summary>
        /// Attribute id bytes, written after the attribute tag and used as keys in each command's
        /// ArgumentsCollection.
        /// </summary>
        private static class Attributes
        {
            internal const Byte ArcDirection = 65;
            internal const Byte BlockHeight = 99;
            internal const Byte BoundingBox = 66;
            internal const Byte CharAngle = 161;
            internal const Byte CharBoldValue = 177;
            internal const Byte CharCode = 162;
            internal const Byte CharDataSize = 163;
            internal const Byte CharScale = 164;
            internal const Byte CharShear = 165;
            internal const Byte CharSize = 166;
            internal const Byte CharSubModeArray = 172;
            internal const Byte ClipMode = 84;
            internal const Byte ClipRegion = 83;
            internal const Byte ColorDepth = 98;
            internal const Byte ColorDepthArray = 97;
            internal const Byte ColorMapping = 100;
            internal const Byte ColorSpace = 3;
            internal const Byte CommentData = 129;
            internal const Byte CompressMode = 101;
            internal const Byte ControlPoint1 = 81;
            internal const Byte ControlPoint2 = 82;
            internal const Byte CustomMediaSize = 47;
            internal const Byte CustomMediaSizeUnits = 48;
            internal const Byte DashOffset = 67;
            internal const Byte DataOrg = 130;
            internal const Byte DestinationBox = 102;
            internal const Byte DestinationSize = 103;
            internal const Byte DeviceMatrix = 33;
            internal const Byte EnableDiagnostics = 160;
            internal const Byte DitherMatrixDataType = 34;
            internal const Byte DitherMatrixDepth = 51;
            internal const Byte DitherMatrixSize = 50;
            internal const Byte DitherOrigin = 35;
            internal const Byte DuplexPageMode = 53;
            internal const Byte DuplexPageSide = 54;
            internal const Byte EllipseDimension = 68;
            internal const Byte EndPoint = 69;
            internal const Byte ErrorReport = 143;
            internal const Byte FillMode = 70;
            internal const Byte FontFormat = 169;
            internal const Byte FontHeaderLength = 167;
            internal const Byte FontName = 168;
            internal const Byte PCLSelectFont = 141;
            internal const Byte GrayLevel = 9;
            internal const Byte LineCapStyle = 71;
            internal const Byte LineJoinStyle = 72;
            internal const Byte Measure = 134;
            internal const Byte MediaSize = 37;
            internal const Byte MediaSource = 38;
            internal const Byte MediaType = 39;
            internal const Byte MiterLength = 73;
            internal const Byte NewDestinationSize = 13;
            internal const Byte NullBrush = 4;
            internal const Byte NullPen = 5;
            internal const Byte NumberOfPoints = 77;
            internal const Byte NumberOfScanLines = 115;
            internal const Byte BlockByteLength = 111;
            internal const Byte Orientation = 40;
            internal const Byte PageAngle = 41;
            internal const Byte PageCopies = 49;
            internal const Byte PageOrigin = 42;
            internal const Byte PageScale = 43;
            internal const Byte PaletteData = 6;
            internal const Byte PaletteDepth = 2;
            internal const Byte PaletteIndex = 7;
            internal const Byte PatternDefineID = 105;
            internal const Byte PatternOrigin = 12;
            internal const Byte PatternPersistence = 104;
            internal const Byte PatternSelectID = 8;
            /// <summary>
            /// PixelDepth shares 98 with ColorDepth, and PixelEncoding shares 100 with
            /// ColorMapping. Because the validation tables key on these ids, two names with the
            /// same value cannot be listed separately for one command.
            /// </summary>
            internal const Byte PixelDepth = 98;
            internal const Byte PixelEncoding = 100;
            internal const Byte LineDashStyle = 74;
            internal const Byte PenWidth = 75;
            internal const Byte Point = 76;
            internal const Byte PointType = 80;
            internal const Byte RGBColor = 11;
            internal const Byte ROP3 = 44;
            internal const Byte SimplexPageMode = 52;
            internal const Byte SolidLine = 78;
            internal const Byte SourceHeight = 107;
            internal const Byte SourceType = 136;
            internal const Byte SourceWidth = 108;
            internal const Byte StartLine = 109;
            internal const Byte StartPoint = 79;
            internal const Byte StreamDataLength = 140;
            internal const Byte StreamName = 139;
            internal const Byte SymbolSet = 170;
            internal const Byte TextData = 171;
            internal const Byte TxMode = 45;
            internal const Byte UnitsPerMeasure = 137;
            internal const Byte XSpacingData = 175;
            internal const Byte YSpacingData = 176;
            internal const Byte QueryKey = 138;
            internal const Byte PrimaryDepth = 15;
            internal const Byte PrimaryArray = 14;
            internal const Byte MediaDestination = 36;
            internal const Byte WritingMode = 173;
            internal const Byte BitmapCharScaling = 174;

            /// <summary>
            /// Could be:
            ///  NoTreatment
            ///  Vivid
            ///  ScreenMatch
            ///  Image
            /// </summary>
            internal const Byte ColorTreatment = 120;
            internal const Byte PrintableArea = 116;
            internal const Byte TumbleMode = 117;
            internal const Byte ContentOrientation = 118;
            internal const Byte FeedOrientation = 119;
            internal const Byte AllObjectTypes = 29;
            internal const Byte TextObjects = 30;
            internal const Byte VectorObjects = 31;
            internal const Byte RasterObjects = 32;

            #region Vendor unique

            /// <summary>
            /// Ids reserved for vendor-specific extensions.
            /// </summary>
            internal const Byte VUExtension = 145;
            internal const Byte VUDataLength = 146;
            internal const Byte VUAttr1 = 147;
            internal const Byte VUAttr2 = 148;
            internal const Byte VUAttr3 = 149;
            internal const Byte VUAttr4 = 150;
            internal const Byte VUAttr5 = 151;
            internal const Byte VUAttr6 = 152;
            internal const Byte VUAttr7 = 153;
            internal const Byte VUAttr8 = 154;
            internal const Byte VUAttr9 = 155;
            internal const Byte VUAttr10 = 156;
            internal const Byte VUAttr11 = 157;
            internal const Byte VUAttr12 = 158;

            #endregion

            internal const Byte PadBytesMultiple = 110;
        }

        #endregion

        #region Conditional data tags

        /// <summary>
        /// Length prefixes for EmbedData: 251 comes before a one-byte length and 250 before a
        /// four-byte length.
        /// </summary>
        private static class EmbedDataTags
        {
            internal const Byte dataLength = 250;
            internal const Byte dataLengthByte = 251;
        }

        #endregion

        #region Operators

        // Description of PCL XL commands

        private static class Operators
        {
            // control ops
            internal const Byte RemoveStream = 95;

            // comment ops
            internal const Byte Comment = 71;
            /// <summary>
            /// Operator bytes written by Writer.Write after the attributes; they are also the keys
            /// of commandValidators.
            /// </summary>
            internal const Byte EchoComment = 74;
            internal const Byte VendorUnique = 70;

            // structural ops
            internal const Byte SetCharAttributes = 86;
            internal const Byte SystemText = 170;

            // path-building ops
            internal const Byte ArcPath = 145;
            internal const Byte BeginChar = 82;
            internal const Byte BeginFontHeader = 79;
            internal const Byte BeginImage = 176;
            internal const Byte BeginPage = 67;
            internal const Byte BeginRastPattern = 179;
            internal const Byte BeginScan = 182;
            internal const Byte BeginSession = 65;
            internal const Byte BeginStream = 91;
            internal const Byte BezierPath = 147;
            internal const Byte BezierRelPath = 149;
            internal const Byte Chord = 150;
            internal const Byte ChordPath = 151;
            internal const Byte CloseDataSource = 73;
            internal const Byte CloseSubPath = 132;
            internal const Byte Ellipse = 152;
            internal const Byte EllipsePath = 153;
            internal const Byte EndChar = 84;
            internal const Byte EndFontHeader = 81;
            internal const Byte EndImage = 178;
            internal const Byte EndPage = 68;
            internal const Byte EndRastPattern = 181;
            internal const Byte EndScan = 184;
            internal const Byte EndSession = 66;
            internal const Byte EndStream = 93;
            internal const Byte ExecStream = 94;
            internal const Byte LinePath = 155;
            internal const Byte LineRelPath = 157;
            internal const Byte NewPath = 133;
            internal const Byte OpenDataSource = 72;
            internal const Byte PaintPath = 134;
            internal const Byte Pie = 158;
            internal const Byte PiePath = 159;
            internal const Byte PopGS = 96;
            internal const Byte PushGS = 97;
            internal const Byte Query = 75;
            internal const Byte ReadChar = 83;
            internal const Byte ReadFontHeader = 80;
            internal const Byte ReadImage = 177;
            internal const Byte ReadRastPattern = 180;
            internal const Byte ReadStream = 92;
            internal const Byte ScanLineRel = 185;
            internal const Byte Rectangle = 160;
            internal const Byte RectanglePath = 161;
            internal const Byte RemoveFont = 85;
            internal const Byte RoundRectangle = 162;
            internal const Byte RoundRectanglePath = 163;
            internal const Byte SetBrushSource = 99;
            internal const Byte SetCharAngle = 100;
            internal const Byte SetCharBoldValue = 125;
            internal const Byte SetCharScale = 101;
            internal const Byte SetCharShear = 102;
            internal const Byte SetCharSubMode = 129;
            internal const Byte SetClipIntersect = 103;
            internal const Byte SetClipMode = 127;
            internal const Byte SetClipRectangle = 104;
            internal const Byte SetClipReplace = 98;
            internal const Byte SetClipToPage = 105;
            internal const Byte SetColorSpace = 106;
            internal const Byte SetCursor = 107;
            internal const Byte SetCursorRel = 108;
            internal const Byte SetDitherMatrix = 109;
            internal const Byte SetFillMode = 110;
            internal const Byte SetFont = 111;
            /// <summary>
            /// Has the same value as SetDitherMatrix, 109.
            /// </summary>
            internal const Byte SetHalftoneMethod = 109;
            internal const Byte SetLineDash = 112;
            internal const Byte SetLineCap = 113;
            internal const Byte SetLineJoin = 114;
            internal const Byte SetMiterLimit = 115;
            internal const Byte SetPageDefaultCTM = 116;
            internal const Byte SetPageOrigin = 117;
            internal const Byte SetPageRotation = 118;
            internal const Byte SetPageScale = 119;
            internal const Byte SetPathToClip = 128;
            internal const Byte SetPaintTxMode = 120;
            internal const Byte SetPenSource = 121;
            internal const Byte SetPenWidth = 122;
            internal const Byte SetROP = 123;
            internal const Byte SetSourceTxMode = 124;
            internal const Byte Text = 168;
            internal const Byte TextPath = 169;
            internal const Byte SetDefaultGS = 87;
            internal const Byte SetColorTreatment = 88;
            internal const Byte Passthrough = 191;
            internal const Byte SetColorTrapping = 146;

            // PSK Operators:
            internal const Byte SetNeutralAxis = 126;
            /// <summary>
            /// Used together with SetNeutralAxis above.
            /// </summary>
            internal const Byte SetAdaptiveHalftoning = 148;

        }

        #endregion

        #region Stream tags

        private static class StreamTags
        {
            /// <summary>
            /// Written through WriteString, so its bytes come from Tools.StringToBytes. It starts
            /// with the escape character 0x1B.
            /// </summary>
            internal const String UniversalExitLanguage = "\u001B%-12345X";
            /// <summary>
            /// Written once by BeginDocument, after the PJL command and before any operator.
            /// </summary>
            internal const String PclXlStreamHeader = ") HP-PCL XL;3;0\r\n";
        }

        #endregion

        #region Symbol sets

        /// <summary>
        /// Symbol set numbers sent as UInt16 with SetFont.
        /// </summary>
        private static class SymbolSets
        {
            internal const UInt16 ISO_6_ASCII = 21;
            internal const UInt16 Windows_3_1_Latin_1 = 629;
        }

        #endregion



        #region Type tags

        /// <summary>
        /// Data type tags written before values: 192–197 for single values, 200–205 for arrays,
        /// 208–213 for pairs and 224–229 for boxes. Each group follows the same order: ubyte,
        /// uint16, uint32, sint16, sint32, real32.
        /// </summary>
        private static class TypeTags
        {
            internal const Byte ubyte = 192; // 0xC0,
            internal const Byte uint16 = 193; //  0xC1,
            internal const Byte uint32 = 194; //  0xC2,
            internal const Byte sint16 = 195; //  0xC3,
            internal const Byte sint32 = 196; //  0xC4,
            internal const Byte real32 = 197; //  0xC5,

            internal const Byte ubyte_array = 200; // 0xC8,
            internal const Byte uint16_array = 201; // 0xC9,
            internal const Byte uint32_array = 202; // 0xCA,
            internal const Byte sint16_array = 203; // 0xCB,
            internal const Byte sint32_array = 204; // 0xCC,
            internal const Byte real32_array = 205; // 0xCD,

            internal const Byte ubyte_xy = 208; //0xD0,
            internal const Byte uint16_xy = 209; //0xD1,
            internal const Byte uint32_xy = 210; //0xD2,
            internal const Byte sint16_xy = 211; //0xD3,
            internal const Byte sint32_xy = 212; //0xD4,
            internal const Byte real32_xy = 213; //0xD5,

            internal const Byte ubyte_box = 224; //0xE0,
            internal const Byte uint16_box = 225; //0xE1,
            internal const Byte uint32_box = 226; //0xE2,
            internal const Byte sint16_box = 227; //0xE3,
            internal const Byte sint32_box = 228; //0xE4,
            internal const Byte real32_box = 229; //0xE5
        }

        #endregion
        #endregion

        #region Command information dictionary

        /// <summary>
        /// Built by the type initializer and read by Validate. Its ArgumentInfo objects persist
        /// across calls, and Validate resets their flags each time.
        /// </summary>
        private static Dictionary<Byte, CommandInfo> commandValidators = InitializeCommands();

        /// <summary>
        /// Registers every operator that Validate knows; any other operator makes Validate throw
        /// "Unknown command". Commands created with only a name take no attributes, and each
        /// allowed-value list is sorted when its ArgumentInfo is built.
        /// </summary>
        private static Dictionary<Byte, CommandInfo> InitializeCommands()
        {
            Dictionary<Byte, CommandInfo> commandValidators = new Dictionary<Byte, CommandInfo>();

            // Every BeginPage attribute is optional. Only orientation, standard media size and the
            // simplex and duplex attributes restrict their values.
            commandValidators[Operators.BeginPage] = new CommandInfo("BeginPage", new ArgumentsCollection(
                new ArgumentPair(Attributes.Orientation, new ArgumentInfo("Orientation",
                    true, AttributeNames.ePortraitOrientation, AttributeNames.eLandscapeOrientation, AttributeNames.eReversePortrait, AttributeNames.eReverseLandscape)),
                new ArgumentPair(Attributes.MediaSize, new ArgumentInfo("MediaSize",
                    true, AttributeNames.eLetterPaper, AttributeNames.eLegalPaper, AttributeNames.eA4Paper, AttributeNames.eExecPaper,
                    AttributeNames.eLedgerPaper, AttributeNames.eA3Paper, AttributeNames.eMonarchEnvelope, AttributeNames.eC5Envelope,
                    AttributeNames.eDLEnvelope, AttributeNames.eJB4Paper, AttributeNames.eB5Paper, AttributeNames.eB5Envelope,
                    AttributeNames.eJPostcard, AttributeNames.eJDoublePostcard, AttributeNames.eA5Paper, AttributeNames.eA6Paper)),
                new ArgumentPair(Attributes.CustomMediaSize, new ArgumentInfo("CustomMediaSize")),
                new ArgumentPair(Attributes.CustomMediaSizeUnits, new ArgumentInfo("CustomMediaSizeUnits")),
                new ArgumentPair(Attributes.MediaType, new ArgumentInfo("MediaType")),
                new ArgumentPair(Attributes.MediaSource, new ArgumentInfo("MediaSource")),
                new ArgumentPair(Attributes.MediaDestination, new ArgumentInfo("MediaDestination")),
                new ArgumentPair(Attributes.SimplexPageMode, new ArgumentInfo("SimplexPageMode",
                    true, AttributeNames.eSimplexFrontSide)),
                new ArgumentPair(Attributes.DuplexPageMode, new ArgumentInfo("DuplexPageMode",
                    true, AttributeNames.eDuplexHorizontalBinding, AttributeNames.eDuplexVerticalBinding)),
                new ArgumentPair(Attributes.DuplexPageSide, new ArgumentInfo("DuplexPageSide",
                    true, AttributeNames.eFrontMediaSide, AttributeNames.eBackMediaSide)))
            );
            // PageCopies is optional and takes any value.
            commandValidators[Operators.EndPage] = new CommandInfo("EndPage", new ArgumentsCollection(
                new ArgumentPair(Attributes.PageCopies, new ArgumentInfo("PageCopies"))));

            // Measure and UnitsPerMeasure are required, so Check rejects a BeginSession that lacks
            // either. ErrorReport is optional but limited to the listed reporting codes.
            commandValidators[Operators.BeginSession] = new CommandInfo("BeginSession", new ArgumentsCollection(
                new ArgumentPair(Attributes.Measure, new ArgumentInfo("Measure",
                    false, AttributeNames.eInch, AttributeNames.eMillimeter, AttributeNames.eTenthsOfAMillimeter)),
                new ArgumentPair(Attributes.UnitsPerMeasure, new ArgumentInfo("UnitsPerMeasure", false)),
                new ArgumentPair(Attributes.ErrorReport, new ArgumentInfo("ErrorReport", true,
                    AttributeNames.eNoReporting, AttributeNames.eBackChannel, AttributeNames.eErrorPage, AttributeNames.eBackChAndErrPage,
                    AttributeNames.eNWBackChannel, AttributeNames.eNWErrorPage, AttributeNames.eNWBackChAndErrPage)))
            );
            commandValidators[Operators.EndSession] = new CommandInfo("EndSession");

            // Both attributes are required. The data organisation may be either byte order.
            commandValidators[Operators.OpenDataSource] = new CommandInfo("OpenDataSource", new ArgumentsCollection(
                new ArgumentPair(Attributes.SourceType, new ArgumentInfo("SourceType",false, AttributeNames.eDefaultDataSource)),
                new ArgumentPair(Attributes.DataOrg, new ArgumentInfo("DataOrg", false,
                    AttributeNames.eBinaryHighByteFirst, AttributeNames.eBinaryLowByteFirst)))
            );
            commandValidators[Operators.CloseDataSource] = new CommandInfo("CloseDataSource");

            commandValidators[Operators.SetClipMode] = new CommandInfo("SetClipMode", new ArgumentsCollection(
                new ArgumentPair(Attributes.ClipMode, new ArgumentInfo("ClipMode",
                    false, AttributeNames.eEvenOdd, AttributeNames.eNonZeroWinding)))
            );
            commandValidators[Operators.SetPageDefaultCTM] = new CommandInfo("SetPageDefaultCTM");
            commandValidators[Operators.SetPageOrigin] = new CommandInfo("SetPageOrigin", new ArgumentsCollection(
                new ArgumentPair(Attributes.PageOrigin, new ArgumentInfo("PageOrigin", false)))
            );
            commandValidators[Operators.SetPageRotation] = new CommandInfo("SetPageRotation", new ArgumentsCollection(
                new ArgumentPair(Attributes.PageAngle, new ArgumentInfo("PageAngle", false)))
            );
            commandValidators[Operators.SetPageScale] = new CommandInfo("SetPageScale", new ArgumentsCollection(
                new ArgumentPair(Attributes.PageScale, new ArgumentInfo("PageScale")),
                new ArgumentPair(Attributes.Measure, new ArgumentInfo("Measure", true, AttributeNames.eInch, AttributeNames.eMillimeter, AttributeNames.eTenthsOfAMillimeter)),
                new ArgumentPair(Attributes.UnitsPerMeasure, new ArgumentInfo("UnitsPerMeasure")))
            );

            // All three attributes are optional, so Check accepts a call with any subset of them.
            commandValidators[Operators.SetColorSpace] = new CommandInfo("SetColorSpace", new ArgumentsCollection(
                new ArgumentPair(Attributes.ColorSpace, new ArgumentInfo("ColorSpace", true, AttributeNames.eGray, AttributeNames.eRGB, AttributeNames.eSRGB)),
                new ArgumentPair(Attributes.PaletteData, new ArgumentInfo("PaletteData", true, AttributeNames.eJPEGCompression)),
                new ArgumentPair(Attributes.PaletteDepth, new ArgumentInfo("PaletteDepth")))
            );
            commandValidators[Operators.SetClipToPage] = new CommandInfo("SetClipToPage");

            // Every pen source is optional, so Check accepts any combination, including none.
            // CheckArgument still rejects a repeated id.
            commandValidators[Operators.SetPenSource] = new CommandInfo("SetPenSource", new ArgumentsCollection(
                new ArgumentPair(Attributes.RGBColor, new ArgumentInfo("RGBColor")),
                new ArgumentPair(Attributes.GrayLevel, new ArgumentInfo("GrayLevel")),
                new ArgumentPair(Attributes.PrimaryArray, new ArgumentInfo("PrimaryArray")),
                new ArgumentPair(Attributes.PrimaryDepth, new ArgumentInfo("PrimaryDepth")),
                new ArgumentPair(Attributes.NullPen, new ArgumentInfo("NullPen")),
                new ArgumentPair(Attributes.PatternSelectID, new ArgumentInfo("PatternSelectID")),
                new ArgumentPair(Attributes.PatternOrigin, new ArgumentInfo("PatternOrigin")),
                new ArgumentPair(Attributes.NewDestinationSize, new ArgumentInfo("NewDestinationSize")))
            );
            commandValidators[Operators.SetPaintTxMode] = new CommandInfo("SetPaintTxMode", new ArgumentsCollection(
                new ArgumentPair(Attributes.TxMode, new ArgumentInfo("TxMode", false, AttributeNames.eOpaque, AttributeNames.eTransparent)))
            );
            commandValidators[Operators.SetSourceTxMode] = new CommandInfo("SetSourceTxMode", new ArgumentsCollection(
                new ArgumentPair(Attributes.TxMode, new ArgumentInfo("TxMode", false, AttributeNames.eOpaque, AttributeNames.eTransparent)))
            );

            commandValidators[Operators.SetCursor] = new CommandInfo("SetCursor", new ArgumentsCollection(
                new ArgumentPair(Attributes.Point, new ArgumentInfo("Point", false)))
            );
            commandValidators[Operators.NewPath] = new CommandInfo("NewPath");

            commandValidators[Operators.ArcPath] = new CommandInfo("ArcPath", new ArgumentsCollection(
                new ArgumentPair(Attributes.BoundingBox, new ArgumentInfo("BoundingBox", false)),
                new ArgumentPair(Attributes.StartPoint, new ArgumentInfo("StartPoint", false)),
                new ArgumentPair(Attributes.EndPoint, new ArgumentInfo("EndPoint", false)),
                new ArgumentPair(Attributes.ArcDirection, new ArgumentInfo("ArcDirection", true, AttributeNames.eClockWise, AttributeNames.eCounterClockWise)))
            );
            commandValidators[Operators.PaintPath] = new CommandInfo("PaintPath");

            // Both forms from Writer.LinePath pass: EndPoint alone, or NumberOfPoints with
            // PointType. The embedded point block is skipped by CheckArgument.
            commandValidators[Operators.LinePath] = new CommandInfo("LinePath", new ArgumentsCollection(
                new ArgumentPair(Attributes.EndPoint, new ArgumentInfo("EndPoint")),
                new ArgumentPair(Attributes.NumberOfPoints, new ArgumentInfo("NumberOfPoints")),
                new ArgumentPair(Attributes.PointType, new ArgumentInfo("PointType", true, AttributeNames.eUByte, AttributeNames.eSByte, AttributeNames.eUInt16, AttributeNames.eSInt16)))
            );
            commandValidators[Operators.CloseSubPath] = new CommandInfo("CloseSubPath");

            commandValidators[Operators.Rectangle] = new CommandInfo("Rectangle", new ArgumentsCollection(
                new ArgumentPair(Attributes.BoundingBox, new ArgumentInfo("BoundingBox", false)))
            );
            commandValidators[Operators.Ellipse] = new CommandInfo("Ellipse", new ArgumentsCollection(
                new ArgumentPair(Attributes.BoundingBox, new ArgumentInfo("BoundingBox", false)))
            );
            // All three attributes are required, matching the three that Writer.SetFont always
            // sends.
            commandValidators[Operators.SetFont] = new CommandInfo("SetFont", new ArgumentsCollection(
                    new ArgumentPair(Attributes.SymbolSet, new ArgumentInfo("SymbolSet", false)),
                    new ArgumentPair(Attributes.CharSize, new ArgumentInfo("CharSize", false)),
                    new ArgumentPair(Attributes.FontName, new ArgumentInfo("FontName", false))));
            commandValidators[Operators.SetPenWidth] = new CommandInfo("SetPenWidth", new ArgumentsCollection(
                new ArgumentPair(Attributes.PenWidth, new ArgumentInfo("PenWidth", false)))
            );
            commandValidators[Operators.SetBrushSource] = new CommandInfo("SetBrushSource", new ArgumentsCollection(
                new ArgumentPair(Attributes.RGBColor, new ArgumentInfo("RGBColor")),
                new ArgumentPair(Attributes.GrayLevel, new ArgumentInfo("GrayLevel")),
                new ArgumentPair(Attributes.PrimaryArray, new ArgumentInfo("PrimaryArray")),
                new ArgumentPair(Attributes.PrimaryDepth, new ArgumentInfo("PrimaryDepth")),
                new ArgumentPair(Attributes.NullBrush, new ArgumentInfo("NullBrush")),
                new ArgumentPair(Attributes.PatternSelectID, new ArgumentInfo("PatternSelectID")),
                new ArgumentPair(Attributes.PatternOrigin, new ArgumentInfo("PatternOrigin")),
                new ArgumentPair(Attributes.NewDestinationSize, new ArgumentInfo("NewDestinationSize")))
            );
            commandValidators[Operators.Text] = new CommandInfo("Text", new ArgumentsCollection(
                new ArgumentPair(Attributes.TextData, new ArgumentInfo("TextData", false)),
                new ArgumentPair(Attributes.XSpacingData, new ArgumentInfo("XSpacingData")),
                new ArgumentPair(Attributes.YSpacingData, new ArgumentInfo("YSpacingData")))
            );

            // All three flags are optional and unrestricted.
            commandValidators[Operators.SetNeutralAxis] = new CommandInfo("SetNeutralAxis", new ArgumentsCollection(
                new ArgumentPair(Attributes.TextObjects, new ArgumentInfo("TextObjects")),
                new ArgumentPair(Attributes.RasterObjects, new ArgumentInfo("RasterObjects")),
                new ArgumentPair(Attributes.VectorObjects, new ArgumentInfo("VectorObjects")))
            );

            commandValidators[Operators.SystemText] = new CommandInfo("SystemText", new ArgumentsCollection(
                new ArgumentPair(Attributes.TextData, new ArgumentInfo("TextData", false))));

            commandValidators[Operators.Comment] = new CommandInfo("Comment", new ArgumentsCollection(
                new ArgumentPair(Attributes.CommentData, new ArgumentInfo("CommentData"))));


            commandValidators[Operators.PushGS] = new CommandInfo("PushGS");
            commandValidators[Operators.PopGS] = new CommandInfo("PopGS");

            commandValidators[Operators.SetDefaultGS] = new CommandInfo("SetDefaultGS");
            // SetColorTreatment is registered twice, and the assignment further down replaces this
            // entry. Both list the same three values, which are sorted on construction anyway.
            commandValidators[Operators.SetColorTreatment] = new CommandInfo("SetColorTreatment", new ArgumentsCollection(
                new ArgumentPair(Attributes.ColorTreatment, new ArgumentInfo("ColorTreatment", false,
                    AttributeNames.eNoTreatment, AttributeNames.eVivid, AttributeNames.eScreenMatch))
            ));
            commandValidators[Operators.SetCursorRel] = new CommandInfo("SetCursorRel", new ArgumentsCollection(
                new ArgumentPair(Attributes.Point, new ArgumentInfo("Point", false))));

            commandValidators[Operators.SetFillMode] = new CommandInfo("SetFillMode", new ArgumentsCollection(
                new ArgumentPair(Attributes.FillMode, new ArgumentInfo("FillMode", false,
                    AttributeNames.eNonZeroWinding, AttributeNames.eEvenOdd))));

            // This later entry is the one that stays in the table.
            commandValidators[Operators.SetColorTreatment] = new CommandInfo("SetColorTreatment", new ArgumentsCollection(
                new ArgumentPair(Attributes.ColorTreatment, new ArgumentInfo("ColorTreatment", false,
                    AttributeNames.eNoTreatment, AttributeNames.eScreenMatch, AttributeNames.eVivid))));
            // The table is fully built before the static field is assigned, so Validate never sees
            // a partly filled dictionary.
            return commandValidators;
        }

        #endregion
    }
}
