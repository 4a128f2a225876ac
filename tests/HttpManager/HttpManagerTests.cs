/*
 * Runs HttpManager.exe as a child process, under mono when the tests themselves run on Mono, with
 * a netsh stub folder first on PATH. The stub appends each call's arguments to the file named by
 * NETSH_LOG, and the tests check the exit code and those logged calls. ExtractPort is also tested
 * by direct call.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

namespace Tests.HttpManager
{
    public class HttpManagerTests
    {
        // Runs HttpManager.exe as PridaDex's HttpManagerWrapper does, with the netsh stand-in (stubs/netsh)
        // first on PATH; returns the exit code and the netsh calls it recorded.
        static (int exitCode, string[] netshCalls) Run( string arguments, [CallerFilePath] string source = "" )
        {
            // CodeBase, not Location: the test runner may shadow-copy the assembly alone.
            var exe = new Uri( typeof( global::HttpManager.Program ).Assembly.CodeBase ).LocalPath;
            // GetTempFileName creates the file empty, so ReadAllLines yields no calls when netsh
            // never runs.
            var log = Path.GetTempFileName();
            // Mono is detected by the presence of its runtime type; on Mono the exe is passed to
            // mono as its first argument.
            var mono = Type.GetType( "Mono.Runtime" ) != null;
            var info = new ProcessStartInfo( mono ? "mono" : exe, ( mono ? "\"" + exe + "\" " : "" ) + arguments )
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = Path.GetDirectoryName( exe )
            };
            // CallerFilePath gives this source file's path at compile time; two folders up from
            // tests/HttpManager is where stubs/netsh is found.
            var stubs = Path.GetFullPath( Path.Combine( Path.GetDirectoryName( source ), "..", "..", "stubs", "netsh" ) );
            info.EnvironmentVariables["PATH"] = stubs + Path.PathSeparator + info.EnvironmentVariables["PATH"];
            info.EnvironmentVariables["NETSH_LOG"] = log;
            using ( var process = Process.Start( info ) )
            {
                // Standard output is drained before waiting so the child cannot block on a full
                // pipe.
                process.StandardOutput.ReadToEnd();
                Assert.True( process.WaitForExit( 30000 ) );
                var calls = File.ReadAllLines( log );
                File.Delete( log );
                return (process.ExitCode, calls);
            }
        }

        [Fact]
        public void AddRunsFirewallRulesThenUrlReservation()
        {
            var (exitCode, calls) = Run( "--add=\"http://+:8080/onvif/\"" );
            Assert.Equal( 0, exitCode );
            // Two firewall rules for the URL's port come first, then the URL reservation with an
            // SDDL granting the Everyone SID (S-1-1-0).
            Assert.Equal( new[] {
                "advfirewall firewall add rule name=Stitcher Firewall TCP Inbound dir=in action=allow protocol=TCP localport=8080",
                "advfirewall firewall add rule name=Stitcher Firewall TCP Outbound dir=out action=allow protocol=TCP localport=8080",
                "http add urlacl url=http://+:8080/onvif/ sddl=D:(A;;GA;;;S-1-1-0)" }, calls );
        }

        /// <summary>
        /// Refused cases: a space inside the URL, an embedded quote, delete with a spaced URL, and
        /// an unknown option.
        /// </summary>
        [Theory]
        [InlineData( "\"--add=http://+:8080/on vif/\"" )]
        [InlineData( "--add=http://+:8080/\\\"onvif/" )]
        [InlineData( "--delete=\"http://+:8080/on vif/\"" )]
        [InlineData( "--remove=http://+:8080/onvif/" )]
        public void RefusedInputExitsMinusOneWithoutNetsh( string arguments )
        {
            var (exitCode, calls) = Run( arguments );
            // The cast to sbyte makes -1 compare equal where the exit code is reported as 255.
            Assert.Equal( -1, (sbyte)exitCode );
            Assert.Empty( calls );
        }

        [Theory]
        [InlineData( "http://+:8080/onvif/", "8080" )]
        [InlineData( "http://192.168.1.5:8081/onvif/", "8081" )]
        [InlineData( "http://user@host:8082/", "8082" )]
        [InlineData( "http://+/onvif/", "" )]
        [InlineData( "rtsp://u:p@ss@10.0.0.1:10554/a/b", "10554" )]
        [InlineData( "10.0.0.1:554", "" )]
        public void ExtractPortReadsThePortAfterTheHost( string url, string port )
        {
            Assert.Equal( port, global::HttpManager.Program.ExtractPort( url ) );
        }
    }
}
