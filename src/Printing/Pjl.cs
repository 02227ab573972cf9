using System.IO;
using System.Diagnostics;
using Vellelor.Utilities;

namespace Vellelor.Printing
{
  /// <summary>
  /// Utility class to write PJL commands
  /// </summary>
  public static class Pjl
  {
    /// <summary>
    /// Represents options that can be used with a scope command
    /// </summary>
    public static class Options
    {
      public static readonly string Language = "LANGUAGE";

      public static readonly string Name = "NAME";

      public static readonly string Start = "START";

      public static readonly string End = "END";

      public static readonly string Password = "PASSWORD";

      public static readonly string Display = "DISPLAY";

      public static readonly string Copies = "COPIES";

      public static readonly string AutoCont = "AUTOCONT";

      public static readonly string AutoSelect = "AUTOSELECT";

      public static readonly string Binding = "BINDING";

      public static readonly string CustomColor = "CUSTOMCOLOR";
    }

    /// <summary>
    /// Represents the parameter attached to a <see cref="Pjl.Option"/>
    /// </summary>
    public class Modifier
    {
      private string name;
      private string value;

      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="name">Name of the modifier</param>
      /// <param name="value">Value of the modifier</param>
      public Modifier(string name, string value)
      {
        this.name = name;
        this.value = value;
      }

      static readonly string Colon = " : ";
      
      /// <summary>
      /// Writes the modifier to stream
      /// </summary>
      /// <param name="writer">Stream to output to</param>
      public void Write(BinaryWriter writer)
      {
        // Produces "NAME : VALUE" with the spaces around the colon, e.g. "LANGUAGE : PCL" for a
        // modifier built with those two values.
        WriteString(writer, name + Colon + value);
      }
    }

    /// <summary>
    /// Represents an option component of a PJL command
    /// </summary>
    public class Option
    {
      private string name;
      private string value;

      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="name">Name of the option</param>
      /// <param name="value">Value of the option</param>
      public Option(string name, string value)
      {
        this.name = name;
        this.value = value;
      }


      static readonly string Assignment = " = ";

      /// <summary>
      /// Writes the option to stream
      /// </summary>
      /// <param name="writer">Stream to output to</param>
      public void Write(BinaryWriter writer)
      {
        // Produces "NAME = VALUE", e.g. "COPIES = 2". When written by a command it is preceded by
        // a single space.
        WriteString(writer, name + Assignment + value);
      }
    }

    /// <summary>
    /// Represents commands in PJL
    /// </summary>
    public static class Commands
    {
      internal static readonly string NoCommand = string.Empty;

      public static readonly string Enter = "ENTER";

      public static readonly string Comment = "COMMENT";

      public static readonly string Job = "JOB";

      public static readonly string Eoj = "EOJ";
      
      public static readonly string Default = "DEFAULT";

      public static readonly string Set = "SET";

      public static readonly string Initialize = "INITIALIZE";
      
      public static readonly string Reset = "RESET";

      public static readonly string InQuire = "INQUIRE";
      
      public static readonly string DInQuire = "DINQUIRE";
      
      public static readonly string Echo = "ECHO";
      
      public static readonly string Info = "INFO";
      
      public static readonly string UStatus = "USTATUS";
      
      public static readonly string UStatusOff = "USTATUSOFF";
      
      public static readonly string RdyMsg = "RDYMSG";
      
      public static readonly string OpMsg = "OPMSG";
      
      public static readonly string StMsg = "STMSG";
      
      public static readonly string FsAppend = "FSAPPEND";
      
      public static readonly string FsDelete = "FSDELETE";
      
      public static readonly string FsDirList = "FSDIRLIST";
      
      public static readonly string FsDownload = "FSDOWNLOAD";
      
      public static readonly string FsInit = "FSINIT";
      
      public static readonly string FsMakeDir = "FSMKDIR";
      
      public static readonly string FsQuery = "FSQUERY";
      
      public static readonly string FsUpload = "FSUPLOAD";
    }

    /// <summary>
    /// Constants
    /// </summary>
    public static class OptionNames
    {
      public static readonly string On = "ON";
      
      public static readonly string Off = "OFF";
      
      public static class Languages
      {
        public static readonly string Pcl = "PCL";

        public static readonly string PclXl = "PCLXL";

        public static readonly string PostScript = "POSTSCRIPT";

