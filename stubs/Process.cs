// Stand-in for System.Diagnostics.Process, compiled instead of the real class when the build is
// not on Windows (see src/IEC1107C_4P.csproj). Savemethod's last step hands the saved file to the
// desktop, which opens it in the program registered for it; Mono's Process.Start cannot do that
// on Linux (it throws Win32Exception "Access denied" for a file that is not executable), and the
// exception ends the program. This class holds only the member that src/ calls. It is internal, so
// that other assemblies (the tests start socat) keep the real class.
namespace System.Diagnostics
{
    internal class Process
    {
        // Names the file on standard output and starts nothing, so returns null as the real one does then.
        public static Process Start(string fileName)
        {
            Console.WriteLine("Saved: " + fileName);
            return null;
        }
    }
}
