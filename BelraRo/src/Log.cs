/*
 * Gives the caller an NLog logger named after its declaring class.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using NLog;

namespace BelraRo
{
    static class Log
    {
        // The logger named after the calling class.
        [MethodImpl( MethodImplOptions.NoInlining )]
        public static Logger get()
        {
            // Frame 1 is the calling method; NoInlining keeps get itself as frame 0.
            return LogManager.GetLogger( new StackFrame( 1 ).GetMethod().DeclaringType.FullName );
        }
    }
}