        public static readonly string Escp = "ESCP";
      }
    }

    #region Private Methods
    private static readonly string CommandPrefix = "@PJL";
    private static readonly string CommandEnd = "\r\n";
    private static readonly string Space = " ";

    private static void InternalWriteCommand(BinaryWriter writer, string command, string[] words, Modifier modifier, Pjl.Option[] options)
    {
      WriteString(writer, CommandPrefix);

      // When the command equals NoCommand, only the prefix and the line end are written and all
      // other arguments are ignored.
      if (command != Commands.NoCommand)
      {
        WriteString(writer, Space);
        WriteString(writer, command);

        if (words != null)
        {
          foreach (string word in words)
          {
            WriteString(writer, Space);
            WriteString(writer, word);
          }
        }
        else
        {
          // A null modifier or null options array simply omits that part. An empty options array
          // writes nothing extra.
          if (modifier != null)
          {
            WriteString(writer, Space);
            modifier.Write(writer);
          }

          if (options != null)
          {
            foreach (Pjl.Option pjlOption in options)
            {
              WriteString(writer, Space);
              pjlOption.Write(writer);
            }
          }
        }
      }

      WriteString(writer, CommandEnd);
    }

    private static void WriteString(BinaryWriter writer, string str)
    {
      // Trace.WriteIf adds no line breaks, so the traced fragments join into the same text that is
      // sent, including the CRLF.
      Trace.WriteIf(Vellelor.Properties.Settings.Default.PjlDiagnoctics, str);

      // Every fragment goes through the same conversion, so the traced text and the written bytes
      // come from one string.
      byte [] strBytes = Tools.StringToBytes(str);
      writer.Write(strBytes, 0, strBytes.Length);
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Creates a Pjl modifier
    /// </summary>
    /// <param name="name">The modifier name</param>
    /// <param name="value">The modifier value</param>
    static public Pjl.Modifier CreateModifier<T>(string name, T value)
    {
      // value.ToString() throws NullReferenceException when value is a null reference. The
      // resulting string is stored as given, with no quoting or escaping.
      return new Pjl.Modifier(name, value.ToString());
    }

    /// <summary>
    /// Creates a Pjl option
    /// </summary>
    /// <param name="name">The option name</param>
    /// <param name="value">The option value</param>
    static public Pjl.Option CreateOption<T>(string name, T value)
    {
      // Same rule as CreateModifier: a null reference value throws, and the text is used verbatim.
      return new Pjl.Option(name, value.ToString());
    }

    /// <summary>
    /// Writes a command
    /// </summary>
    /// <param name="writer">Stream to output to</param>
    /// <param name="command">Command name</param>
    static public void WriteCommand(BinaryWriter writer, string command)
    {
      // A call with only writer and command binds to this overload rather than a params one, so no
      // words, modifier or options are written.
      InternalWriteCommand(writer, command, null, null, null);
    }

    /// <summary>
    /// Writes a command.
    /// </summary>
    /// <param name="writer">Stream to output to.</param>
    /// <param name="command">Command name</param>
    /// <param name="words">A list of words to append.</param> 
    static public void WriteCommand(BinaryWriter writer, string command, params string [] words)
    {
      // Passing no words yields an empty array, not null. That still selects the words branch, so
      // the output is just the command.
      InternalWriteCommand(writer, command, words, null, null);
    }

    /// <summary>
    /// Writes a command.
    /// </summary>
    /// <param name="writer">Stream to output to.</param>
    /// <param name="command">Command name</param>
    /// <param name="options">Optional parameters for the command</param> 
    static public void WriteCommand(BinaryWriter writer, string command, params Pjl.Option[] options)
    {
      InternalWriteCommand(writer, command, null, null, options);
    }

    /// <summary>
    /// Writes a command.
    /// </summary>
    /// <param name="writer">Stream to output to.</param>
    /// <param name="command">Command name</param>
    /// <param name="modifier">Modifier to the command</param> 
    /// <param name="options">Optional parameters for the command</param> 
    static public void WriteCommand(BinaryWriter writer, string command, Pjl.Modifier modifier, params Pjl.Option [] options)
    {
      // The modifier may be null, in which case only the options follow the command.
      InternalWriteCommand(writer, command, null, modifier, options);
    }
    #endregion
  }
}
