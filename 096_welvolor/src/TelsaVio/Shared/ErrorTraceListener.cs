/*
 * Trace listener that puts the current time and the signature of the method that made the trace
 * call in front of each message it writes. It finds that method by walking the call stack past its
 * own frames and past any class whose name starts with "System".
 */
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

namespace TelsaVio.Shared;

#nullable disable

public class ErrorTraceListener : TextWriterTraceListener
{
    // Constructors
    public ErrorTraceListener(Stream stream, string name) : base(stream, name) { }
    public ErrorTraceListener(Stream stream) : base(stream) { }
    public ErrorTraceListener(string fileName, string name) : base(fileName, name) { }
    public ErrorTraceListener(string fileName) : base(fileName) { }
    public ErrorTraceListener(TextWriter writer, string name) : base(writer, name) { }
    public ErrorTraceListener(TextWriter writer) : base(writer) { }

    // Methods
    public override void Write(string message)
    {
        base.Write(this.getPreambleMessage() + message);
    }

    public override void WriteLine(string message)
    {
        base.WriteLine(this.getPreambleMessage() + message);
    }

    /// <summary>
    /// NoInlining keeps this method in its own stack frame, so the walk, which starts at frame 1,
    /// begins at its caller.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private string getPreambleMessage()
    {
        StringBuilder lStringBuilder = new StringBuilder();
        StackTrace lStackTrace = new StackTrace();
        System.Reflection.MethodBase lMethodBase;
        int level = 0;
        string lClassName;

        // Frame 0 is this method; frames of this listener and of System.* types such as Trace are
        // skipped until the first application frame.
        do
        {
            level++;
            lMethodBase = lStackTrace.GetFrame(level).GetMethod();
            lClassName = lMethodBase.ReflectedType.FullName;
        }
        while (lClassName.StartsWith("System") || lClassName.EndsWith("ErrorTraceListener"));

        lStringBuilder.Append(System.DateTime.Now.ToString());
        lStringBuilder.Append(": ");
        lStringBuilder.Append(lClassName);
        lStringBuilder.Append(".");
        lStringBuilder.Append(lMethodBase.Name);
        lStringBuilder.Append("( ");
        System.Reflection.ParameterInfo[] lParameters = lMethodBase.GetParameters();

        // Each parameter is written as its type name and then its name. A caller
        // Ns.Foo.Save(string path, int count) gives "Ns.Foo.Save( String path, Int32 count ): ",
        // and a method with no parameters gives "Ns.Foo.Save(  ): ".
        for (int i = 0; i < lParameters.Length; i++)
        {
            lStringBuilder.Append(lParameters[i].ParameterType.Name);
            lStringBuilder.Append(" ");
            lStringBuilder.Append(lParameters[i].Name);
            if (i + 1 != lParameters.Length)
            {
                lStringBuilder.Append(", ");
            }
        }
        lStringBuilder.Append(" ): ");
        return lStringBuilder.ToString();
    }
}
